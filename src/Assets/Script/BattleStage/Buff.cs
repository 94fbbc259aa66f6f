/*
 * Declares two bool-returning delegates that take an index, and an enum of enemy, friendly and
 * all-side buff targets.
 */
using UnityEngine;

public delegate bool ChangeValueDelegate( int index);
public delegate bool ChangeStateDelegate(int index);

public enum BuffTarget
{
    EnemyParty1,
    EnemyParty2,
    EnemyParty3,
    Outpost1,
    Outpost2,
    Homebase,
    EnemyAll,
    FriendOutpost1,
    FriendOutpost2,
    FriendHomebase,
    FriendAll,

}
