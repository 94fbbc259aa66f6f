/*
 * Runs scripted story events. A static LoadLevel call records which event to play and which party
 * data to use, then additively loads the "event" scene. The EventDirector in that scene picks up
 * the request in Start and attaches the EventPlot component whose type name encodes the numbers.
 * Static fields carry the request across the scene load. Clean runs the completion callbacks,
 * opens the event's flag in EventData, destroys an auto-loaded director and clears that state.
 * While a plot plays, it calls CreateCast to build character panels and AddBuff to buff battle
 * actors. Both search team 1 before team 0.
 */
using System;
using System.Linq;

using UnityEngine;

/// <summary>
/// Scene objects handed to the plot in StartEvent; tiggerConditions is filled there instead of in
/// the inspector.
/// </summary>
[Serializable]
public class EventProps {
	public EventDirector	director;
	public TypeText			subtitle;
	public EventSubtitleWindow			window;
	public EventEnterIcon	enterIcon;
	public UIButton				skipButton;
	public GameObject		letterBoxTop;		// upper
	public GameObject		letterBoxBottom;	// under
	public GameObject		front;
	public GameObject		back;
	[HideInInspector]
	public GameObject[]		tiggerConditions;
}

public class EventDirector : MonoBehaviour {

	public Camera		EventCamera;
	public GameObject	prefabEventCastPanel;

	public	EventProps	props;
	public 	GameObject	triggerConditionPrefab;
	public 	Transform[]	triggerConditionLocators;
	public	Texture[]	triggerConditionTexs;

	/// <summary>
	/// These statics outlive the scene load. bAutoRun is set by LoadLevel and cleared in Start, and
	/// while it is set or a director exists, further LoadLevel calls are rejected.
	/// </summary>
	static bool	bAutoRun = false;
	static bool	bAutoDestroy;
	static int	scenarioNo;
	static int	chapterNo;
	static int	eventNo;
	static Action	completeCB = null;
	/// <summary>
	/// The outer index is the team: 0 is the friendly side and 1 the enemy side, as the AddBuff
	/// cases show. Each typed LoadLevel overload sets one of these arrays and clears the other.
	/// </summary>
	static BattleActor[][]	actors = null;
	static CharStatus[][]	slots = null;

	static EventDirector	Instance {get; set;}
	/// <summary>
	/// Stays 1 until a director with an EventCamera runs Awake.
	/// </summary>
	static float			cameraScale = 1f;

	bool bPlaying = false;

	public static float	ScreenWidth {
		get {return 1024f;}
	}

	public static float	ScreenHeight {
		get {return 768f;}
	}

	public static float	LetterBoxHeight {
		get {return 70f;}
	}

	public static float	CameraScale {
		get {return cameraScale;}
	}

	public static AsyncOperation LoadLevel(EventID id, CharStatus[][] slots_, Action cb) {
		slots = slots_;
		actors = null;
		return LoadLevel(id.scenario, id.chapter, id.index, cb);
	}

	public static AsyncOperation LoadLevel(EventID id, BattleActor[][] actors_, Action cb) {
		slots = null;
		actors = actors_;
		return LoadLevel(id.scenario, id.chapter, id.index, cb);
	}

	/// <summary>
	/// Leaves slots and actors as earlier calls or Clean left them.
	/// </summary>
	public static AsyncOperation LoadLevel(EventID id, Action cb) {
		return LoadLevel(id.scenario, id.chapter, id.index, cb);
	}

	/// <summary>
	/// Returns null when rejected, so callers must check before waiting on the operation.
	/// bAutoDestroy makes Clean destroy this director afterwards.
	/// </summary>
	public static AsyncOperation LoadLevel(int s, int c, int e, Action cb) {
		if (Instance != null || bAutoRun) {
			Debug.LogError("EventDirector is already running.");
			return null;
		}

		bAutoRun		= true;
		bAutoDestroy	= true;
		scenarioNo		= s;
		chapterNo		= c;
		eventNo			= e;
		completeCB 		= cb;
		return Application.LoadLevelAdditiveAsync("event");
	}

	void Awake () {
		if (Instance != null) {
			Debug.LogWarning("EventDirector is already running.");
		}
		// A second director still takes over Instance; the warning is all that signals the
		// overlap.
		Instance = this;
		SetCameraState();
	}

	// Use this for initialization
	void Start () {
		if (bAutoRun) {
			bAutoRun	= false;
			StartEvent(scenarioNo, chapterNo, eventNo);
		}
		else {
			// Without a LoadLevel request, for example when the scene is opened directly, event
			// 0,0,0 is played.
			StartEvent(0, 0, 0);
		}
	}

	void SetCameraState() {
		Camera cam = EventCamera;

		if (cam != null) {
			// float orthographicSize  : whole screen's half-height in Unity_size.
			// ScreenHeight            : whole screen's height in GUI_size.
			// 2 * orthographicSize / ScreenHeight => how much is Unity's 1 measure in GUI_size.
			cameraScale = 2f * cam.orthographicSize / ScreenHeight;
		}
	}

	public void StartEvent(int scenario, int chapter, int no) {
		// Scenario 1, chapter 2, event 3 gives "EventPlot_0102_03".
		string typeName = string.Format("EventPlot_{0:D2}{1:D2}_{2:D2}", scenario, chapter, no);

		bPlaying = true;
		// AddComponent with a string looks the component type up by name; the result is null when
		// no EventPlot type has that name.
		EventPlot plot = gameObject.AddComponent(typeName) as EventPlot;
		if (plot != null) {
			SteupConditionsPanel(scenario, chapter, no);
			plot.Props = props;
			plot.Play();
		}
		else {
			Debug.LogError(string.Format("'{0}' is not found.", typeName));
			// A missing plot ends the event at once through Clean, which still runs the callbacks
			// and opens the flag.
			Clean();
		}
	}

	/// <summary>
	/// Callbacks run first. Destroy only takes effect at the end of the frame, so the flag and
	/// reset below still run.
	/// </summary>
	public void Clean() {

		if (completeCB != null) {
			completeCB();
		}

		if (bAutoDestroy) {
			Destroy(gameObject);
		}

		EventData.OpenFlag(scenarioNo, chapterNo, eventNo);
		bPlaying		= false;
		bAutoDestroy	= false;
		completeCB		= null;
		slots			= null;
		actors			= null;
	}

	void OnDestroy() {
		Instance = null;
	}

	public static bool IsExist() {
		return Instance != null;
	}

	public static bool IsPlaying() {
		return IsExist() && Instance.bPlaying;
	}

	/// <summary>
	/// Delegates can only be added while a director exists. Clean nulls completeCB after calling
	/// it, so each delegate fires at most once.
	/// </summary>
	public static void AddCompleteDelegate(Action act) {
		if (Instance ==  null) {
			return ;
		}

		completeCB += act;
	}

	public static void RemoveCompleteDelegate(Action act) {
		if (Instance ==  null) {
			return ;
		}

		completeCB -= act;
	}

	void SteupConditionsPanel(int scenario, int chapter, int no) {
		var conditions = EventData.GetEventConditions(scenario, chapter, no);

		if (conditions != null) {
			int n = conditions.Length;
			// Conditions beyond the number of locators are dropped. Each condition's integer value
			// indexes triggerConditionTexs.
			n = Math.Min(n, triggerConditionLocators.Length);

			props.tiggerConditions = new GameObject[n];

			for (int i = 0; i < n; i++) {
				GameObject obj = Instantiate(triggerConditionPrefab) as GameObject;
				obj.transform.parent = triggerConditionLocators[i];
				obj.transform.localPosition = Vector3.zero;
				Renderer renderer = obj.GetComponent<Renderer>();
				renderer.material.mainTexture = triggerConditionTexs[(int)conditions[i]];
				props.tiggerConditions[i] = obj;
			}
		}
		else {
			// An empty array rather than null, so the plot can loop over it without a check.
			props.tiggerConditions = new GameObject[0];
		}
	}

	delegate CharStatus delFindCharID(int i);

	public EventCast CreateCast(CharType t) {
		return CreateCast(FindCharID(t));
	}

	/// <summary>
	/// Finds the status for a character model in the slots or actors passed to LoadLevel, team 1
	/// first. If nothing matches, it falls back to CharDBHolder.GetStatus(model, 0).
	/// </summary>
	CharStatus FindCharID(CharType t) {
		CharStatus rst = null;
		delFindCharID fn = null;
		int model = t.ToModel();

		if (slots != null) {
			fn = (int i) => { 
				return Array.Find(slots[i], p=>p != null && p.charID.model == model);
			};
		}
		else if(actors != null) {
			fn = (int i) => {
				foreach (var u in actors[i]) {
					PartyBehaviour p = u as PartyBehaviour;
					if (p == null) {
						continue;
					}
					if (p.leaderStatus.charID.model == model) {
						return p.leaderStatus;
					}
					if (p.fellowStatus.charID.model == model) {
						return p.fellowStatus;
					}
				}
				return null;
			};
		}

		if (fn != null) {
			// The null-coalescing operator tries team 0 only when team 1 has no match.
			rst = fn(1) ?? fn(0);
		}

		return rst ?? CharDBHolder.GetStatus(model, 0);
	}

	/// <summary>
	/// Returns null when the prefab is unset or has no EventCast. The status must be non-null,
	/// because its name and paperdoll are read.
	/// </summary>
	public EventCast CreateCast(CharStatus status) {
		if (prefabEventCastPanel == null) {
			return null;
		}

		GameObject     obj = (GameObject)Instantiate(prefabEventCastPanel);
		obj.name = string.Format("Event Cast: {0}", status.name);
		EventCast cast = obj.GetComponent<EventCast>();

		if (cast == null) {
			Destroy(obj);
			return null;
		}

		cast.Init(status.paperdoll);
		return cast;
	}

	/// <summary>
	/// Buffs only work when the event was started with battle actors.
	/// </summary>
	public void AddBuff(CharType t, BuffEffect.Type type, float amount, float duration) {
		if (actors == null) {
			print("There is no actors!");
			return ;
		}

		AddBuff(FindParty(t), type, amount, duration);
	}

	public void AddBuff(BuffTarget target, BuffEffect.Type type, float amount, float duration) {
		if (actors == null) {
			print("There is no actors!");
			return ;
		}

		BattleActor	t = null;

		switch (target) {
		case BuffTarget.EnemyParty1:		t = FindParty  (1, 0);	break ;
		case BuffTarget.EnemyParty2:		t = FindParty  (1, 1);	break ;
		case BuffTarget.EnemyParty3:		t = FindParty  (1, 2);	break ;
		case BuffTarget.Outpost1:			t = FindOutpost(1, 0);	break ;
		case BuffTarget.Outpost2:			t = FindOutpost(1, 1);	break ;
		case BuffTarget.Homebase:			t = FindHomebase(1);	break ;

		case BuffTarget.FriendOutpost1:		t = FindOutpost(0, 0);	break ;
		case BuffTarget.FriendOutpost2:		t = FindOutpost(0, 1);	break ;
		case BuffTarget.FriendHomebase:		t = FindHomebase(0);	break ;

		// The All targets buff every actor on one team and return. A target not listed leaves t
		// null, so nothing is buffed.
		case BuffTarget.FriendAll:
			foreach (var item in actors[0]) {
				AddBuff(item, type, amount, duration);
			}
			return ;

		case BuffTarget.EnemyAll:
			foreach (var item in actors[1]) {
				AddBuff(item, type, amount, duration);
			}
			return ;
		}

		AddBuff(t, type, amount, duration);
	}

	void AddBuff(BattleActor ba, BuffEffect.Type type, float amount, float duration) {
		if (ba != null) {

			// A dead party is first repositioned and repopped, then given a large negative damage,
			// which heals it before the buff is applied.
			if (ba.isDead && ba is PartyBehaviour) {
				// Revive party from the dead.
				PartyBehaviour pb = ba as PartyBehaviour;
				pb.ResetPosition();
				pb.Repop();
				pb.DoDamage(null, -9999f, false, false);
			}

			ba.AddBuff(type, amount, duration, null, BuffEffect.CasterType.Scenario);
		}
	}

	BattleActor FindParty(CharType t) {
		int model = t.ToModel();
		delFindTeam	fn = (int team) => {
			return Array.Find(actors[team], x=>{
				PartyBehaviour p = x as PartyBehaviour;
				return p != null && (p.leaderStatus.charID.model == model || p.fellowStatus.charID.model == model);
			});
		};
		// Matches either the leader's or the fellow's model, searching the enemy team before the
		// friendly one.
		return fn(1) ?? fn(0);
	}

	/// <summary>
	/// no counts only PartyBehaviour entries, in array order; null is returned when the team has
	/// fewer parties.
	/// </summary>
	BattleActor FindParty(int team, int no) {
		int		cnt = 0;

		foreach (var u in actors[team]) {
			if (u is PartyBehaviour) {
				if (no == cnt) {
					return u;
				}
				cnt++;
			}
		}
		return null;
	}

	BattleActor FindOutpost(int team, int no) {
		int cnt = 0;

		foreach (var u in actors[team]) {
			// Home bases are outposts too, so they are excluded by name to keep the outpost
			// numbering to ordinary outposts.
			if (u is OutpostBehaviour && !u.name.Contains("Homebase")) {
				if (no == cnt) {
					return u;
				}
				cnt++;
			}
		}
		return null;
	}

	BattleActor FindHomebase(int team) {
		return Array.Find(actors[team],
			delegate(BattleActor x) {
				return x is OutpostBehaviour && x.name.Contains("Homebase");
			}
		);
	}

	delegate BattleActor delFindTeam(int i);


}
