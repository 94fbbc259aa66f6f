/*
 * Runs one two-team battle scene, from setup through the countdown to the result screen. Awake
 * loads the HUD scene, gathers the active BattleActor children sorted by name and creates the
 * controllers that fit this peer's network role. Start tunes story-mode HP, builds the HP
 * indicators and minimap markers, then WaitForReady plays the fade and the opening event, enables
 * the controllers and sets startTime. From then on LateUpdate advances BattleTime, plays queued
 * cutins one at a time with battle time frozen, counts down the timer, fills speca power and,
 * except on clients, decides the finish. Actions that peers must agree on go out as RPCs to all
 * peers when a NetworkManager exists and are called directly otherwise, with actors sent as their
 * index in allActors_.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BattleMode = BattleConfig.BattleMode;

[RequireComponent (typeof(NetworkView))]
public class GameManager : MonoBehaviour {
	/// <summary>
	/// Added to an actor's position1 to give the camera point for cutins.
	/// </summary>
	public static readonly Vector3 CAMERA_TARGET_OFFSET = Vector3.up * 1.1f;
	/// <summary>
	/// Minimap markers are spawned this far above their actor.
	/// </summary>
	public static readonly Vector3 MARKER_OFFSET = Vector3.up * 400.0f;

	private const float FADE_TIME = 1.0f;
	/// <summary>
	/// Seconds the opening notice stays up before the controllers are enabled.
	/// </summary>
	private const float START_TIME = 4.0f;
	/// <summary>
	/// Seconds between the game-over display and the end events or fade-out.
	/// </summary>
	private const float END_TIME = 10.0f;
	/// <summary>
	/// Multiplies elapsed battle seconds before they are subtracted from timeLimit.
	/// </summary>
	private const float GAME_TIMER_SCALE = 1.0f;

	/// <summary>
	/// Starting cap of each team's speca power; DecreasePowerMax lowers a team's cap by 1 per call.
	/// </summary>
	internal const float SPECA_POWER_MAX = 12.0f;
	/// <summary>
	/// With boost 0.05 is added, so filling 12 units from zero takes 120 seconds normally and 80
	/// seconds boosted.
	/// </summary>
	internal const float SPECA_POWER_PERSEC = 0.1f;

	/// <summary>
	/// The TimeUp states come from comparing outpost HP when the timer reaches zero; the plain Won
	/// states come from a team's HP ratio reaching zero.
	/// </summary>
	public enum FinishState {
		NotYet,
		Team1Won,
		Team1WonTimeUp,
		Team2Won,
		Team2WonTimeUp,
		Draw,
	}

	public enum AdditionalInput {
		NotYet,
		Yes,
		No,
	}

	/// <summary>
	/// Tests one trigger against the elapsed seconds, one attacking character's status and the
	/// victim's trigger target.
	/// </summary>
	public delegate bool BattleTriggerChecker (EventTrigger trigger, float time, CharStatus status, EventTrigger.Target target);

	public GameObject team1;
	public GameObject team2;
	public GameObject spectatorController;
	public GameObject playerController;
	public GameObject enemyController;
	public GameObject partyHP;
	public GameObject outpostHP;
	public GameObject retreatCutin;
	public GameObject eliminateCutin;
	public GameObject outpostDestroyedCutin;
	public GameObject onmyoCutin;
	public GameObject notifyPanel;
	public GameObject minimapMarkerPrefab;
	public GameObject shadowBlob;

	public SoundManager soundManager;
	public AudioClip IntroBGM;
	public AudioClip MainBGMIntro;
	public AudioClip MainBGM;
	public AudioClip WinBGM;
	public AudioClip LoseBGM;
	public AudioClip SpecaSE;
	public AudioClip PchunSE;
	public AudioClip TimeUpSE;

	public AdditionalInput additionalInput {get; private set;}
	/// <summary>
	/// When offline the value is set at once; online it goes by RPC to all peers, this one
	/// included, as 1 or 0.
	/// </summary>
	public void SetAdditionalInput (bool value) {
		if (Network.peerType == NetworkPeerType.Disconnected) {
			additionalInput = value ? AdditionalInput.Yes : AdditionalInput.No;
		}
		else {
			networkView.RPC("SetAdditionalInputImpl", RPCMode.All, value ? 1 : 0);
		}

	}
	[RPC]
	private void SetAdditionalInputImpl (int value) {
		// Any value other than 1 counts as No.
		additionalInput = value == 1 ? AdditionalInput.Yes : AdditionalInput.No;
	}
	public void ClearAdditionalInput () {
		additionalInput = AdditionalInput.NotYet;
	}

	/// <summary>
	/// An actor's index here is its ID in RPCs, so every peer must hold the same list in the same
	/// order; Awake sorts it by name, and removing destroyed actors in LateUpdate shifts the IDs
	/// after them.
	/// </summary>
	private List<BattleActor> allActors_;
	internal BattleActor[] allActors {
		// Returns a new array, so callers can loop over it while the list changes.
		get { return allActors_.ToArray(); }
	}
	internal SmoothFollowCamera mainCamera {get; private set;}
	/// <summary>
	/// Lowered only through SyncTimeCount, which ignores larger values.
	/// </summary>
	internal int timeRemain {get; private set;}
	/// <summary>
	/// Stays 0 until WaitForReady finishes; LateUpdate skips all battle logic while it is 0.
	/// </summary>
	private float startTime;
	private BattleHUD hud;
	private NetworkManager netman;

	public int timeLimit = 99;
	public Vector2 fieldSize = Vector2.one * 20.0f;

	private OutpostBehaviour[] homebases = new OutpostBehaviour[2];
	/// <summary>
	/// Maps enemy actor names to the targets used by event triggers; filled in Awake only when a
	/// BattleConfig exists.
	/// </summary>
	private Dictionary<string, EventTrigger.Target> triggerTargets = new Dictionary<string, EventTrigger.Target>();
	private BattleConfig battleConfig;
	private IndicatorHolder indicatorHolder;

	public bool isPlayingCutin { get { return this.currentCutin != null; } }
	/// <summary>
	/// Enumerator of the cutin at the head of cutinQueue; that cutin stays queued until the
	/// enumerator finishes.
	/// </summary>
	private IEnumerator currentCutin;
	private Queue<CutinSequence> cutinQueue = new Queue<CutinSequence>();

	private float[] specaPower = new float[2];
	private bool[] boost = new bool[2];
	private float[] specaPowerMax = {SPECA_POWER_MAX, SPECA_POWER_MAX};
	public void AddActor(BattleActor actor) {
		allActors_.Add(actor);
	}
	/// <summary>
	/// Null gives 99 and an actor not in the list gives -1; GetActorFromID turns either back into
	/// null while the list holds fewer than 100 actors.
	/// </summary>
	public int GetActorID (BattleActor actor) {
		if (actor == null) {
			return 99;
		}
		return allActors_.IndexOf(actor);
	}
	public BattleActor GetActorFromID (int actorID) {
		if (actorID < 0 || allActors_.Count <= actorID) {
			return null;
		}
		return allActors_[actorID];
	}
	public float GetSpecaPower (int teamID) {
		return specaPower[teamID];
	}
	/// <summary>
	/// The value is clamped to 0..cap, so a negative amount can lower it but never changes the
	/// gauge. The gauge only shows the local team: team 0 offline or on the server, team 1 on a
	/// client, and only after the fade-in. Example: cap 12, power 11.5 gives min(11, 11.5) = 11
	/// gauge units.
	/// </summary>
	public void AddSpecaPower (int teamID, float amount) {
		specaPower[teamID] = Mathf.Clamp(specaPower[teamID] + amount, 0.0f, specaPowerMax[teamID]);
        if (amount < 0.0f) {
            return;
        }
		if (netman) {
			if (Network.isServer && teamID != 0) {
				return;
			}
			if (Network.isClient && teamID != 1) {
				return;
			}
		}
		else {
			if (teamID != 0) {
				return;
			}
		}
        if (Time.timeSinceLevelLoad > FADE_TIME) {
			int units = Mathf.FloorToInt(Mathf.Min(specaPowerMax[teamID] - 1.0f, specaPower[teamID]));
			(GameObject.FindObjectOfType(typeof(PowerGauge)) as PowerGauge).Extend(units);
        }
	}
	/// <summary>
	/// Example: cap 12 and power 11.7 become cap 11 and power 11, and the local gauge is crashed
	/// down to 11 units.
	/// </summary>
	public void DecreasePowerMax (int teamID) {
		specaPowerMax[teamID] = Mathf.Max(0.0f, specaPowerMax[teamID] - 1.0f);
		specaPower[teamID] = Mathf.Clamp(specaPower[teamID], 0.0f, specaPowerMax[teamID]);
		if (netman) {
			if (Network.isServer && teamID != 0) {
				return;
			}
			if (Network.isClient && teamID != 1) {
				return;
			}
		}
		else {
			if (teamID != 0) {
				return;
			}
		}
        if (Time.timeSinceLevelLoad > FADE_TIME) {
			int units = Mathf.FloorToInt(specaPowerMax[teamID]);
			(GameObject.FindObjectOfType(typeof(PowerGauge)) as PowerGauge).Crash(units);
        }
	}
	public void SetPowerBoost (int teamID, bool isBoost) {
		boost[teamID] = isBoost;
	}
	/// <summary>
	/// Subtracts the damage taken by every outpost of the team, its homebase included, from the
	/// homebase's full HP. Example: homebase HP 500, homebase damaged by 100 and one outpost by 50
	/// gives 350. The result is never below 0.
	/// </summary>
	public float GetTeamHP (int teamID) {
		float totalDamage = 0.0f;
		foreach(BattleActor actor in allActors) {
			if (actor is OutpostBehaviour && actor.teamID == teamID) {
			 	totalDamage += (actor.status.hp - actor.currentHP);
			}
		}
		return Mathf.Max(0.0f, homebases[teamID].status.hp - totalDamage);
	}
	public float GetTeamHPRatio (int teamID) {
		// When this reaches 0 for a team, LateUpdate ends the game with the other team winning.
		return GetTeamHP(teamID) / homebases[teamID].status.hp;
	}
	public OutpostBehaviour GetHomebase(int teamID) {
		return homebases[teamID];
	}
	
	/// <summary>
	/// Auto triggers run only offline and with configured triggers. It collects the leader and
	/// fellow statuses of living team-0 parties and the targets of living enemy parties, then
	/// returns the first trigger that reports a hit. Each living enemy party's name must be a key
	/// in triggerTargets, or the lookup throws.
	/// </summary>
	private EventTrigger GetActiveAutoTrigger() {
		if (netman != null || battleConfig == null || battleConfig.Triggers == null) {
			return null;
		}

		List<CharStatus> statuses = new List<CharStatus>();
		List<EventTrigger.Target> targets = new List<EventTrigger.Target>();
		foreach (BattleActor actor in allActors_) {
			PartyBehaviour p = actor as PartyBehaviour;
			if (p == null || !actor.isAlive) {
				continue;
			}
			if (p.teamID == 0) {
				statuses.Add(p.leaderStatus);
				statuses.Add(p.fellowStatus);
			}
			else {
				targets.Add(triggerTargets[p.name]);
			}
		}

		foreach (EventTrigger trigger in battleConfig.Triggers) {
			if (trigger.IsHitAutoTrigger(timeLimit - timeRemain, statuses.ToArray(), targets.ToArray())) {
				return trigger;
			}
		}
		return null;
	}

	/// <summary>
	/// Scales the whole velocity so that an axis about to leave the field stops at its edge.
	/// Example: fieldSize.x 20, x 19, velocity x 2 gives next x 21 and ratio (21-20)/2 = 0.5, so
	/// the velocity is halved and x ends at 20. The z check reuses nextPosition from before the x
	/// scaling.
	/// </summary>
	public void ClampInField (Vector3 position, ref Vector3 velocity) {
		Vector3 nextPosition = position + velocity;
		if (Mathf.Abs(nextPosition.x) > this.fieldSize.x) {
			float ratio = (Mathf.Abs(nextPosition.x) - this.fieldSize.x) / Mathf.Abs(velocity.x);
			velocity = velocity * (1.0f - ratio);
		}
		if (Mathf.Abs(nextPosition.z) > this.fieldSize.y) {
			float ratio = (Mathf.Abs(nextPosition.z) - this.fieldSize.y) / Mathf.Abs(velocity.z);
			velocity = velocity * (1.0f - ratio);
		}
	}

	void OnDestroy () {
		// Keeps BattleTime from staying frozen if the scene ends during a cutin.
		if (BattleTime.isPaused) {
			BattleTime.Unfreeze();
		}
		if (netman && networkView.isMine) {
            Network.RemoveRPCs(this.networkView.viewID);
        }
	}

	void Awake () {
		// The HUD scene finishes loading on a later frame, which is why WaitForReady polls for
		// BattleHUD.
		Application.LoadLevelAdditive("BattleHud");
		this.netman = GameObject.FindObjectOfType(typeof(NetworkManager)) as NetworkManager;
		if (netman) {
			// The view ID comes from the NetworkManager by object name, so RPCs on this view reach
			// the same object on every peer.
			this.networkView.viewID = netman.RetrieveViewID(this.name);
		}
		this.battleConfig = GameObject.FindObjectOfType(typeof(BattleConfig)) as BattleConfig;
		if (this.battleConfig != null) {
			int enemies = 0;
			foreach (CharStatus[] team in this.battleConfig.GetTeams()[1]) {
				if (team[0] != null) {
					enemies++;
				}
			}
			if (enemies == 1) {
				triggerTargets.Add("Party 5", EventTrigger.Target.EnemyParty1);
				GameObject.Find("Outpost 1").SetActiveRecursively(false);
				GameObject.Find("Outpost 3").SetActiveRecursively(false);
				GameObject.Find("Outpost 4").SetActiveRecursively(false);
				GameObject.Find("Outpost 6").SetActiveRecursively(false);
			}
			else if (enemies == 2) {
				triggerTargets.Add("Party 4", EventTrigger.Target.EnemyParty1);
				triggerTargets.Add("Party 5", EventTrigger.Target.EnemyParty2);
				GameObject.Find("Outpost 3").SetActiveRecursively(false);
				GameObject.Find("Outpost 6").SetActiveRecursively(false);
			}
			else {
				triggerTargets.Add("Party 4", EventTrigger.Target.EnemyParty1);
				triggerTargets.Add("Party 5", EventTrigger.Target.EnemyParty2);
				triggerTargets.Add("Party 6", EventTrigger.Target.EnemyParty3);
			}
			// These three names are added for every enemy count, even when their outposts were
			// disabled above.
			triggerTargets.Add("Homebase 5", EventTrigger.Target.EnemyHomebase);
			triggerTargets.Add("Outpost 4", EventTrigger.Target.EnemyOutpost1);
			triggerTargets.Add("Outpost 6", EventTrigger.Target.EnemyOutpost2);
		}

		this.indicatorHolder = new GameObject("Indicators").AddComponent<IndicatorHolder>();
        this.indicatorHolder.gameObject.layer = LayerMask.NameToLayer("GUI");

		// Only active actors, sorted by name, so every peer builds the same ID order.
		this.allActors_ = this.GetComponentsInChildren<BattleActor>().Where(a => a.gameObject.active).OrderBy(a => a.name).ToList();
		// Spectators get a spectator controller. The server drives parties 1 to 3 and a client
		// drives parties 4 to 6. Offline, the player drives 1 to 3 and an EnemyController drives 4
		// to 6.
		if (netman && netman.state == NetworkManager.State.Spectating) {
			SpectatorController spec = (Instantiate(spectatorController) as GameObject).GetComponent<SpectatorController>();
			spec.transform.parent = this.transform;
		}
		else if (Network.isServer) {
			PlayerController player = (Instantiate(playerController) as GameObject).GetComponent<PlayerController>();
			player.HideCursor();
			player.transform.parent = this.transform;
			player.parties[0] = GameObject.Find("Party 1").GetComponent<PartyBehaviour>();
			player.parties[1] = GameObject.Find("Party 2").GetComponent<PartyBehaviour>();
			player.parties[2] = GameObject.Find("Party 3").GetComponent<PartyBehaviour>();
		}
		else if (Network.isClient) {
			PlayerController player = (Instantiate(playerController) as GameObject).GetComponent<PlayerController>();
			player.HideCursor();
			player.transform.parent = this.transform;
			player.parties[0] = GameObject.Find("Party 4").GetComponent<PartyBehaviour>();
			player.parties[1] = GameObject.Find("Party 5").GetComponent<PartyBehaviour>();
			player.parties[2] = GameObject.Find("Party 6").GetComponent<PartyBehaviour>();
		}
		else {
			PlayerController player = (Instantiate(playerController) as GameObject).GetComponent<PlayerController>();
			player.HideCursor();
			player.transform.parent = this.transform;
			player.parties[0] = GameObject.Find("Party 1").GetComponent<PartyBehaviour>();
			player.parties[1] = GameObject.Find("Party 2").GetComponent<PartyBehaviour>();
			player.parties[2] = GameObject.Find("Party 3").GetComponent<PartyBehaviour>();

			EnemyController enemy = (Instantiate(enemyController) as GameObject).GetComponent<EnemyController>();
			enemy.transform.parent = this.transform;
			enemy.parties[0] = GameObject.Find("Party 4").GetComponent<PartyBehaviour>();
			enemy.parties[1] = GameObject.Find("Party 5").GetComponent<PartyBehaviour>();
			enemy.parties[2] = GameObject.Find("Party 6").GetComponent<PartyBehaviour>();
		}

		this.mainCamera = Camera.main.GetComponent<SmoothFollowCamera>();
		this.timeRemain = this.timeLimit;
	}

	private IEnumerator Start () {
		BattleTime.Start();

		// In story scenario 0 before chapter 4, actors deactivated since Awake are dropped and the
		// power spot is removed.
		if (this.battleConfig != null && this.battleConfig.Mode == BattleMode.Story && this.battleConfig.SelectedScenario == 0 && this.battleConfig.SelectedChapter < 4) {
			allActors_.RemoveAll(x => !x.gameObject.active);
			Destroy((GameObject.FindObjectOfType(typeof(PowerSpot)) as PowerSpot).gameObject);
		}

		foreach (BattleActor actor in allActors_) {
			if (actor.name.Contains("Homebase")) {
				homebases[actor.teamID] = actor as OutpostBehaviour;
				// Scenario 0 sets homebase exHP from the gap between a target and the status.hp as
				// read, 200 before chapter 2 and 500 before chapter 5, then resets HP. For 500 the
				// outposts that GameObject.Find still finds active get exHP from a quarter of that
				// homebase's hp. This runs once per homebase found.
				if (this.battleConfig != null && this.battleConfig.Mode == BattleMode.Story && this.battleConfig.SelectedScenario == 0) {
					if (this.battleConfig.SelectedChapter < 2) {
						homebases[actor.teamID].status.exHP = 200.0f - homebases[actor.teamID].status.hp;
						homebases[actor.teamID].ResetHP();
					}
					else if (this.battleConfig.SelectedChapter < 5) {
						homebases[actor.teamID].status.exHP = 500.0f - homebases[actor.teamID].status.hp;
						homebases[actor.teamID].ResetHP();
						string[] list = new string[]{"Outpost 1", "Outpost 3", "Outpost 4", "Outpost 6"};
						foreach (string n in list) {
							GameObject go = GameObject.Find(n);
							if (go == null) {
								continue;
							}
							OutpostBehaviour o = go.GetComponent<OutpostBehaviour>();
							o.status.exHP = homebases[actor.teamID].status.hp * 0.25f - o.status.hp;
							o.ResetHP();
						}
					}
				}
			}
			else if (actor.name.Contains("Outpost")){
				// Only non-homebase outposts get an HP indicator.
				OutpostHP ohp = (Instantiate(this.outpostHP) as GameObject).GetComponent<OutpostHP>();
				ohp.SetActor(actor as OutpostBehaviour);
				this.indicatorHolder.AddNode(ohp);
			}
			// Every actor gets a minimap marker. A party's marker follows its leader and shows
			// partyID + 1; other markers follow the actor and hide the number.
			GameObject minimapMarker = Instantiate(minimapMarkerPrefab, actor.position1 + MARKER_OFFSET, Quaternion.identity) as GameObject;
			actor.minimapMarker = minimapMarker;
			actor.minimapNumber = minimapMarker.transform.FindChild("Party No").gameObject;
			actor.damageAlert = minimapMarker.transform.FindChild("DamageAlert").gameObject;
			GameObject skullMark = minimapMarker.transform.FindChild("Skull Mark").gameObject;
			skullMark.SetActiveRecursively(false);
			PartyBehaviour party = actor as PartyBehaviour;
			if (party) {
				PartyHP php = (Instantiate(this.partyHP) as GameObject).GetComponent<PartyHP>();
				php.SetActor(party);
				this.indicatorHolder.AddNode(php);
				minimapMarker.transform.parent = party.leader.transform;
				minimapMarker.GetComponentInChildren<NumberDisplay>().Value = party.partyID + 1;
				party.skullMark = skullMark;
				party.repopFx = minimapMarker.transform.FindChild("Repop Fx").GetComponent<ParticleSystem>();
			}
			else {
				minimapMarker.transform.parent = actor.transform;
				minimapMarker.GetComponentInChildren<NumberDisplay>().gameObject.SetActiveRecursively(false);
			}
			if (this.shadowBlob != null) {
				actor.SetShadowBlob(this.shadowBlob);
			}
			minimapMarker.renderer.material.color = BattleActor.GetTeamColor(actor.teamID);
		}

		// With a config, each team whose OnmyoDama is set gets an OnmyoBehaviour; without one,
		// both teams get default settings.
		if (this.battleConfig != null) {
			for (int i = 0; i < 2; i++) {
				if (battleConfig.GetOnmyoDama(i) == null) {
					continue;
				}
				OnmyoBehaviour onmyo = (i == 0 ? this.team1 : this.team2).AddComponent<OnmyoBehaviour>();
				onmyo.teamID = i;
				onmyo.Initialize(battleConfig.GetOnmyoDama(i));
			}
		}
		else {
			for (int i = 0; i < 2; i++) {
				OnmyoBehaviour onmyo = (i == 0 ? this.team1 : this.team2).AddComponent<OnmyoBehaviour>();
				onmyo.teamID = i;
				onmyo.Initialize(new OnmyoDama.Settings());
			}
		}

		yield return StartCoroutine(WaitForReady());
	}

	private IEnumerator WaitForReady () {
		// Controllers stay off until the opening sequence ends.
		foreach (GameControllerBase controller in GameObject.FindObjectsOfType(typeof(GameControllerBase))) {
			controller.enabled = false;
		}
		this.mainCamera.distance = this.mainCamera.maxDistance;
		do {
			yield return null;
			this.hud = GameObject.FindObjectOfType(typeof(BattleHUD)) as BattleHUD;
		} while (this.hud == null);
		this.hud.Show(false, true);
		if (this.battleConfig != null) {
			this.battleConfig.PreLoadBattleAsset();
			GameObject.Find("Nameplate 1P").GetComponent<SpriteText>().Text = this.battleConfig.GetTeamName(0);
			GameObject.Find("Nameplate 2P").GetComponent<SpriteText>().Text = this.battleConfig.GetTeamName(1);
		}
		GameObject.Find("Minimap Display").renderer.material.color = Color.clear;
		
		// Network handshake: signal, wait until the semaphore clears, and stop on cancel. That
		// leaves startTime at 0, so LateUpdate never starts the battle.
		if (netman) {
			yield return null;
			netman.SignalSemaphore();
			while (netman.WaitSemaphore()) {
				yield return null;
			}
			if (netman.isReadyStateCanceled) {
				yield break;
			}
		}
		// Jumps to black, then fades to clear over FADE_TIME.
		FadeManager.Fade(Color.black, 0.0f);
		FadeManager.Fade(Color.clear, FADE_TIME);
		while (FadeManager.isFading) {
			yield return null;
		}
		// The opening event is fired directly rather than queued, since LateUpdate does not
		// process the cutin queue while startTime is 0.
		EventTrigger trigger = this.GetActiveAutoTrigger();
		if (trigger != null) {
			FireEvent(trigger, true);
		}
		while (this.isPlayingEvent) {
			yield return null;
		}
		this.hud.Show(true, false);
		iTween.ColorTo(GameObject.Find("Minimap Display"), iTween.Hash(
			"color", Color.gray,
			"easetype", iTween.EaseType.easeInExpo,
			"time", 0.5f
		));
		soundManager.PlayBGM(IntroBGM, false);
		NotifyPanelBehaviour panel = (Instantiate(this.notifyPanel) as GameObject).GetComponent<NotifyPanelBehaviour>();
		panel.Notify(NotifyPanelBehaviour.Type.Open);
		yield return new WaitForSeconds(START_TIME);
		panel.Vanish();
		foreach (GameControllerBase controller in GameObject.FindObjectsOfType(typeof(GameControllerBase))) {
			controller.enabled = true;
		}
		if (SaveData.StartWithBirdview) {
			mainCamera.isBirdViewMode = true;
		}
		else {
			mainCamera.distance = mainCamera.maxDistance * 0.8f;
		}
		// From here LateUpdate runs the battle, measuring the countdown from this BattleTime
		// value.
		this.startTime = BattleTime.time;
		
		if (MainBGMIntro != null) {
			soundManager.PlayBGMWithIntro(this.MainBGMIntro, this.MainBGM, true);
		}
		else {
			soundManager.PlayBGM(this.MainBGM, true);
		}
	}

	public bool isPlayingEvent {get; private set;}

	/// <summary>
	/// Sets Unity's time scale to 0 for the event, so the minimap tweens use ignoretimescale. The
	/// trigger is marked used before loading. The callback clears isPlayingEvent, restores time
	/// scale 1 and, only with recoverHud, shows the HUD and minimap again.
	/// </summary>
	public AsyncOperation FireEvent(EventTrigger trigger, bool recoverHud) {
		Time.timeScale = 0.0f;
		this.hud.Show(false, false);
		iTween.ColorTo(GameObject.Find("Minimap Display"), iTween.Hash(
			"color", Color.clear,
			"easetype", iTween.EaseType.easeOutQuad,
			"time", 0.5f,
			"ignoretimescale", true
		));
		this.isPlayingEvent = true;
		trigger.IsUsed = true;
		return EventDirector.LoadLevel(
			trigger.id,
			new BattleActor[][]{ team1.GetComponentsInChildren<BattleActor>(), team2.GetComponentsInChildren<BattleActor>() },
			() => {
				this.isPlayingEvent = false;
				if (recoverHud) {
					this.hud.Show(true, false);
	                iTween.ColorTo(GameObject.Find("Minimap Display"), iTween.Hash(
	                    "color", Color.gray,
	                    "easetype", iTween.EaseType.easeOutQuad,
	                    "time", 0.5f,
						"ignoretimescale", true
	                ));
				}
				Time.timeScale = 1.0f;
			}
		);
	}

	/// <summary>
	/// The victim's name must be a key in triggerTargets. Each trigger is tested against the
	/// attacker's leader and then its fellow, and every hit is queued, so one call can queue
	/// several events.
	/// </summary>
	public void CheckBattleTrigger (BattleTriggerChecker checker, PartyBehaviour attacker, BattleActor victim) {
		if (this.battleConfig != null && this.battleConfig.Triggers != null) {
			float time = timeLimit - timeRemain;
			EventTrigger.Target target = triggerTargets[victim.name];
			foreach (EventTrigger trigger in battleConfig.Triggers) {
				bool hit = checker(trigger, time, attacker.leaderStatus, target) || checker(trigger, time, attacker.fellowStatus, target);
				if (hit) {
					this.QueueEvent(trigger, true);
				}
			}
		}
	}

	private void LateUpdate () {
		BattleTime.Update();
		// Before the battle starts only BattleTime advances.
		if (startTime == 0.0f) {
			return;
		}
		// Removes actors destroyed since the last frame; Unity reports them as null.
		this.allActors_.RemoveAll(x => x == null);
		// process queued cutin
		while (true) {
			if (this.currentCutin != null) {
				if (currentCutin.MoveNext()) {
					return;
				}
				this.currentCutin = null;
				CutinSequence sequence = cutinQueue.Dequeue();
				if (!sequence.isSelfDestructive) {
					Destroy(sequence.gameObject);
				}
			}
			if (cutinQueue.Count > 0) {
				if (!BattleTime.isPaused) {
					BattleTime.Freeze();
				}
				currentCutin = cutinQueue.Peek().Action();
			}
			else {
				if (BattleTime.isPaused) {
					BattleTime.Unfreeze();
				}
				break;
			}
		}

		// pause in event playing or cutin playing
		if (BattleTime.isPaused || this.isPlayingEvent) {
			return;
		}

		// update time limit
		int newTimeRemain = (this.startTime == 0.0f) ? this.timeLimit : Mathf.Max(0, this.timeLimit - Mathf.FloorToInt((BattleTime.time - this.startTime) * GAME_TIMER_SCALE));
		if (newTimeRemain < this.timeRemain) {
			// Every non-spectating peer sends the new count to all; SyncTimeCount ignores counts
			// above the current one.
			if (this.netman) {
				if (netman.state != NetworkManager.State.Spectating) {
					networkView.RPC("SyncTimeCount", RPCMode.All, newTimeRemain);
				}
			}
			else {
				SyncTimeCount(newTimeRemain);
			}
		}

		// A queued auto event skips power and the finish checks for this frame; the queued cutin
		// freezes time on the next frame.
		EventTrigger autoTrigger = GetActiveAutoTrigger();
		if (autoTrigger != null) {
			this.QueueEvent(autoTrigger, true);
			return;
		}

		// spec power add loop
		for (int i = 0; i < specaPower.Length; i++) {
			float power = SPECA_POWER_PERSEC + (boost[i] ? 0.05f : 0.0f);
			specaPower[i] = Mathf.Min(specaPower[i] + BattleTime.deltaTime * power, specaPowerMax[i]);
		}

		// Only the server or an offline game decides the finish and broadcasts it.
		if (Network.isClient) {
			return;
		}

		// Team 1 is checked first, so it wins if both teams hit zero in the same frame.
		if (GetTeamHPRatio(1) == 0.0f) {
			BroadcastGameOver(FinishState.Team1Won);
		}
		else if (GetTeamHPRatio(0) == 0.0f) {
			BroadcastGameOver(FinishState.Team2Won);
		}
		else if (this.timeRemain <= 0) {
			// At time up every OutpostBehaviour child's current HP, homebases included, counts
			// toward its team; any teamID other than 0 counts for team 2.
			float team1 = 0.0f;
			float team2 = 0.0f;
			foreach (OutpostBehaviour outpost in GetComponentsInChildren<OutpostBehaviour>()) {
				if (outpost.teamID == 0) {
					team1 += outpost.currentHP;
				}
				else {
					team2 += outpost.currentHP;
				}
			}
			if (team1 > team2) {
				BroadcastGameOver(FinishState.Team1WonTimeUp);
			}
			else if (team2 > team1) {
				BroadcastGameOver(FinishState.Team2WonTimeUp);
			}
			else {
				BroadcastGameOver(FinishState.Draw);
			}
		}
	}


	[RPC]
	private void SyncTimeCount (int time) {
		if (time > this.timeRemain) {
			return;
		}
		// Plays the warning sound on each tick from 10 down to 1.
		if (time > 0 && time <= 10) {
			soundManager.PlaySE(TimeUpSE);
		}
		this.timeRemain = time;
	}

	private void BroadcastGameOver (FinishState finishState) {
		if (netman) {
			networkView.RPC("BroadcastGameOverImpl", RPCMode.All, (int)finishState);
		}
		else {
			BroadcastGameOverImpl((int)finishState);
		}
	}

	[RPC]
	private void BroadcastGameOverImpl (int finishState) {
		// BroadcastMessage calls GameOver on this object and on every child that has it.
		BroadcastMessage("GameOver", (FinishState)finishState);
	}

	/// <summary>
	/// Disabling this component stops LateUpdate, so the finish is handled once. Team 1 results
	/// show Win on the server, offline and for spectators and Lose on a client; team 2 results show
	/// the opposite, except that spectators also see Win. A draw plays the lose music.
	/// </summary>
	private void GameOver (FinishState finishState) {
		this.enabled = false;
		mainCamera.isBirdViewMode = false;
		mainCamera.distance = mainCamera.maxDistance;
		NotifyPanelBehaviour panel = (Instantiate(this.notifyPanel) as GameObject).GetComponent<NotifyPanelBehaviour>();
		switch (finishState) {
		case FinishState.Team1Won:
			if (!homebases[1].isDead) {
				homebases[1].Die();
			}
			// A knockout first kills the losing homebase if it is still alive, then shares the
			// time-up display.
			goto case FinishState.Team1WonTimeUp;
		case FinishState.Team1WonTimeUp:
			mainCamera.SetTarget(homebases[1].position1 + Vector3.up);
			if (Network.isClient) {
				if (!netman || netman.state != NetworkManager.State.Spectating) {
					panel.Notify(NotifyPanelBehaviour.Type.Lose);
					soundManager.PlayBGM(LoseBGM, false);
					break;
				}
			}
			panel.Notify(NotifyPanelBehaviour.Type.Win);
			soundManager.PlayBGM(WinBGM, false);
			break;
		case FinishState.Team2Won:
			if (!homebases[0].isDead) {
				homebases[0].Die();
			}
			goto case FinishState.Team2WonTimeUp;
		case FinishState.Team2WonTimeUp:
			mainCamera.SetTarget(homebases[0].position1 + Vector3.up);
			if (Network.isClient || (netman && netman.state == NetworkManager.State.Spectating)) {
				panel.Notify(NotifyPanelBehaviour.Type.Win);
				soundManager.PlayBGM(WinBGM, false);
			}
			else {
				panel.Notify(NotifyPanelBehaviour.Type.Lose);
				soundManager.PlayBGM(LoseBGM, false);
			}
			break;
		case FinishState.Draw:
			panel.Notify(NotifyPanelBehaviour.Type.Draw);
			soundManager.PlayBGM(LoseBGM, false);
			break;
		}
		StartCoroutine(EndGame(finishState, panel));
	}

	private void FireEndGameEvent (EventTrigger[] triggers, NotifyPanelBehaviour panel) {
		// Only the first trigger is used, since the loop breaks after it; an empty array does
		// nothing.
		foreach (EventTrigger trigger in triggers) {
			iTween.ColorTo(GameObject.Find("Minimap Display"), iTween.Hash(
				"color", Color.clear,
				"easetype", iTween.EaseType.easeOutQuad,
				"time", 0.5f,
				"ignoretimescale", true
			));
			panel.FadeOut();
			this.hud.Show(false, false);
			FireEvent(trigger, false);
			break;
		}
	}

	private IEnumerator EndGame(FinishState finishState, NotifyPanelBehaviour panel) {
		// WaitForSeconds uses scaled time, so the wait stalls while an event holds the time scale
		// at 0.
		yield return new WaitForSeconds(END_TIME);

		// Offline story mode plays the win or lose events for this chapter and waits for them; a
		// draw plays none.
		if (this.netman == null && this.battleConfig != null && this.battleConfig.Mode == BattleMode.Story) {
			if (finishState == FinishState.Team1Won || finishState == FinishState.Team1WonTimeUp) {
				FireEndGameEvent(EventData.AggregateForWin(battleConfig.SelectedScenario, battleConfig.SelectedChapter, battleConfig.GetTeamMembers(0)), panel);
			}
			else if (finishState == FinishState.Team2Won || finishState == FinishState.Team2WonTimeUp) {
				FireEndGameEvent(EventData.AggregateForLose(battleConfig.SelectedScenario, battleConfig.SelectedChapter, battleConfig.GetTeamMembers(0)), panel);
			}
			while (this.isPlayingEvent) {
				yield return null;
			}
		}

		FadeManager.Fade(Color.black, FADE_TIME);
		yield return new WaitForSeconds(FADE_TIME);
		// Online the NetworkManager handles the result; offline the chapter select scene is
		// loaded.
		if (netman) {
			netman.EndGame(finishState);
		}
		else {
			Application.LoadLevel("ChapterSelect");
		}
	}


	public void QueueCutin (CutinSequence sequence) {
		cutinQueue.Enqueue(sequence);
	}

	/// <summary>
	/// Nothing happens without a prefab or before the speca is ready. The first enemy party with a
	/// CounterSpell buff whose amount is at least the squared distance to the caster counters it.
	/// Example: distance 3 gives 9, so an amount of 9 or more counters.
	/// </summary>
	public void InvokeSpeca(PartyBehaviour caster, BattleActor[] targets, Vector3 direction) {
		if (caster.specaPrefab == null) {
			return;
		}
		if (!caster.specaIsReady) {
			return;
		}
		PartyBehaviour counter = null;
		foreach (PartyBehaviour a in allActors.Where(a => a is PartyBehaviour && a.teamID != caster.teamID)) {
			foreach (BuffEffect buff in a.GetComponents<BuffEffect>()) {
				if (buff.type == BuffEffect.Type.CounterSpell) {
					float sq = (a.position1 - caster.position1).sqrMagnitude;
					if (sq <= buff.amount) {
						counter = a;
						break;
					}
				}
			}
			if (counter) {
				break;
			}
		}
		if (counter) {
			if (this.netman) {
				networkView.RPC("InvokeCounterSpecaRP", RPCMode.All, GetActorID(caster), GetActorID(counter));
			}
			else {
				InvokeCounterSpecaImpl(caster, counter);
			}
		}
		else if (this.netman) {
			// Actor IDs are packed as two-digit numbers joined by colons, caster first. Example:
			// caster 3 with targets 7 and 12 gives "03:07:12".
			StringBuilder args = new StringBuilder(GetActorID(caster).ToString("D2"), targets.Length * 3 + 2);
			foreach (BattleActor target in targets) {
				args.AppendFormat(":" + GetActorID(target).ToString("D2"));
			}
			networkView.RPC("InvokeSpecaRP", RPCMode.All, args.ToString(), direction);
		}
		else {
			InvokeSpecaImpl(caster, targets, direction);
		}
	}

	[RPC]
	private void InvokeCounterSpecaRP (int casterID, int counterID) {
		InvokeCounterSpecaImpl(GetActorFromID(casterID) as PartyBehaviour, GetActorFromID(counterID) as PartyBehaviour);
	}

	private void InvokeCounterSpecaImpl (PartyBehaviour caster, PartyBehaviour counter) {
		// The prefab is spawned at (0, 0, -30), and its cost is taken from the caster's team power
		// without going below zero.
		SpecaBehaviour speca = (Instantiate(caster.specaPrefab, Vector3.back * 30.0f, Quaternion.identity) as GameObject).GetComponent<SpecaBehaviour>();
		specaPower[caster.teamID] = Mathf.Max(0.0f, specaPower[caster.teamID] - speca.cost);
		speca.Initialize(
			caster,
			counter,
			caster.position1 + CAMERA_TARGET_OFFSET,
			() => {
				soundManager.PlaySE(SpecaSE);
			}
		);
		QueueCutin(speca);
	}

	[RPC]
	private void InvokeSpecaRP (string actorsList, Vector3 direction) {
		// The first entry is the caster and the rest are targets; IDs that match no actor become
		// null.
		string[] idList = actorsList.Split(new char[]{':'}, System.StringSplitOptions.RemoveEmptyEntries);
		PartyBehaviour caster = GetActorFromID(System.Int32.Parse(idList[0])) as PartyBehaviour;
		List<BattleActor> targets = new List<BattleActor>();
		for (int i = 1; i < idList.Length; i++) {
			targets.Add(GetActorFromID(System.Int32.Parse(idList[i])));
		}
		InvokeSpecaImpl(caster, targets.ToArray(), direction);
	}

	private void InvokeSpecaImpl (PartyBehaviour caster, BattleActor[] targets, Vector3 direction) {
		SpecaBehaviour speca = (Instantiate(caster.specaPrefab, Vector3.back * 30.0f, Quaternion.identity) as GameObject).GetComponent<SpecaBehaviour>();
		specaPower[caster.teamID] = Mathf.Max(0.0f, specaPower[caster.teamID] - speca.cost);
		speca.Initialize(
			caster,
			direction,
			targets,
			caster.position1 + CAMERA_TARGET_OFFSET,
			() => {
				soundManager.PlaySE(SpecaSE);
			}
		);
		QueueCutin(speca);
	}

	public void InvokeOnmyoDama (int teamID) {
		if (this.netman) {
			networkView.RPC("InvokeOnmyoDamaRP", RPCMode.All, teamID);
		}
		else {
			InvokeOnmyoDamaRP(teamID);
		}
	}

	[RPC]
	private void InvokeOnmyoDamaRP (int teamID) {
		// Teams given no OnmyoBehaviour in Start have nothing to play.
		OnmyoBehaviour onmyo = (teamID == 0) ? team1.GetComponent<OnmyoBehaviour>() : team2.GetComponent<OnmyoBehaviour>();
		if (onmyo == null) {
			return;
		}
		QueueCutin(onmyo);
	}

	public void RetreatCutin (PartyBehaviour party) {
		GameObject cutinSrc;
		// Spectators always get the eliminate cutin; players get the retreat cutin for their own
		// team's parties and the eliminate cutin for the opponent's.
		if (this.netman && this.netman.state == NetworkManager.State.Spectating) {
			cutinSrc = eliminateCutin;
		}
		else if (Network.isClient) {
			cutinSrc = (party.teamID == 1) ? retreatCutin : eliminateCutin;
		}
		else {
			cutinSrc = (party.teamID == 0) ? retreatCutin : eliminateCutin;
		}
		RetreatCutinBehaviour retreat = (Instantiate(cutinSrc) as GameObject).GetComponent<RetreatCutinBehaviour>();
		retreat.Initialize(
			party,
			party.position1 + CAMERA_TARGET_OFFSET,
			() => {
				soundManager.PlaySE(PchunSE);
			}
		);
		QueueCutin(retreat);
	}

	public void OutpostDestroyedCutin (OutpostBehaviour outpost) {
		OutpostDestroyedCutinBehaviour c = (Instantiate(outpostDestroyedCutin) as GameObject).GetComponent<OutpostDestroyedCutinBehaviour>();
		c.Initialize(
			outpost,
			outpost.position1 + CAMERA_TARGET_OFFSET,
			() => {
				soundManager.PlaySE(PchunSE);
			}
		);
		QueueCutin(c);
	}


	public void QueueEvent (EventTrigger trigger, bool recoverHud) {
		// Events are wrapped in an EventQueue object so they play in order with the other cutins
		// in the same queue.
		QueueCutin(new GameObject().AddComponent<EventQueue>().Initialize(this, trigger, recoverHud));
	}
}
