/*
 * Holds a fixed table of event triggers, indexed by scenario, then chapter, then position, and
 * answers queries against it for the matching, battle, win and lose phases. Each entry pairs an id
 * with the characters it involves, an optional distance band, a list of conditions and a condition
 * target. Lookups check scenario and chapter against the table's bounds and fall back to a shared
 * empty array. The Find and Aggregate queries filter by category, member presence and party rules,
 * and return newly built trigger objects. A static Achivement record keeps the slots opened in the
 * current chapter alongside SaveData: ClearFlags resets it, OpenFlag writes to both, and
 * IsFlagJustOpened reads only the in-memory side.
 */
using System;
using System.Linq;
using UnityEngine;
using EventCondition = EventTrigger.Condition;

/// <summary>
/// Every member is static, so the class is used through its type name and never needs an instance;
/// the trigger table and the temporary achievement record are shared by all callers for as long as
/// the type is loaded. Chapter lookups are plain array positions, not searches on the ids written
/// into each entry. Scenarios 0 and 1 have eight chapter arrays, scenario 2 has three and scenario
/// 3 has eleven. A new chapter must therefore be placed at the position its number names, and its
/// entries should carry matching scenario and chapter arguments.
/// </summary>
public class EventData
{
    /// <summary>
    /// One array instance is passed to each entry whose only condition is Auto, instead of each
    /// entry allocating its own. An in-place edit to this array would show through any entry that
    /// keeps the reference rather than copying it, so it is left unchanged once built.
    /// </summary>
    static EventCondition[] triggerConditionAuto = new EventCondition[]{EventCondition.Auto};

    /// <summary>[scenario][chapter][trigger]</summary>
    static EventTrigger[][][] triggers = new EventTrigger[][][]{
        new EventTrigger[][]{
            new EventTrigger[]{
                // イベント条件
                new EventTrigger(0, 0, 1, 0,
                    new PermanentCharID[]{new PermanentCharID(CharType.Reimu), new PermanentCharID(CharType.Marisa)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.SameParty}),
                new EventTrigger(0, 0, 1, 1,
                    new PermanentCharID[]{new PermanentCharID(CharType.Reimu), new PermanentCharID(CharType.Marisa)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.SameParty, EventCondition.Attack},
                    condTarget: EventTrigger.Target.EnemyParty1),
                new EventTrigger(0, 0, 1, 2,
                    new PermanentCharID[]{new PermanentCharID(CharType.Reimu), new PermanentCharID(CharType.Marisa)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.SameParty, EventCondition.Defeat},
                    condTarget: EventTrigger.Target.EnemyParty1),
                new EventTrigger(0, 0, 1, 3,
                    new PermanentCharID[]{new PermanentCharID(CharType.Reimu), new PermanentCharID(CharType.Marisa)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.SameParty, EventCondition.Attack, EventCondition.Event03},
                    condTarget: EventTrigger.Target.EnemyHomebase),
                // イベント勝利
                new EventTrigger(0, 0, 2, 4,
                    new PermanentCharID[]{new PermanentCharID(CharType.Reimu), new PermanentCharID(CharType.Marisa)},
                    conditions: new EventCondition[]{EventCondition.Win}),
                // スペルカード
                new EventTrigger(0, 0, 0, 10,
                    new PermanentCharID[]{},
                    conditions: triggerConditionAuto),
            },
            new EventTrigger[]{
                // イベント条件
                new EventTrigger(0, 1, 1, 0,
                    new PermanentCharID[]{new PermanentCharID(CharType.Reimu), new PermanentCharID(CharType.Marisa)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.SameParty}),
                new EventTrigger(0, 1, 1, 1,
                    new PermanentCharID[]{new PermanentCharID(CharType.Reimu), new PermanentCharID(CharType.Marisa)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.SameParty, EventCondition.Spellcard},
                    condTarget: EventTrigger.Target.EnemyParty1),
                // イベント勝利
                new EventTrigger(0, 1, 2, 2,
                    new PermanentCharID[]{new PermanentCharID(CharType.Reimu), new PermanentCharID(CharType.Marisa)},
                    conditions: new EventCondition[]{EventCondition.Win}),
                // スペルカード
                new EventTrigger(0, 1, 0, 10,
                    new PermanentCharID[]{},
                    conditions: triggerConditionAuto),
                new EventTrigger(0, 1, 1, 50,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty1),
            },
            new EventTrigger[]{
                // イベント条件
                new EventTrigger(0, 2, 1, 0,
                    new PermanentCharID[]{new PermanentCharID(CharType.Reimu), new PermanentCharID(CharType.Marisa)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.SameParty}),
                new EventTrigger(0, 2, 1, 1,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Defeat}, condTarget: EventTrigger.Target.EnemyParty2),
                // イベント勝利
                new EventTrigger(0, 2, 2, 2,
                    new PermanentCharID[]{new PermanentCharID(CharType.Reimu), new PermanentCharID(CharType.Marisa)},
                    conditions: new EventCondition[]{EventCondition.Win}, condTarget: EventTrigger.Target.None),
                // スペルカード
                new EventTrigger(0, 2, 0, 10, new PermanentCharID[]{}, conditions: triggerConditionAuto),
                new EventTrigger(0, 2, 1, 50,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty2),
            },
            new EventTrigger[]{
                // イベント条件
                new EventTrigger(0, 3, 1, 0,
                    new PermanentCharID[]{new PermanentCharID(CharType.Reimu)},
                    distanceLess: 250f, conditions: triggerConditionAuto),
                new EventTrigger(0, 3, 1, 1,
                    new PermanentCharID[]{new PermanentCharID(CharType.Marisa)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(0, 3, 1, 2,
                    new PermanentCharID[]{new PermanentCharID(CharType.Reimu)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyHomebase),
                new EventTrigger(0, 3, 1, 3,
                    new PermanentCharID[]{new PermanentCharID(CharType.Reimu), new PermanentCharID(CharType.Meirin)},
                    distanceGreater: 80f, distanceLess: 160f, conditions: new EventCondition[]{EventCondition.Survive}),
                new EventTrigger(0, 3, 1, 4,
                    new PermanentCharID[]{new PermanentCharID(CharType.Reimu)},
                    distanceGreater: 125f, distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Defeat}, condTarget: EventTrigger.Target.EnemyParty2),
                // イベント勝利
                new EventTrigger(0, 3, 2, 5,
                    new PermanentCharID[]{new PermanentCharID(CharType.Reimu)},
                    conditions: new EventCondition[]{EventCondition.Win}),
                // スペルカード
                new EventTrigger(0, 3, 0, 10, new PermanentCharID[]{}, conditions: triggerConditionAuto),
                new EventTrigger(0, 3, 1, 50,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty2),
            },
            new EventTrigger[]{
                // イベント条件
                new EventTrigger(0, 4, 1, 0,
                    new PermanentCharID[]{new PermanentCharID(CharType.Reimu)},
                    distanceLess: 250f, conditions: triggerConditionAuto),
                new EventTrigger(0, 4, 1, 1,
                    new PermanentCharID[]{},
                    distanceGreater: 80f, distanceLess: 160f, conditions: triggerConditionAuto),
                new EventTrigger(0, 4, 1, 2,
                    new PermanentCharID[]{new PermanentCharID(CharType.Meirin)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(0, 4, 1, 3,
                    new PermanentCharID[]{new PermanentCharID(CharType.Reimu)},
                    distanceGreater: 80f, distanceLess: 160f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(0, 4, 1, 4,
                    new PermanentCharID[]{new PermanentCharID(CharType.Marisa)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Defeat}, condTarget: EventTrigger.Target.EnemyParty1),
                new EventTrigger(0, 4, 1, 5,
                    new PermanentCharID[]{new PermanentCharID(CharType.Cirno), new PermanentCharID(CharType.Daiyousei)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyHomebase),
                // イベント勝利
                new EventTrigger(0, 4, 2, 6,
                    new PermanentCharID[]{new PermanentCharID(CharType.Reimu)},
                    conditions: new EventCondition[]{EventCondition.Win}),
                // スペルカード
                new EventTrigger(0, 4, 0, 10, new PermanentCharID[]{}, conditions: triggerConditionAuto),
                new EventTrigger(0, 4, 1, 50,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty2),
            },
            new EventTrigger[]{
                // イベント条件
                new EventTrigger(0, 5, 1, 0,
                    new PermanentCharID[]{new PermanentCharID(CharType.Reimu), new PermanentCharID(CharType.Remilia)},
                    distanceLess: 250f, conditions: triggerConditionAuto),
                new EventTrigger(0, 5, 1, 1,
                    new PermanentCharID[]{new PermanentCharID(CharType.Sakuya)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(0, 5, 1, 2,
                    new PermanentCharID[]{new PermanentCharID(CharType.Rumia), new PermanentCharID(CharType.Cirno)},
                    distanceGreater: 80f, distanceLess: 160f, conditions: new EventCondition[]{EventCondition.Survive}),
                new EventTrigger(0, 5, 1, 3,
                    new PermanentCharID[]{new PermanentCharID(CharType.Marisa)},
                    distanceGreater: 125f, distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Spellcard}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(0, 5, 1, 4,
                    new PermanentCharID[]{new PermanentCharID(CharType.Remilia)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(0, 5, 1, 5,
                    new PermanentCharID[]{new PermanentCharID(CharType.Meirin), new PermanentCharID(CharType.Sakuya)},
                    distanceLess: 250f, conditions: triggerConditionAuto),
                // イベント勝利
                new EventTrigger(0, 5, 2, 6,
                    new PermanentCharID[]{},
                    conditions: new EventCondition[]{EventCondition.Win}),
                // スペルカード
                new EventTrigger(0, 5, 0, 10, new PermanentCharID[]{}, conditions: triggerConditionAuto),
                new EventTrigger(0, 5, 1, 50,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty2),
            },
            new EventTrigger[]{
                // イベント条件
                new EventTrigger(0, 6, 1, 0,
                    new PermanentCharID[]{new PermanentCharID(CharType.Reimu), new PermanentCharID(CharType.Remilia)},
                    distanceLess: 250f, conditions: triggerConditionAuto),
                new EventTrigger(0, 6, 1, 1,
                    new PermanentCharID[]{new PermanentCharID(CharType.Remilia), new PermanentCharID(CharType.Sakuya)},
                    distanceGreater: 125f, distanceLess: 250f, conditions: new EventCondition[]{EventCondition.SameParty}),
                new EventTrigger(0, 6, 1, 2,
                    new PermanentCharID[]{new PermanentCharID(CharType.Reimu)},
                    distanceGreater: 80f, distanceLess: 160f, conditions: new EventCondition[]{EventCondition.Survive}),
                new EventTrigger(0, 6, 1, 3,
                    new PermanentCharID[]{new PermanentCharID(CharType.Reimu)},
                    distanceGreater: 125f, distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Defeat}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(0, 6, 1, 4,
                    new PermanentCharID[]{new PermanentCharID(CharType.Cirno)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(0, 6, 1, 5,
                    new PermanentCharID[]{new PermanentCharID(CharType.Patchouli)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(0, 6, 1, 6,
                    new PermanentCharID[]{new PermanentCharID(CharType.Meirin)},
                    distanceGreater: 125f, distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Defeat}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(0, 6, 1, 7,
                    new PermanentCharID[]{new PermanentCharID(CharType.Reimu)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Defeated}),
                // イベント勝利
                new EventTrigger(0, 6, 2, 8,
                    new PermanentCharID[]{},
                    conditions: new EventCondition[]{EventCondition.Win}),
                // スペルカード
                new EventTrigger(0, 6, 0, 10, new PermanentCharID[]{}, conditions: triggerConditionAuto),
                new EventTrigger(0, 6, 1, 50,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty2),
            },
            new EventTrigger[]{
                // イベント条件
                // イベント勝利
                new EventTrigger(0, 7, 2, 0,
                    new PermanentCharID[]{},
                    conditions: new EventCondition[]{EventCondition.Win}),
                // スペルカード
                new EventTrigger(0, 7, 0, 10, new PermanentCharID[]{}, conditions: triggerConditionAuto),
                new EventTrigger(0, 7, 1, 50,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(0, 7, 1, 51,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty1),
                new EventTrigger(0, 7, 1, 52,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty3),
            },
        },
        new EventTrigger[][]{
            new EventTrigger[]{
                // イベント条件
                new EventTrigger(1, 0, 1, 0,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: triggerConditionAuto, condTarget: EventTrigger.Target.None),
                new EventTrigger(1, 0, 1, 1,
                    new PermanentCharID[]{new PermanentCharID(CharType.Patchouli)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(1, 0, 1, 2,
                    new PermanentCharID[]{new PermanentCharID(CharType.Reimu)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Defeat}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(1, 0, 1, 3,
                    new PermanentCharID[]{new PermanentCharID(CharType.Remilia)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty1),
                new EventTrigger(1, 0, 1, 4,
                    new PermanentCharID[]{new PermanentCharID(CharType.Reimu), new PermanentCharID(CharType.Remilia)},
                    distanceGreater: 125f, distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Survive}),
                new EventTrigger(1, 0, 1, 5,
                    new PermanentCharID[]{new PermanentCharID(CharType.Koakuma)},
                    distanceGreater: 80f, distanceLess: 160f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty1),
                new EventTrigger(1, 0, 1, 6,
                    new PermanentCharID[]{new PermanentCharID(CharType.Marisa)},
                    distanceGreater: 125f, distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty2),
                // イベント勝利
                new EventTrigger(1, 0, 2, 7,
                    new PermanentCharID[]{},
                    conditions: new EventCondition[]{EventCondition.Win}),
                // スペルカード
                new EventTrigger(1, 0, 0, 10,
                    new PermanentCharID[]{},
                    conditions: triggerConditionAuto),
                new EventTrigger(1, 0, 1, 50,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(1, 0, 1, 51,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty1),
            },
            new EventTrigger[]{
                // イベント条件
                new EventTrigger(1, 1, 1, 0,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: triggerConditionAuto, condTarget: EventTrigger.Target.None),
                new EventTrigger(1, 1, 1, 1,
                    new PermanentCharID[]{new PermanentCharID(CharType.Letty)},
                    distanceLess: 250f, conditions: triggerConditionAuto, condTarget: EventTrigger.Target.None),
                new EventTrigger(1, 1, 1, 2,
                    new PermanentCharID[]{new PermanentCharID(CharType.Reimu)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(1, 1, 1, 3,
                    new PermanentCharID[]{new PermanentCharID(CharType.Marisa)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(1, 1, 1, 4,
                    new PermanentCharID[]{new PermanentCharID(CharType.Remilia)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty1),
                new EventTrigger(1, 1, 1, 5,
                    new PermanentCharID[]{new PermanentCharID(CharType.Meirin)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty1),
                new EventTrigger(1, 1, 1, 6,
                    new PermanentCharID[]{new PermanentCharID(CharType.Sakuya)},
                    distanceGreater: 125f, distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty2),
                // イベント勝利
                new EventTrigger(1, 1, 2, 7,
                    new PermanentCharID[]{},
                    conditions: new EventCondition[]{EventCondition.Win}),
                // スペルカード
                new EventTrigger(1, 1, 0, 10,
                    new PermanentCharID[]{},
                    conditions: triggerConditionAuto),
                new EventTrigger(1, 1, 1, 50,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(1, 1, 1, 51,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty1),
            },
            new EventTrigger[]{
                // イベント条件
                new EventTrigger(1, 2, 1, 0,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: triggerConditionAuto, condTarget: EventTrigger.Target.None),
                new EventTrigger(1, 2, 1, 1,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: triggerConditionAuto, condTarget: EventTrigger.Target.None),
                new EventTrigger(1, 2, 1, 2,
                    new PermanentCharID[]{new PermanentCharID(CharType.Reimu), new PermanentCharID(CharType.Remilia)},
                    distanceGreater: 80f, distanceLess: 160f, conditions: new EventCondition[]{EventCondition.Survive}),
                new EventTrigger(1, 2, 1, 3,
                    new PermanentCharID[]{new PermanentCharID(CharType.Reimu), new PermanentCharID(CharType.Alice)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.SameParty}, condTarget: EventTrigger.Target.None),
                new EventTrigger(1, 2, 1, 4,
                    new PermanentCharID[]{new PermanentCharID(CharType.Remilia)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(1, 2, 1, 5,
                    new PermanentCharID[]{new PermanentCharID(CharType.Remilia), new PermanentCharID(CharType.Alice)},
                    distanceGreater: 125f, distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Survive}),
                new EventTrigger(1, 2, 1, 6,
                    new PermanentCharID[]{new PermanentCharID(CharType.Cirno)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(1, 2, 1, 7,
                    new PermanentCharID[]{new PermanentCharID(CharType.Koakuma)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(1, 2, 1, 8,
                    new PermanentCharID[]{},
                    distanceGreater: 125f, distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Survive}, condTarget: EventTrigger.Target.EnemyParty2),
                // イベント勝利
                new EventTrigger(1, 2, 2, 9,
                    new PermanentCharID[]{},
                    conditions: new EventCondition[]{EventCondition.Win}),
                // スペルカード
                new EventTrigger(1, 2, 0, 10,
                    new PermanentCharID[]{},
                    conditions: triggerConditionAuto),
                new EventTrigger(1, 2, 1, 50,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty2),
            },
            new EventTrigger[]{
                // イベント条件
                new EventTrigger(1, 3, 1, 0,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: triggerConditionAuto, condTarget: EventTrigger.Target.None),
                new EventTrigger(1, 3, 1, 1,
                    new PermanentCharID[]{new PermanentCharID(CharType.Reimu), new PermanentCharID(CharType.Remilia)},
                    distanceLess: 250f, conditions: triggerConditionAuto, condTarget: EventTrigger.Target.None),
                new EventTrigger(1, 3, 1, 2,
                    new PermanentCharID[]{new PermanentCharID(CharType.Reimu)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(1, 3, 1, 3,
                    new PermanentCharID[]{new PermanentCharID(CharType.Remilia)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Defeat}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(1, 3, 1, 4,
                    new PermanentCharID[]{new PermanentCharID(CharType.Alice)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Defeat}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(1, 3, 1, 5,
                    new PermanentCharID[]{new PermanentCharID(CharType.Reimu)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Defeat}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(1, 3, 1, 6,
                    new PermanentCharID[]{new PermanentCharID(CharType.Marisa)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Defeat}, condTarget: EventTrigger.Target.EnemyParty1),
                new EventTrigger(1, 3, 1, 7,
                    new PermanentCharID[]{new PermanentCharID(CharType.Patchouli)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Defeat}, condTarget: EventTrigger.Target.EnemyParty3),
                // イベント勝利
                new EventTrigger(1, 3, 2, 8,
                    new PermanentCharID[]{},
                    conditions: new EventCondition[]{EventCondition.Win}),
                // スペルカード
                new EventTrigger(1, 3, 0, 10,
                    new PermanentCharID[]{},
                    conditions: triggerConditionAuto),
                new EventTrigger(1, 3, 1, 50,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(1, 3, 1, 51,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty1),
                new EventTrigger(1, 3, 1, 52,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty3),
            },
            new EventTrigger[]{
                // イベント条件
                new EventTrigger(1, 4, 1, 0,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: triggerConditionAuto, condTarget: EventTrigger.Target.None),
                new EventTrigger(1, 4, 1, 1,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: triggerConditionAuto, condTarget: EventTrigger.Target.None),
                new EventTrigger(1, 4, 1, 2,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Defeat}, condTarget: EventTrigger.Target.EnemyParty1),
                new EventTrigger(1, 4, 1, 3,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Defeat}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(1, 4, 1, 4,
                    new PermanentCharID[]{new PermanentCharID(CharType.Reimu), new PermanentCharID(CharType.Remilia)},
                    distanceGreater: 125f, distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Survive}),
                new EventTrigger(1, 4, 1, 5,
                    new PermanentCharID[]{new PermanentCharID(CharType.Remilia)},
                    distanceGreater: 125f, distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(1, 4, 1, 6,
                    new PermanentCharID[]{new PermanentCharID(CharType.Meirin)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty1),
                new EventTrigger(1, 4, 1, 7,
                    new PermanentCharID[]{new PermanentCharID(CharType.Reimu)},
                    distanceGreater: 80f, distanceLess: 160f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty2),
                // イベント勝利
                new EventTrigger(1, 4, 2, 8,
                    new PermanentCharID[]{},
                    conditions: new EventCondition[]{EventCondition.Win}),
                // スペルカード
                new EventTrigger(1, 4, 0, 10,
                    new PermanentCharID[]{},
                    conditions: triggerConditionAuto),
                new EventTrigger(1, 4, 1, 50,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(1, 4, 1, 51,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty1),
            },
            new EventTrigger[]{
                // イベント条件
                new EventTrigger(1, 5, 1, 0,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: triggerConditionAuto, condTarget: EventTrigger.Target.None),
                new EventTrigger(1, 5, 1, 1,
                    new PermanentCharID[]{new PermanentCharID(CharType.Sakuya)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty1),
                new EventTrigger(1, 5, 1, 2,
                    new PermanentCharID[]{new PermanentCharID(CharType.Ran)},
                    distanceGreater: 125f, distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(1, 5, 1, 3,
                    new PermanentCharID[]{new PermanentCharID(CharType.Frandre)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty1),
                new EventTrigger(1, 5, 1, 4,
                    new PermanentCharID[]{new PermanentCharID(CharType.Reimu)},
                    distanceGreater: 125f, distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Defeat}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(1, 5, 1, 5,
                    new PermanentCharID[]{new PermanentCharID(CharType.Tyen)},
                    distanceGreater: 125f, distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(1, 5, 1, 6,
                    new PermanentCharID[]{new PermanentCharID(CharType.Remilia)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Defeat}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(1, 5, 1, 7,
                    new PermanentCharID[]{new PermanentCharID(CharType.Runasa)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(1, 5, 1, 8,
                    new PermanentCharID[]{new PermanentCharID(CharType.Meruran), new PermanentCharID(CharType.Ririka)},
                    distanceGreater: 80f, distanceLess: 160f, conditions: new EventCondition[]{EventCondition.Survive}),
                // イベント勝利
                new EventTrigger(1, 5, 2, 9,
                    new PermanentCharID[]{},
                    conditions: new EventCondition[]{EventCondition.Win}),
                // スペルカード
                new EventTrigger(1, 5, 0, 10,
                    new PermanentCharID[]{},
                    conditions: triggerConditionAuto),
                new EventTrigger(1, 5, 1, 50,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(1, 5, 1, 51,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty1),
            },
            new EventTrigger[]{
                // イベント条件
                new EventTrigger(1, 6, 1, 0,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: triggerConditionAuto, condTarget: EventTrigger.Target.None),
                new EventTrigger(1, 6, 1, 1,
                    new PermanentCharID[]{new PermanentCharID(CharType.Reimu), new PermanentCharID(CharType.Yuyuko), new PermanentCharID(CharType.Youmu)},
                    distanceLess: 250f, conditions: triggerConditionAuto, condTarget: EventTrigger.Target.None),
                new EventTrigger(1, 6, 1, 2,
                    new PermanentCharID[]{new PermanentCharID(CharType.Reimu)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Defeat}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(1, 6, 1, 3,
                    new PermanentCharID[]{new PermanentCharID(CharType.Youmu)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Defeat}, condTarget: EventTrigger.Target.EnemyParty1),
                new EventTrigger(1, 6, 1, 4,
                    new PermanentCharID[]{new PermanentCharID(CharType.Yuyuko)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(1, 6, 1, 5,
                    new PermanentCharID[]{new PermanentCharID(CharType.Tyen)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(1, 6, 1, 6,
                    new PermanentCharID[]{new PermanentCharID(CharType.Reimu)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Defeat}, condTarget: EventTrigger.Target.EnemyParty1),
                new EventTrigger(1, 6, 1, 7,
                    new PermanentCharID[]{new PermanentCharID(CharType.Frandre)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(1, 6, 1, 8,
                    new PermanentCharID[]{new PermanentCharID(CharType.Marisa), new PermanentCharID(CharType.Alice)},
                    distanceGreater: 125f, distanceLess: 250f, conditions: new EventCondition[]{EventCondition.SameParty, EventCondition.Survive}),
                // イベント勝利
                new EventTrigger(1, 6, 2, 9,
                    new PermanentCharID[]{},
                    conditions: new EventCondition[]{EventCondition.Win}),
                // スペルカード
                new EventTrigger(1, 6, 0, 10,
                    new PermanentCharID[]{},
                    conditions: triggerConditionAuto),
                new EventTrigger(1, 6, 1, 50,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(1, 6, 1, 51,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty1),
            },
            new EventTrigger[]{
                // イベント条件
                // イベント勝利
                new EventTrigger(1, 7, 2, 0,
                    new PermanentCharID[]{},
                    conditions: new EventCondition[]{EventCondition.Win}),
                // スペルカード
                new EventTrigger(1, 7, 0, 10,
                    new PermanentCharID[]{},
                    conditions: triggerConditionAuto),
                new EventTrigger(1, 7, 1, 50,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(1, 7, 1, 51,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty1),
                new EventTrigger(1, 7, 1, 52,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty3),
            },
        },
        new EventTrigger[][]{
            new EventTrigger[]{
                // イベント条件
                // イベント勝利
                new EventTrigger(2, 0, 2, 0,
                    new PermanentCharID[]{},
                    conditions: new EventCondition[]{EventCondition.Win}),
                // スペルカード
                new EventTrigger(2, 0, 0, 10,
                    new PermanentCharID[]{},
                    conditions: triggerConditionAuto),
                new EventTrigger(2, 0, 1, 50,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(2, 0, 1, 51,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty1),
                new EventTrigger(2, 0, 1, 52,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty3),
            },
            new EventTrigger[]{
                // イベント条件
                // イベント勝利
                new EventTrigger(2, 1, 2, 0,
                    new PermanentCharID[]{},
                    conditions: new EventCondition[]{EventCondition.Win}),
                // スペルカード
                new EventTrigger(2, 1, 0, 10,
                    new PermanentCharID[]{},
                    conditions: triggerConditionAuto),
                new EventTrigger(2, 1, 1, 50,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(2, 1, 1, 51,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty1),
                new EventTrigger(2, 1, 1, 52,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty3),
            },
            new EventTrigger[]{
                // イベント条件
                // イベント勝利
                new EventTrigger(2, 2, 2, 0,
                    new PermanentCharID[]{},
                    conditions: new EventCondition[]{EventCondition.Win}),
                // スペルカード
                new EventTrigger(2, 2, 0, 10,
                    new PermanentCharID[]{},
                    conditions: triggerConditionAuto),
                new EventTrigger(2, 2, 1, 50,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty2),
            },
        },
        new EventTrigger[][]{
            new EventTrigger[]{
                // イベント条件
                new EventTrigger(3, 0, 1, 0,
                    new PermanentCharID[]{new PermanentCharID(CharType.Reimu)},
                    distanceLess: 250f, conditions: triggerConditionAuto),
                new EventTrigger(3, 0, 1, 1,
                    new PermanentCharID[]{new PermanentCharID(CharType.Reimu)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(3, 0, 1, 2,
                    new PermanentCharID[]{new PermanentCharID(CharType.Reimu)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty1),
                new EventTrigger(3, 0, 1, 3,
                    new PermanentCharID[]{new PermanentCharID(CharType.Marisa)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Defeat}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(3, 0, 1, 4,
                    new PermanentCharID[]{new PermanentCharID(CharType.Marisa)},
                    distanceGreater: 125f, distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty1),
                // イベント勝利
                new EventTrigger(3, 0, 2, 5,
                    new PermanentCharID[]{},
                    conditions: new EventCondition[]{EventCondition.Win}),
                // スペルカード
                new EventTrigger(3, 0, 0, 10,
                    new PermanentCharID[]{},
                    conditions: triggerConditionAuto),
                new EventTrigger(3, 0, 1, 50,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(3, 0, 1, 51,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty1),
            },
            new EventTrigger[]{
                // イベント条件
                new EventTrigger(3, 1, 1, 0,
                    new PermanentCharID[]{new PermanentCharID(CharType.Reimu)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(3, 1, 1, 1,
                    new PermanentCharID[]{new PermanentCharID(CharType.Youmu)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty1),
                new EventTrigger(3, 1, 1, 2,
                    new PermanentCharID[]{new PermanentCharID(CharType.Ayaya)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(3, 1, 1, 3,
                    new PermanentCharID[]{new PermanentCharID(CharType.Hatate)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty1),
                // イベント勝利
                new EventTrigger(3, 1, 2, 4,
                    new PermanentCharID[]{},
                    conditions: new EventCondition[]{EventCondition.Win}),
                // スペルカード
                new EventTrigger(3, 1, 0, 10,
                    new PermanentCharID[]{},
                    conditions: triggerConditionAuto),
                new EventTrigger(3, 1, 1, 50,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(3, 1, 1, 51,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty1),
            },
            new EventTrigger[]{
                // イベント条件
                new EventTrigger(3, 2, 1, 0,
                    new PermanentCharID[]{new PermanentCharID(CharType.Patchouli)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty1),
                new EventTrigger(3, 2, 1, 1,
                    new PermanentCharID[]{new PermanentCharID(CharType.Yuyuko)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty3),
                new EventTrigger(3, 2, 1, 2,
                    new PermanentCharID[]{new PermanentCharID(CharType.Lilywhite)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(3, 2, 1, 3,
                    new PermanentCharID[]{new PermanentCharID(CharType.Letty)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(3, 2, 1, 4,
                    new PermanentCharID[]{new PermanentCharID(CharType.Daiyousei)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Defeat}, condTarget: EventTrigger.Target.EnemyParty2),
                // イベント勝利
                new EventTrigger(3, 2, 2, 5,
                    new PermanentCharID[]{},
                    conditions: new EventCondition[]{EventCondition.Win}),
                // スペルカード
                new EventTrigger(3, 2, 0, 10,
                    new PermanentCharID[]{},
                    conditions: triggerConditionAuto),
                new EventTrigger(3, 2, 1, 50,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(3, 2, 1, 51,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty1),
                new EventTrigger(3, 2, 1, 52,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty3),
            },
            new EventTrigger[]{
                // イベント条件
                new EventTrigger(3, 3, 1, 0,
                    new PermanentCharID[]{new PermanentCharID(CharType.Reimu)},
                    distanceLess: 250f, conditions: triggerConditionAuto),
                new EventTrigger(3, 3, 1, 1,
                    new PermanentCharID[]{new PermanentCharID(CharType.Reimu)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Defeat}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(3, 3, 1, 2,
                    new PermanentCharID[]{new PermanentCharID(CharType.Remilia)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(3, 3, 1, 3,
                    new PermanentCharID[]{new PermanentCharID(CharType.Frandre)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty1),
                new EventTrigger(3, 3, 1, 4,
                    new PermanentCharID[]{new PermanentCharID(CharType.Reimu)},
                    distanceGreater: 80f, distanceLess: 160f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty1),
                // イベント勝利
                new EventTrigger(3, 3, 2, 5,
                    new PermanentCharID[]{},
                    conditions: new EventCondition[]{EventCondition.Win}),
                // スペルカード
                new EventTrigger(3, 3, 0, 10,
                    new PermanentCharID[]{},
                    conditions: triggerConditionAuto),
                new EventTrigger(3, 3, 1, 50,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(3, 3, 1, 51,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty1),
            },
            new EventTrigger[]{
                // イベント条件
                new EventTrigger(3, 4, 1, 0,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: triggerConditionAuto, condTarget: EventTrigger.Target.None),
                new EventTrigger(3, 4, 1, 1,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: triggerConditionAuto, condTarget: EventTrigger.Target.None),
                new EventTrigger(3, 4, 1, 2,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Defeat}, condTarget: EventTrigger.Target.EnemyParty1),
                new EventTrigger(3, 4, 1, 3,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Defeat}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(3, 4, 1, 4,
                    new PermanentCharID[]{new PermanentCharID(CharType.Reimu), new PermanentCharID(CharType.Remilia)},
                    distanceGreater: 125f, distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Survive}),
                new EventTrigger(3, 4, 1, 5,
                    new PermanentCharID[]{new PermanentCharID(CharType.Remilia)},
                    distanceGreater: 125f, distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(3, 4, 1, 6,
                    new PermanentCharID[]{new PermanentCharID(CharType.Meirin)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty1),
                new EventTrigger(3, 4, 1, 7,
                    new PermanentCharID[]{new PermanentCharID(CharType.Reimu)},
                    distanceGreater: 80f, distanceLess: 160f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty2),
                // イベント勝利
                new EventTrigger(3, 4, 2, 8,
                    new PermanentCharID[]{},
                    conditions: new EventCondition[]{EventCondition.Win}),
                // スペルカード
                new EventTrigger(3, 4, 0, 10,
                    new PermanentCharID[]{},
                    conditions: triggerConditionAuto),
                new EventTrigger(3, 4, 1, 50,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(3, 4, 1, 51,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty1),
            },
            new EventTrigger[]{
                // イベント条件
                new EventTrigger(3, 5, 1, 0,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: triggerConditionAuto, condTarget: EventTrigger.Target.None),
                new EventTrigger(3, 5, 1, 1,
                    new PermanentCharID[]{new PermanentCharID(CharType.Reimu)},
                    distanceGreater: 80f, distanceLess: 160f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(3, 5, 1, 2,
                    new PermanentCharID[]{new PermanentCharID(CharType.Ayaya)},
                    distanceGreater: 80f, distanceLess: 160f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(3, 5, 1, 3,
                    new PermanentCharID[]{new PermanentCharID(CharType.Alice)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty1),
                new EventTrigger(3, 5, 1, 4,
                    new PermanentCharID[]{new PermanentCharID(CharType.Marisa)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(3, 5, 1, 5,
                    new PermanentCharID[]{new PermanentCharID(CharType.Suika)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Defeat}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(3, 5, 1, 6,
                    new PermanentCharID[]{},
                    distanceGreater: 125f, distanceLess: 250f, conditions: triggerConditionAuto, condTarget: EventTrigger.Target.EnemyParty2),
                // イベント勝利
                new EventTrigger(3, 5, 2, 7,
                    new PermanentCharID[]{},
                    conditions: new EventCondition[]{EventCondition.Win}),
                // スペルカード
                new EventTrigger(3, 5, 0, 10,
                    new PermanentCharID[]{},
                    conditions: triggerConditionAuto),
                new EventTrigger(3, 5, 1, 50,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(3, 5, 1, 51,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty1),
            },
            new EventTrigger[]{
                // イベント条件
                new EventTrigger(3, 6, 1, 0,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: triggerConditionAuto, condTarget: EventTrigger.Target.None),
                new EventTrigger(3, 6, 1, 1,
                    new PermanentCharID[]{new PermanentCharID(CharType.Reimu)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(3, 6, 1, 2,
                    new PermanentCharID[]{new PermanentCharID(CharType.Ayaya)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(3, 6, 1, 3,
                    new PermanentCharID[]{new PermanentCharID(CharType.Hatate)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(3, 6, 1, 4,
                    new PermanentCharID[]{new PermanentCharID(CharType.Sakuya)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Defeat}, condTarget: EventTrigger.Target.EnemyParty1),
                new EventTrigger(3, 6, 1, 5,
                    new PermanentCharID[]{new PermanentCharID(CharType.Komachi)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty3),
                new EventTrigger(3, 6, 1, 6,
                    new PermanentCharID[]{new PermanentCharID(CharType.Mokou)},
                    distanceGreater: 80f, distanceLess: 160f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty2),
                // イベント勝利
                new EventTrigger(3, 6, 2, 7,
                    new PermanentCharID[]{},
                    conditions: new EventCondition[]{EventCondition.Win}),
                // スペルカード
                new EventTrigger(3, 6, 0, 10,
                    new PermanentCharID[]{},
                    conditions: triggerConditionAuto),
                new EventTrigger(3, 6, 1, 50,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty2),
            },
            new EventTrigger[]{
                // イベント条件
                new EventTrigger(3, 7, 1, 0,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: triggerConditionAuto, condTarget: EventTrigger.Target.None),
                new EventTrigger(3, 7, 1, 1,
                    new PermanentCharID[]{new PermanentCharID(CharType.Reimu)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty1),
                new EventTrigger(3, 7, 1, 2,
                    new PermanentCharID[]{new PermanentCharID(CharType.Eiki)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Defeat}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(3, 7, 1, 3,
                    new PermanentCharID[]{new PermanentCharID(CharType.Ayaya), new PermanentCharID(CharType.Hatate)},
                    distanceGreater: 80f, distanceLess: 160f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(3, 7, 1, 4,
                    new PermanentCharID[]{new PermanentCharID(CharType.Yuuka)},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Defeat}, condTarget: EventTrigger.Target.EnemyParty1),
                new EventTrigger(3, 7, 1, 5,
                    new PermanentCharID[]{new PermanentCharID(CharType.Mokou)},
                    distanceGreater: 80f, distanceLess: 160f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(3, 7, 1, 6,
                    new PermanentCharID[]{new PermanentCharID(CharType.Keine)},
                    distanceGreater: 125f, distanceLess: 250f, conditions: new EventCondition[]{EventCondition.Attack}, condTarget: EventTrigger.Target.EnemyParty2),
                // イベント勝利
                new EventTrigger(3, 7, 2, 7,
                    new PermanentCharID[]{},
                    conditions: new EventCondition[]{EventCondition.Win}),
                // スペルカード
                new EventTrigger(3, 7, 0, 10,
                    new PermanentCharID[]{},
                    conditions: triggerConditionAuto),
                new EventTrigger(3, 7, 1, 50,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(3, 7, 1, 51,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty1),
                new EventTrigger(3, 7, 1, 52,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty3),
            },
            new EventTrigger[]{
                // イベント条件
                // イベント勝利
                new EventTrigger(3, 8, 2, 0,
                    new PermanentCharID[]{},
                    conditions: new EventCondition[]{EventCondition.Win}),
                // スペルカード
                new EventTrigger(3, 8, 0, 10,
                    new PermanentCharID[]{},
                    conditions: triggerConditionAuto),
                new EventTrigger(3, 8, 1, 50,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(3, 8, 1, 51,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty1),
                new EventTrigger(3, 8, 1, 52,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty3),
            },
            new EventTrigger[]{
                // イベント条件
                // イベント勝利
                new EventTrigger(3, 9, 2, 0,
                    new PermanentCharID[]{},
                    conditions: new EventCondition[]{EventCondition.Win}),
                // スペルカード
                new EventTrigger(3, 9, 0, 10,
                    new PermanentCharID[]{},
                    conditions: triggerConditionAuto),
                new EventTrigger(3, 9, 1, 50,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(3, 9, 1, 51,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty1),
                new EventTrigger(3, 9, 1, 52,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty3),
            },
            new EventTrigger[]{
                // イベント条件
                // イベント勝利
                new EventTrigger(3, 10, 2, 0,
                    new PermanentCharID[]{},
                    conditions: new EventCondition[]{EventCondition.Win}),
                // スペルカード
                new EventTrigger(3, 10, 0, 10,
                    new PermanentCharID[]{},
                    conditions: triggerConditionAuto),
                new EventTrigger(3, 10, 1, 50,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty2),
                new EventTrigger(3, 10, 1, 51,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty1),
                new EventTrigger(3, 10, 1, 52,
                    new PermanentCharID[]{},
                    distanceLess: 250f, conditions: new EventCondition[]{EventCondition.PreSpellcardEnemy}, condTarget: EventTrigger.Target.EnemyParty3),
            },
        },
    };

    /// <summary>
    /// GetEvents returns this array for any scenario or chapter outside the table. The LINQ and
    /// Array calls downstream then work on zero elements instead of needing a null check: Count
    /// gives 0, Where gives an empty sequence and Array.Find gives the default. A zero-length array
    /// has no elements to overwrite, so one instance serves every out-of-range lookup.
    /// </summary>
    static EventTrigger[] emptyTrigger = new EventTrigger[0];

    /// <summary>
    /// Resolves a chapter's trigger array by position, with the outer index as the scenario and the
    /// inner index as the chapter. It returns the table's own array, not a copy. FindTriggers wraps
    /// each match in a new EventTrigger before returning it. GetCast and GetEventConditions instead
    /// read values straight from a table entry, and GetAchivementNum only counts.
    /// </summary>
    private static EventTrigger[] GetEvents(int scenario, int chapter)
    {
        // The && chain short-circuits, so triggers[scenario] is read only after scenario is known
        // to be in range, and negatives are rejected before any indexing. Example: (3, 10) passes,
        // because triggers.Length is 4 and triggers[3].Length is 11, and returns the last chapter
        // of scenario 3. (2, 3) fails, because triggers[2].Length is 3, and yields emptyTrigger.
        // (-1, 0) fails the first test.
        return 0 <= scenario && scenario < triggers.Length && 0 <= chapter && chapter < triggers[scenario].Length
            ? triggers[scenario][chapter]
            : emptyTrigger;
    }

    /// <summary>
    /// Finds the entry in a chapter whose id.index equals index. It searches instead of indexing
    /// because indices are sparse: a chapter holds 0 upward for its events, 10 for the category-0
    /// entry and 50 upward for PreSpellcardEnemy entries. Example: in scenario 0 chapter 1 the
    /// entry with index 50 sits at array position 4, after indices 0, 1, 2 and 10.
    /// </summary>
    private static EventTrigger GetEvent(int scenario, int chapter, int index)
    {
        // Array.Find scans from the front and returns the first element matching the predicate, or
        // the element type's default when none does. Both callers test that result against null
        // before using it. If two entries in one chapter shared an index, only the earlier one
        // could be reached through this method.
        return Array.Find(GetEvents(scenario, chapter), p => p.id.index == index);
    }

    /// <summary>
    /// Counts the entries in a chapter whose index lies between 1 and 10 inclusive. Entries with
    /// index 0 and the 50-series entries are not counted. Worked example: scenario 0 chapter 0
    /// holds indices 0, 1, 2, 3, 4 and 10, so 1, 2, 3, 4 and 10 pass and the result is 5. Scenario
    /// 0 chapter 7 holds 0, 10, 50, 51 and 52, so only 10 passes and the result is 1. An
    /// out-of-range scenario or chapter gives 0 through the empty array.
    /// </summary>
    public static int GetAchivementNum(int scenario, int chapter)
    {
        // Both bounds matter: the strict lower bound drops index 0 and the inclusive upper bound
        // keeps index 10, while 50 and above fall outside. Category is not consulted, so an entry
        // is counted whether it belongs to the matching, battle or win group, as long as its index
        // is in range.
        return GetEvents(scenario, chapter).Count(p => 0 < p.id.index && p.id.index <= 10);
    }

    /// <summary>
    /// Returns the status of the character at position index2 in the member list of the trigger
    /// with the given index. It falls back to CharDBHolder.emptyStatus when that trigger is missing
    /// or index2 is outside its list. Example: (0, 0, 1, 1) finds trigger 1, whose members are
    /// Reimu then Marisa, so position 1 gives Marisa's status. (0, 0, 10, 0) finds a trigger with
    /// an empty member list, so it yields emptyStatus.
    /// </summary>
    public static CharStatus GetCast(int scenario, int chapter, int index, int index2)
    {
        // The lookup goes through GetEvents, so an out-of-range scenario or chapter also ends with
        // no entry found rather than an exception.
        var e = GetEvent(scenario, chapter, index);
        // A missing trigger skips straight to the empty-status fallback at the end instead of
        // dereferencing null.
        if (e != null) {
            // The table's own member list is read in place; nothing here copies or changes it.
            var member = e.members;
            // The guard rejects negative positions and positions at or past the end. An empty
            // member list, as on the index-10 and many 50-series entries, fails for every index2.
            if (0 <= index2 && index2 < member.Length) {
                // The character id at that position is turned into a status by CharDBHolder.
                // Whatever GetStatus returns is passed through unchanged.
                return CharDBHolder.GetStatus(member[index2]);
            }
        }
        // This is the shared answer for every failure case: unknown scenario or chapter, unknown
        // trigger index, or a position outside the member list.
        return CharDBHolder.emptyStatus;
    }

    /// <summary>
    /// Returns the condition list of the trigger with the given index, or null when the chapter has
    /// no such index, including when scenario or chapter is out of range. The value comes straight
    /// from the table entry and no copy is made here. Example: (0, 0, 3) returns the list
    /// SameParty, Attack, Event03. (0, 0, 99) returns null.
    /// </summary>
    public static EventCondition[] GetEventConditions(int scenario, int chapter, int index)
    {
        // Uses the same search as GetCast, so the same index numbering applies: 0 upward for event
        // entries, 10 for the category-0 entry and 50 upward for PreSpellcardEnemy entries.
        var e = GetEvent(scenario, chapter, index);
        // Callers must handle null, since no empty array is substituted here the way GetEvents
        // substitutes emptyTrigger.
        return e != null ? e.conditions : null;
    }

    /// <summary>
    /// Finds the first matching-category trigger whose listed members are all present and whose
    /// SameParty rule, when listed, holds, and returns its id. It returns null when nothing
    /// qualifies. In every chapter of the table the only category-0 entry is index 10, with an
    /// empty member list and the Auto condition. Whether a match is found therefore depends on how
    /// IsJoinAllMembers treats an empty list.
    /// </summary>
    public static EventID FindForMatching(int scenario, int chapter, CharStatus[] member)
    {
        // The matching category is passed as the constant EventType.Matching, which is 0, the same
        // number used as the third constructor argument of the index-10 entries.
        var follows = FindTriggers(scenario, chapter, EventType.Matching, member);
        // Where and ToArray keep source order, so follows[0] is the earliest qualifying entry in
        // table order. Its id is taken from the newly built copy, not from the table entry itself.
        return follows != null && 1 <= follows.Length ? follows[0].id : null;
    }

    /// <summary>
    /// Returns battle-category triggers for these members, with one extra filter: an entry listing
    /// ContactFriend is kept only when IsDifferenceParty holds for the members, and entries without
    /// it pass unchanged. The result is a new array in table order, empty when nothing qualifies.
    /// Example: scenario 0 chapter 0 offers indices 0 to 3. Each of them needs both Reimu and
    /// Marisa among the members and a passing SameParty test.
    /// </summary>
    public static EventTrigger[] AggregateForBattle(int scenario, int chapter, CharStatus[] member)
    {
        // The ContactFriend filter runs after FindTriggers, so an entry has already passed the
        // category, all-members and SameParty checks. The lambda short-circuits, so
        // IsDifferenceParty is called only for entries that list ContactFriend. Distance fields
        // and conditions such as Attack or Defeat are not tested here; they stay on the returned
        // triggers for whoever consumes them.
        return FindTriggers(scenario, chapter, EventType.Battle, member)
            .Where(p => !p.conditions.Contains(EventCondition.ContactFriend) || p.IsDifferenceParty(member))
            .ToArray();
    }

    /// <summary>
    /// Returns win-category triggers for these members, applying the same ContactFriend rule as the
    /// battle query. In the table, the win entries of scenario 0 chapters 0 through 4 name
    /// characters, such as Reimu and Marisa, who must all be present. The remaining win entries
    /// list nobody.
    /// </summary>
    public static EventTrigger[] AggregateForWin(int scenario, int chapter, CharStatus[] member)
    {
        // This filter is repeated word for word in all three Aggregate methods. A change to how
        // ContactFriend is judged has to be made in each of them to keep the phases consistent.
        return FindTriggers(scenario, chapter, EventType.Win, member)
            .Where(p => !p.conditions.Contains(EventCondition.ContactFriend) || p.IsDifferenceParty(member))
            .ToArray();
    }

    /// <summary>
    /// Returns lose-category triggers for these members, filtered exactly as the battle and win
    /// queries are. It asks for category EventType.Lose, which is 3, so only entries built with
    /// that category number can appear.
    /// </summary>
    public static EventTrigger[] AggregateForLose(int scenario, int chapter, CharStatus[] member)
    {
        // The same ContactFriend rule applies here: entries without that condition pass, and
        // entries with it need IsDifferenceParty to hold.
        return FindTriggers(scenario, chapter, EventType.Lose, member)
            .Where(p => !p.conditions.Contains(EventCondition.ContactFriend) || p.IsDifferenceParty(member))
            .ToArray();
    }

    /// <summary>
    /// The category codes are int constants in a nested class, not an enum, so they compare
    /// directly with the integer id.category and can be passed to the public FindTriggers by
    /// outside callers. The table's third constructor argument uses the same numbers: 0 for the
    /// index-10 entries under the spell-card heading, 1 for the condition entries and 2 for the win
    /// entries.
    /// </summary>
    public class EventType
    {
        /// <summary>
        /// Used only by FindForMatching, which keeps just the first result.
        /// </summary>
        public const int Matching = 0;
        /// <summary>
        /// Used by AggregateForBattle. In the table this category covers both the numbered event
        /// entries and the 50-series PreSpellcardEnemy entries.
        /// </summary>
        public const int Battle = 1;
        /// <summary>
        /// Used by AggregateForWin. Each chapter in the table has one entry in this category,
        /// carrying the Win condition.
        /// </summary>
        public const int Win = 2;
        /// <summary>
        /// Used by AggregateForLose.
        /// </summary>
        public const int Lose = 3;
    }

    /// <summary>
    /// Keeps the entries of one category for which IsJoinAllMembers holds for member and, when
    /// SameParty is listed, IsSameParty holds too. Each survivor is wrapped in new EventTrigger(p),
    /// so the returned objects are distinct from the table's. ToArray means the result is never
    /// null. Out-of-range input gives an empty array. Example: (0, 2, 1, m) considers indices 0, 1
    /// and 50. Index 0 needs Reimu and Marisa plus SameParty, while 1 and 50 list no members.
    /// </summary>
    public static EventTrigger[] FindTriggers(int scenario, int chapter, int category, CharStatus[] member)
    {
        // The && order is deliberate: the category test runs first, so IsJoinAllMembers is never
        // called for entries of other phases, and IsSameParty is consulted only for entries that
        // list SameParty. Conditions other than SameParty, and the distance limits, are not
        // evaluated by this query.
        return GetEvents(scenario, chapter)
            .Where(p => p.id.category == category && p.IsJoinAllMembers(member)
                && (!p.conditions.Contains(EventCondition.SameParty) || p.IsSameParty(member)))
            .Select(p => new EventTrigger(p))
            .ToArray();
    }

    /// <summary>
    /// Records which achievement slots, 0 through 9, have been opened for one scenario and chapter
    /// pair at a time. Opening a slot under a different pair discards every flag of the previous
    /// pair. A new instance starts at scenario 0, chapter 0 with all ten flags false.
    /// </summary>
    public class Achivement
    {
        /// <summary>
        /// Together with chapter, this names the pair that the flags belong to. It starts at 0 by
        /// int default.
        /// </summary>
        public int scenario;
        /// <summary>
        /// Compared alongside scenario. Both must match for IsOpened to report anything, and a
        /// change to either makes Open reset the flags.
        /// </summary>
        public int chapter;
        /// <summary>
        /// Holds ten slots. Open ignores indices outside 0 through 9 and IsOpened reads them as
        /// false, so a bad index never throws.
        /// </summary>
        public bool[] flags = new bool[10];

        /// <summary>
        /// Resets every flag to false but leaves scenario and chapter as they are. A later Open for
        /// the same pair then builds on the cleared set without another reset.
        /// </summary>
        public void Clear()
        {
            // Array.Clear zeroes the array in place across its full length, so the same ten-slot
            // array stays in use.
            Array.Clear(flags, 0, flags.Length);
        }

        /// <summary>
        /// Marks slot index as opened for the given pair, first moving the record to that pair if
        /// it differs. Worked example: after Open(0, 0, 3), a call to Open(0, 1, 2) sees chapter 0
        /// differ from 1. It clears, records (0, 1) and sets flags[2], after which IsOpened(0, 0,
        /// 3) returns false.
        /// </summary>
        public void Open(int scenario, int chapter, int index)
        {
            // A difference in either field triggers the reset. Because both fields start at 0, the
            // first Open for (0, 0) on a new instance does not clear, and it needs no reset
            // because the flags are already false.
            if (this.scenario != scenario || this.chapter != chapter) {
                // Clearing drops the old pair's flags so they are never read back as if they
                // belonged to the new pair.
                Clear();
                // The pair is updated even when index turns out to be out of range below. Open(1,
                // 0, 15) therefore still switches the record to (1, 0) and leaves every flag
                // false.
                this.scenario = scenario;
                // After this assignment, IsOpened answers only for the new pair until another Open
                // names a different one.
                this.chapter = chapter;
            }
            // Negative indices and indices of 10 or more are skipped silently instead of raising
            // an index error on the ten-slot array.
            if (0 <= index && index < 10) {
                // Setting a slot twice has no further effect, because flags only ever go from
                // false to true outside Clear.
                flags[index] = true;
            }
        }

        /// <summary>
        /// Returns true only when the pair matches the recorded one and the slot has been set since
        /// the last reset. Example: after Open(2, 1, 4), IsOpened(2, 1, 4) is true, while
        /// IsOpened(2, 1, 5) and IsOpened(2, 0, 4) are false.
        /// </summary>
        public bool IsOpened(int scenario, int chapter, int index)
        {
            // A different pair always reads false, even when that pair had the same slot opened
            // earlier, because its flags were cleared when the record moved on.
            if (this.scenario != scenario || this.chapter != chapter) {
                // The flags array is not inspected at all for a non-current pair.
                return false;
            }
            // The range check mirrors the one in Open, so an out-of-range index reads false
            // instead of throwing.
            return 0 <= index && index < 10 ? flags[index] : false;
        }
    }

    /// <summary>
    /// This is the single record shared by every caller through the static methods below. It holds
    /// the slots opened since the last ClearFlags or pair switch, kept apart from the persisted
    /// record.
    /// </summary>
    static Achivement temporaryAchivement = new Achivement();

    /// <summary>
    /// Resets only the in-memory flags. SaveData is not touched, and the record's current pair
    /// stays as it was.
    /// </summary>
    public static void ClearFlags()
    {
        // Forwards to Achivement.Clear, so IsFlagJustOpened reads false for every slot until
        // OpenFlag is called again.
        temporaryAchivement.Clear();
    }

    /// <summary>
    /// Records the slot in the temporary record, then passes the same arguments to
    /// SaveData.OpenAchivement. The 0-through-9 range check lives only inside Achivement.Open, so
    /// SaveData receives the index unchanged. For example, index 10 sets no temporary flag but
    /// still reaches SaveData.
    /// </summary>
    public static void OpenFlag(int scenario, int chapter, int index)
    {
        // This may first switch the temporary record to a new pair and clear it, as
        // Achivement.Open describes, before the slot is set.
        temporaryAchivement.Open(scenario, chapter, index);
        // The persistent write follows the in-memory update and receives the raw scenario, chapter
        // and index.
        SaveData.OpenAchivement(scenario, chapter, index);
    }

    /// <summary>
    /// Reads only the in-memory record. It reports slots opened through OpenFlag since the last
    /// ClearFlags or pair switch, not slots already held in SaveData from earlier. Example: after
    /// ClearFlags, IsFlagJustOpened(0, 0, 1) is false even if SaveData already holds that
    /// achievement, until OpenFlag(0, 0, 1) runs again.
    /// </summary>
    public static bool IsFlagJustOpened(int scenario, int chapter, int index)
    {
        // Asking about a pair other than the one last opened returns false, as Achivement.IsOpened
        // does for any non-current pair.
        return temporaryAchivement.IsOpened(scenario, chapter, index);
    }
}
