/*
 * Battle effects as static coroutines, each taking the casting OnmyoBehaviour and the GameManager,
 * started by code outside this file. The routines that read onmyo.yin add a buff tagged
 * CasterType.Onmyo to each living party of the caster's team, or, for 撃滅, to that team's outposts,
 * and finish after one frame. The routines that read onmyo.yan act on parties chosen from
 * gman.allActors. They apply a buff, damage, healing or a respawn change tagged CasterType.Fixed,
 * spawn a prefab effect over each visible target, play its sound and then hold for a fixed time.
 * 金城 and 四時 only wait.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class OnmyoEffects : MonoBehaviour
{
    /// <summary>
    /// Seconds a yan routine holds when it hit at least one target; with no targets it holds half
    /// of this, 1 second, and plays no sound.
    /// </summary>
    const float DEFAULT_EFFECT_TIME = 2f;
    
    /// <summary>
    /// True when any BuffEffect on the party was cast by an Onmyo source, whatever its type. Every
    /// yin routine skips such parties, so calling one again, or calling a different yin routine,
    /// adds nothing to a party that already carries an Onmyo buff.
    /// </summary>
    static bool hasOnmyoBuff(PartyBehaviour party)
    {
        foreach (BuffEffect buff in party.GetComponents<BuffEffect>()) {
            if (buff.casterType == BuffEffect.CasterType.Onmyo) {
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// Yields one frame and ends, giving callers a routine that does nothing.
    /// </summary>
    public static IEnumerator None(OnmyoBehaviour onmyo, GameManager gman)
    {
        yield return null;
    }
    
    public static IEnumerator 武勇(OnmyoBehaviour onmyo, GameManager gman)
    {
        // The filter keeps living actors on the caster's team that are PartyBehaviour, leaving out
        // outposts and other actor kinds. The four routines after this one use the same filter and
        // differ only in the buff type.
        foreach (PartyBehaviour party in gman.allActors.Where(p => p.isAlive && p.teamID == onmyo.teamID && p is PartyBehaviour)) {
            // Skips the party if it already has an Onmyo buff, so each party keeps at most one.
            if (hasOnmyoBuff(party)) continue;
            // The amount comes from yin.param1, and 0f and null fill the next two arguments,
            // whereas the yan routines below pass a param in that slot.
            party.AddBuff(BuffEffect.Type.AttackBonus, onmyo.yin.param1, 0f, null, BuffEffect.CasterType.Onmyo);
        }
        yield return null;
    }
    
    public static IEnumerator 堅牢(OnmyoBehaviour onmyo, GameManager gman)
    {
        foreach (PartyBehaviour party in gman.allActors.Where(p => p.isAlive && p.teamID == onmyo.teamID && p is PartyBehaviour)) {
            if (hasOnmyoBuff(party)) continue;
            party.AddBuff(BuffEffect.Type.DefenseBonus, onmyo.yin.param1, 0f, null, BuffEffect.CasterType.Onmyo);
        }
        yield return null;
    }
    
    public static IEnumerator 叡智(OnmyoBehaviour onmyo, GameManager gman)
    {
        foreach (PartyBehaviour party in gman.allActors.Where(p => p.isAlive && p.teamID == onmyo.teamID && p is PartyBehaviour)) {
            if (hasOnmyoBuff(party)) continue;
            party.AddBuff(BuffEffect.Type.IntellectBonus, onmyo.yin.param1, 0f, null, BuffEffect.CasterType.Onmyo);
        }
        yield return null;
    }
    
    public static IEnumerator 機先(OnmyoBehaviour onmyo, GameManager gman)
    {
        foreach (PartyBehaviour party in gman.allActors.Where(p => p.isAlive && p.teamID == onmyo.teamID && p is PartyBehaviour)) {
            if (hasOnmyoBuff(party)) continue;
            party.AddBuff(BuffEffect.Type.RangeBonus, onmyo.yin.param1, 0f, null, BuffEffect.CasterType.Onmyo);
        }
        yield return null;
    }
    
    public static IEnumerator 捷疾(OnmyoBehaviour onmyo, GameManager gman)
    {
        foreach (PartyBehaviour party in gman.allActors.Where(p => p.isAlive && p.teamID == onmyo.teamID && p is PartyBehaviour)) {
            if (hasOnmyoBuff(party)) continue;
            party.AddBuff(BuffEffect.Type.SpeedBonus, onmyo.yin.param1, 0f, null, BuffEffect.CasterType.Onmyo);
        }
        yield return null;
    }
    
    public static IEnumerator 撃滅(OnmyoBehaviour onmyo, GameManager gman)
    {
        // Does nothing once the onmyo reports initialized, so these outpost buffs are applied only
        // by calls made before that.
        if (onmyo.initialized) yield break;
        
        // There is no isAlive or hasOnmyoBuff check, so every outpost of the team matches,
        // destroyed or not.
        foreach (OutpostBehaviour outpost in gman.allActors.Where(o => o.teamID == onmyo.teamID && o is OutpostBehaviour)) {
            // param1 feeds the attack bonus and param2 the defense bonus, both given to each
            // outpost.
            outpost.AddBuff(BuffEffect.Type.AttackBonus, onmyo.yin.param1, 0f, null, BuffEffect.CasterType.Onmyo);
            outpost.AddBuff(BuffEffect.Type.DefenseBonus, onmyo.yin.param2, 0f, null, BuffEffect.CasterType.Onmyo);
        }
        yield return null;
    }
    
    public static IEnumerator 康寧(OnmyoBehaviour onmyo, GameManager gman)
    {
        foreach (PartyBehaviour party in gman.allActors.Where(p => p.isAlive && p.teamID == onmyo.teamID && p is PartyBehaviour)) {
            if (hasOnmyoBuff(party)) continue;
            // Same pattern as 武勇, with RepopIntervalBonus as the buff type.
            party.AddBuff(BuffEffect.Type.RepopIntervalBonus, onmyo.yin.param1, 0f, null, BuffEffect.CasterType.Onmyo);
        }
        yield return null;
    }
    
    public static IEnumerator 捲土重来(OnmyoBehaviour onmyo, GameManager gman)
    {
        // The prefab is loaded from Resources on each call, and the clip of its AudioSource is the
        // sound played below.
        GameObject fx = Resources.Load("Onmyo/Onmyo PowerUp Fx") as GameObject;
        // Picks dead parties of the caster's team; this is the only routine here that targets the
        // dead.
        var targets = gman.allActors.Where(p => !p.isAlive && p.teamID == onmyo.teamID && p is PartyBehaviour);
        foreach (PartyBehaviour party in targets) {
            // Passes yan.param1 negated, so a param1 of 5 calls AddRepopTime(-5).
            party.AddRepopTime(-onmyo.yan.param1);
            
            // Invisible parties still get the change; only the visual effect is skipped for them.
            if (!party.isVisible) continue;
            Object.Instantiate(fx, party.position1, fx.transform.rotation);
        }
        float startTime = Time.time;
        // Count() runs the Where query again at this point, so it counts the parties that match
        // the filter after the loop has changed them, not the set the loop walked.
        if (targets.Count() > 0) {
            SoundManager.PlaySEIfExists(fx.audio.clip);
            // Polls Time.time, not BattleTime, each frame until 2 seconds pass; with no targets
            // the else branch waits 1 second instead.
            while (Time.time - startTime < DEFAULT_EFFECT_TIME) {
                yield return null;
            }
        } else {
            while (Time.time - startTime < DEFAULT_EFFECT_TIME * 0.5f) {
                yield return null;
            }
        }
    }

    public static IEnumerator 三宝荒神(OnmyoBehaviour onmyo, GameManager gman)
    {
        GameObject fx = Resources.Load("Onmyo/Onmyo Strike Fx") as GameObject;
        // Targets living parties whose teamID differs from the caster's.
        var targets = gman.allActors.Where(p => p.isAlive && p.teamID != onmyo.teamID && p is PartyBehaviour);
        foreach (PartyBehaviour party in targets) {
            // Damage is a percentage of status.hp rounded up: hp 250 with param1 30 gives 75, and
            // hp 99 with param1 10 gives ceil(9.9) = 10. The attacker is null and forceDamage is
            // set.
            party.DoDamage(null, Mathf.Ceil(party.status.hp * onmyo.yan.param1 / 100f), forceDamage: true);
            if (!party.isVisible) continue;
            Object.Instantiate(fx, party.position1, fx.transform.rotation);
        }
        float startTime = Time.time;
        if (targets.Count() > 0) {
            SoundManager.PlaySEIfExists(fx.audio.clip);
            while (Time.time - startTime < DEFAULT_EFFECT_TIME) yield return null;
        } else {
            while (Time.time - startTime < DEFAULT_EFFECT_TIME * 0.5f) yield return null;
        }
    }

    public static IEnumerator 炎帝(OnmyoBehaviour onmyo, GameManager gman)
    {
        GameObject fx = Resources.Load("Onmyo/Onmyo PowerUp Fx") as GameObject;
        var targets = gman.allActors.Where(p => p.isAlive && p.teamID == onmyo.teamID && p is PartyBehaviour);
        foreach (PartyBehaviour party in targets) {
            // The amount is yan.param2 and the third argument is yan.param1. The CasterType.Fixed
            // tag is not Onmyo, so hasOnmyoBuff ignores this buff and yin buffs can still be added
            // afterwards. 蒼帝, 玄帝 and 白帝 below repeat this with other buff types.
            party.AddBuff(BuffEffect.Type.AttackBonus, onmyo.yan.param2, onmyo.yan.param1, null, BuffEffect.CasterType.Fixed);
            if (!party.isVisible) continue;
            Object.Instantiate(fx, party.position1, fx.transform.rotation);
        }
        float startTime = Time.time;
        if (targets.Count() > 0) {
            SoundManager.PlaySEIfExists(fx.audio.clip);
            while (Time.time - startTime < DEFAULT_EFFECT_TIME) yield return null;
        } else {
            while (Time.time - startTime < DEFAULT_EFFECT_TIME * 0.5f) yield return null;
        }
    }

    public static IEnumerator 蒼帝(OnmyoBehaviour onmyo, GameManager gman)
    {
        GameObject fx = Resources.Load("Onmyo/Onmyo PowerUp Fx") as GameObject;
        var targets = gman.allActors.Where(p => p.isAlive && p.teamID == onmyo.teamID && p is PartyBehaviour);
        foreach (PartyBehaviour party in targets) {
            party.AddBuff(BuffEffect.Type.DefenseBonus, onmyo.yan.param2, onmyo.yan.param1, null, BuffEffect.CasterType.Fixed);
            if (!party.isVisible) continue;
            Object.Instantiate(fx, party.position1, fx.transform.rotation);
        }
        float startTime = Time.time;
        if (targets.Count() > 0) {
            SoundManager.PlaySEIfExists(fx.audio.clip);
            while (Time.time - startTime < DEFAULT_EFFECT_TIME) yield return null;
        } else {
            while (Time.time - startTime < DEFAULT_EFFECT_TIME * 0.5f) yield return null;
        }
    }

    public static IEnumerator 玄帝(OnmyoBehaviour onmyo, GameManager gman)
    {
        GameObject fx = Resources.Load("Onmyo/Onmyo PowerUp Fx") as GameObject;
        var targets = gman.allActors.Where(p => p.isAlive && p.teamID == onmyo.teamID && p is PartyBehaviour);
        foreach (PartyBehaviour party in targets) {
            party.AddBuff(BuffEffect.Type.IntellectBonus, onmyo.yan.param2, onmyo.yan.param1, null, BuffEffect.CasterType.Fixed);
            if (!party.isVisible) continue;
            Object.Instantiate(fx, party.position1, fx.transform.rotation);
        }
        float startTime = Time.time;
        if (targets.Count() > 0) {
            SoundManager.PlaySEIfExists(fx.audio.clip);
            while (Time.time - startTime < DEFAULT_EFFECT_TIME) yield return null;
        } else {
            while (Time.time - startTime < DEFAULT_EFFECT_TIME * 0.5f) yield return null;
        }
    }

    public static IEnumerator 白帝(OnmyoBehaviour onmyo, GameManager gman)
    {
        GameObject fx = Resources.Load("Onmyo/Onmyo PowerUp Fx") as GameObject;
        var targets = gman.allActors.Where(p => p.isAlive && p.teamID == onmyo.teamID && p is PartyBehaviour);
        foreach (PartyBehaviour party in targets) {
            party.AddBuff(BuffEffect.Type.SpeedBonus, onmyo.yan.param2, onmyo.yan.param1, null, BuffEffect.CasterType.Fixed);
            if (!party.isVisible) continue;
            Object.Instantiate(fx, party.position1, fx.transform.rotation);
        }
        float startTime = Time.time;
        if (targets.Count() > 0) {
            SoundManager.PlaySEIfExists(fx.audio.clip);
            while (Time.time - startTime < DEFAULT_EFFECT_TIME) yield return null;
        } else {
            while (Time.time - startTime < DEFAULT_EFFECT_TIME * 0.5f) yield return null;
        }
    }
    
    public static IEnumerator 険隘(OnmyoBehaviour onmyo, GameManager gman)
    {
        GameObject fx = Resources.Load("Onmyo/Onmyo PowerDown Fx") as GameObject;
        // Enemies of the caster are the targets here.
        var targets = gman.allActors.Where(p => p.isAlive && p.teamID != onmyo.teamID && p is PartyBehaviour);
        foreach (PartyBehaviour party in targets) {
            // param2 is negated so that the SpeedBonus lowers speed: a param2 of 20 becomes -20.
            party.AddBuff(BuffEffect.Type.SpeedBonus, -onmyo.yan.param2, onmyo.yan.param1, null, BuffEffect.CasterType.Fixed);
            if (!party.isVisible) continue;
            Object.Instantiate(fx, party.position1, fx.transform.rotation);
        }
        float startTime = Time.time;
        if (targets.Count() > 0) {
            SoundManager.PlaySEIfExists(fx.audio.clip);
            while (Time.time - startTime < DEFAULT_EFFECT_TIME) yield return null;
        } else {
            while (Time.time - startTime < DEFAULT_EFFECT_TIME * 0.5f) yield return null;
        }
    }

    public static IEnumerator 金城(OnmyoBehaviour onmyo, GameManager gman)
    {
        // Holds for DEFAULT_EFFECT_TIME without applying any effect in this routine.
        float startTime = Time.time;
        while (Time.time - startTime < DEFAULT_EFFECT_TIME) yield return null;
    }

    public static IEnumerator 四時(OnmyoBehaviour onmyo, GameManager gman)
    {
        float startTime = Time.time;
        while (Time.time - startTime < DEFAULT_EFFECT_TIME) yield return null;
    }
    
    public static IEnumerator 恢癒(OnmyoBehaviour onmyo, GameManager gman)
    {
        GameObject fx = Resources.Load("Onmyo/Onmyo Heal Fx") as GameObject;
        var targets = gman.allActors.Where(p => p.isAlive && p.teamID == onmyo.teamID && p is PartyBehaviour);
        foreach (PartyBehaviour party in targets) {
            // Heals by passing a negative amount to DoDamage, so a param1 of 40 becomes -40;
            // backgroundDamage is also set, unlike in 三宝荒神.
            party.DoDamage(null, -onmyo.yan.param1, forceDamage: true, backgroundDamage: true);
            if (!party.isVisible) continue;
            Object.Instantiate(fx, party.position1, fx.transform.rotation);
        }
        float startTime = Time.time;
        if (targets.Count() > 0) {
            SoundManager.PlaySEIfExists(fx.audio.clip);
            while (Time.time - startTime < DEFAULT_EFFECT_TIME) yield return null;
        } else {
            while (Time.time - startTime < DEFAULT_EFFECT_TIME * 0.5f) yield return null;
        }
    }
}
