/*
 * Defines the enums for character images and skill kinds, each implicitly numbered from zero in
 * declaration order.
 */
using UnityEngine;

/// <summary>
/// キャラクタイメージ
/// </summary>
public enum CharType
{
    Reimu,
    Marisa,
    Rumia,
    Daiyousei,
    Cirno,
    Meirin,
    Koakuma,
    Patchouli,
    Sakuya,
    Remilia,
    Frandre,
    Letty,
    Tyen,
    Alice,
    Lilywhite,
    Runasa,
    Meruran,
    Ririka,
    Youmu,
    Yuyuko,
    Ran,
    Yukari,
    Suika,
    ZakoBlue,
    ZakoGreen,
    ZakoRed,
    Udonge,
    Mokou,
    Wriggle,
    Mystia,
    Keine,
    Tewi,
    Eirin,
    Kaguya,
    Ayaya,
    Hatate,
    Medicine,
    Yuuka,
    Komachi,
    Eiki,
    Reisen,
    Yorihime,
    Toyohime
}

public enum SkillType
{
    SkillNone,
    SkillCharisma,

    SkillStealth,

    SkillRejuvenation,
    SkillHealing,

    SkillIronWall,

    SkillMelee,

    SkillScatteringBullet,

    SkillBigBullet,

    SkillFormula,

    SkillDash,

    SkillLaser,
    /// <summary>
    /// None is an alias with SkillNone's value 0, so both names compare equal and either can stand
    /// for no skill.
    /// </summary>
    None = SkillNone,
}
