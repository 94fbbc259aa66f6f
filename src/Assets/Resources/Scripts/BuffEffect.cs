/*
 * Applies and later removes one status effect on the BattleActor it is attached to. Initialize
 * records the type, amount, caster and duration, cancels effects that conflict through
 * ExcludeOther, then applies either a stat change or a visual and behavioural setup chosen by
 * type. Update runs each frame and calls Dismiss once a timed effect has run out; otherwise it
 * drives per-type routines such as heal or damage over time, periodic attacks and forced movement.
 * Dismiss reverses what Initialize did for the same type and destroys the component, so every
 * change applied must have a matching undo there. Several effects can sit on one actor as separate
 * components, and the static Dispell removes all of them that share one caster type.
 */
using UnityEngine;
using System.Linq;


/// <summary>
/// <para>バフの効果を司るクラス。</para>
/// </summary>
[RequireComponent(typeof(BattleActor))]
public class BuffEffect : MonoBehaviour
{
    /// <summary>
    /// Both Kamikakushi tweens use this duration and start after KAMIKAKUSHI_EFFECT_DELAY, so the
    /// models finish vanishing 2 seconds after the effect begins.
    /// </summary>
    const float KAMIKAKUSHI_EFFECT_TIME = 1f;
    /// <summary>
    /// Scale target for the Kamikakushi shrink; zero makes the models disappear, and Dismiss snaps
    /// the scale back to one.
    /// </summary>
    static readonly Vector3 KAMIKAKUSHI_SCALE = Vector3.zero;
    /// <summary>
    /// Added to PartyBehaviour.MODEL_OFFSET to give the local position the models sink toward
    /// during Kamikakushi.
    /// </summary>
    static readonly Vector3 KAMIKAKUSHI_OFFSET = Vector3.down * 0.5f;
    const float KAMIKAKUSHI_EFFECT_DELAY = 1f;

    /// <summary>
    /// MissingPower grows the leader model to four times its size over one second; Dismiss tweens
    /// it back to one.
    /// </summary>
    static readonly Vector3 MISSING_POWER_SCALE = Vector3.one * 4;
    static readonly Vector3 MISSING_POWER_OFFSET = Vector3.down * 0.7f;

    /// <summary>
    /// Source category of an effect. Dispell matches on it, and Fixed makes isPositive and
    /// isNegative both false and suppresses the bind visual. Party has the same value as Ally, so
    /// the two can't be told apart when compared.
    /// </summary>
    public enum CasterType
    {
        Ally,
        Enemy,
        Fixed,
        Scenario,
        Onmyo,
        Party = Ally,
    }

    /// <summary>
    /// Kind of effect. Initialize, Dismiss and Update each switch on it, and a kind missing from
    /// one switch does nothing at that stage; HealOverTime, for example, has no setup and acts only
    /// in Update.
    /// </summary>
    public enum Type
    {
        HealOverTime,
        HPBonus,
        AttackBonus,
        DefenseBonus,
        IntellectBonus,
        RangeBonus,
        SpeedBonus,
        FireIntervalBonus,
        RepopIntervalBonus,
        DontMove,
        DontAttack,
        DontChangeLeader,
        DontUseSpellcard,
        Panic,
        Taunted,
        NoSpecaTarget,
        DamageOverTime,
        AbsorbDamage,
        LifeSteal,
        Suicide,
        NightBird,
        Shoukyokuteki,
        TheWorld,
        Kirenumononado,
        DanmakuKekkai,
        Kamikakushi,
        MissingPower,
        Phoenix,
        Visionary,
        Overdose,
        CounterSpell,
        Hiding,
        TenkaMusou,
    }

    public Type type { get; private set; }
    /// <summary>
    /// Meaning depends on type: a stat delta for the Bonus types, points per second for
    /// HealOverTime and DamageOverTime, the wander half-range for Panic, per-hit damage for
    /// DanmakuKekkai, and an encoded value for Overdose that Dismiss unpacks.
    /// </summary>
    public float amount { get; private set; }
    /// <summary>
    /// 有益か？
    /// </summary>
    public bool isPositive
    {
        // Only stat types can be positive. A raise counts, except for the two interval types,
        // where a smaller value is the gain; FireIntervalBonus with -0.2 is positive. An amount of
        // zero is neither positive nor negative.
        get
        {
            if (this.casterType == CasterType.Fixed)
            {
                return false;
            }

            switch (this.type)
            {
                case Type.HPBonus:
                case Type.AttackBonus:
                case Type.DefenseBonus:
                case Type.IntellectBonus:
                case Type.RangeBonus:
                case Type.SpeedBonus:
                    return this.amount > 0f;

                case Type.FireIntervalBonus:
                case Type.RepopIntervalBonus:
                    return this.amount < 0f;
            }
            return false;
        }
    }
    /// <summary>
    /// 有害か？
    /// </summary>
    public bool isNegative
    {
        // Mirror of isPositive, with Panic also always negative; the other special types are
        // neither.
        get
        {
            if (this.casterType == CasterType.Fixed)
            {
                return false;
            }

            switch (this.type)
            {
                case Type.HPBonus:
                case Type.AttackBonus:
                case Type.DefenseBonus:
                case Type.IntellectBonus:
                case Type.RangeBonus:
                case Type.SpeedBonus:
                    return this.amount < 0f;

                case Type.FireIntervalBonus:
                case Type.RepopIntervalBonus:
                    return this.amount > 0f;

                case Type.Panic:
                    return true;
            }
            return false;
        }
    }
    public CasterType casterType { get; private set; }
    /// <summary>
    /// Duration passed to Initialize. It stays 0 when the duration is zero or negative, and Update
    /// treats 0 as no expiry.
    /// </summary>
    public float timeToEnd { get; private set; }
    /// <summary>
    /// Absolute BattleTime at which the effect ends.
    /// </summary>
    float endTime = 0f;
    public int  timeRemain
    {
        get
        {
            // Seconds left, rounded up and clamped to 0..timeToEnd; with 2.3 s left it returns 3.
            // When timeToEnd is 0 the clamp forces the result to 0.
            return Mathf.CeilToInt(Mathf.Clamp(endTime - BattleTime.time, 0f, timeToEnd));
        }
    }
    /// <summary>
    ///効果を発動した人
    /// </summary>
    public PartyBehaviour caster { get; private set; }

    /// <summary>
    /// Actor the effect lives on, set by Initialize; many branches cast it to PartyBehaviour and
    /// need that cast to succeed.
    /// </summary>
    BattleActor target = null;
    /// <summary>
    /// Object created for the effect. Most Dismiss branches detach or destroy it, and
    /// VisionaryRoutine reads it on every effect of the target.
    /// </summary>
    GameObject fx = null;

    /// <summary>
    /// Renderer roots hidden by VanishLeader and VanishFellow, kept so Dismiss can show them again;
    /// a non-null value means that part is hidden.
    /// </summary>
    GameObject vanishedLeader = null;
    GameObject vanishedFellow = null;

    /// <summary>
    /// Countdown shared by the periodic routines. While intervalTimer is above zero it is reduced
    /// by BattleTime.deltaTime; when it reaches zero the routine acts and adds interval back
    /// (Shoukyokuteki sets the fire interval instead).
    /// </summary>
    float interval = 0f;
    float intervalTimer = 0f;

    public bool isLeaderVanished
    {
        get
        {
            return this.vanishedLeader != null;
        }
    }

    public bool isFellowVanished
    {
        get
        {
            return this.vanishedFellow != null;
        }
    }

    bool isDispeled
    {
        get
        {
            // True while time remains on the clock. Suicide and Overdose act in Dismiss only when
            // this is false, so they fire on expiry but not when the effect is removed early. An
            // effect with no duration always reads false here.
            return this.timeRemain > 0;
        }
    }

    #region Util functions
    void VanishLeader()
    {
        // The target must be a PartyBehaviour. Its leader renderer tree is hidden and remembered
        // for Dismiss.
        this.vanishedLeader = ((PartyBehaviour)this.target).leaderRendererRoot;
        this.vanishedLeader.SetActiveRecursively(false);
    }

    void VanishFellow()
    {
        this.vanishedFellow = ((PartyBehaviour)this.target).fellowRendererRoot;
        this.vanishedFellow.SetActiveRecursively(false);
    }

    void AttachFx(Object prefab)
    {
        // Spawns the prefab at the leader's position and rotation and parents it to the leader so
        // it moves with it; the target must be a PartyBehaviour. The instance goes into fx and
        // replaces any earlier reference.
        Transform t = ((PartyBehaviour)this.target).leader.transform;
        this.fx = Instantiate(prefab, t.position, t.rotation) as GameObject;
        this.fx.transform.parent = t;
    }

    void ExcludeOther(Type type)
    {
        // Dismisses effects on the same actor that can't coexist with a new one of this type.
        // Panic, Taunted and Hiding each replace an earlier copy of themselves and cancel the
        // other two plus Visionary. TheWorld replaces itself and cancels Taunted and Visionary.
        // Kamikakushi cancels every other effect, and all remaining types cancel nothing.
        switch (type)
        {
            case Type.Panic:
                // GetComponents returns an array snapshot, so dismissing components inside the
                // loop doesn't disturb the iteration, and Unity's Destroy takes effect only at the
                // end of the frame.
                foreach (var buff in this.target.GetComponents<BuffEffect>())
                {
                    // && binds tighter than ||, so the buff != this test applies only to the
                    // same-type clause; the new effect can never match the other types listed.
                    if (buff.type == Type.Panic && buff != this ||
                        buff.type == Type.Taunted ||
                        buff.type == Type.Hiding ||
                        buff.type == Type.Visionary)
                    {
                        buff.Dismiss();
                    }
                }
                break;

            case Type.Taunted:
                foreach (var buff in this.target.GetComponents<BuffEffect>())
                {
                    if (buff.type == Type.Taunted && buff != this ||
                        buff.type == Type.Panic ||
                        buff.type == Type.Hiding ||
                        buff.type == Type.Visionary)
                    {
                        buff.Dismiss();
                    }
                }
                break;

            case Type.Hiding:
                foreach (var buff in this.target.GetComponents<BuffEffect>())
                {
                    if (buff.type == Type.Hiding && buff != this ||
                        buff.type == Type.Panic ||
                        buff.type == Type.Taunted ||
                        buff.type == Type.Visionary)
                    {
                        buff.Dismiss();
                    }
                }
                break;

            case Type.TheWorld:
                foreach (var buff in this.target.GetComponents<BuffEffect>())
                {
                    if (buff.type == Type.TheWorld && buff != this ||
                        buff.type == Type.Taunted ||
                        buff.type == Type.Visionary)
                    {
                        buff.Dismiss();
                    }
                }
                break;

            case Type.Kamikakushi:
                foreach (var buff in this.target.GetComponents<BuffEffect>())
                {
                    // Removes every other effect, stat ones included, and each one's Dismiss
                    // reverts its own changes.
                    if (buff != this)
                    {
                        buff.Dismiss();
                    }
                }
                break;

            case Type.Visionary:
                break;
        }
    }
    #endregion

    #region Public functions

    public void Initialize(Type type, float amount, float duration, PartyBehaviour caster, CasterType casterType)
    {
        // Must be called right after AddComponent and before the first Update, because target and
        // type are set only here. With a duration of zero or below, timeToEnd stays 0, so the
        // effect ends only through Dismiss.
        this.type = type;
        this.amount = amount;
        this.caster = caster;
        this.casterType = casterType;
        if (duration >= 0f)
        {
            this.timeToEnd = duration;
            this.endTime = BattleTime.time + duration;
        }

        this.target = GetComponent<BattleActor>();
        // Runs before this effect is applied, so rivals that are dismissed undo their changes
        // first.
        this.ExcludeOther(type); // 二重掛け防止処理

        switch (type)
        {
            #region ステータスを変える系
            case Type.HPBonus:
                // Stat types add amount to the target's ex* fields and Dismiss subtracts the same
                // amount, so stacked effects of one kind add up and unwind independently.
                this.target.status.exHP += amount;
                break;

            case Type.AttackBonus:
                this.target.status.exAttack += amount;
                break;

            case Type.DefenseBonus:
                this.target.status.exDefense += amount;
                break;

            case Type.IntellectBonus:
                this.target.status.exIntellect += amount;
                break;

            case Type.RangeBonus:
                this.target.status.exRange += amount;
                // RecalcFireInterval is called after every exRange change, both here and in
                // Dismiss.
                this.target.status.RecalcFireInterval();
                break;

            case Type.SpeedBonus:
                this.target.status.exSpeed += amount;
                break;

            case Type.FireIntervalBonus:
                {
                    this.target.status.exFireInterval += amount;
                    // A party resets the attack interval of every BattleChar below it after the
                    // change; any other actor must carry its own BattleChar.
                    if (this.target is PartyBehaviour)
                    {
                        foreach (var ch in this.target.GetComponentsInChildren<BattleChar>())
                        {
                            ch.ResetAttackInterval();
                        }
                    }
                    else
                    {
                        this.target.GetComponent<BattleChar>().ResetAttackInterval();
                    }
                }
                break;

            case Type.RepopIntervalBonus:
                this.target.status.exRepopInterval += amount;
                break;

            #endregion

            #region 特殊バフ系

            case Type.DontMove:
                // Ends every movement state below the target. Fixed casters get no bind visual,
                // and Dismiss matches this by skipping the fx cleanup for them.
                foreach (var s in this.target.GetComponentsInChildren<BattleActor.MoveState>())
                {
                    s.ExitState();
                }

                if (casterType != CasterType.Fixed)
                {
                    AttachFx(Resources.Load("Speca/Bind Fx"));
                }
                break;

            case Type.Hiding:
                VanishLeader();
                VanishFellow();
                break;

            case Type.Panic:
                // The first PanicRoutine call here, with the timer at 0, issues a move at once and
                // starts a 3 s countdown.
                this.interval = 3f;
                this.intervalTimer = 0f;
                this.PanicRoutine();
                break;

            case Type.Taunted:
                // With no caster, the party gets the retreat visual and TauntedRoutine sends it
                // home. With a caster and a party target, an unparented object is set up between
                // the two, and TauntedRoutine makes the party follow the caster.
                if ( this.caster == null)
                {
                    AttachFx(Resources.Load("Speca/Retriet Fx"));
                }
                else
                if (this.target is PartyBehaviour)
                {
                    this.fx = Instantiate(Resources.Load("Speca/Asonde Hosi- Fx")) as GameObject;
                    this.fx.GetComponent<SpecaFxAsonde>().Setup(this.caster, (PartyBehaviour)this.target);
                }
                break;

            #endregion

            #region ボス専用

            case Type.DamageOverTime: // 呪い・自動回復不能
                AttachFx(Resources.Load("Speca/DoT Fx"));
                break;

            case Type.NightBird: // 夜符「ペトクローネ」
                ((PartyBehaviour)this.target).Stop();
                AttachFx(Resources.Load("Speca/Night Bird Fx"));
                VanishFellow();
                this.interval = 1f;
                this.intervalTimer = 0f;
                break;

            case Type.Shoukyokuteki:
                AttachFx(Resources.Load("Speca/Shoukyoku Turret"));
                // Tints each particle system of the turret in the target's team colour.
                foreach (var p in this.fx.GetComponentsInChildren<ParticleSystem>())
                {
                    p.startColor = BattleActor.GetTeamColor(this.target.teamID);
                }
                // The timer starts at 0, so the turret may fire on the first Update that finds a
                // target.
                this.intervalTimer = 0f;
                break;

            case Type.TheWorld:
                // Freezes the target and halts its animations; every periodic routine returns
                // early while isFreezing is set.
                this.target.isFreezing = true;
                foreach (var a in this.target.GetComponentsInChildren<Animation>())
                {
                    a.Stop();
                }
                break;

            case Type.Kirenumononado:
                AttachFx(Resources.Load("Speca/Kirenu Slash Fx"));
                break;

            case Type.DanmakuKekkai:
                AttachFx(Resources.Load("Speca/DanmakuKekkai Fx"));
                this.interval = 3f;
                this.intervalTimer = 0f;
                break;

            case Type.Kamikakushi:
                // Freezes the party and sets isInSkima, clears its movement, gives up each ally
                // outpost, then plays a shrink-and-sink tween on the leader and fellow models.
                this.target.isInSkima = true;
                this.target.isFreezing = true;
                PartyBehaviour party = (PartyBehaviour)this.target;
                party.ClearMoveState();
                foreach (OutpostBehaviour post in party.allyOutposts)
                {
                    post.AbandonedFrom(party);
                }

                foreach (var a in this.target.GetComponentsInChildren<Animation>())
                {
                    a.Stop();
                }

                // Here fx holds the loaded prefab, not an instance. It spawns one copy at each
                // model and supplies the clip to play, then it is cleared because the spawned
                // copies are not tracked.
                fx = Resources.Load("Speca/Kamikakushi Fx") as GameObject;
                SoundManager.PlaySEIfExists(fx.audio.clip);

                var l = party.leader.GetComponentInChildren<PlayerChar>().gameObject;
                Instantiate(fx, l.transform.position, party.leader.transform.rotation);
                iTween.MoveTo(l, iTween.Hash(
                    "islocal", true, "position", PartyBehaviour.MODEL_OFFSET + KAMIKAKUSHI_OFFSET, "easetype", iTween.EaseType.linear, "time", KAMIKAKUSHI_EFFECT_TIME, "delay", KAMIKAKUSHI_EFFECT_DELAY
                ));
                iTween.ScaleTo(l, iTween.Hash(
                    "scale", KAMIKAKUSHI_SCALE, "easetype", iTween.EaseType.easeInExpo,
                    "time", KAMIKAKUSHI_EFFECT_TIME,
                    "delay", KAMIKAKUSHI_EFFECT_DELAY
                ));

                var f = party.fellow.GetComponentInChildren<PlayerChar>().gameObject;
                Instantiate(fx, f.transform.position, party.fellow.transform.rotation);
                iTween.MoveTo(f, iTween.Hash(
                    "islocal", true, "position", PartyBehaviour.MODEL_OFFSET + KAMIKAKUSHI_OFFSET, "easetype", iTween.EaseType.linear, "time", KAMIKAKUSHI_EFFECT_TIME, "delay", KAMIKAKUSHI_EFFECT_DELAY
                ));
                iTween.ScaleTo(f, iTween.Hash(
                    "scale", KAMIKAKUSHI_SCALE, "easetype", iTween.EaseType.easeInExpo,
                    "time", KAMIKAKUSHI_EFFECT_TIME,
                    "delay", KAMIKAKUSHI_EFFECT_DELAY
                ));

                this.fx = null;
                break;

            case Type.MissingPower:
                // The spawned object is not tracked (fx is cleared below). The leader moves and
                // grows with a bounce over 1 s, the fellow is hidden, and SkillMelee switches to
                // rampage.
                this.fx = Instantiate(Resources.Load("Speca/Missing Power Fx"), this.target.position1, Quaternion.identity) as GameObject;
                SoundManager.PlaySEIfExists(this.fx.audio.clip);

                var party2 = (PartyBehaviour)this.target;
                var leader = party2.leader.GetComponentInChildren<PlayerChar>().gameObject;
                iTween.MoveTo(leader, iTween.Hash(
                    "islocal", true, "position", PartyBehaviour.MODEL_OFFSET + MISSING_POWER_OFFSET, "easetype", iTween.EaseType.easeInOutBounce, "time", 1
                ));
                iTween.ScaleTo(leader, iTween.Hash(
                    "scale", MISSING_POWER_SCALE, "easetype", iTween.EaseType.easeInOutBounce, "time", 1
                ));
                VanishFellow();

                var ms = this.target.GetComponent<SkillMelee>();
                // The target must carry a SkillMelee; Dismiss switches rampage off again.
                ms.Rampage(true);

                this.fx = null;
                break;

            case Type.Phoenix:
                AttachFx(Resources.Load("Speca/Phoenix Fx"));
                // The Phoenix and CounterSpell prefabs need an AudioSource, because its clip is
                // played right after spawning.
                SoundManager.PlaySEIfExists(this.fx.audio.clip);
                break;

            case Type.CounterSpell:
                AttachFx(Resources.Load("Speca/Counter Ready Fx"));
                SoundManager.PlaySEIfExists(this.fx.audio.clip);
                break;

            case Type.TenkaMusou:
                var mtm = this.target.GetComponent<SkillMelee>();
                mtm.Rampage(true);
                break;

            #endregion

            default:
                break;
        }
    }

    public void Dismiss()
    {
        // Any hidden leader is shown again, whatever the type, before the switch below.
        if (this.vanishedLeader)
        {
            this.vanishedLeader.SetActiveRecursively(true);
        }

        // Undoes the type-specific changes from Initialize, then destroys only this component.
        // Callers include Update on expiry, ExcludeOther, Dispell and some routines, so it can run
        // while other effects on the actor are being iterated.
        switch (this.type)
        {
            #region ステータスを変える系
            case Type.HPBonus:
                // Subtracts exactly the amount added in Initialize, so the ex* total returns to
                // what it would be without this effect.
                this.target.status.exHP -= this.amount;
                break;

            case Type.AttackBonus:
                this.target.status.exAttack -= this.amount;
                break;

            case Type.DefenseBonus:
                this.target.status.exDefense -= this.amount;
                break;

            case Type.IntellectBonus:
                this.target.status.exIntellect -= this.amount;
                break;

            case Type.RangeBonus:
                this.target.status.exRange -= this.amount;
                this.target.status.RecalcFireInterval();
                break;

            case Type.SpeedBonus:
                this.target.status.exSpeed -= this.amount;
                break;

            case Type.FireIntervalBonus:
                this.target.status.exFireInterval -= this.amount;
                break;

            case Type.RepopIntervalBonus:
                this.target.status.exRepopInterval -= this.amount;
                break;

            #endregion


            #region 特殊バフ系

            // 移動拘束
            case Type.DontMove:
                // Dead targets skip the follow reset. Binds not cast by Fixed then share the
                // DamageOverTime fx teardown through goto case.
                if (this.target.isAlive && this.target is PartyBehaviour)
                {
                    ((PartyBehaviour)this.target).ResetFellowFollowState();
                }
                if (this.casterType != CasterType.Fixed) // 固定バリアはFx無し
                {
                    goto case Type.DamageOverTime;
                }
                break;

            case Type.Hiding:
                this.vanishedLeader.SetActiveRecursively(true);
                this.vanishedFellow.SetActiveRecursively(true);
                break;

            case Type.Taunted:
                // A live party is given a MoveTo its own position1, after which TauntedRoutine no
                // longer issues Follow orders.
                if (this.target.isAlive && this.target is PartyBehaviour)
                {
                    ((PartyBehaviour)this.target).MoveTo(this.target.position1);
                }
                Destroy(this.fx);
                break;

            #endregion

            #region ボス専用

            case Type.Suicide:
                // Deals 9999 damage to a living target when the effect expires; removing it while
                // time remains does nothing.
                if (!isDispeled && target.isAlive)
                {
                    this.target.DoDamage(null, 9999, false, false);
                }
                break;

            case Type.DamageOverTime: // 呪い・自動回復不能
            case Type.DanmakuKekkai:
            case Type.Phoenix:
            case Type.CounterSpell:
                // Detaches the lasting fx from the leader and stops its emitters. On a living
                // target AutoDestroyParticle is added; otherwise the object is destroyed at once.
                this.fx.transform.parent = null;
                foreach (var p in this.fx.GetComponentsInChildren<ParticleSystem>())
                {
                    p.Stop();
                }
                if (this.target.isAlive)
                {
                    this.fx.AddComponent<AutoDestroyParticle>();
                }
                else
                {
                    Destroy(this.fx);
                }
                break;

            case Type.NightBird:
                this.vanishedFellow.SetActiveRecursively(true);
                Destroy(this.fx);
                break;

            case Type.Shoukyokuteki:
                Destroy(this.fx);
                break;

            case Type.TheWorld:
                this.target.isFreezing = false;
                foreach (var a in this.target.GetComponentsInChildren<Animation>())
                {
                    a.Play();
                }
                break;

            case Type.Kirenumononado:
                this.fx.transform.parent = null;
                if (this.target.isAlive)
                {
                    this.fx.AddComponent<AutoDestroyParticle>();
                }
                else
                {
                    Destroy(this.fx);
                }
                break;

            case Type.Kamikakushi:
                // Undoes the setup directly rather than by tween: flags are cleared, movement
                // reset, animations resumed, and both models snapped back to scale one at
                // MODEL_OFFSET.
                this.target.isInSkima = false;
                this.target.isFreezing = false;

                var party = (PartyBehaviour)this.target;
                party.ResetMoveState();

                foreach (var a in this.target.GetComponentsInChildren<Animation>())
                {
                    a.Play();
                }

                var t1 = party.leader.GetComponentInChildren<PlayerChar>().transform;
                t1.localScale = Vector3.one;
                t1.localPosition = PartyBehaviour.MODEL_OFFSET;

                var t2 = party.fellow.GetComponentInChildren<PlayerChar>().transform;
                t2.localScale = Vector3.one;
                t2.localPosition = PartyBehaviour.MODEL_OFFSET;

                break;

            case Type.MissingPower:
                // Spawns the disappear effect, drops the leader back to MODEL_OFFSET at once,
                // bounces its scale to one over 1 s, shows the fellow and ends rampage.
                this.fx = Instantiate(Resources.Load("Speca/Missing Power Disappear Fx"), this.target.position1, Quaternion.identity) as GameObject;
                SoundManager.PlaySEIfExists(this.fx.audio.clip);

                var party2 = (PartyBehaviour)this.target;
                var leader = party2.leader.GetComponentInChildren<PlayerChar>().gameObject;
                leader.transform.localPosition = PartyBehaviour.MODEL_OFFSET;
                iTween.ScaleTo(leader, iTween.Hash(
                    "scale", Vector3.one, "easetype", iTween.EaseType.easeInOutBounce, "time", 1
                ));
                vanishedFellow.SetActiveRecursively(true);

                var ms = this.target.GetComponent<SkillMelee>();
                ms.Rampage(false);
                break;

            case Type.Visionary:
                // Visionary has no setup in Initialize. Ending it uncloaks the target, sets each
                // Projector below it to orthographic size 1, and reactivates each CharOptCreator
                // clone.
                this.target.isCloaked = false;
                foreach (var a in this.target.GetComponentsInChildren<Projector>())
                {
                    a.orthographicSize = 1f;
                }
                foreach (var a in this.target.GetComponentsInChildren<CharOptCreator>())
                {
                    a.cloned.SetActiveRecursively(true);
                }
                break;

            case Type.Overdose:
                // Runs on expiry for a living target. amount packs two values: 100 or more halves
                // the penalties, and the integer part modulo 100 becomes value, the third AddBuff
                // argument (the position Initialize uses for duration). Amount 130 gives multi 0.5
                // and value 30: attack, defense and intellect drop by 25, speed and range by 1,
                // fire interval rises by 15% of its current value, and the caster deals 150
                // damage.
                if (!this.isDispeled && this.target.isAlive)
                {
                    float multi = (this.amount >= 100f) ? 0.5f : 1f;
                    float value = Mathf.FloorToInt(this.amount) % 100;
                    this.target.AddBuff(Type.AttackBonus, -50f * multi, value, this.caster, CasterType.Enemy);
                    this.target.AddBuff(Type.DefenseBonus, -50f * multi, value, this.caster, CasterType.Enemy);
                    this.target.AddBuff(Type.IntellectBonus,-50f * multi, value, this.caster, CasterType.Enemy);
                    this.target.AddBuff(Type.SpeedBonus, -2f * multi, value, this.caster, CasterType.Enemy);
                    this.target.AddBuff(Type.RangeBonus, -2f * multi, value, this.caster, CasterType.Enemy);
                    // fireDiff is positive, so isNegative counts the resulting FireIntervalBonus
                    // as harmful, and because its casterType is Enemy, Dispell can remove it.
                    var fireDiff = this.target.status.fireInterval * (0.3f * multi);
                    this.target.AddBuff(Type.FireIntervalBonus, fireDiff, value, this.caster, CasterType.Enemy);
                    this.target.DoDamage(this.caster, 300f * multi, true, false);
                }
                break;

            case Type.TenkaMusou:
                var mtm = this.target.GetComponent<SkillMelee>();
                mtm.Rampage(false);
                break;

            #endregion
        }

        // Unity removes the component at the end of the frame, so the code that called Dismiss
        // keeps running; the callers in Update return or break right after it.
        Destroy(this);
    }

    #endregion

    #region Standard Methods
    void Update()
    {
        // 切れてたら消す
        if (this.timeToEnd != 0f && this.timeRemain == 0)
        {
            this.Dismiss();
            return;
        }

        switch (this.type)
        {
            case Type.HealOverTime:
                // A negative damage amount heals, scaled per second by BattleTime.deltaTime;
                // amount 10 over a 0.02 s frame restores 0.2.
                this.target.DoDamage(null, -this.amount * BattleTime.deltaTime, false, false);
                break;

            case Type.Panic:
                PanicRoutine();
                break;

            case Type.Taunted:
                TauntedRoutine();
                break;

            case Type.AbsorbDamage:
                if (!this.caster.isAlive)
                {
                    this.Dismiss();
                }
                break;

            case Type.NightBird:
                NightBirdRoutine();
                break;

            case Type.Shoukyokuteki:
                ShoukyokutekiRoutine();
                break;

            case Type.DanmakuKekkai:
                DanmakuKekkaiRoutine();
                break;

            case Type.Visionary:
                VisionaryRoutine();
                break;

            case Type.DamageOverTime:
                // Same per-second scaling as HealOverTime, but positive, so it deals damage.
                this.target.DoDamage(null, this.amount * BattleTime.deltaTime, false, false);
                break;
        }
    }
    #endregion

    #region 他クラス（イベント）から呼ばれるpublicメソッド

    /// <summary>
    /// 指定した対象に掛かっているデバフを治療
    /// </summary>
    public static int Dispell(BattleActor target, CasterType dispelType)
    {
        // Dismisses every effect on target whose casterType equals dispelType, whether helpful or
        // harmful, and returns how many it removed. Timed Suicide and Overdose effects removed
        // this way with time left skip their end penalties.
        int n = 0;
        foreach (var buff in target.GetComponents<BuffEffect>())
        {
            if (buff.casterType == dispelType)
            {
                n++;
                buff.Dismiss();
            }
        }

        return n;
    }

    /// <summary>
    /// パーティクルが再生中か見てしゃあない
    /// </summary>
    public void KirenuMononadoAnmariNai()
    {
        // Acts only for a Kirenumononado effect that still has its fx. It replays the first child
        // particle system unless that is already playing, so repeated calls during one playback
        // are ignored, and the sound plays only when the target is visible.
        if (this.type != Type.Kirenumononado || this.fx == null)
        {
            return;
        }

        var p = this.fx.GetComponentInChildren<ParticleSystem>();

        if (p.isPlaying)
        {
            return;
        }

        p.Play();

        if (this.target.isVisible)
        {
            SoundManager.PlaySEIfExists(this.fx.audio.clip);
        }
    }
    #endregion

    #region private

    void PanicRoutine()
    {
        // Timer pattern shared with NightBird and DanmakuKekkai. A frozen target or a paused clock
        // skips the frame; once intervalTimer falls to zero or below, interval is added back so
        // the overshoot carries over. A timer of 0.01 with a 0.02 s frame becomes -0.01, then 2.99
        // after adding 3.
        if (this.target.isFreezing || BattleTime.deltaTime == 0f)
        {
            return;
        }

        if (this.intervalTimer > 0f)
        {
            if ((this.intervalTimer -= BattleTime.deltaTime) > 0f)
            {
                return;
            }
        }

        this.intervalTimer += this.interval;

        var party = this.target as PartyBehaviour;
        // The move is issued only where networkView.isMine is true. Its x and z are each drawn
        // from -amount..amount, so amount 5 gives values in -5..5.
        if (party.canMove && party.networkView.isMine)
        {
            party.MoveTo(new Vector3(Random.Range(-this.amount, this.amount), 0f, Random.Range(-this.amount, this.amount)));
        }
    }

    void TauntedRoutine()
    {
        // Unity's bool conversion also treats a destroyed caster as absent, so in that case the
        // home-following branch below applies.
        if (this.caster && !this.caster.isAlive)
        {
            this.Dismiss();
            return;
        }

        if (this.target.isFreezing || BattleTime.deltaTime == 0f)
        {
            return;
        }

        var party = (PartyBehaviour)this.target;
        var f = party.leader.GetComponent<CharStateFollow>();

        // Follow is re-issued whenever the leader's CharStateFollow is missing or aims elsewhere:
        // toward home with no caster, toward the caster otherwise.
        if (this.caster == null)
        {
            if (f == null || f.target != party.home)
            {
                party.Follow(party.home);
            }
        }
        else
        {
            if (f == null || f.target != this.caster)
            {
                party.Follow(this.caster);
            }
        }
    }

    void NightBirdRoutine()
    {
        if (this.target.isFreezing || BattleTime.deltaTime == 0f)
        {
            return;
        }

        if (this.intervalTimer > 0f)
        {
            if ((this.intervalTimer -= BattleTime.deltaTime) > 0f)
            {
                return;
            }
        }

        this.intervalTimer += this.interval;

        // Returning here after the timer was refilled puts the next check a full second later,
        // even if an enemy comes closer sooner.
        if (!(this.target.nearestEnemyInRange is PartyBehaviour) || this.target.nearestEnemyDistance >= 1.5f)
        {
            return;
        }

        // 攻撃開始

        float damage = 15f;

        this.target.nearestEnemyInRange.DoDamage(this.target, damage, true, false);
        this.target.DoDamage(this.target, -damage, true, false);

        var fx = this.fx.transform.GetChild(0).transform.GetChild(0).particleSystem;
        fx.Play();
        if (this.target.isVisible)
        {
            SoundManager.PlaySEIfExists(fx.audio.clip);
        }
    }

    void ShoukyokutekiRoutine()
    {
        if (this.target.isFreezing || BattleTime.deltaTime == 0f)
        {
            return;
        }

        // Unlike the other routines, the timer is not refilled on a miss. While a DontAttack
        // effect is present or nothing is in range, the check repeats every frame, and only a shot
        // sets intervalTimer to the current fire interval.
        if (this.intervalTimer > 0f)
        {
            if ((this.intervalTimer -= BattleTime.deltaTime) > 0f)
            {
                return;
            }
        }

        foreach (var buff in GetComponents<BuffEffect>())
        {
            if (buff.type == Type.DontAttack)
            {
                return;
            }
        }

        var targets = this.target.FindAllEnemiesInRange(this.target.status.coverRange, false);
        // All enemies within coverRange are targeted; if there are none, only the first outpost
        // found is kept.
        if (targets.Length <= 0)
        {
            // 近くに敵がいなければ家来を狙う
            targets = this.target.FindAllOutpostsInRange(this.target.status.coverRange, false);
            if (targets.Length > 0)
            {
                targets = new BattleActor.BattleActorWithDistance[] { targets[0] };
            }
        }

        if (targets.Length <= 0)
        {
            return;
        }

        this.target.Reveal();
        this.intervalTimer = this.target.status.fireInterval;

        var party = (PartyBehaviour)this.target;

        // アニメーション
        var ap = targets[0].actor;
        // The leader attacks the first target and the fellow the second, or the first again when
        // there is only one.
        party.leader.transform.LookAt(ap.position1);
        party.leader.AddComponent<CharStateAttack>().Initialize(ap, false);
        ap = (targets.Length > 1) ? targets[1].actor : targets[0].actor;
        party.fellow.transform.LookAt(ap.position1);
        party.fellow.AddComponent<CharStateAttack>().Initialize(ap, false);


        // Enumerator over the fx children named Turret; each target uses the next one in order.
        var particles = this.fx.GetComponentsInChildren<ParticleSystem>().Where(p => p.gameObject.name == "Turret").GetEnumerator();
        particles.MoveNext();

        foreach (var ba in targets)
        {
            // Direction from caster to target, falling back to Vector3.back at zero distance so no
            // zero vector is normalized. When CheckAndDamageToBarrier returns true, the empty
            // branch skips damage for that target.
            var t = (ba.distance > 0f) ? (ba.actor.position1 - this.caster.position1).normalized : Vector3.back;
            if (BattleActor.CheckAndDamageToBarrier(this.caster.position1, t, ba.distance, this.caster, 0f, 0.5f, 0.05f))
            {
            }
            else
            if (ba.actor is OutpostBehaviour)
            {
                // Outposts take half the party-to-outpost damage, delayed by 0.5 s plus 0.05 s per
                // unit of distance, so 1.0 s at distance 10; enemies get a delayed hit of zero
                // damage.
                var dmg = BattleActor.CalcDamagePartyToOutpost(party, ba.actor);
                dmg *= 0.5f;

                ba.actor.DelayedDamage(this.target, dmg, true, 0.5f + ba.distance * 0.05f);
            }
            else
            {
                ba.actor.DelayedDamage(this.target, 0f, true, 0.5f + ba.distance * 0.05f);
            }

            var p = particles.Current;
            p.transform.parent.LookAt(ba.actor.position1, Vector3.up);
            // FaceTargetWithPrediction keeps turning the turret's parent toward the target through
            // the callback.
            p.gameObject.AddComponent<FaceTargetWithPrediction>().Initialize(ba.actor, 1f, d => p.transform.parent.rotation = Quaternion.LookRotation(d));
            p.Play();
            particles.MoveNext();
        }
    }

    void DanmakuKekkaiRoutine()
    {
        // Every 3 s, reveals the target, plays all fx particles, and hits each enemy within 8 for
        // amount damage, delayed 0.2 s plus 0.05 s per unit of distance, and adds a -2 SpeedBonus
        // through AddBuffRP. Hits stopped by CheckAndDamageToBarrier get neither.
        if (this.target.isFreezing || BattleTime.deltaTime == 0f)
        {
            return;
        }

        if (this.intervalTimer > 0f)
        {
            if ((this.intervalTimer -= BattleTime.deltaTime) > 0f)
            {
                return;
            }
        }

        this.intervalTimer += this.interval;

        this.target.Reveal();

        foreach (var p in fx.GetComponentsInChildren<ParticleSystem>())
        {
            p.Play();
        }

        var targets = this.target.FindAllEnemiesInRange(8f, true);
        foreach (var ba in targets)
        {
            var t = (ba.distance > 0f) ? (ba.actor.position1 - this.caster.position1).normalized : Vector3.back;
            if (BattleActor.CheckAndDamageToBarrier(this.caster.position1, t, ba.distance, this.caster, amount, 0.2f, 0.05f))
            {
            }
            else
            {
                ba.actor.DelayedDamage(this.target, amount, true, 0.2f + ba.distance * 0.05f);
                ba.actor.AddBuffRP(Type.SpeedBonus, -2f, 1f, this.caster, CasterType.Enemy);
            }
        }

        if (this.target.isVisible)
        {
            SoundManager.PlaySEIfExists(this.fx.audio.clip);
        }
    }

    void VisionaryRoutine()
    {
        // Runs every frame: the target is cloaked whenever it isn't attacking.
        this.target.isCloaked = !this.target.isAttacking;

        // For an actor not on the local team, the particle renderers of every effect on it that
        // has fx are hidden while it is cloaked.
        if (!this.target.isMyTeam)
        {
            foreach (var buff in this.target.GetComponents<BuffEffect>())
            {
                if (buff.fx)
                {
                    foreach (var p in buff.fx.GetComponentsInChildren<ParticleSystem>())
                    {
                        p.renderer.enabled = !this.target.isCloaked;
                    }
                }
            }
        }
    }
    #endregion
}
