/*
 * Defines event IDs and the trigger rules that decide when an event fires during play. An
 * EventTrigger's constructor derives primeCondition, the first special condition found in its
 * list, where None means the event fires automatically. It also derives preconditionEvents, the
 * Event01-Event10 entries whose flags must all be just opened. Every firing check, the IsHit
 * methods and IsCastingSpellcardByEnemy, rejects a used trigger, an unhandled prime condition, a
 * time outside the window or unmet chain flags, then adds its own member or target test.
 * Characters are compared by model and status, with a negative part matching anything.
 */
using UnityEngine;
using System;
using System.Linq;

[Serializable]
public class EventID {
    public int scenario;
    public int chapter;
    public int category;
    public int index;

    public EventID()
        : this(0, 0, 0, 0)
    {
    }

    public EventID(int s, int ch, int ca, int i)
    {
        scenario = s;
        chapter  = ch;
        category = ca;
        index    = i;
    }
}

/// <summary>
/// イベント特性を定義するクラス
/// </summary>
[Serializable]
public class EventTrigger
{
    public enum Condition
    {
        None,
        Auto,
        SameParty,
        Spellcard,
        ContactFriend,
        ContactEnemy,
        Attack,
        Defeat,
        Defeated,
        Win,
        HomebaseFallWin,
        TimeUp,
        Event01,
        Event02,
        Event03,
        Event04,
        Event05,
        Event06,
        Event07,
        Event08,
        Event09,
        Event10,
        PreSpellcardEnemy,
        Survive,
    }
    /// <summary>
    /// Conditions that need a game event to fire; their order decides primeCondition when several
    /// are listed. Auto and SameParty are absent, so on their own they leave the trigger
    /// auto-firing.
    /// </summary>
    private static Condition[] specialConditions = {
            Condition.Spellcard, Condition.PreSpellcardEnemy,
            Condition.ContactFriend, Condition.ContactEnemy,
            Condition.Attack, Condition.Defeat, Condition.Defeated,
            Condition.Win, Condition.HomebaseFallWin, Condition.TimeUp,
            Condition.Survive,
        };
    /// <summary>
    /// Chain conditions, each naming the flag of another event category, 0 to 9, in the same
    /// scenario and chapter.
    /// </summary>
    private static Condition[] eventConditions = {
            Condition.Event01, Condition.Event02, Condition.Event03, Condition.Event04, Condition.Event05,
            Condition.Event06, Condition.Event07, Condition.Event08, Condition.Event09, Condition.Event10
    };

    public enum Target {
        None,
        EnemyParty1,
        EnemyParty2,
        EnemyParty3,
        EnemyOutpost1,
        EnemyOutpost2,
        EnemyHomebase,
    }

    public EventID id = new EventID();
    /// <summary>
    /// Which entries count depends on the check: some compare members[0] only, the contact and
    /// party checks use the first two, and IsJoinAllMembers uses all.
    /// </summary>
    public CharDB.ID[] members;
    public float timingMin = 0;
    /// <summary>
    /// With IsInTime, these defaults accept t from 0 up to but not including 251.
    /// </summary>
    public float timingMax = 250;
    public Condition[] conditions;
    /// <summary>
    /// Set only by the constructors: the first specialConditions entry found in conditions, or None
    /// for an auto-firing trigger.
    /// </summary>
    private Condition primeCondition = Condition.None;
    /// <summary>
    /// The Event01-Event10 entries of conditions, all of which must have their flags just opened.
    /// </summary>
    private Condition[] preconditionEvents;
    public Target target = Target.None;
    /// <summary>
    /// The checks only read this flag; once it is set, the trigger fails every check until Reset.
    /// </summary>
    public bool isUsed = false;

    [HideInInspector]
    public object data; // イベント情報に依存するオプション

    public bool IsUsed {
        set {
            isUsed = value;
        }
    }

    public EventTrigger(int scenario, int chapter, int category, int index, 
                        PermanentCharID[] memberList, 
                        float distanceGreater = 0, float distanceLess = 250, Condition[] conditions = null, Target condTarget = Target.None) {
        id.scenario = scenario;
        id.chapter  = chapter;
        id.category = category;
        id.index    = index;

        int n = memberList.Length;
        members = new CharDB.ID[n];
        for (int i = 0; i < n; i++) {
            // A null entry becomes ID(-1, -1), which IsMatch treats as matching any character.
            members[i] = memberList[i] != null ? memberList[i].ToCharDBID() : new CharDB.ID(-1, -1);
        }

        this.timingMin = distanceGreater;
        this.timingMax = distanceLess;
        // Null conditions become an empty array, giving primeCondition None and no chain
        // preconditions.
        this.conditions = conditions ?? new Condition[0];
        primeCondition = FindPrimeCondition();
        // Intersect keeps the order of conditions and drops duplicates.
        preconditionEvents = this.conditions.Intersect(eventConditions).ToArray();

        this.target = condTarget;
    }

    public EventTrigger(EventTrigger src)
    {
        // isUsed and data start fresh rather than being copied; id and the arrays are shared with
        // src, not duplicated, since EventID is a class.
        this.Reset();

        id         = src.id;
        members    = src.members;
        timingMin  = src.timingMin;
        timingMax  = src.timingMax;
        conditions = src.conditions;
        primeCondition = src.primeCondition;
        preconditionEvents = src.preconditionEvents;
        target     = src.target;
    }

    public void Reset()
    {
        isUsed = false;
        data = null;
    }

    private Condition FindPrimeCondition()
    {
        // Scans in specialConditions order, so conditions { Attack, Spellcard } yield Spellcard.
        foreach (Condition cond in specialConditions)
        {
            if (conditions.Contains(cond))
            {
                return cond;
            }
        }
        return Condition.None;
    }

    /// <summary>
    /// 自動発生イベントの判定
    /// </summary>
    public bool IsHitAutoTrigger(float t)
    {
        // 既に判定されているものはfalse
        if (isUsed) return false;

        // 発生条件が自動発生ではない
        if (primeCondition != Condition.None) return false;

        // 発生時間でない
        if (!IsInTime(t)) return false;

        // 前提イベント発生不足
        if (!IsHitEventConditions()) return false;

        // Reached only for an unused trigger with no special condition, in time, with its chain
        // flags met.
        return true;
    }

    /// <summary>
    /// 自動発生イベントの判定
    /// 生存フラグ、敵最終戦力専用
    /// </summary>
    public bool IsHitAutoTrigger(
        float t,
        CharStatus[] friendSurvivor,
        Target[] opponentSurvivor)
    {
        // 既に判定されているものはfalse
        if (isUsed) return false;

        // 発生条件が自動発生ではない
        if (primeCondition != Condition.None && primeCondition != Condition.Survive) return false;

        // 発生時間でない
        if (!IsInTime(t)) return false;

        // 前提イベント発生不足
        if (!IsHitEventConditions()) return false;

        // メンバ誰も生存していない
        if (primeCondition == Condition.Survive)
        {
            // 味方生存条件
            if (members.Length > 0 && !(IsJoinAllMembers(friendSurvivor)))
            {
                // Every member must appear among friendSurvivor; with no members this part is
                // skipped.
                return false;
            }
            // 敵生存条件
            if (target != Target.None &&
                (opponentSurvivor.Length == 0 || Array.IndexOf(opponentSurvivor, target) < 0))
            {
                // A set target must be among opponentSurvivor. When primeCondition is None, both
                // survivor arrays are ignored.
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// 静止画発生イベント判定
    /// </summary>
    public bool IsHitSpellcard(float t, CharStatus caster)
    {
        // 既に判定されているものはfalse
        if (isUsed) return false;

        // 発生条件がスペルカードではない
        if (primeCondition != Condition.Spellcard) return false;

        // 発生時間でない
        if (!IsInTime(t)) return false;

        // 対象が宣言したカードといないカードは許可しない
        if (members.Length >= 1 && !IsMatch(members[0], caster.charID)) return false;

        // 前提イベント発生不足
        if (!IsHitEventConditions()) return false;

        // Only members[0] is compared with the caster; with no members, any caster passes.
        return true;
    }

    /// <summary>
    /// 静止画発生イベント判定
    /// 対象の相手准将専用
    /// </summary>
    public bool IsHitSpellcard(float t, CharStatus player, Target opponent)
    {
        return IsHitTarget(t, player, opponent, Condition.Spellcard);
    }

    /// <summary>
    /// 静止画発生イベント判定
    /// 敵対象専用
    /// </summary>
    public bool IsCastingSpellcardByEnemy(float t, Target opponent)
    {
        // 既に判定されているものはfalse
        if (isUsed) return false;

        // 発生条件がスペルカードではない
        if (primeCondition != Condition.PreSpellcardEnemy) return false;

        // 発生時間でない
        if (!IsInTime(t)) return false;

        // 准将指定がしてあるが、敵の准将は異なる
        if (target != Target.None && target != opponent) return false;

        // 前提イベント発生不足
        if (!IsHitEventConditions()) return false;

        // Unlike the other spell-card checks, no member is compared, only the optional target.
        return true;
    }

    /// <summary>
    /// 静止画発生イベント判定
    /// 味方対象専用
    /// </summary>
    public bool IsHitContactFriend(float t, CharStatus player1, CharStatus player2)
    {
        // 既に判定されているものはfalse
        if (isUsed) return false;

        // 発生条件が味方対象ではない
        if (primeCondition != Condition.ContactFriend) return false;

        // 発生時間でない
        if (!IsInTime(t)) return false;

        // 対象が味方ではない
        if (members.Length >= 2)
        {
            // With two or more members, the first two must match the two players in either order.
            if (!(IsMatch(members[0], player1.charID) && IsMatch(members[1], player2.charID)) &&
                !(IsMatch(members[0], player2.charID) && IsMatch(members[1], player1.charID)))
            {
                return false;
            }
        }
        else if (members.Length >= 1 && !IsMatch(members[0], player1.charID) && !IsMatch(members[0], player2.charID))
        {
            // With exactly one member, either player may match; with none, any pair passes.
            return false; // 指定対象が登場しない
        }

        // 前提イベント発生不足
        if (!IsHitEventConditions()) return false;

        return true;
    }

    /// <summary>
    /// 静止画発生イベント判定
    /// 遭遇相手対象専用
    /// </summary>
    public bool IsHitContactEnemy(float t, CharStatus player, Target opponent)
    {
        // Same rules as IsHitAttack, IsHitDefeat and IsHitDefeated; only the required prime
        // condition differs.
        return IsHitTarget(t, player, opponent, Condition.ContactEnemy);
    }

    /// <summary>
    /// 静止画発生イベント判定
    /// 攻撃対象専用
    /// </summary>
    public bool IsHitAttack(float t, CharStatus player, Target opponent)
    {
        return IsHitTarget(t, player, opponent, Condition.Attack);
    }

    /// <summary>
    /// 静止画発生イベント判定
    /// 撃墜対象専用
    /// </summary>
    public bool IsHitDefeat(float t, CharStatus player, Target opponent)
    {
        return IsHitTarget(t, player, opponent, Condition.Defeat);
    }

    /// <summary>
    /// 静止画発生イベント判定
    /// 被撃墜対象専用
    /// </summary>
    public bool IsHitDefeated(float t, CharStatus player, Target opponent)
    {
        return IsHitTarget(t, player, opponent, Condition.Defeated);
    }

    /// <summary>
    /// 対象付き静止画発生イベント判定
    /// </summary>
    private bool IsHitTarget(float t, CharStatus player, Target opponent, Condition cond)
    {
        // 既に判定されているものはfalse
        if (isUsed) return false;

        // 発生条件が指定のものではない
        if (primeCondition != cond) return false;

        // 発生時間でない
        if (!IsInTime(t)) return false;

        // 准将指定がしてあるが、相手の准将は異なる
        if (target != Target.None && target != opponent) return false;

        // 対象が宣言したカードといないカードは許可しない
        if (members.Length >= 1 && !IsMatch(members[0], player.charID)) return false;

        // 前提イベント発生不足
        if (!IsHitEventConditions()) return false;

        return true;
    }

    /// <summary>
    /// 連鎖発生条件を満たしているか
    /// </summary>
    private bool IsHitEventConditions()
    {
        // All would also return true for an empty array; the branch only makes that explicit.
        if (preconditionEvents.Length > 0)
        {
            return preconditionEvents.All(cond => CheckPreconditionEvent(cond));
        }
        else
        {
            return true;
        }
    }

    public bool IsJoinAllMembers(CharStatus[] partyMembers) {
        // True for an empty members list; null party slots never match.
        return members.All(m => Array.Exists(partyMembers, p => IsMatch(m, p)));
    }
    public bool IsSameParty(CharStatus[] partyMembers) {
        if (members.Length < 2) return false;
        int idx1 = Array.FindIndex(partyMembers, p => IsMatch(members[0], p));
        int idx2 = Array.FindIndex(partyMembers, p => IsMatch(members[1], p));

        // Clearing the low bit pairs slots 0-1, 2-3 and so on. Indices 2 and 3 give 2 and 2, the
        // same party; 1 and 2 give 0 and 2, different. A member that is not found makes it false.
        return 0 <= idx1 && 0 <= idx2 && (idx1 & ~1) == (idx2 & ~1);
    }
    public bool IsDifferenceParty(CharStatus[] partyMembers) {
        if (members.Length < 2) return false;
        int idx1 = Array.FindIndex(partyMembers, p => IsMatch(members[0], p));
        int idx2 = Array.FindIndex(partyMembers, p => IsMatch(members[1], p));

        // Also false when either member is missing, so it is not simply the negation of
        // IsSameParty.
        return 0 <= idx1 && 0 <= idx2 && (idx1 & ~1) != (idx2 & ~1);
    }

    /// <summary> 対象がそのキャラであるか </summary>
    private bool IsMatch(CharDB.ID id1, CharStatus cs) {
        return cs != null ? IsMatch(id1, cs.charID) : false;
    }

    /// <summary> 対象がそのキャラであるか </summary>
    private bool IsMatch(CharDB.ID id1, CharDB.ID id2) {
        // A negative model or status on either side is a wildcard: (3, -1) matches (3, 5) but not
        // (4, 5).
        return (id1.model == id2.model || id1.model < 0 || id2.model < 0) && 
               (id1.status == id2.status || id1.status < 0 || id2.status < 0);
    }

    /// <summary>
    /// タイミングが合っているか
    /// </summary>
    private bool IsInTime(float t)
    {
        // The upper bound is timingMax + 1, exclusive: with max 250, t = 250.9 passes and 251
        // fails.
        return (timingMin <= t) && (t < timingMax + 1);
    }

    private bool CheckPreconditionEvent(Condition cond)
    {
        if (Condition.Event01 <= cond && cond <= Condition.Event10) {
            // Relies on Event01 to Event10 being consecutive in the enum, so Event03 gives
            // category 2.
            int category = (int)cond - (int)Condition.Event01;
            return EventData.IsFlagJustOpened(id.scenario, id.chapter, category);
        } else {
            return false;
        }
    }
}
