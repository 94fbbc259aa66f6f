/*
 * Drives the computer-controlled team (TEAM_ID 1), choosing a tactic for each of its three party
 * slots. Start derives a difficulty ratio from the selected chapter and scenario, collects the
 * opponents' parties and outposts from team1 and this side's outposts from team2, puts every
 * active party into a short wait, and queues scripted specas from the battle triggers. Update
 * refreshes outpost flags on their own timers, fires queued specas when their timing and team
 * power allow, and refills every empty state slot. It uses DoTheBestForSpeca when that party has
 * an armed speca order and DecideNextTactics otherwise. Tactics are components added to this
 * GameObject; they read shared state back through the controller.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public partial class EnemyController : GameControllerBase
{
	/// <summary>
	/// TEAM_ID is this side in GameManager calls; TEAM_ID - 1 (0) is the opposing side used for HP
	/// and power comparisons in DecideNextTactics.
	/// </summary>
	private const int TEAM_ID = 1;

	/// <summary>
	/// Compared with a squared distance, so an outpost counts as free only when no living opposing
	/// party is within 8 units of it.
	/// </summary>
	private const float FREE_RANGE = 64.0f;

	/// <summary>Burst tactics</summary>
	[System.Serializable]
	public class TacticalWeight
	{
		/// <summary>
		/// Each field multiplies one term of the dangerous sum in DecideNextTactics. Only the sign
		/// of the total survives normalisation, so the weights decide which terms win, not how
		/// large the result is.
		/// </summary>
		public float teamHP = 3.0f;
		public float myHP = 2.0f;
		public float power = 1.0f;
		public float teamBalance = 3.0f;
		public float buff = 3.0f;
		public float debuff = 1.0f;
	}
	public TacticalWeight tacticalWeight = new TacticalWeight();

	public enum Difficulty
	{
		Sheep,
		Easy,
		Normal,
		Hard,
		Hell,
	}
	/// <summary>
	/// Start overwrites this with Easy, Normal or Hard whenever a BattleConfig exists, so Sheep and
	/// Hell only apply without one.
	/// </summary>
	public Difficulty difficulty = Difficulty.Normal;

	private BattleConfig battleConfig;
	private int teamSize = 0;

	// scripted specas waiting for their timing
	private struct ReservedSpeca
	{
		/// <summary>
		/// Index into parties and states, produced by GetPartyIDByTriggerTarget.
		/// </summary>
		public int partyID;
		public PartyBehaviour caster;
		public GameObject specaPrefab;
		public SpecaBehaviour speca;
		public EventTrigger trigger;

		public ReservedSpeca(int partyID, PartyBehaviour caster, EventTrigger trigger)
		{
			this.partyID = partyID;
			this.caster = caster;
			// Snapshot taken at Start; Update compares it with the party's current prefab to know
			// whether the leader must be switched before casting.
			this.specaPrefab = caster.specaPrefab;
			this.speca = caster.speca;
			this.trigger = trigger;
		}

		/// <summary>
		/// Returns false after timingMax and true inside the window. Before timingMin it returns
		/// true if the missing power is at most 0.1 times the time left; e.g. cost 10, power 8,
		/// timingMin 30: at elapsed 5 the allowance is 2.5, so true; at elapsed 15 it is 1.5, so
		/// false.
		/// </summary>
		public bool IsAlmostReady(float elapsed, float power)
		{
			if (elapsed > this.trigger.timingMax)
				return false;
			if (elapsed >= this.trigger.timingMin)
				return true;

			var diff = this.speca.cost - power; // power difference
			if (diff <= (this.trigger.timingMin - elapsed) * 0.1f)
				return true;

			return false;
		}
	}
	/// <summary>
	/// Sorted by cost in Start; Update removes entries once they are cast or expired.
	/// </summary>
	private List<ReservedSpeca> reservedSpeca = new List<ReservedSpeca>();

	/// <summary>
	/// One tactic component per party slot, indexed like parties. A slot reads as empty once its
	/// component is destroyed, because Unity's == reports destroyed objects as null.
	/// </summary>
	private TacticsBase[] states = new TacticsBase[3];
	/// <summary>
	/// Cooldown in seconds set after a voluntary speca is readied; it blocks the next voluntary
	/// attempt until it reaches 0.
	/// </summary>
	private float specaTimer = 0f;
	/// <summary>
	/// Carries over between calls: DecideNextTactics adds new terms to the previous value, reduces
	/// the total to its sign and then subtracts difficultyRatio. With Normal (0.3) the result is
	/// therefore 0.7, -0.3 or -1.3.
	/// </summary>
	private float dangerous = 0f; // -1.0f ~ +1.0f

	public PartyBehaviour[] allyParties { get { return this.parties; } } // to be used in states
	public OutpostBehaviour[] allyOutposts { get; private set; }
	/// <summary>
	/// Parallel to allyOutposts; true when a visible opposing party is within that party's cover
	/// range of the outpost.
	/// </summary>
	public bool[] allyOutpostsIsBusy { get; private set; }

	public PartyBehaviour[] enemyParties { get; private set; }
	public OutpostBehaviour[] enemyOutposts { get; private set; }
	/// <summary>
	/// Parallel to enemyOutposts; true when no living opposing party stands within FREE_RANGE.
	/// </summary>
	public bool[] enemyOutpostsIsFree { get; private set; }

	/// <summary>
	/// These are first-run delays; after each check Update resets them from difficultyRatio.
	/// </summary>
	private float busyCheckInterval = 5.0f;
	private float freeCheckInterval = 3.0f;

	/// <summary>
	/// At most one active order; it is created from a reservation in Update or by ReadySpeca, and
	/// replaced ones are destroyed.
	/// </summary>
	internal EnemyStateSpeca currentSpecaOrder { get; private set; }

	/// <summary>
	/// Maps a trigger target to the party slot that will cast. EnemyParty1 uses slot 1 when fewer
	/// than two parties are active, e.g. teamSize 1 gives slot 1. Any unlisted target also falls
	/// back to slot 1.
	/// </summary>
	private int GetPartyIDByTriggerTarget(int teamSize, EventTrigger.Target targetType)
	{
		switch (targetType)
		{
			case EventTrigger.Target.EnemyOutpost1: return 0;
			case EventTrigger.Target.EnemyHomebase: return 1;
			case EventTrigger.Target.EnemyOutpost2: return 2;
			case EventTrigger.Target.EnemyParty1:
				return (teamSize < 2) ? 1 : 0;
			case EventTrigger.Target.EnemyParty2: return 1;
			case EventTrigger.Target.EnemyParty3: return 2;
		}
		return 1; // homebase, if invalid input
	}

	/// <summary>
	/// 1 for Sheep down to 0 for Hell. Higher values mean longer check intervals, more random
	/// roaming and resting, and fewer specas and melee skills.
	/// </summary>
	public float difficultyRatio { get; private set; }

	private void Start()
	{
		this.battleConfig = FindObjectOfType(typeof(BattleConfig)) as BattleConfig;
		if (this.battleConfig != null)
		{
			// Indices are zero-based, so chapter 1 and scenario 2 give 2*3 = 6, which is Normal; 0
			// and 0 give 1, which is Easy; products of 8 or more give Hard.
			var lv = (battleConfig.SelectedChapter + 1) * (battleConfig.SelectedScenario + 1);
			if (lv < 4)
				difficulty = Difficulty.Easy;
			else
				if (lv < 8)
					difficulty = Difficulty.Normal;
				else
					difficulty = Difficulty.Hard;
		}

		// teamSize counts active parties. It also bounds the random indices into enemyParties and
		// enemyOutposts in DecideNextTactics.
		foreach (var party in parties)
			if (party.gameObject.active)
				this.teamSize++;

		// simple difficulty -> ratio
		switch (this.difficulty)
		{
		case Difficulty.Sheep:
			this.difficultyRatio = 1.0f;
			break;
		case Difficulty.Easy:
			this.difficultyRatio = 0.5f;
			break;
		case Difficulty.Normal:
			this.difficultyRatio = 0.3f;
			break;
		case Difficulty.Hard:
			this.difficultyRatio = 0.1f;
			break;
		case Difficulty.Hell:
			this.difficultyRatio = 0.0f;
			break;
		}

		// team1 holds the opponents and team2 this controller's side, so the "enemy" and "ally"
		// names are from this AI's point of view.
		this.enemyParties = this.gameManager.team1.GetComponentsInChildren<PartyBehaviour>();
		this.enemyOutposts = this.gameManager.team1.GetComponentsInChildren<OutpostBehaviour>();
		this.enemyOutpostsIsFree = new bool[this.enemyOutposts.Length];
		this.allyOutposts = this.gameManager.team2.GetComponentsInChildren<OutpostBehaviour>();
		this.allyOutpostsIsBusy = new bool[this.allyOutposts.Length];

		// initial Wait
		for (int i = 0; i < 3; ++i)
		{
			if (parties[i].gameObject.active)
				this.states[i] = gameObject.AddComponent<EnemyStateWait>().Initialize(Random.Range(3.0f, 6.0f) * difficultyRatio, parties[i]);
		}

		if (this.battleConfig != null)
		{
			foreach (EventTrigger et in this.battleConfig.Triggers)
			{
				foreach (EventTrigger.Condition ec in et.conditions)
				{
					// Each matching condition adds one reservation, so a trigger that lists this
					// condition twice reserves twice.
					if (ec == EventTrigger.Condition.PreSpellcardEnemy)
					{
						var partyID = GetPartyIDByTriggerTarget(this.teamSize, et.target);
						this.reservedSpeca.Add(
							new ReservedSpeca(
								partyID,
								this.parties[partyID],
								et));
					}
				}
			}
			// Ascending cost; the comparison floors the difference, so costs less than 1 apart
			// compare as equal only when a is the larger.
			this.reservedSpeca.Sort((a, b) => Mathf.FloorToInt(a.speca.cost - b.speca.cost));
		}
	}

	private void Update()
	{
		// Decrement and test in one step. The reset gives 8 s at Normal, 2 s at Hell and 22 s at
		// Sheep.
		if ((busyCheckInterval -= BattleTime.deltaTime) <= 0)
		{
			busyCheckInterval = 2 + difficultyRatio * 20; // delay with lower difficultyRatio
			// check allyOutpostIsBusy
			for (int i = 0; i < this.allyOutposts.Length; ++i)
			{
				this.allyOutpostsIsBusy[i] = false;
				foreach (var ep in this.enemyParties)
				{
					if(ep.isCloaked)
						continue;

					// Adds 4 squared units of margin to the party's cover range; cloaked parties
					// are ignored.
					if ((ep.position1 - this.allyOutposts[i].position1).sqrMagnitude <= ep.status.coverRangeSqr + 4)
					{
						this.allyOutpostsIsBusy[i] = true;
						break;
					}
				}
			}
		}

		if ((freeCheckInterval -= BattleTime.deltaTime) <= 0)
		{
			// Reset gives 9 s at Normal and 3 s at Hell.
			freeCheckInterval = 3 + difficultyRatio * 20; // delay with lower difficultyRatio
			// check enemyOutpostsIsFree
			for (int i = 0; i < this.enemyOutposts.Length; ++i)
			{
				this.enemyOutpostsIsFree[i] = true;
				foreach (var ep in this.enemyParties)
				{
					if (!ep.isAlive)
						continue;

					if ((ep.position1 - this.enemyOutposts[i].position1).sqrMagnitude < FREE_RANGE)
					{
						this.enemyOutpostsIsFree[i] = false;
						break;
					}
				}
			}
		}

		// Elapsed battle time, measured on the same scale as trigger.timingMin and timingMax.
		int elapsed = this.gameManager.timeLimit - this.gameManager.timeRemain;
		// reservedSpeca treatment
		this.reservedSpeca.RemoveAll(reserved =>
		{
			if (currentSpecaOrder != null && currentSpecaOrder.eventTrigger != null) return false; // wait current Speca
			if (reserved.trigger.timingMax < elapsed) return true; // expired
			// A party still in its wait state defers the reservation without dropping it.
			if (this.states[reserved.partyID] != null && this.states[reserved.partyID] is EnemyStateWait) return false; // check readiness later
			if (reserved.IsAlmostReady(elapsed, this.gameManager.GetSpecaPower(TEAM_ID)))
			{
				// ready
				if (currentSpecaOrder != null)
					Destroy(currentSpecaOrder);
				// Destroying the slot's state lets the loop below refill it, through
				// DoTheBestForSpeca once the speca is affordable.
				if (this.states[reserved.partyID] != null)
					Destroy(this.states[reserved.partyID]);
				if (parties[reserved.partyID].specaPrefab != reserved.specaPrefab)
					parties[reserved.partyID].SwitchLeaderChar();
				
				currentSpecaOrder = gameObject.AddComponent<EnemyStateSpeca>();
				currentSpecaOrder.speca = reserved.speca;
				currentSpecaOrder.eventTrigger = reserved.trigger;
				// float.MaxValue keeps a scripted order from timing out.
				currentSpecaOrder.Initialize(float.MaxValue, reserved.caster, this.FindNearestSpecaTarget(reserved.caster, reserved.speca));
				return true;
			}
			return false; // wait more
		});

		this.specaTimer = Mathf.Max(0, this.specaTimer - BattleTime.deltaTime);
		for (int i = 0; i < 3; ++i)
		{
			// Slots that are inactive, dead or not accepting input keep their state untouched.
			if (!parties[i].gameObject.active || !parties[i].isAlive || !parties[i].canTakeInput)
				continue; // leaderless parties shouldn't be the enemy's problem
			
			// An armed order needs this party as owner, a full cooldown for leader slot 0 and
			// enough team power. Only then is the empty slot filled with a move toward the speca
			// target.
			if (currentSpecaOrder != null
					&& currentSpecaOrder.owner == parties[i]
					&& currentSpecaOrder.owner.GetSpecaTimeRatio(0) >= 1
					&& currentSpecaOrder.speca.cost <= gameManager.GetSpecaPower(TEAM_ID))
			{
				if (this.states[i] == null)
					this.states[i] = this.DoTheBestForSpeca(
						currentSpecaOrder.timer, currentSpecaOrder.owner, currentSpecaOrder.target, currentSpecaOrder.speca);
			}
			else
			{
				// no current state, decide
				if (this.states[i] == null)
					this.states[i] = this.DecideNextTactics(parties[i]);
			}
		}
	}

	private BattleActor FindNearest(PartyBehaviour party, BattleActor[] actors)
	{
		// Excludes the party itself and adds 2000 to dead or cloaked actors, so a living one at
		// distance 30 (squared) beats a dead one at 5. First throws if no actor remains.
		return actors
			.Where(a => a != party)
			.OrderBy(a => (a.position1 - party.position1).sqrMagnitude + (!a.isAlive || a.isCloaked ? 2000 : 0))
			.First();
	}

	private BattleActor FindNearestSpecaTarget(PartyBehaviour party, SpecaBehaviour speca)
	{
		// The filter selects the candidate array; Self and the broad filters aim at the nearest
		// opposing party.
		switch (speca.filter)
		{
			case SpecaBehaviour.FilterType.None:
			case SpecaBehaviour.FilterType.All:
			case SpecaBehaviour.FilterType.Self:
				return FindNearest(party, enemyParties);

			case SpecaBehaviour.FilterType.AllyParty:
			case SpecaBehaviour.FilterType.AllyPartyAndSummon:
				return FindNearest(party, allyParties);

			case SpecaBehaviour.FilterType.AllyOutpost:
				return FindNearest(party, allyOutposts);

			case SpecaBehaviour.FilterType.EnemyParty:
			case SpecaBehaviour.FilterType.EnemyPartyAndSummon:
				return FindNearest(party, enemyParties); 

			case SpecaBehaviour.FilterType.EnemyOutpost:
				return FindNearest(party, enemyOutposts);

			// Resurrection!!
			case SpecaBehaviour.FilterType.DeadAlly:
				// Picks the first dead party in array order, not the nearest, or null when all are
				// alive.
				foreach (var p in allyParties)
					if (!p.isAlive) // any
						return p;
				return null;

			case SpecaBehaviour.FilterType.DeadEnemy:
				foreach (var p in enemyParties)
					if (!p.isAlive) // any
						return p;
				return null;
		}
		print("something wrong at FindNearestSpecaTarget");
		// Falls back to the caster itself as the target.
		return party; // error
	}

	/// <summary>
	/// Turns a speca's effect into a movement state toward its target: Attack for hostile effects
	/// and Defend for supportive ones. A Buff aimed at another team's actor uses Attack.
	/// </summary>
	private TacticsBase DoTheBestForSpeca(float time, PartyBehaviour owner, BattleActor target, SpecaBehaviour speca)
	{
		// the actual target?
		switch (speca.effectType)
		{
			// no effect (resurrection), almost never comes here
			case SpecaBehaviour.EffectType.None:
				return gameObject.AddComponent<EnemyStateDefend>().Initialize(time, owner, owner.home);

			// my priority ally
			case SpecaBehaviour.EffectType.Buff:
				if (target.teamID != owner.teamID)
					return gameObject.AddComponent<EnemyStateAttack>().Initialize(time, owner, target);
				else
					return gameObject.AddComponent<EnemyStateDefend>().Initialize(time, owner, target);

			// my priority enemy
			case SpecaBehaviour.EffectType.Debuff:
				return gameObject.AddComponent<EnemyStateAttack>().Initialize(time, owner, target);

			case SpecaBehaviour.EffectType.Damage:
				return gameObject.AddComponent<EnemyStateAttack>().Initialize(time, owner, target);

			// pass for the hurt guy
			case SpecaBehaviour.EffectType.Heal:
				return gameObject.AddComponent<EnemyStateDefend>().Initialize(time, owner, target);

			case SpecaBehaviour.EffectType.Dispel:
				return gameObject.AddComponent<EnemyStateAttack>().Initialize(time, owner, target);

			case SpecaBehaviour.EffectType.Purify:
				return gameObject.AddComponent<EnemyStateDefend>().Initialize(time, owner, target);

			case SpecaBehaviour.EffectType.Summon:
				return gameObject.AddComponent<EnemyStateAttack>().Initialize(time, owner, target);
		}
		print("something wrong at DoTheBestForSpeca");
		return gameObject.AddComponent<EnemyStateRoam>().Initialize(time, owner, Vector3.zero);
	}

	private TacticsBase TryReadySpeca(float time, PartyBehaviour owner, bool changeLeader)
	{
		// changeLeader looks at the fellow's speca and cooldown slot 1 instead of the current
		// leader's slot 0.
		var spec = (changeLeader ? owner.fellowStatus : owner.leaderStatus).speca;
		if (spec == null) return null; // no speca to use

		var speca = spec.GetComponent<SpecaBehaviour>();

		// not time, not ready, lazy check by difficulty..
		if (((changeLeader ? owner.GetSpecaTimeRatio(1) : owner.GetSpecaTimeRatio(0)) < 1) ||
			 (speca.cost > gameManager.GetSpecaPower(TEAM_ID)) ||
			 (Random.Range(0f, 1f) - 0.1f < difficultyRatio)) // lazy check.. 10% less for every bursting
			return null;

		var target = FindNearestSpecaTarget(owner, speca);
		// Let's brast!! simple checks
		switch (speca.effectType)
		{
			case SpecaBehaviour.EffectType.None: // resurrection
				if (target && (speca.filter == SpecaBehaviour.FilterType.DeadAlly || speca.filter == SpecaBehaviour.FilterType.DeadEnemy))
					return ReadySpeca(time, owner, target, changeLeader);
				break;
			case SpecaBehaviour.EffectType.Buff: // gimme or us
				// The thresholds move with dangerous: at 0.7 a Buff needs the target above 0.4 -
				// 0.35 = 5% HP.
				if (target.currentHPRatio > 0.4f - dangerous/2) // not bad
					return ReadySpeca(time, owner, target, changeLeader);
				break;
			case SpecaBehaviour.EffectType.Debuff: // gimme or them
				if (target.currentHPRatio <= 0.4f - dangerous/2) // good to use
					return ReadySpeca(time, owner, target, changeLeader);
				break;
			case SpecaBehaviour.EffectType.Damage: // gimme or them
				if (target.currentHPRatio > 0.1f) // gimme them
					return ReadySpeca(time, owner, target, changeLeader);
				break;
			case SpecaBehaviour.EffectType.Heal: // mine or them
				// At dangerous 0.7 the limit is min(0.9, 0.833), so heal below 83% HP.
				if (target.currentHPRatio < Mathf.Min(0.9f, 0.6f + dangerous/3)) // not perfect
					return ReadySpeca(time, owner, target, changeLeader);
				break;
			case SpecaBehaviour.EffectType.Dispel: // gimme or them
				// Overrides the nearest target with the first opposing party carrying a Party-cast
				// effect.
				foreach (var p in this.enemyParties)
					foreach (var bf in p.GetComponents<BuffEffect>())
						if (bf.casterType == BuffEffect.CasterType.Party) // one of their buff
							return ReadySpeca(time, owner, p, changeLeader);
				break;
			case SpecaBehaviour.EffectType.Purify: // gimme or us
				// Likewise picks the first own party carrying an Enemy-cast effect.
				foreach (var p in this.allyParties)
					foreach (var bf in p.GetComponents<BuffEffect>())
						if (bf.casterType == BuffEffect.CasterType.Enemy) // one of our debuff
							return ReadySpeca(time, owner, p, changeLeader);
				break;
			case SpecaBehaviour.EffectType.Summon: // gimme or them
				return ReadySpeca(time, owner, target, changeLeader);
		}
		return null;
	}

	private TacticsBase ReadySpeca(float time, PartyBehaviour owner, BattleActor target, bool changeLeader)
	{
		// The leader switch must succeed first; then owner.speca refers to the new leader's speca.
		if (changeLeader && !owner.SwitchLeaderChar())
			return null;

		// Called only when no order exists, because DecideNextTactics checks currentSpecaOrder
		// before trying.
		currentSpecaOrder = gameObject.AddComponent<EnemyStateSpeca>();
		currentSpecaOrder.speca = owner.speca;
		currentSpecaOrder.Initialize(time, owner, target);
		return this.DoTheBestForSpeca(time, owner, target, owner.speca); // let's go!
	}

	/// <summary>
	/// Checks options in a fixed order and returns the first that applies: random roam, random
	/// rest, speca, last-stand defence, offensive moves when dangerous is high, retreat, random
	/// outpost attack, and finally an attack on a random opposing party.
	/// </summary>
	private TacticsBase DecideNextTactics(PartyBehaviour owner)
	{
		var count = parties.Where(p => p.isAlive).Count();
		var flag = 0;
		var spell = 0;

		bool preventAttack = false;
		// flag counts effects cast by the Party caster type and spell those cast by Enemy; a
		// DontAttack effect disables the attack branches below.
		foreach (var e in owner.GetComponents<BuffEffect>())
		{
			if (e.casterType == BuffEffect.CasterType.Party)
				flag++;
			else if (e.casterType == BuffEffect.CasterType.Enemy)
				spell++;

			if (e.type == BuffEffect.Type.DontAttack)
				preventAttack = true;
		}

		// dangerous degree sum up
		dangerous += (gameManager.GetTeamHPRatio(TEAM_ID - 1) - gameManager.GetTeamHPRatio(TEAM_ID)) * tacticalWeight.teamHP;
		dangerous += (1.0f - owner.currentHPRatio) * tacticalWeight.myHP;
		dangerous += ((gameManager.GetSpecaPower(TEAM_ID - 1) - gameManager.GetSpecaPower(TEAM_ID)) / 12) * tacticalWeight.power;
		dangerous += (enemyParties.Where(p => p.isAlive).Count() - count) * tacticalWeight.teamBalance;
		dangerous -= flag * tacticalWeight.buff;
		dangerous += spell * tacticalWeight.debuff;
		// Dividing by the absolute value leaves -1, 0 or +1; the zero check avoids dividing by
		// zero.
		if (dangerous != 0.0f)
			dangerous /= Mathf.Abs(dangerous);
		dangerous -= difficultyRatio; // decrease offensiveness for lower difficulty

		// Tactic duration: 10 to 13 seconds at Normal and exactly 10 at Hell.
		float time = Random.Range(10.0f, 10.0f + 10.0f * difficultyRatio);
		// ROAM for anything
		if (Random.Range(0.0f, 1.0f) + 0.2f < difficultyRatio)
		{
			// x is pushed by dangerous*8 and clamped to ±12; e.g. dangerous 0.7 shifts it by 5.6.
			var toPos = new Vector3(
				Mathf.Clamp((Random.Range(-4.0f, 4.0f)) + (dangerous * 8.0f), -12.0f, 12.0f),
				0, 
				Random.Range(-12.0f, 12.0f));
			return gameObject.AddComponent<EnemyStateRoam>().Initialize(time, owner, toPos);
		}
		// have a rest
		if (Random.Range(0.0f, 1.0f) + 0.2f < difficultyRatio)
			return gameObject.AddComponent<EnemyStateWait>().Initialize(time / 5.0f, owner);

		// or SPECA
		if (currentSpecaOrder == null
				&& specaTimer <= 0
				&& Random.Range(0.0f, 1.0f) > difficultyRatio)
		{
			TacticsBase aboutToExec;
			// Tries the current leader's speca first, then the fellow's through a leader switch.
			aboutToExec = TryReadySpeca(time, owner, false); // this
			if (aboutToExec == null)
				aboutToExec = TryReadySpeca(time, owner, true); // next
			if (aboutToExec != null)
			{
				specaTimer = 1.0f; // delay
				return aboutToExec;
			}
		}

		// our team is almost down, hold the busy outposts
		if (gameManager.GetTeamHPRatio(TEAM_ID) <= 0.1f + difficultyRatio * 0.2f)
		{
			// lastStrike
			for (int i = 0; i < allyOutpostsIsBusy.Length; ++i)
				if (allyOutpostsIsBusy[i] && allyOutposts[i].isAlive)
					return gameObject.AddComponent<EnemyStateDefend>().Initialize(time, owner, allyOutposts[i]);
		}

		// Reachable only when the normalised sign is +1 and the ratio is below 0.2, i.e. Hard
		// (0.9) or Hell (1.0).
		if (dangerous > 0.8f) // that offensive...
		{
			// first we should protect what we've taken
			for (int i = 0; i < allyOutpostsIsBusy.Length; ++i)
				if (allyOutpostsIsBusy[i] && allyOutposts[i].isAlive)
					return gameObject.AddComponent<EnemyStateDefend>().Initialize(time, owner, allyOutposts[i]);
			// next, we stop them from growing
			if (!preventAttack)
				for (int i = 0; i < enemyOutpostsIsFree.Length; ++i)
					if (enemyOutpostsIsFree[i] && enemyOutposts[i].isAlive)
						return gameObject.AddComponent<EnemyStateAttack>().Initialize(time, owner, enemyOutposts[i]);
		}

		// we should escape
		if (flag < 2 && owner.currentHPRatio < (0.4f + 0.2f * dangerous))
			return gameObject.AddComponent<EnemyStateRecover>().Initialize(time, owner);

		// chance to break through outposts, higher with higher difficulty
		if (!preventAttack && Random.Range(0.0f, 1.0f) < (1.0f - difficultyRatio) * 0.3f)
			return gameObject.AddComponent<EnemyStateAttack>().Initialize(time, owner, enemyOutposts[Random.Range(0, this.teamSize)]);
		// have to kill someone
		return gameObject.AddComponent<EnemyStateAttack>().Initialize(time, owner, enemyParties[Random.Range(0, this.teamSize)]);
	}

	// --- TACTICS ---
	internal abstract class TacticsBase : MonoBehaviour
	{
		/// <summary>
		/// Filled in Awake from the same GameObject, so tactics work only when added to the
		/// controller's own object, as AddComponent above does.
		/// </summary>
		protected EnemyController controller { get; private set; }
		protected GameManager gman { get; private set; }

		public float timer { get; protected set; }
		private PartyBehaviour owner_;
		/// <summary>
		/// Setting the owner also caches its SkillMelee, which may be null.
		/// </summary>
		public PartyBehaviour owner
		{
			get { return owner_; }
			protected set
			{
				owner_ = value;
				melee = value.GetComponent<SkillMelee>();
			}
		}

		private SkillMelee melee;
		private float meleeTimer = 0f;

		/// <summary>
		/// Runs its checks at most once per second of calls. It fires only at full melee rate, for
		/// a visible, living, non-hiding party in range, with chance 1 - ratio. It then moves to
		/// 0.8 units short of that party, e.g. from 5 units away to 4.2 units along the line.
		/// </summary>
		protected bool TryToUseMeleeSkill()
		{
			if ((meleeTimer -= BattleTime.deltaTime) > 0)
				return false;
			meleeTimer = 1f;
			// nearest enemy & probabilistic
			if (owner.canTakeInput && melee != null && melee.rate >= 1.0f &&
				owner.nearestEnemyInRange is PartyBehaviour &&
				owner.nearestEnemyInRange.isAlive &&
				!owner.nearestEnemyInRange.isCloaked &&
				Random.Range(0f, 1f) < (1.0f - controller.difficultyRatio))
			{
				// enemy is hiding..?
				foreach (var be in owner.nearestEnemyInRange.GetComponents<BuffEffect>())
					if (be.type == BuffEffect.Type.Hiding)
						return false;
				// ok
				var dist = owner.nearestEnemyInRange.position1 - owner.position1;
				owner.MoveTo(owner.nearestEnemyInRange.position1 - (dist.normalized * 0.8f));
				return true;
			}
			return false;
		}
		
		private void Awake()
		{
			this.controller = this.GetComponent<EnemyController>();
			this.gman = this.controller.gameManager;
		}

		private float reposTimer = 0;
		/// <summary>
		/// Finds the opposing party nearest to pivot within its cover range squared plus 2. If the
		/// owner is on the far side of pivot from that party and closer to pivot than the party is,
		/// it steps one unit from pivot toward it, placing itself in between.
		/// </summary>
		protected bool TryRepositionToNearestEnemy(PartyBehaviour owner, Vector3 pivot)
		{
			if ((reposTimer -= BattleTime.deltaTime) > 0)
				return false;
			reposTimer = 1f;

			// find near sorted enemy near AT POSITION
			var ee = controller.enemyParties
				.Select(e => new { e, dir = e.position1 - pivot })
				.Select(a => new { a, dist = a.dir.sqrMagnitude })
				.Where(a => (a.a.e.isAlive && !a.a.e.isCloaked))
				.OrderBy(a => a.dist)
				.Select(a => new { actor = a.a.e, direction = a.a.dir.normalized, distance = a.dist });

			// Count and First each enumerate the lazy query.
			if (ee.Count() <= 0)
				return false; // no target nearby

			var target = ee.First();
			if (target.distance > Mathf.Pow(target.actor.status.coverRange, 2) + 2)
				return false; // too far

			// enemy is hiding..?
			foreach (var be in target.actor.GetComponents<BuffEffect>())
				if (be.type == BuffEffect.Type.Hiding)
					return false;

			// let's guard!
			var ray = pivot - owner.position1;
			var dayr = ray.sqrMagnitude;
			if (owner.canTakeInput && Vector3.Dot(ray, target.direction) > 0 && dayr < target.distance)
			{
				owner.MoveTo(pivot + target.direction);
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Tactics that need only a duration and an owner.
	/// </summary>
	internal abstract class PassiveTacticsBase : TacticsBase
	{
		/// Self
		public PassiveTacticsBase Initialize(float time, PartyBehaviour owner)
		{
			// Setting the owner runs the setter that caches the melee skill.
			this.timer = time;
			this.owner = owner;
			return this;
		}
	}
	/// <summary>
	/// Tactics that also track a target actor.
	/// </summary>
	internal abstract class AgressiveTacticsBase : TacticsBase
	{
		public BattleActor target { get; private set; }
		public AgressiveTacticsBase Initialize(float time, PartyBehaviour owner, BattleActor target)
		{
			this.timer = time;
			this.owner = owner;
			this.target = target;
			return this;
		}

		private float closeTimer;
		protected bool TryMoveCloseIfSpecaMode()
		{
			// The cooldown resets only after the cloak and hiding checks pass, so a hidden target
			// is rechecked on every call.
			if ((closeTimer -= BattleTime.deltaTime) > 0 || target.isCloaked)
				return false;

			// enemy is hiding..?
			foreach (var be in target.GetComponents<BuffEffect>())
				if (be.type == BuffEffect.Type.Hiding)
					return false;

			closeTimer = 1f;
			if (owner.canTakeInput && controller.currentSpecaOrder != null && controller.currentSpecaOrder.owner == owner)
			{
				if (gman.GetSpecaPower(owner.teamID) < controller.currentSpecaOrder.speca.cost ||
					owner.GetSpecaTimeRatio(0) < 1)
					// not enough?
					return false;

				// Reach of the current speca's area; forms not listed keep 1, and whole-side or
				// battlefield forms skip moving.
				float loveRange = 1f;
				switch (controller.currentSpecaOrder.speca.area.form)
				{
					case SpecaBehaviour.AreaType.Form.AllySide:
					case SpecaBehaviour.AreaType.Form.EnemySide:
					case SpecaBehaviour.AreaType.Form.BattleField:
						return false; // we can't move close
					case SpecaBehaviour.AreaType.Form.Square:
						loveRange = controller.currentSpecaOrder.speca.area.offset +
							controller.currentSpecaOrder.speca.area.height_angle;
						break;
					case SpecaBehaviour.AreaType.Form.Circle:
						loveRange = controller.currentSpecaOrder.speca.area.offset +
							controller.currentSpecaOrder.speca.area.width_radius;
						break;
					case SpecaBehaviour.AreaType.Form.Torus:
						loveRange = controller.currentSpecaOrder.speca.area.width_radius;
						break;
				}
				// do we need to move?
				var dist = (owner.position1 - target.position1).sqrMagnitude;
				// Moves only when the target is inside cover range but beyond reach; e.g.
				// coverRangeSqr 36 and reach 3 move for squared distances between 9 and 36.
				if (owner.status.coverRangeSqr > dist && dist > loveRange * loveRange)
				{
					owner.MoveTo(target.position1);
					return true;
				}
			}
			return false;
		}

	}
	/// <summary>
	/// Tactics aimed at a point, such as the roam destination from DecideNextTactics.
	/// </summary>
	internal abstract class PositionTacticsBase : TacticsBase
	{
		/// <summary>
		/// Gets the position.
		/// </summary>
		/// <value>The position.</value>
		public Vector3 position { get; private set; }
		public PositionTacticsBase Initialize(float time, PartyBehaviour owner, Vector3 position)
		{
			this.timer = time;
			this.owner = owner;
			this.position = position;
			return this;
		}
	}
}
