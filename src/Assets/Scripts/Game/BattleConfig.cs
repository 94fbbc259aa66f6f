using UnityEngine;
using System.Linq;

// Carries the player's choices into the battle. One lives in the DataLoader scene and survives level loads.
public class BattleConfig : MonoBehaviour {
	// the offline game is one mode: a story chapter, read as SingleBattle by the deck screen and as OneMan by Matching
	public enum BattleMode { Story, SingleBattle = Story, OneMan = Story, NetworkMatching }

	public const int NUM_TEAM = 2;
	public const int NUM_PARTY = 3;
	public const int NUM_MEMBER = NUM_PARTY * 2;

	private static BattleConfig instance;
	public static BattleConfig Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType(typeof(BattleConfig)) as BattleConfig;
			}
			if (instance == null) {
				instance = new GameObject("BattleConfig").AddComponent<BattleConfig>();
			}
			return instance;
		}
	}

	public BattleMode Mode = BattleMode.SingleBattle;
	public int SelectedScenario;
	public int SelectedChapter;
	public string StageName = string.Empty;
	public EventTrigger[] Triggers = new EventTrigger[0];

	// [team][member], members in party order: leader 1, fellow 1, leader 2, ...
	private CharStatus[][] members = { new CharStatus[NUM_MEMBER], new CharStatus[NUM_MEMBER] };
	private string[] teamNames = { string.Empty, string.Empty };
	private OnmyoDama.Settings[] onmyoDama = new OnmyoDama.Settings[NUM_TEAM];
	private int ownerTeam = -1;
	private Object[] preloaded;

	void Awake () {
		if (instance != null && instance != this) {
			Destroy(this);
			return;
		}
		instance = this;
		DontDestroyOnLoad(transform.root.gameObject);
	}

	// [team][party][leader, fellow]; an empty slot is null
	public CharStatus[][][] GetTeams () {
		CharStatus[][][] teams = new CharStatus[NUM_TEAM][][];
		for (int t = 0; t < NUM_TEAM; t++) {
			teams[t] = new CharStatus[NUM_PARTY][];
			for (int p = 0; p < NUM_PARTY; p++) {
				teams[t][p] = new CharStatus[] { OrNull(members[t][p * 2]), OrNull(members[t][p * 2 + 1]) };
			}
		}
		return teams;
	}

	private static CharStatus OrNull (CharStatus s) {
		return CharDBHolder.IsEmpty(s) ? null : s;
	}

	// the six of one team; an empty slot is CharDBHolder.emptyStatus
	public CharStatus[] GetTeamMembers (int team) {
		return members[team].Select(s => s ?? CharDBHolder.emptyStatus).ToArray();
	}

	public void SetTeamMembers (int team, CharStatus[] newMembers) {
		members[team] = new CharStatus[NUM_MEMBER];
		for (int i = 0; i < NUM_MEMBER && newMembers != null && i < newMembers.Length; i++) {
			members[team][i] = newMembers[i];
		}
	}

	public CharStatus[][] GetBothTeamMembers () {
		return new CharStatus[][] { GetTeamMembers(0), GetTeamMembers(1) };
	}

	public string GetTeamName (int team) {
		return teamNames[team];
	}

	// without overwrite, only an unnamed team takes the name
	public void SetTeamName (int team, string name, bool overwrite) {
		if (overwrite || string.IsNullOrEmpty(teamNames[team])) {
			teamNames[team] = name ?? string.Empty;
		}
	}

	public int GetOwnerTeam () {
		return ownerTeam;
	}

	public void SetOwnerTeam (int team) {
		ownerTeam = team;
	}

	// null: the team has no orb
	public OnmyoDama.Settings GetOnmyoDama (int team) {
		return onmyoDama[team];
	}

	public void SetOnmyoDama (int team, OnmyoDama.Settings setting) {
		onmyoDama[team] = setting;
	}

	// the player's six (team 0 in the story); an empty slot is null, as EventTrigger reads an empty ID as anyone
	private CharStatus[] GetPlayerMembers () {
		return members[0].Select(s => OrNull(s)).ToArray();
	}

	// the story events of the chosen chapter that the player's members can raise in battle
	public void SetupEventTriggers () {
		EventData.ClearFlags();
		Triggers = (Mode == BattleMode.Story)
			? EventData.AggregateForBattle(SelectedScenario, SelectedChapter, GetPlayerMembers())
			: new EventTrigger[0];
	}

	// the cutscene before the battle of the chosen chapter
	public EventID GetPreBattleEvent () {
		return EventData.FindForMatching(SelectedScenario, SelectedChapter, GetPlayerMembers());
	}

	// loads the spell card effects that every card shares, so that the first cast does not wait for them
	public void PreLoadBattleAsset () {
		preloaded = new string[] { "Speca/PowerUp Speca Fx", "Speca/PowerDown Speca Fx", "Speca/Heal Speca Fx" }
			.Select(path => Resources.Load(path)).ToArray();
	}
}
