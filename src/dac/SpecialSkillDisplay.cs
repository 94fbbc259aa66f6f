/*
 * Turns skill type arrays into sorted lists of display IDs. Each SkillType is mapped through
 * convertMap, and the two-array overload then merges a matching pair into a combined ID and
 * doubled IDs into upgraded ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class SpecialSkillDisplay {
    /// <summary>
    /// Each base value is directly followed by its "2" form, so adding 1 gives the upgraded ID.
    /// Passives start at 1, actives at 101 and compositions at 201.
    /// </summary>
    public enum ID {
        None,
        Passive,
        PassiveCharisma = Passive,
        PassiveCharisma2,
        PassiveStealth,
        PassiveStealth2,
        PassiveRejuvenation,
        PassiveRejuvenation2,
        PassiveHealing,
        PassiveHealing2,
        PassiveIronWall,
        PassiveIronWall2,
        PassiveMelee,
        PassiveMelee2,
        PassiveFormula,
        PassiveFormula2,
        Active = 101,
        ActiveBigBullet = Active,
        ActiveBigBullet2,
        ActiveScatteringBullet,
        ActiveScatteringBullet2,
        ActiveDash,
        ActiveDash2,
        ActiveLaser,
        ActiveLaser2,
        Composition = 201,
        CompositionBarrage = Composition,
    }

    public SpecialSkillDisplay() {
    }

    /// <summary>
    /// Indexed by the SkillType's integer value; values past the end, and entries mapped to None,
    /// are skipped by Convert.
    /// </summary>
    static ID[] convertMap = new ID[] {
        ID.None,                    //0
        ID.Passive,                 //1
        ID.PassiveStealth,          //2
        ID.PassiveRejuvenation,     //3
        ID.PassiveHealing,          //4
        ID.PassiveIronWall,         //5
        ID.PassiveMelee,            //6
        ID.ActiveScatteringBullet,  //7
        ID.Active,                  //8
        ID.PassiveFormula,          //9
        ID.ActiveDash,              //10
        ID.ActiveLaser,             //11
    };

    /// <summary>
    /// A null array gives an empty list. Duplicates are kept, and the result is sorted by enum
    /// value.
    /// </summary>
    public static List<ID> Convert(SkillType[] src) {
        List<ID> dst = new List<ID>();

        if (src == null) {
            return dst;
        }

        foreach (var val in src) {
            ID t = ID.None;
            int idx = (int)val;
            if (0 <= idx && idx < convertMap.Length) {
                t = convertMap[idx];
                if (t != ID.None) {
                    dst.Add(t);
                }
            }
        }

        dst.Sort();

        return dst;
    }

    public static List<ID> Convert(SkillType[] src1, SkillType[] src2) {
        List<ID> rst = Convert(src1).Concat(Convert(src2)).ToList();

        const ID srcID1 = ID.Active;
        const ID srcID2 = ID.ActiveScatteringBullet;
        const ID dstID = ID.Composition;

        // When both are present, one copy of each is replaced by Composition. Remove drops only
        // the first occurrence, so any extra copies stay.
        if (rst.Exists(x=>x == srcID1) && rst.Exists(x=>x == srcID2)) {
            rst.Remove(srcID1);
            rst.Remove(srcID2);
            rst.Add(dstID);
        }

        var ret = new List<ID>();

        foreach (ID item in rst.Distinct()) {
            ID i = item;
            // An ID that appears two or more times becomes the next value. For example, ActiveDash
            // from both arrays gives a single ActiveDash2.
            ret.Add((rst.FindAll(x=>x == i).Count >= 2) ? (i+1) : i);
        }

        ret.Sort();

        return ret;
    }

}
