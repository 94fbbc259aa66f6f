/*
 * Holds the combat logic shared by battlefield units: hit points, stats with bonus layers, damage
 * formulas, buffs, cloaking and target search. Damage runs DoDamage → SyncDamage RPC on every peer
 * → ExecuteDamage, which clamps HP, shows indicators and calls Die and battle triggers. Offline,
 * DoDamage calls ExecuteDamage directly. Each LateUpdate counts down the reveal timer, clears
 * finished damage numbers and recomputes the nearest enemy in cover range, which also makes party
 * units suppress or release enemy outposts. Nothing here assigns gman or netman; a null netman
 * selects the offline path, while gman must be set before damage, buff or ally queries run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 戦闘オブジェクトを表すクラス
/// 
/// 注意！ネットワーク接続時は必ずNetworkView.isMine=trueの
/// またはサーバで計算しているキャラに対してコードを実行すること
/// </summary>
[RequireComponent(typeof(NetworkView))]
public abstract class BattleActor : MonoBehaviour
{
	/// <summary>自分の属するチーム。ホストは0、クライアントは1</summary>
	public int teamID = 0;

	protected GameManager gman;
	protected NetworkManager netman;

	PartyBehaviour[] _otherAllyParty = null;
	public PartyBehaviour[] otherAllyParty {
		get {
			if (_otherAllyParty == null) {
				// Built once on first access from gman.allActors: same-team PartyBehaviour actors
				// other than this one. Actors added to allActors later never appear here.
				_otherAllyParty = gman.allActors.Where(a => a != this).Where(a => a.teamID == teamID).Where(a => a is PartyBehaviour).Cast<PartyBehaviour>().ToArray();
			}
			return _otherAllyParty;
		}
	}


	/// <summary>
	/// Rewritten every LateUpdate. It is null, with a distance of float.MaxValue, when nothing
	/// selectable lies within status.coverRange.
	/// </summary>
	public BattleActor nearestEnemyInRange { get; protected set; }
	public float nearestEnemyDistance { get; private set; }

	public bool isInSkima = false;


	public abstract bool isVisible { get; }
	public abstract bool isMoving { get; }
	public abstract bool isAttacking { get; }
	public abstract Vector3 position1 { get; }
	public abstract Vector3 position2 { get; }

	bool _isCloaked = false;
	/// <summary>
	/// Seconds for which a cloaked actor stays exposed after Reveal; LateUpdate counts it down to 0
	/// using BattleTime.deltaTime.
	/// </summary>
	float revealTimer = 0.0f;
	public bool isCloaked {
		get {
			// True only while the cloak flag is set and the timer has run out. For example, after
			// Reveal sets 1.0 and 0.4 s pass, the timer is 0.6 and this reads false; once 1.0 s
			// has passed it reads true again.
			return _isCloaked && revealTimer <= 0.0f;
		}
		set {
			_isCloaked = value;
		}
	}

	public virtual void Reveal() {
		// The timer only starts when the cloak flag is set, so revealing an uncloaked actor
		// changes nothing.
		if (_isCloaked) {
			revealTimer = 1.0f;
		}
	}

	public bool isDead {
		get {
			// Any HP below 1 counts as dead, including the 0.0001 floor that non-owner copies
			// clamp to in ExecuteDamage.
			return currentHP < 1;
		}
	}

	public bool isAlive {
		get {
			// An actor flagged isInSkima counts as not alive even with HP left, so damage, healing
			// and targeting all skip it.
			return (!isInSkima && !isDead);
		}
	}

	public virtual bool isDashing {
		get { return false; }
		protected set { }
	}
	public bool isFreezing = false;

	protected bool isGameOver { get; private set; }



	/// <summary>
	/// ゲーム終了時の後処理
	/// </summary>
	protected virtual void GameOver(GameManager.FinishState finishState) {
		// Set first, so ExecuteDamage ignores damage that arrives later from RPCs or
		// delayed-damage coroutines.
		isGameOver = true;

		foreach (var state in GetComponentsInChildren<MoveState>()) {
			state.ExitState();
		}
		foreach (var state in GetComponentsInChildren<CharStateAutoAttack>()) {
			state.ExitState();
		}
		foreach (BuffEffect buff in GetComponents<BuffEffect>()) {
			buff.Dismiss();
		}
		foreach (var skill in GetComponents<SkillBase>()) {
			skill.enabled = false;
		}
		if (damageAlert != null) {
			damageAlert.renderer.enabled = false;
		}
		// Disabling the component stops LateUpdate, which freezes target search and the reveal
		// timer.
		this.enabled = false;
	}



	/// <summary>
	/// Indexed directly by GetTeamColor, so only ids 0 to 3 are valid.
	/// </summary>
	private static readonly Color[] teamColor =  {
			new Color(0.3f, 0.3f, 1.0f),
			new Color(1.0f, 0.3f, 0.3f),
			new Color(0.15f, 0.15f, 0.5f),
			new Color(0.5f, 0.15f, 0.15f)
        };
	public static readonly Color OVERLAY_COLOR_HIT = new Color(1.0f, 1.0f, 1.0f, 0.6f);

	/// <summary>
	/// Start and end local scales for the damage alert pulse. Y stays 1 in both, so only X and Z
	/// grow.
	/// </summary>
	private static readonly Vector3 XZ_ZERO = new Vector3(0, 1, 0);
	private static readonly Vector3 XZ_FIVE = new Vector3(5, 1, 5);

	public bool isMyTeam {
		get {
			// Online, the server's side is team 0 and the client's is team 1. Offline, team 0 is
			// the local side.
			if (netman) {
				return (Network.isServer && teamID == 0) || (Network.isClient && teamID == 1);
			} else {
				return teamID == 0;
			}
		}
	}

	public static Color GetTeamColor(int id) {
		return teamColor[id];
	}

	public static int GetTeamLayer(int id) {
		// Team id 0 maps to layer "Team1" and id 1 to "Team2".
		return LayerMask.NameToLayer("Team" + (1 + id));
	}


	public float currentHP { get; private set; }

	/// <summary>
	/// status.hp is at least 1, so this never divides by zero. It can exceed 1 after overdose
	/// healing.
	/// </summary>
	public float currentHPRatio { get { return currentHP / status.hp; } }

	public void ZeroHP() {
		currentHP = 0.0f;
	}

	public void ResetHP() {
		currentHP = status.hp;
	}

	public void SetHP(float amount) {
		currentHP = amount;
	}

	/// <summary>現在のパラメータ。レベルや装備品を反映済み</summary>
	public Status status { get; protected set; }
	/// <summary>
	/// Combines base values from character data with the ex bonus fields. Every public stat is
	/// computed on read and clamped, so changing a bonus takes effect at once.
	/// </summary>
	public class Status
	{
		/// <summary>
		/// The pair's base stats are summed. RecalcFireInterval must run after the bases are set,
		/// because it reads range.
		/// </summary>
		public Status(CharStatus leader, CharStatus fellow) {
			this.cost = leader.cost + fellow.cost;
			this.baseHP = leader.hp + fellow.hp;
			this.baseAttack = leader.attack + fellow.attack;
			this.baseDefense = leader.defense + fellow.defense;
			this.baseIntellect = leader.intellect + fellow.intellect;
			this.baseRange = leader.range + fellow.range;
			this.baseSpeed = leader.speed + fellow.speed;
			RecalcFireInterval();
		}

		public Status(CharStatus baseStatus) {
			// A single-character status always gets a fixed cost of 40.
			this.cost = 40.0f;
			this.baseHP = baseStatus.hp;
			this.baseAttack = baseStatus.attack;
			this.baseDefense = baseStatus.defense;
			this.baseIntellect = baseStatus.intellect;
			this.baseRange = baseStatus.range;
			this.baseSpeed = baseStatus.speed;
			RecalcFireInterval();
		}


		#region 強化込みのパラメータ

		public float cost { get; private set; }
		/// <summary>
		/// Every combined stat is floored: 1 for the core stats, 2 for fireInterval and 0 for
		/// repopInterval. For example, baseAttack 3 with exAttack -5 gives attack 1.
		/// </summary>
		public float hp { get { return Mathf.Max(1.0f, baseHP + exHP); } }
		public float attack { get { return Mathf.Max(1.0f, baseAttack + exAttack); } }
		public float defense { get { return Mathf.Max(1.0f, baseDefense + exDefense); } }
		public float intellect { get { return Mathf.Max(1.0f, baseIntellect + exIntellect); } }
		public float range { get { return Mathf.Max(1.0f, baseRange + exRange); } }
		public float speed { get { return Mathf.Max(1.0f, baseSpeed + exSpeed); } }
		public float fireInterval { get { return Mathf.Max(2.0f, baseFireInterval + exFireInterval); } }
		public float repopInterval { get { return Mathf.Max(0.0f, baseRepopInterval + exRepopInterval); } }

		/// <summary>
		/// The formula is 4 + half of baseRange + all of exRange, clamped to 1..12. For example,
		/// baseRange 6 and exRange 2 give 4 + 3 + 2 = 9, and baseRange 20 gives 14, which is cut to
		/// 12.
		/// </summary>
		public float coverRange { get { return Mathf.Clamp(4.0f + baseRange * 0.5f + exRange, 1.0f, 12.0f); } }
		public float coverRangeSqr { get { return coverRange * coverRange; } }

		/// <summary>
		/// The formula is 2.5 + baseSpeed × 0.25 + exSpeed × 0.5, clamped to 1..15. For example,
		/// baseSpeed 10 with no bonus gives 5.
		/// </summary>
		public float velocity { get { return Mathf.Clamp(2.5f + baseSpeed * 0.25f + exSpeed * 0.5f, 1.0f, 15.0f); } }

		#endregion


		#region 強化込み前のパラメータ

		private float baseHP;
		private float baseAttack;
		private float baseDefense;
		private float baseIntellect;
		private float baseRange;
		private float baseSpeed;
		/// <summary>
		/// Defaults remain in force until RecalcFireInterval or SetRejuvenation replace them.
		/// </summary>
		private float baseFireInterval = 5.0f;
		private float baseRepopInterval = 27.0f;
		#endregion


		#region 経験値効果込みのパラメータ

		/// <summary>
		/// Public bonus fields that other code may write directly. Reset zeros all of them.
		/// </summary>
		public float exHP = 0;
		public float exAttack = 0;
		public float exDefense = 0;
		public float exIntellect = 0;
		public float exRange = 0;
		public float exSpeed = 0;

		public float exFireInterval = 0;
		public float exRepopInterval = 0;

		#endregion


		/// <summary>
		/// Reads the combined range, exRange included, so it must be called again whenever exRange
		/// changes. Range 10 or more gives 3.8, range 9 or more gives 4.4, range 8 or more gives
		/// 4.7, and anything lower keeps 5. The fireInterval floor of 2 is applied afterwards.
		/// </summary>
		public void RecalcFireInterval() {
			baseFireInterval = 5.0f;
			if (range >= 10.0f) {
				baseFireInterval -= 1.2f;
			} else if (range >= 9.0f) {
				baseFireInterval -= 0.6f;
			} else if (range >= 8.0f) {
				baseFireInterval -= 0.3f;
			}
		}

		/// <summary>
		/// Clears every bonus and recomputes the fire interval, since range may have dropped.
		/// baseRepopInterval is left as it is.
		/// </summary>
		public void Reset() {
			exHP = 0;
			exAttack = 0;
			exDefense = 0;
			exIntellect = 0;
			exRange = 0;
			exSpeed = 0;
			exFireInterval = 0;
			exRepopInterval = 0;
			RecalcFireInterval();
		}

		/// <summary>
		/// Replaces the default repop interval of 27 with 20 for the ex version or 24 otherwise.
		/// Nothing here restores 27.
		/// </summary>
		public void SetRejuvenation(bool isEx) {
			if (isEx) {
				baseRepopInterval = 20.0f;
			} else {
				baseRepopInterval = 24.0f;
			}
		}

	}




	/// <summary>バリアに当たるか判定し、当たればダメージを与える</summary>
	public static bool CheckAndDamageToBarrier(Vector3 pivot, Vector3 direction, float distance, BattleActor attacker, float damage = 0f, float baseDelay = 0.5f, float bulletSpeed = 0.05f) {
		// The ray is cast at height 1 whatever the pivot's y is. For team 0 the mask is layer
		// "Barrier2" and for team 1 it is "Barrier1". The distance is floored at 0.01 so the ray
		// always has length.
		pivot.y = 1;
		RaycastHit hit;
		Ray ray = new Ray(pivot, direction);
		int mask = 1 << LayerMask.NameToLayer("Barrier" + (2 - attacker.teamID));
		if (Physics.Raycast(ray, out hit, Mathf.Max(0.01f, distance), mask)) {
			// Expects the hit collider's parent to carry an IronWallBehaviour. The delay grows
			// with distance: a hit 6 units away with the defaults gives 0.5 + 6 × 0.05 = 0.8 s.
			var ironWall = hit.collider.transform.parent.GetComponent<IronWallBehaviour>();
			ironWall.Damage(attacker, damage, baseDelay + hit.distance * bulletSpeed);
			return true;
		}
		return false;
	}

	/// <summary>パーティがパーティにダメージを与える際のダメージ計算</summary>
	public static float CalcDamagePartyToParty(BattleActor attacker, BattleActor target) {
		// The integer overloads of Random.Range exclude the upper bound, so randRatio is 95..105
		// and randInt is -5..5. For example, attack 40 against defense 10 gives √4 = 2, then 2 ×
		// 100 = 200, and with randInt -3 the result is 197. A very weak attacker still gets at
		// least 20 before randInt, so 15..25.
		float baseDamage = Mathf.Pow(attacker.status.attack / target.status.defense, 0.5f);
		float randRatio = UnityEngine.Random.Range(95, 106);  // ダメージ幅 +-5% 出力が100を割らないように配慮
		float randInt = UnityEngine.Random.Range(-5, 6);  // +-5の整数乱数
		float final = Mathf.FloorToInt(Mathf.Max(20, baseDamage * randRatio) + randInt);
		return Mathf.Max(1.0f, final);
	}

	/// <summary>パーティの砦への攻撃</summary>
	public static float CalcDamagePartyToOutpost(BattleActor attacker, BattleActor target) {
		// For example, cost 100 and intellect 50 give 1000 × 0.12 + 5 = 125, plus a random float
		// within ±12.5. That sum is floored, then divided by defense without flooring again, so
		// defense 5 gives about 25. The result is never below 1.
		float baseDamage = Mathf.Pow(attacker.status.cost, 1.5f) * 0.12f + attacker.status.intellect / 10.0f;
		float randAmp = baseDamage / 10.0f;
		float final = Mathf.FloorToInt(baseDamage + UnityEngine.Random.Range(-randAmp, randAmp)) / target.status.defense;
		return Mathf.Max(1.0f, final);
	}



	/// <summary>ダメージを受ける共通関数</summary>
	/// <param name="attacker">攻撃したキャラ</param>
	/// <param name="amount">プラスでダメージ・マイナスで回復する 0なら通常攻撃としてダメージを算出する</param>
	/// <param name="indicate">条件を満たした場合にダメージ表示する</param>
	/// <param name="overdose">0～HP量制限を最大値を超えて働かせる（オーバードーズ）なら true</param>
	public void DoDamage(BattleActor attacker, float amount, bool indicate = true, bool overdose = false, bool forceDamage = false, bool backgroundDamage = false) {
		// すでに死にかけのキャラに回復や差し押さえはできない
		if (!isAlive || (attacker != null && !attacker.isAlive)) {
			// Damage from an attacker that has since died is dropped too, which covers delayed
			// hits.
			return;
		}

		// HP満タンなら、回復しない
		if (amount < 0 && this.currentHPRatio >= 1.0f && !overdose) {
			// Healing at full HP is ignored unless overdose is set. This check uses the HP ratio,
			// whereas ExecuteDamage compares HP with the maximum.
			return;
		}

		// 通信時、自分の端末のキャラでなければ処理しない
		if (netman) {
			// 自分の端末内でのみ実行される
			if (!networkView.isMine || netman.state == NetworkManager.State.Spectating) {
				// 無敵チェックだけしておく
				if (attacker != null && amount == 0.0f) {
					// Non-owner peers and spectators never compute damage. For a normal attack
					// they only trigger the first Kirenumononado buff and return; the owner's
					// result reaches them through SyncDamage.
					foreach (BuffEffect buff in GetComponents<BuffEffect>()) {
						if (buff.type == BuffEffect.Type.Kirenumononado) {
							buff.KirenuMononadoAnmariNai();
							break;
						}
					}
				}
				return;
			}
		}

		// ダメージを算出して効果を適用
		if (attacker != null && amount == 0.0f) {
			// 通常の攻撃によるダメージ 倍率の影響を受ける
			float ratio = 1.0f;
			// A NightBird or Hiding buff cancels a normal attack unless forceDamage is set. An
			// AbsorbDamage buff with amount 0 or less also cancels it; otherwise its amount
			// multiplies ratio, so 0.5 halves the damage. A cancel returns mid-loop, so buffs
			// later in the list are not visited.
			foreach (BuffEffect buff in GetComponents<BuffEffect>()) {
				switch (buff.type) {
				case BuffEffect.Type.NightBird:
				case BuffEffect.Type.Hiding:
					if (!forceDamage) return; break;
				case BuffEffect.Type.AbsorbDamage:
					if (buff.amount <= 0)
						return;
					ratio *= buff.amount;
					break;
				case BuffEffect.Type.Kirenumononado:
					buff.KirenuMononadoAnmariNai();
					break;
				}
			}

			if (attacker is PartyBehaviour) {
				if (this is PartyBehaviour) {
					amount = CalcDamagePartyToParty(attacker, this);

					// ライフドレイン処理 生存確認はDoDamageがしてくれる
					float lifedrain = 0.0f;
					foreach (BuffEffect buff in attacker.GetComponents<BuffEffect>()) {
						if (buff.type == BuffEffect.Type.LifeSteal) {
							// Each LifeSteal buff on the attacker adds to the heal. For example,
							// amount 100, ratio 0.5 and a buff amount of 0.2 heal 10. The heal is
							// applied as negative damage to the attacker.
							lifedrain += amount * ratio * buff.amount;
						}
					}
					if (lifedrain > 0.0f) {
						if (netman) {
							// Sent through the attacker's own view with the attacker's current HP,
							// so every peer updates the attacker rather than this target.
							attacker.networkView.RPC("SyncDamage", RPCMode.All,
													 gman.GetActorID(attacker), attacker.currentHP,
													 -lifedrain, 1, 0);
						} else {
							attacker.ExecuteDamage(attacker, -lifedrain, true, false);
						}
					}
				} else if (this is OutpostBehaviour) {
					var outpost = this as OutpostBehaviour;
					// An outpost protected by a party takes no damage; the hit is redirected to
					// DamageToParty.
					if (outpost.isProtectedByParty) {
						outpost.DamageToParty(attacker);
						return;
					}
					amount = CalcDamagePartyToOutpost(attacker, this);
				}
			} else if (attacker is OutpostBehaviour) {
				// Outpostの攻撃で占拠済み砦にダメージを与えることはできない
				if (this is PartyBehaviour) {
					// An outpost hitting a party deals its raw attack with no defense applied. For
					// any other pairing the amount stays 0, and the floor below turns it into 1.
					amount = attacker.status.attack;
				}
				// Outpostの攻撃を占拠済み砦が受けることもできない
				else if (this is OutpostBehaviour) {
					// 不可能につき処理なし
				}
			}

			// 何がどうなろうと最低1
			amount = Mathf.Max(1.0f, amount * ratio);
		}

		// A dashing party takes 25% more damage, then gets speed and attack-lock debuffs lasting
		// max(1, damage ÷ 20), or ÷ 30 if the dash skill is ex. For example, 80 becomes 100, which
		// gives 5 s, or about 3.3 s with ex. Any positive damage also reveals a cloaked actor.
		if (0 < amount) {
			if (this is PartyBehaviour && ((PartyBehaviour)this).isDashing) {
				amount *= 1.25f;
				var skill = GetComponent<SkillDash>();
				int duration = (skill != null && skill.isEx) ? 30 : 20;
				float t = Mathf.Max(1.0f, amount / duration);
				AddBuff(BuffEffect.Type.SpeedBonus, -99.0f, t, null, BuffEffect.CasterType.Ally);
				AddBuff(BuffEffect.Type.DontAttack, 0.0f, t, null, BuffEffect.CasterType.Ally);
			}
			Reveal();
		} else if (isCloaked && !isMyTeam) {
			// Healing or zero damage on a cloaked actor of the other team shows no number.
			indicate = false;
		}

		// Background damage never shows a number, whatever the checks above decided.
		indicate &= !backgroundDamage;
		// 通信ゲームのときは全端末に送る ローカルはそのまま
		if (netman) {
			// 通信するとき
			networkView.RPC("SyncDamage", RPCMode.All,
							gman.GetActorID(attacker), currentHP,
							amount, indicate ? 1 : 0,
							overdose ? 1 : 0);
		} else {
			// ローカルのとき
			ExecuteDamage(attacker, amount, indicate, overdose);
		}
	}

	/// <summary>実際にダメージを処理する関数 RPCでたらい回しにされる</summary>
	/// <param name="attackerID">攻撃したキャラをNo.の形に圧縮したもの</param>
	[RPC]
	void SyncDamage(int attackerID, float actualHP, float amount, int indicateInt, int overdoseInt) {
		// 死んでいたら処理しない
		if (!isAlive) return;

		// ローカルの値としてセットしておく
		currentHP = actualHP;
		// ダメージを処理する
		ExecuteDamage(gman.GetActorFromID(attackerID), amount, indicateInt == 1, overdoseInt == 1);
	}
	/// <summary>
	/// Runs locally offline, or on every peer through SyncDamage, which first overwrites HP with
	/// the owner's value so all copies apply the same amount to the same starting HP.
	/// </summary>
	private void ExecuteDamage(BattleActor attacker, float amount, bool indicate, bool overdose) {
		// すでに試合が終わっていたら何も起こらない
		if (isGameOver || !isAlive || (attacker != null && !attacker.isAlive)) {
			return;
		}

		// HP満タンなら、回復しない
		if (amount < 0 && this.currentHP > this.status.hp && !overdose) {
			// Blocks healing only when HP is above the maximum, so a heal at exactly full HP gets
			// through; the clamp below still caps it.
			return;
		}

		// ダメージを受けた瞬間の色変化
		if (indicate && 0 < amount) {
			HitColorEffect();

		}

		// 数字描画の情報をここで指定する
		if (indicate && damageIndicator != null) {
			// Each new number is placed 20 below the offset of the newest number still on screen.
			// For example, with two numbers at 0 and -20, the third goes to -40. A GameObject
			// named "Indicators" must exist in the scene.
			if (0 < amount && isMyTeam) {
				StartCoroutine(DamageAlertCoroutine());
			}
			Vector3 pos = position1 + Vector3.up;
			float targetOffset = 0.0f;
			if (displayedDamage.Count > 0) {
				// 最後に置かれたもののさらに上に積む
				targetOffset = displayedDamage.Last().offset - 20.0f;
			}
			DamageIndicator indicator =
				((GameObject)Instantiate(damageIndicator)).GetComponent<DamageIndicator>();
			indicator.transform.parent = GameObject.Find("Indicators").transform;
			indicator.Initialize(amount, pos, targetOffset);
			displayedDamage.Add(indicator);
		}

		// オーバードーズ時は最大値の制限を外す
		float maxHP = overdose ? 9999.0f : (status.hp > currentHP) ? status.hp : currentHP;

		// maxHP is 9999 under overdose. Otherwise it is the larger of status.hp and current HP, so
		// surplus from an earlier overdose is not cut off by the next hit. The owner's copy floors
		// HP at 0 and other peers floor it at 0.0001; both count as dead.
		if (netman && !networkView.isMine) {
			currentHP = Mathf.Clamp(currentHP - amount, 0.0001f, maxHP);
		} else {
			currentHP = Mathf.Clamp(currentHP - amount, 0.0f, maxHP);
		}


		// Battle triggers are checked offline only, and skip creatures and self-kills. A fallen
		// team-0 party checks IsHitDefeated with itself as subject; a fallen team-1 actor checks
		// IsHitDefeat with the attacking party as subject.
		if (isDead) {
			// 死亡時の処理
			Die();

			// オンラインではこの処理は行わない
			if (netman == null) {
				// パーティが倒したなら、イベントトリガーをチェックする
				if (attacker is PartyBehaviour && attacker != this && !(this is CreatureBehaviour)) {
					var checkEvent =
						new GameManager.BattleTriggerChecker((tr, time, s, target) =>
															 tr.IsHitDefeated(time, s, target));
					if (this is PartyBehaviour && teamID == 0) {
						gman.CheckBattleTrigger(checkEvent, this as PartyBehaviour, attacker);
					}
					if (teamID == 1) {
						gman.CheckBattleTrigger(
								new GameManager.BattleTriggerChecker((tr, time, s, target) =>
																	 tr.IsHitDefeat(time, s, target)),
								attacker as PartyBehaviour, this);
					}
				}
			}
		} else if (netman == null && attacker is PartyBehaviour &&
						 teamID == 1 && attacker != this && !(this is CreatureBehaviour)) {

			// パーティが敵キャラクタに攻撃を仕掛けた場合
			var checkEvent =
				   new GameManager.BattleTriggerChecker((tr, time, s, target) =>
														tr.IsHitAttack(time, s, target));
			// A team-1 actor that survives a party's hit checks IsHitAttack, again offline only.
			gman.CheckBattleTrigger(checkEvent, attacker as PartyBehaviour, this);
		}
	}




	#region buff

	/// <summary>
	/// Adds the buff on this machine only and returns it, so the caller can adjust it further.
	/// </summary>
	public BuffEffect AddBuff(BuffEffect.Type type, float amount, float duration,
							  PartyBehaviour caster = null, BuffEffect.CasterType casterType = BuffEffect.CasterType.Ally) {
		var buff = gameObject.AddComponent<BuffEffect>();
		buff.Initialize(type, amount, duration, caster, casterType);
		return buff;
	}

	public void AddBuffRP(BuffEffect.Type type, float amount, float duration,
						  PartyBehaviour caster, BuffEffect.CasterType casterType) {
		// Online, only the owner broadcasts, and RPCMode.All applies the buff on the owner too;
		// calls on a non-owner copy do nothing.
		if (netman) {
			if (networkView.isMine) {
				networkView.RPC("AddBuffRPBridge", RPCMode.All,
								(int)type, amount, duration, gman.GetActorID(caster),
								(int)casterType);
			}
		} else {
			AddBuffRPImple(type, amount, duration, caster, casterType);
		}
	}

	[RPC]
	private void AddBuffRPBridge(int type, float amount, float duration,
								 int casterID, int casterType) {
		// The caster id is turned back into an actor via gman and cast to PartyBehaviour.
		AddBuffRPImple((BuffEffect.Type)type, amount, duration,
					   (PartyBehaviour)gman.GetActorFromID(casterID),
					   (BuffEffect.CasterType)casterType);
	}

	private void AddBuffRPImple(BuffEffect.Type type, float amount, float duration,
								PartyBehaviour caster, BuffEffect.CasterType casterType) {
		var buff = gameObject.AddComponent<BuffEffect>();
		buff.Initialize(type, amount, duration, caster, casterType);
	}

	#endregion



	/// <summary>
	/// Pairs an actor with its distance from the searcher; the Find methods return these sorted
	/// nearest first.
	/// </summary>
	public struct BattleActorWithDistance
	{
		public BattleActorWithDistance(BattleActor actor, float distance) {
			this.actor = actor;
			this.distance = distance;
		}
		public BattleActor actor;
		public float distance;
	}


	/// <summary>
	/// Actors that are not alive are never selectable. Unless includeHiding is set, cloaked actors
	/// and actors with a Hiding buff are excluded as well.
	/// </summary>
	private static bool isSelectable(BattleActor actor, bool includeHiding) {
		if (!actor.isAlive) {
			return false;
		}
		if (!includeHiding) {
			if (actor.isCloaked) {
				return false;
			}
			foreach (BuffEffect buff in actor.GetComponents<BuffEffect>()) {
				if (buff.type == BuffEffect.Type.Hiding) {
					return false;
				}
			}
		}
		return true;
	}





	/// <summary>
	/// Caches filled on first use with every enemy-team party or outpost present in the scene at
	/// that moment; later spawns are not added.
	/// </summary>
	PartyBehaviour[] enemies = null;
	OutpostBehaviour[] outposts = null;

	public abstract void Die();

	/// <summary>
	/// Called every LateUpdate. A party first releases every enemy outpost, even when dead, then
	/// re-suppresses each outpost still in range, so suppression holds only while the party stays
	/// within coverRange.
	/// </summary>
	private void FindNearestEnemyInRange() {
		nearestEnemyInRange = null;
		nearestEnemyDistance = float.MaxValue;


		if (enemies == null) {
			enemies = UnityEngine.Object.FindObjectsOfType(typeof(PartyBehaviour))
						 .Cast<PartyBehaviour>()
						 .Where(e => e.teamID != teamID)
						 .ToArray();
		}
		if (outposts == null) {
			outposts = UnityEngine.Object.FindObjectsOfType(typeof(OutpostBehaviour))
						   .Cast<OutpostBehaviour>()
						   .Where(o => o.teamID != teamID)
						   .ToArray();
		}

		// パーティオブジェクトは毎ループ解放処理をかける
		if (this is PartyBehaviour) {
			foreach (OutpostBehaviour outpost in outposts) {
				outpost.ReleasedFrom(this as PartyBehaviour);
			}
		}

		if (!isAlive) {
			return;
		}


		// 近い順に
		foreach (BattleActorWithDistance enm in
				 enemies.Select(e => new { e = e, d = (e.position1 - this.position1).magnitude })
				 .Where(a => isSelectable(a.e, false) && a.d <= status.coverRange)
				 .OrderBy(a => a.d)
				 .Select(a => new BattleActorWithDistance(a.e, a.d))) {
			// The sequence is sorted ascending, so only the first item is kept.
			if (this.nearestEnemyInRange == null) {
				this.nearestEnemyInRange = enm.actor;
				this.nearestEnemyDistance = enm.distance;
			}
		}


		// Outposts are searched after parties, so an enemy party in range is preferred over a
		// nearer outpost. Every outpost in range is suppressed, and suppressing one reveals the
		// party.
		foreach (BattleActorWithDistance enm in
				 outposts.Select(o => new { o = o, d = (o.position1 - this.position1).magnitude })
				 .Where(a => isSelectable(a.o, false) && a.d <= status.coverRange)
				 .OrderBy(a => a.d)
				 .Select(a => new BattleActorWithDistance(a.o, a.d))) {
			// パーティなら範囲内の砦を制圧する
			if (this is PartyBehaviour) {
				((OutpostBehaviour)enm.actor).SuppressedBy(this as PartyBehaviour);
				this.Reveal();
			}
			if (this.nearestEnemyInRange == null) {
				this.nearestEnemyInRange = enm.actor;
				this.nearestEnemyDistance = enm.distance;
			}
		}
	}

	/// <summary>
	/// Returns enemy parties only, sorted nearest first; includeHiding lets cloaked and hidden ones
	/// through.
	/// </summary>
	public BattleActorWithDistance[] FindAllEnemiesInRange(float distance, bool includeHiding = false) {
		if (enemies == null) {
			enemies = UnityEngine.Object.FindObjectsOfType(typeof(PartyBehaviour))
						 .Cast<PartyBehaviour>()
						 .Where(e => e.teamID != teamID)
						 .ToArray();
		}

		return enemies.Select(e => new { e = e, d = (e.position1 - this.position1).magnitude })
				   .Where(a => isSelectable(a.e, includeHiding) && a.d <= distance)
				   .OrderBy(a => a.d)
				   .Select(a => new BattleActorWithDistance(a.e, a.d))
				   .ToArray();
	}

	/// <summary>
	/// Works the same way as FindAllEnemiesInRange but over the cached enemy outposts.
	/// </summary>
	public BattleActorWithDistance[] FindAllOutpostsInRange(float distance, bool includeHiding) {
		if (outposts == null) {
			outposts = UnityEngine.Object.FindObjectsOfType(typeof(OutpostBehaviour))
						   .Cast<OutpostBehaviour>()
						   .Where(o => o.teamID != teamID)
						   .ToArray();
		}

		return outposts.Select(o => new { o = o, d = (o.position1 - this.position1).magnitude })
				   .Where(a => isSelectable(a.o, includeHiding) && a.d <= distance)
				   .OrderBy(a => a.d)
				   .Select(a => new BattleActorWithDistance(a.o, a.d))
				   .ToArray();
	}







	/// <summary>ダメージ表示中の子オブジェクトを管理しておくリスト
	/// 寿命を失ったオブジェクトを掃除しておくために使う
	/// </summary>
	private List<DamageIndicator> displayedDamage = new List<DamageIndicator>();

	private void OnDestroy() {
		if (netman && networkView.isMine) {
			// Only the owner removes the RPCs buffered for this view.
			Network.RemoveRPCs(networkView.viewID);
		}
	}
	private void LateUpdate() {
		revealTimer = Mathf.Max(0.0f, revealTimer - BattleTime.deltaTime);


		// Indicators are removed from the front only while they are inactive. An inactive
		// indicator behind an active one waits until every indicator before it has finished.
		while (displayedDamage.Count > 0) {
			DamageIndicator indicator = displayedDamage[0];
			if (!indicator.gameObject.active) {
				Destroy(indicator.gameObject);
				displayedDamage.RemoveAt(0);
			} else {
				break;
			}
		}


		FindNearestEnemyInRange();
	}

	/// <summary>
	/// Online, every peer starts its own timer, but after the delay only the owner gets past
	/// DoDamage's network check.
	/// </summary>
	public void DelayedDamageRP(BattleActor attacker, float amount, bool indicate, float delay) {
		if (Network.peerType != NetworkPeerType.Disconnected) {
			networkView.RPC("DelayedDamageRPImpl", RPCMode.All,
							gman.GetActorID(attacker), amount,
							indicate ? 1 : 0, delay);
		} else {
			DelayedDamage(attacker, amount, indicate, delay);
		}
	}

	[RPC]
	private void DelayedDamageRPImpl(int attackerID, float amount, int indicateInt, float delay) {
		DelayedDamage(gman.GetActorFromID(attackerID), amount, indicateInt == 1, delay);
	}

	public void DelayedDamage(BattleActor attacker, float amount, bool indicate, float delay) {
		StartCoroutine(DelayedDamageCoroutine(attacker, amount, indicate, delay));
	}

	private IEnumerator DelayedDamageCoroutine(BattleActor attacker, float amount, bool indicate, float delay) {
		yield return StartCoroutine(BattleTime.WaitForSeconds(delay));
		// Attacker and target are checked for life only when the delay ends, and overdose is
		// always off.
		DoDamage(attacker, amount, indicate, false);
	}



	public void HitColorEffect() {
		StartCoroutine(HitColorEffectCoroutine());
	}

	private IEnumerator HitColorEffectCoroutine() {
		SetOverlayColor(OVERLAY_COLOR_HIT);
		// The hit overlay lasts for one 60th of a second of BattleTime.
		yield return StartCoroutine(BattleTime.WaitForSeconds(1.0f / 60.0f)); // 1frame
		SetOverlayColor(Color.clear);
	}

	public abstract void Attack(BattleActor target);

	public abstract void SetShadowBlob(GameObject shadowBlob);

	public abstract void SetOverlayColor(Color color);


	// ダメージ警告コルーチン
	private IEnumerator DamageAlertCoroutine() {
		// Tints the alert red at half strength and fades it to clear over 0.7 s, while pulsing its
		// scale from XZ_ZERO to XZ_FIVE twice, 0.2 s apart. The alert is hidden 0.7 s after it
		// starts.
		damageAlert.renderer.enabled = true;

		// ダメージ警告のエフェクト
		damageAlert.renderer.material.SetColor("_TintColor", Color.red * 0.5f);
		iTween.ColorTo(
				 damageAlert,
				 iTween.Hash(
					 "color", Color.clear,
					 "NamedColorValue", iTween.NamedValueColor._TintColor,
					 "easeType", iTween.EaseType.easeInExpo,
					 "time", 0.7f)
			 );
		damageAlert.transform.localScale = XZ_ZERO;
		iTween.ScaleTo(damageAlert, iTween.Hash(
			"scale", XZ_FIVE,
			"easeType", iTween.EaseType.easeOutQuart,
			"time", 0.1f));

		yield return StartCoroutine(BattleTime.WaitForSeconds(0.2f));

		damageAlert.transform.localScale = XZ_ZERO;
		iTween.ScaleTo(damageAlert, iTween.Hash(
			"scale", XZ_FIVE,
			"easeType", iTween.EaseType.easeOutQuart,
			"time", 0.1f));

		yield return StartCoroutine(BattleTime.WaitForSeconds(0.5f));

		damageAlert.renderer.enabled = false;
	}



	/// <summary>数字インジケータ本体 プレハブ差し替え用</summary>
	public GameObject damageIndicator;
	/// <summary>ミニマップのマーカー</summary>
	[HideInInspector]
	public GameObject minimapMarker;
	/// <summary>ミニマップの番号表示</summary>
	[HideInInspector]
	public GameObject minimapNumber;
	/// <summary>ダメージ警告のエフェクト</summary>
	[HideInInspector]
	public GameObject damageAlert;





	public abstract class StateBase : MonoBehaviour
	{
		/// <summary>
		/// Searched again on every access; nothing is cached.
		/// </summary>
		protected BattleChar battleChar {
			get {
				return GetComponentInChildren<BattleChar>();
			}
		}
		public virtual void ExitState() {
			// Leaving a state destroys its component, which is how GameOver stops movement and
			// auto-attack.
			Destroy(this);
		}
	}



	public abstract class ActionState : StateBase { }

	public abstract class MoveState : ActionState { }

	public abstract class AttackState : ActionState { }
}
