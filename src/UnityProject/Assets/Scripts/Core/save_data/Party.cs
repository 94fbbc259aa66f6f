/*
 * Builds a read-only summary of a two-character party: each stat is the sum of the main and sub
 * members' values, and the skill list merges both members' skills.
 */
using System.Collections.Generic;

public class PartySpec
{
    public readonly CharStatus memberMain;
    public readonly CharStatus memberSub;

    public readonly float cost;
    public readonly float hp;
    public readonly float attack;
    public readonly float defense;
    public readonly float intellect;
    public readonly float range;
    public readonly float speed;

    public readonly List<SpecialSkillDisplay.ID> skillList;

    public PartySpec(CharStatus status1, CharStatus status2)
    {
        this.memberMain = status1;
        this.memberSub = status2;

        // Sums are taken once here, so later changes to either status are not reflected; for
        // example, costs of 3 and 2 give a party cost of 5.
        this.cost = status1.cost + status2.cost;
        this.hp = status1.hp + status2.hp;
        this.attack = status1.attack + status2.attack;
        this.defense = status1.defense + status2.defense;
        this.intellect = status1.intellect + status2.intellect;
        this.range = status1.range + status2.range;
        this.speed = status1.speed + status2.speed;

        this.skillList = SpecialSkillDisplay.Convert(status1.skill, status2.skill);
    }
}
