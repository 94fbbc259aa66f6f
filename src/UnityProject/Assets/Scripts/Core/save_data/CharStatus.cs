/*
 * Extension methods that give CharStatus convenience accessors; most forward to CharDBHolder or
 * SpecialSkillDisplay, while the icon getters read the status's own faceIcon array.
 */
using UnityEngine;
using System.Collections.Generic;

static class CharStatusExtensions
{
    public static bool IsEmpty(this CharStatus status)
    {
        return CharDBHolder.IsEmpty(status);
    }

    public static Texture2D GetSmallIcon(this CharStatus status)
    {
        // faceIcon holds the large icon at index 0 and the small one at index 1; a null array
        // yields null rather than throwing.
        return status.faceIcon == null ? null : status.faceIcon[1];
    }

    public static Texture2D GetLargeIcon(this CharStatus status)
    {
        return status.faceIcon == null ? null : status.faceIcon[0];
    }

    public static Texture2D GetDetailTexture(this CharStatus status)
    {
        // Returns the texture field as stored, with no null check, unlike the icon getters.
        return status.charDescTexture;
    }

    public static string GetSpellcardName(this CharStatus status)
    {
        return CharDBHolder.GetSpellcardName(status);
    }

    public static int GetStar(this CharStatus status)
    {
        return CharDBHolder.GetStar(status);
    }

    public static int GetSpellcardCost(this CharStatus status)
    {
        return CharDBHolder.GetSpellcardCost(status);
    }

    public static List<SpecialSkillDisplay.ID> GetSpecialSkill(this CharStatus status)
    {
        return SpecialSkillDisplay.Convert(status.skill);
    }
}
