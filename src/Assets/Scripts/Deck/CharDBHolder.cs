/*
 * Lets any code look up character statuses statically through one CharDBHolder in the scene. Any
 * missing database or out-of-range input gives the shared empty status. All the overloads narrow
 * down to GetStatus(model, status), which also fills in a missing ID and base character. The spell
 * card name, cost and star count are read from a status, and an empty status gives the defaults.
 */
using UnityEngine;

/// <summary>
/// CharDBを保持し、キャラクターのステータスを静的に引けるようにする
/// </summary>
public class CharDBHolder : MonoBehaviour
{
	public CharDB database;

	/// <summary>空きスロットを表すステータス</summary>
	public static readonly CharStatus emptyStatus = new CharStatus {
		charID = new CharDB.ID(-1, -1), cost = 0, hp = 0, attack = 0, defense = 0, intellect = 0, range = 0, speed = 0 };

	private static CharDBHolder instance;

	void Awake()
	{
		// The last holder to wake becomes the instance.
		instance = this;
		if (database == null)
		{
			database = GetComponent<CharDB>();
		}
	}

	/// <summary>
	/// Searches the scene when no holder has woken yet, and gives null if none exists; GetStatus
	/// treats that as empty.
	/// </summary>
	private static CharDB db
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(CharDBHolder)) as CharDBHolder;
			}
			return instance != null ? instance.database : null;
		}
	}

	/// <summary>モデル番号と派生番号のステータス。無ければ空き</summary>
	public static CharStatus GetStatus(int model, int status)
	{
		CharDB d = db;
		if (d == null || model < 0 || model >= d.GetModelCount() || status < 0 || status >= d.GetStatusCount(model))
		{
			return emptyStatus;
		}
		CharStatus s = d.GetCharStatus(model, status);
		// Fills in the ID and base character where the stored status lacks them, so that IsEmpty,
		// GetStar and callers see the model it came from.
		if (s.charID == null)   s.charID   = new CharDB.ID(model, status);
		if (s.baseChar == null) s.baseChar = d.data[model];
		return s;
	}

	public static CharStatus GetStatus(CharDB.ID id)           { return id != null ? GetStatus(id.model, id.status) : emptyStatus; }
	public static CharStatus GetStatus(PermanentCharID id)     { return id != null ? GetStatus(id.ToCharDBID()) : emptyStatus; }
	public static CharStatus GetStatus(CharType type, int ex)  { return GetStatus(type.ToModel(), ex); }
	public static CharStatus GetStatus(CharType type)          { return GetStatus(type, 0); }

	public static bool IsEmpty(CharStatus status)
	{
		// Covers null, a status without an ID, and emptyStatus with its model of -1.
		return status == null || status.charID == null || status.charID.model < 0;
	}

	public static string GetSpellcardName(CharStatus status)
	{
		SpecaBehaviour speca = GetSpeca(status);
		return speca != null ? speca.specaName : string.Empty;
	}

	public static int GetSpellcardCost(CharStatus status)
	{
		SpecaBehaviour speca = GetSpeca(status);
		return speca != null ? speca.cost : 0;
	}

	/// <summary>星の数。派生番号が上がるほど多い(空きは0)</summary>
	public static int GetStar(CharStatus status)
	{
		// Example: derived number 0 gives one star, and 2 gives three.
		return IsEmpty(status) ? 0 : status.charID.status + 1;
	}

	private static SpecaBehaviour GetSpeca(CharStatus status)
	{
		return IsEmpty(status) || status.speca == null ? null : status.speca.GetComponent<SpecaBehaviour>();
	}
}
