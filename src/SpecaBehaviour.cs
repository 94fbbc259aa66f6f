/*
 * Runs spell card effects: SpecaBehaviour shows a cut-in, then looks up a public static coroutine
 * of SpecaEffects whose name matches its effect string and steps it once per frame. Each effect
 * gets the card, the caster, the target actors and the aim direction. Most effects spawn particle
 * prefabs and a sound, move the main camera, and wait on Time.time against one start time. They
 * then apply damage, negated-amount heals or buffs, and call ResetSpecaTimer on the caster. Action
 * restores the camera distance and bird view an effect changed, and static helpers pick targets by
 * team, kind, liveness and a shape measured around the caster.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// One coroutine per card effect. SpecaBehaviour.RunEffect finds them by exact name through
/// reflection with public and static binding flags. Renaming a public method therefore breaks every
/// card whose effect string names it. Each public method must keep the (SpecaBehaviour,
/// PartyBehaviour, BattleActor[], Vector3) parameters and return IEnumerator, or Invoke or the cast
/// fails.
/// </summary>
public static class SpecaEffects {

  /// <summary>
  /// Length of most effect animations. Coroutines keep yielding until Time.time is this far past
  /// their own start time, and Action stays blocked until then.
  /// </summary>
  private const float DEFAULT_EFFECT_TIME = 2.8f;
  /// <summary>
  /// Short timer value passed to ResetSpecaTimer by heal, slow and swap effects. Several
  /// multi-target debuffs also start their longestTime from it, so their timer never goes below it.
  /// Yorihime01 uses it as the largest random tween delay.
  /// </summary>
  private const float INSTANT_RECHARGE = 0.8f;
  /// <summary>
  /// Timer value passed to ResetSpecaTimer after area damage effects such as the beams and blasts.
  /// </summary>
  private const float DAMAGE_RECHARGE = 4.8f;
  /// <summary>
  /// Knife threshold for the knife effect: if the caster's team owns at most this many knives after
  /// a cast, its timer is reset with 0 instead of the knife lifetime.
  /// </summary>
  private const int NUM_KNIVES = 5;

  /// <summary>
  /// Fallback effect: it only holds for DEFAULT_EFFECT_TIME and does not call ResetSpecaTimer.
  /// RunEffect switches to it when the effect name matches no method.
  /// </summary>
  public static IEnumerator None(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    float startTime = Time.time;
    // Waiting pattern used in every effect: yield one frame at a time until the scaled game time
    // since startTime reaches the limit.
    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }
  }

  /// <summary>
  /// Team shield. It puts power-up fx on every target and aims the camera at the caster team's home
  /// base. After 2.8 s it gives each target an AbsorbDamage buff of 0.4, with a duration that grows
  /// with the caster's intellect.
  /// </summary>
  public static IEnumerator Reimu01_Daikekkai(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    GameObject upFX = (GameObject)Resources.Load("Speca/PowerUp Speca Fx");

    foreach(var a in actors){
      UnityEngine.Object.Instantiate(upFX, a.transform.position, upFX.transform.rotation);
    }
    // The sound plays even when actors is empty; it comes from the AudioSource on the loaded
    // prefab.
    SoundManager.PlaySEIfExists(upFX.audio.clip);

    GameManager gman = (GameManager)GameObject.FindObjectOfType(typeof(GameManager));
    // The camera aims at the home base of the caster's team, plus the shared offset, rather than
    // at any target.
    gman.mainCamera.SetTarget(gman.GetHomebase(caster.teamID).position1 + GameManager.CAMERA_TARGET_OFFSET);

    float startTime = Time.time;
    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }
    // Adds one second per 15 intellect: intellect 60 gives FloorToInt(5 + 4) = 9 s. The same value
    // becomes the timer, so the card can be used again about when the shield ends.
    int time = Mathf.FloorToInt(5f + caster.status.intellect/15f);
    foreach(var a in actors){
      a.AddBuff(BuffEffect.Type.AbsorbDamage, 0.4f, time, caster, BuffEffect.CasterType.Ally);
    }
    caster.ResetSpecaTimer(0, time);
  }

  /// <summary>
  /// Party buff: equal attack and defense bonuses on every target. Their size comes from the team's
  /// spell power at the end of the wait plus this card's cost.
  /// </summary>
  public static IEnumerator Reimu02_MusouFuuin(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    GameObject upFX = (GameObject)Resources.Load("Speca/PowerUp Speca Fx");

    foreach(var a in actors){
      UnityEngine.Object.Instantiate(upFX, a.position1, upFX.transform.rotation);
      UnityEngine.Object.Instantiate(upFX, a.position2, upFX.transform.rotation);
    }
    SoundManager.PlaySEIfExists(upFX.audio.clip);

    GameManager gman = (GameManager)GameObject.FindObjectOfType(typeof(GameManager));
    // Zooms the camera fully out. Action puts the saved distance back once this coroutine ends.
    gman.mainCamera.distance = gman.mainCamera.maxDistance;

    float startTime = Time.time;
    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }
    // intellect 70 gives FloorToInt(10 + 10) = 20 s.
    int time = Mathf.FloorToInt(10f + caster.status.intellect/7f);
    // Amount is (team spell power + cost) × 8. Power 3 and cost 2 give 40 attack and 40 defense.
    // Power is read after the 2.8 s wait, not at cast time.
    float amount = (((GameManager)GameObject.FindObjectOfType(typeof(GameManager))).GetSpecaPower(caster.teamID) + speca.cost) * 8f;
    foreach(var a in actors){
      a.AddBuff(BuffEffect.Type.AttackBonus, amount, time, caster, BuffEffect.CasterType.Ally);
      a.AddBuff(BuffEffect.Type.DefenseBonus, amount, time, caster, BuffEffect.CasterType.Ally);
    }
    caster.ResetSpecaTimer(0, time);
  }

  /// <summary>
  /// Beam along the aimed direction. It spawns the beam prefab at the caster and a hit prefab on
  /// party targets, waits one second, then deals the same damage to every target. In an offline
  /// game on team 0 it finally asks the event triggers whether each target hit counts.
  /// </summary>
  public static IEnumerator Marisa01_MasterSpark(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    GameManager gman = (GameManager)GameObject.FindObjectOfType(typeof(GameManager));

    var rot = Quaternion.LookRotation(direction, Vector3.up);
    // effectPrefabs[0] is the beam and effectPrefabs[1] the hit mark; the card asset must supply
    // both.
    GameObject msp = speca.effectPrefabs[0];
    UnityEngine.Object.Instantiate(msp, caster.position1, rot);

    GameObject hit = speca.effectPrefabs[1];
    foreach(var a in actors){
      // Only PartyBehaviour targets get a hit mark; creatures are damaged without one.
      if(a is PartyBehaviour) UnityEngine.Object.Instantiate(hit, a.position1, rot);
    }

    SoundManager.PlaySEIfExists(msp.audio.clip);

    // The camera looks at the beam area, area.offset ahead of the caster along the aim.
    gman.mainCamera.SetTarget(caster.position1 + direction*speca.area.offset + GameManager.CAMERA_TARGET_OFFSET);

    float startTime = Time.time;
    while(Time.time - startTime < 1f){
      yield return null;
    }

    // attack 100 gives 175 + 50 = 225 damage for every target, independent of the target's stats.
    float damage = 175f + caster.status.attack/2f;
    // Tags CreatureBehaviour targets with 1 and all others with 0, then sorts. OrderBy is stable,
    // so non-creatures come first in their original order and creatures last. The camera thus ends
    // on the last party hit.
    foreach(var a in actors.Select(a => new {a, o = (a is CreatureBehaviour) ? 1 : 0}).OrderBy(a => a.o).Select(a => a.a)){
      // Skips targets destroyed during the one-second wait; the test is UnityEngine.Object's truth
      // check.
      if(!a) continue;
      
      if(a is PartyBehaviour){
        gman.mainCamera.SetTarget(a.position1 + GameManager.CAMERA_TARGET_OFFSET);
      }
      a.DoDamage(caster, damage, true, false);
    }

    // Keeps the same start time, so the effect lasts 2.8 s in total, not 2.8 s after the damage.
    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }
    
    // With no targets the timer is left as it was.
    if(actors.Length > 0){
      caster.ResetSpecaTimer(0, DAMAGE_RECHARGE);
    }

    // check spell card trigger per target
    if(caster.teamID == 0 && Network.peerType == NetworkPeerType.Disconnected){
      // Only in a disconnected (single-player) game on team 0 does every target go to
      // CheckBattleTrigger. The lambda asks each trigger whether this spell card hit satisfies it.
      foreach(var a in actors){
        gman.CheckBattleTrigger((EventTrigger tr, float time, CharStatus s, EventTrigger.Target target) => tr.IsHitSpellcard(time, s, target), caster, a);
      }
    }
  }

  /// <summary>
  /// Strips ally-cast buffs from the targets. Only if at least one buff was removed does the caster
  /// get attack and speed bonuses and a timer reset. Otherwise the card ends after 2.8 s with no
  /// further effect.
  /// </summary>
  public static IEnumerator Marisa02_KaritekuZe(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    var dwFX = (GameObject)Resources.Load("Speca/PowerDown Speca Fx");

    int result = 0;
    foreach(var enemy in actors){
      // Dispell returns how many buffs it removed. Fx appear only on targets that lost at least
      // one.
      int count = BuffEffect.Dispell(enemy, BuffEffect.CasterType.Ally);
      if(count > 0){
        UnityEngine.Object.Instantiate(dwFX, enemy.position1, dwFX.transform.rotation);
        UnityEngine.Object.Instantiate(dwFX, enemy.position2, dwFX.transform.rotation);
      }
      result += count;
    }

    if(result > 0) SoundManager.PlaySEIfExists(dwFX.audio.clip);

    float startTime = Time.time;
    while(Time.time - startTime < 1f){
      yield return null;
    }

    // Second visual beat, one second in, on the caster, shown only when something was dispelled.
    if(result > 0){
      GameObject upFX = (GameObject)Resources.Load("Speca/PowerUp Speca Fx");
      UnityEngine.Object.Instantiate(upFX, caster.position1, upFX.transform.rotation);
      UnityEngine.Object.Instantiate(upFX, caster.position2, upFX.transform.rotation);
      SoundManager.PlaySEIfExists(upFX.audio.clip);
    }

    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }

    if(result > 0){
      // intellect 50 gives FloorToInt(20 + 5) = 25 s for +50 attack and +2 speed.
      int time = Mathf.FloorToInt(20f + caster.status.intellect/10f);
      caster.AddBuff(BuffEffect.Type.AttackBonus, 50f, time, caster, BuffEffect.CasterType.Ally);
      caster.AddBuff(BuffEffect.Type.SpeedBonus, 2f, time, caster, BuffEffect.CasterType.Ally);
      caster.ResetSpecaTimer(0, time);
    }
  }

  /// <summary>
  /// Self-only stance. DontAttack, DontChangeLeader and NightBird go on the caster at once, before
  /// the wait, so they start during the animation. The timer is reset with their duration after 2.8
  /// s.
  /// </summary>
  public static IEnumerator Rumia_NightBird(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    // Stored as a float but already floored: intellect 45 gives 6 + 3 = 9.
    float time = Mathf.FloorToInt(6f + caster.status.intellect/15f);
    caster.AddBuff(BuffEffect.Type.DontAttack, 0f, time, caster, BuffEffect.CasterType.Ally);
    caster.AddBuff(BuffEffect.Type.DontChangeLeader, 0f, time, caster, BuffEffect.CasterType.Ally);
    caster.AddBuff(BuffEffect.Type.NightBird, 0f, time, caster, BuffEffect.CasterType.Ally);

    float startTime = Time.time;
    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }
    caster.ResetSpecaTimer(0, time);
  }

  /// <summary>
  /// Heals every target one second after the fx appear, then resets the timer with
  /// INSTANT_RECHARGE.
  /// </summary>
  public static IEnumerator Daiyousei_Ibuki(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    GameObject heal = (GameObject)Resources.Load("Speca/Heal Speca Fx");

    foreach(var a in actors){
      UnityEngine.Object.Instantiate(heal, a.position1, heal.transform.rotation);
      UnityEngine.Object.Instantiate(heal, a.position2, heal.transform.rotation);
    }
    SoundManager.PlaySEIfExists(heal.audio.clip);

    float startTime = Time.time;
    while(Time.time - startTime < 1f){
      yield return null;
    }

    // intellect 50 gives 225 + 25 = 250. It is passed negated to DoDamage, the same
    // negative-amount form the other heals use.
    float damage = 225f + caster.status.intellect/2f;
    foreach(var a in actors){
      a.DoDamage(caster, -damage, true, false);
    }

    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }
    
    caster.ResetSpecaTimer(0, INSTANT_RECHARGE);
  }

  /// <summary>
  /// Single-target slow and hit. Only actors[0] is used. The slow is applied at once and the damage
  /// 0.4 s later, together with a break sound.
  /// </summary>
  public static IEnumerator Cirno01_IcycleFall(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    BattleActor target = null;
    AudioClip breakSE = null;

    if(actors.Length > 0){
      target = actors[0];

      GameObject fx = speca.effectPrefabs[0];
      UnityEngine.Object.Instantiate(fx, target.position1, fx.transform.rotation);
      UnityEngine.Object.Instantiate(fx, target.position2, fx.transform.rotation);
      SoundManager.PlaySEIfExists(fx.audio.clip);
      
      // The break sound is the clip of the fx prefab's first child, so the prefab needs a child
      // with an AudioSource.
      breakSE = fx.transform.GetChild(0).audio.clip;
      
      GameManager gman = (GameManager)GameObject.FindObjectOfType(typeof(GameManager));
      gman.mainCamera.SetTarget(target.position1 + GameManager.CAMERA_TARGET_OFFSET);

      // reduce the speed
      int time = Mathf.Max(3, Mathf.FloorToInt(10f + (50f + caster.status.intellect - target.status.intellect)/10f));
      // Duration compares intellects with a 50-point head start. Caster 60 against target 40 gives
      // FloorToInt(10 + 70/10) = 17 s, and a far smarter target still gets the 3 s minimum.
      target.AddBuff(BuffEffect.Type.SpeedBonus, -3, time, caster, BuffEffect.CasterType.Enemy);
    }

    float startTime = Time.time;
    // Short delay between the falling ice and the break.
    while(Time.time - startTime < 0.4f){
      yield return null;
    }

    // break the ice
    if(target != null){
      // breakSE stays null only when there was no target, and then this block is skipped anyway.
      if(breakSE != null) SoundManager.PlaySEIfExists(breakSE);

      // intellect 40 gives 100 + 20 = 120 damage.
      float damage = 100f + caster.status.intellect/2f;
      target.DoDamage(caster, damage, true, false);
    }

    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }
    
    // Without a target the timer is not reset, so the card stays ready.
    if(target != null){
      caster.ResetSpecaTimer(0, INSTANT_RECHARGE);
    }
  }

  /// <summary>
  /// Area slow: every target loses 5 speed, each for its own duration from the intellect gap. The
  /// timer is reset with INSTANT_RECHARGE only if something was hit.
  /// </summary>
  public static IEnumerator Cirno02_MichiniMayou(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    GameObject dwFX = (GameObject)Resources.Load("Speca/PowerDown Speca Fx");

    foreach(var a in actors){
      UnityEngine.Object.Instantiate(dwFX, a.position1, dwFX.transform.rotation);
      UnityEngine.Object.Instantiate(dwFX, a.position2, dwFX.transform.rotation);
    }
    if(actors.Length > 0){
      SoundManager.PlaySEIfExists(dwFX.audio.clip);
    }

    GameManager gman = (GameManager)GameObject.FindObjectOfType(typeof(GameManager));
    // The camera looks at the area centre, area.offset ahead of the caster.
    gman.mainCamera.SetTarget(caster.position1 + direction*speca.area.offset + GameManager.CAMERA_TARGET_OFFSET);

    float startTime = Time.time;
    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }

    foreach(var a in actors){
      // calc effect time
      int time = Mathf.Max(5, Mathf.FloorToInt(15f + (50f + caster.status.intellect - a.status.intellect)/10f));
      // Caster 50 against target 70 gives FloorToInt(15 + 30/10) = 18 s. The 5 s floor only
      // applies once the target leads by more than 150 intellect.
      a.AddBuff(BuffEffect.Type.SpeedBonus, -5, time, caster, BuffEffect.CasterType.Enemy);
    }
    
    if(actors.Length > 0){
      caster.ResetSpecaTimer(0, INSTANT_RECHARGE);
    }
  }

  /// <summary>
  /// Self buff of +70 attack and +70 defense after the 2.8 s animation.
  /// </summary>
  public static IEnumerator Meirin01_Kiwotsukau(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    GameObject upFX = (GameObject)Resources.Load("Speca/PowerUp Speca Fx");

    UnityEngine.Object.Instantiate(upFX, caster.position1, upFX.transform.rotation);
    UnityEngine.Object.Instantiate(upFX, caster.position2, upFX.transform.rotation);
    SoundManager.PlaySEIfExists(upFX.audio.clip);

    float startTime = Time.time;
    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }

    // intellect 40 gives FloorToInt(20 + 2) = 22 s.
    int time = Mathf.FloorToInt(20f + caster.status.intellect/20f);
    caster.AddBuff(BuffEffect.Type.AttackBonus, 70f, time, caster, BuffEffect.CasterType.Ally);
    caster.AddBuff(BuffEffect.Type.DefenseBonus, 70f, time, caster, BuffEffect.CasterType.Ally);

    caster.ResetSpecaTimer(0, time);
  }

  /// <summary>
  /// Stronger, shorter self buff: +100 attack and defense, +1 speed and +3 range, for 10 s plus one
  /// second per 20 intellect.
  /// </summary>
  public static IEnumerator Meirin02_GokusaiTyphoon(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    GameObject upFX = (GameObject)Resources.Load("Speca/PowerUp Speca Fx");

    UnityEngine.Object.Instantiate(upFX, caster.position1, upFX.transform.rotation);
    UnityEngine.Object.Instantiate(upFX, caster.position2, upFX.transform.rotation);
    SoundManager.PlaySEIfExists(upFX.audio.clip);

    float startTime = Time.time;
    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }

    int time = Mathf.FloorToInt(10f + caster.status.intellect/20f);
    caster.AddBuff(BuffEffect.Type.AttackBonus, 100f, time, caster, BuffEffect.CasterType.Ally);
    caster.AddBuff(BuffEffect.Type.DefenseBonus, 100f, time, caster, BuffEffect.CasterType.Ally);
    caster.AddBuff(BuffEffect.Type.SpeedBonus, 1, time, caster, BuffEffect.CasterType.Ally);
    caster.AddBuff(BuffEffect.Type.RangeBonus, 3, time, caster, BuffEffect.CasterType.Ally);

    caster.ResetSpecaTimer(0, time);
  }

  /// <summary>
  /// Swaps the places of the caster and actors[0], which is expected to be a PartyBehaviour. With
  /// no target it only aims the camera and waits, and does not reset the timer.
  /// </summary>
  public static IEnumerator Koakuma_Itadzura(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    GameManager gman = (GameManager)GameObject.FindObjectOfType(typeof(GameManager));

    if(actors.Length > 0){
      PartyBehaviour victim = actors[0] as PartyBehaviour;
      // Positions are captured before any wait, so each actor ends where the other stood at cast
      // time, even if it moved during the fade.
      Vector3 victimPos1 = victim.position1;
      Vector3 victimPos2 = victim.position2;
      Vector3 casterPos1 = caster.position1;
      Vector3 casterPos2 = caster.position2;

      GameObject fxIn = speca.effectPrefabs[0];
      GameObject fxOut = speca.effectPrefabs[1];

      // The camera starts on the local team's actor. At one second it switches to the spot that
      // actor will arrive at.
      if(caster.isMyTeam){
        gman.mainCamera.SetTarget(casterPos1 + GameManager.CAMERA_TARGET_OFFSET);
      }else{
        gman.mainCamera.SetTarget(victimPos1 + GameManager.CAMERA_TARGET_OFFSET);
      }

      // fade-in fx
      float startTime = Time.time;
      while(Time.time - startTime < 0.3f){
        yield return null;
      }

      UnityEngine.Object.Instantiate(fxIn, casterPos1, fxIn.transform.rotation);
      UnityEngine.Object.Instantiate(fxIn, casterPos2, fxIn.transform.rotation);
      UnityEngine.Object.Instantiate(fxIn, victimPos1, fxIn.transform.rotation);
      UnityEngine.Object.Instantiate(fxIn, victimPos2, fxIn.transform.rotation);
      SoundManager.PlaySEIfExists(fxIn.audio.clip);

      // fade-out characters
      while(Time.time - startTime < 0.5f){
        yield return null;
      }

      // Both actors are hidden at 0.5 s, after the fade-in fx has played for 0.2 s.
      caster.Show(false);
      victim.Show(false);

      while(Time.time - startTime < 1f){
        yield return null;
      }

      if(caster.isMyTeam){
        gman.mainCamera.SetTarget(victimPos1 + GameManager.CAMERA_TARGET_OFFSET);
      }else{
        gman.mainCamera.SetTarget(casterPos1 + GameManager.CAMERA_TARGET_OFFSET);
      }

      // switching actors
      while(Time.time - startTime < 1.3f){
        yield return null;
      }

      // At 1.3 s each actor jumps to the other's captured spot and becomes visible again. Its move
      // state is cleared and then reset.
      caster.JumpTo(victimPos1);
      caster.Show(true);
      caster.ClearMoveState();
      caster.ResetMoveState();

      UnityEngine.Object.Instantiate(fxOut, victimPos1, fxOut.transform.rotation);
      UnityEngine.Object.Instantiate(fxOut, victimPos2, fxOut.transform.rotation);

      victim.JumpTo(casterPos1);
      victim.Show(true);
      victim.ClearMoveState();
      victim.ResetMoveState();

      UnityEngine.Object.Instantiate(fxOut, casterPos1, fxOut.transform.rotation);
      UnityEngine.Object.Instantiate(fxOut, casterPos2, fxOut.transform.rotation);

      // The arrival sound plays at 1.5 s. The swap itself lasts 3 s, longer than
      // DEFAULT_EFFECT_TIME.
      while(Time.time - startTime < 1.5f){
        yield return null;
      }
      
      SoundManager.PlaySEIfExists(fxOut.audio.clip);

      // arrives at the destination
      while(Time.time - startTime < 3f){
        yield return null;
      }

      // reset recharge timer
      caster.ResetSpecaTimer(0, INSTANT_RECHARGE);
    }else{
      // No target: the camera goes to the aimed spot and the card just waits, without a timer
      // reset.
      gman.mainCamera.SetTarget(caster.position1 + direction*speca.area.offset + GameManager.CAMERA_TARGET_OFFSET);

      float startTime = Time.time;
      while(Time.time - startTime < DEFAULT_EFFECT_TIME){
        yield return null;
      }
    }
  }  

  /// <summary>
  /// Area blast. Fx and sound at the caster, then after one second damage to every target that
  /// grows with how much the caster out-thinks it.
  /// </summary>
  public static IEnumerator Patchouli01_RoyalFlare(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    GameManager gman = (GameManager)GameObject.FindObjectOfType(typeof(GameManager));

    GameObject fx = speca.effectPrefabs[0];
    UnityEngine.Object.Instantiate(fx, caster.position1, fx.transform.rotation);
    SoundManager.PlaySEIfExists(fx.audio.clip);

    float startTime = Time.time;
    while(Time.time - startTime < 1f){
      yield return null;
    }

    foreach(var a in actors.Select(a => new {a, o = (a is CreatureBehaviour) ? 1 : 0}).OrderBy(a => a.o).Select(a => a.a)){
      if(!a) continue;

      if(a is PartyBehaviour){
        gman.mainCamera.SetTarget(a.position1 + GameManager.CAMERA_TARGET_OFFSET);
      }
      // The inner Max drops a negative intellect gap. Caster 80 against target 40 gives 270 + 40 ×
      // 1.5 = 330, and a smarter target takes 270.
      float damage = Mathf.Max(100f, 270f + Mathf.Max(0, caster.status.intellect - a.status.intellect) * 1.5f);
      a.DoDamage(caster, damage, true, false);
    }

    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }
    
    // The timer is reset only when at least one target was in the area.
    if(actors.Length > 0){
      caster.ResetSpecaTimer(0, DAMAGE_RECHARGE);
    }
  }

  /// <summary>
  /// Fixed 15 s turret stance: +70 attack, +3 range, 10% shorter fire interval, no movement, plus
  /// the Shoukyokuteki marker buff.
  /// </summary>
  public static IEnumerator Patchouli02_Shoukyokuteki(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    GameObject upFX = (GameObject)Resources.Load("Speca/PowerUp Speca Fx");

    UnityEngine.Object.Instantiate(upFX, caster.position1, upFX.transform.rotation);
    UnityEngine.Object.Instantiate(upFX, caster.position2, upFX.transform.rotation);
    SoundManager.PlaySEIfExists(upFX.audio.clip);

    float startTime = Time.time;
    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }

    int time = 15;
    caster.AddBuff(BuffEffect.Type.AttackBonus, 70f, time, caster, BuffEffect.CasterType.Ally);
    caster.AddBuff(BuffEffect.Type.RangeBonus, 3f, time, caster, BuffEffect.CasterType.Ally);
    // The buff value is a signed change, not a new interval: interval 1.0 gives 0.9 - 1.0 = -0.1.
    float fireIntervalBonus = caster.status.fireInterval * 0.9f - caster.status.fireInterval;
    caster.AddBuff(BuffEffect.Type.FireIntervalBonus, fireIntervalBonus, time, caster, BuffEffect.CasterType.Ally);
    caster.AddBuff(BuffEffect.Type.DontMove, 0, time, caster, BuffEffect.CasterType.Ally);
    caster.AddBuff(BuffEffect.Type.Shoukyokuteki, 0, time, caster, BuffEffect.CasterType.Ally);
    caster.ResetSpecaTimer(0, time);
  }

  /// <summary>
  /// Applies TheWorld to every target for 7 s after the animation. The timer is reset with twice
  /// that only if there were targets.
  /// </summary>
  public static IEnumerator Sakuya01_TheWorld(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    if(actors.Length > 0){
      GameObject fx = speca.effectPrefabs[0];
      // Fx is lifted 0.1 above the caster's position and appears only when there is a target.
      UnityEngine.Object.Instantiate(fx, caster.position1 + Vector3.up * 0.1f, fx.transform.rotation);
    }

    float startTime = Time.time;
    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }

    int time = 7;
    foreach(var a in actors){
      // Destroyed targets are skipped by the truth check.
      if(a) a.AddBuff(BuffEffect.Type.TheWorld, 0f, time, caster, BuffEffect.CasterType.Enemy);
    }
    if(actors.Length > 0){
      caster.ResetSpecaTimer(0, time*2);
    }
  }

  /// <summary>
  /// Throws five knives that live 30 s. Only a host or an offline game spawns them, and a server
  /// spawns them with Network.Instantiate so peers see them. Clients skip spawning and only run the
  /// timing and timer code.
  /// </summary>
  public static IEnumerator Sakuya02_KouchanoYoui(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    float time = 30;
    float startTime = Time.time;
    Vector3 basepos = caster.position1;

    GameManager gman = (GameManager)GameObject.FindObjectOfType(typeof(GameManager));
    // The camera looks width_radius - 1 ahead, near where the knives land.
    gman.mainCamera.SetTarget(basepos + direction * (speca.area.width_radius-1f) + GameManager.CAMERA_TARGET_OFFSET);

    if(!Network.isClient){
      while(Time.time - startTime < 0.5f){
        yield return null;
      }

      GameObject fx = speca.effectPrefabs[0];
      Quaternion baserot = Quaternion.LookRotation(direction, Vector3.up);
      // Pacing: the first knife comes right after 0.5 s, and each later one 0.05 s after the
      // previous, with the last at 0.7 s.
      float timer = 0.55f;
      for(int i = 0; i < 5; ++i){
        SakuyaKnifeBehaviour knife = null;
        // Fan around the aim: i = 0 is -20°, i = 2 straight ahead and i = 4 +20°. Each knife is
        // placed width_radius - 0.5 out along its own heading.
        Quaternion rot = baserot * Quaternion.AngleAxis(-20 + 10*i, Vector3.up);
        Vector3 offset = rot * (Vector3.forward * (speca.area.width_radius-0.5f));
        if(Network.isServer){
          knife = ((GameObject)Network.Instantiate(fx, basepos + offset, rot, 0)).GetComponent<SakuyaKnifeBehaviour>();
        }else{
          knife = ((GameObject)UnityEngine.Object.Instantiate(fx, basepos + offset, rot)).GetComponent<SakuyaKnifeBehaviour>();
        }
        // Setup hands the knife its owner and its 30 s lifetime.
        knife.Setup(caster, time);
        while(Time.time - startTime < timer){
          yield return null;
        }
        timer += 0.05f;
      }
    }

    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }
    
    // Counts every knife of the caster's team in the scene, including those left from earlier
    // casts. At most NUM_KNIVES resets the timer with 0 so the card can be used again. More than
    // that locks it for the full 30 s.
    int numKnives = UnityEngine.Object.FindObjectsOfType(typeof(SakuyaKnifeBehaviour)).Cast<SakuyaKnifeBehaviour>().Where(k => k.teamID == caster.teamID).Count();
    caster.ResetSpecaTimer(0, (numKnives <= NUM_KNIVES) ? 0 : time);
  }

  /// <summary>
  /// Waits 2.8 s and does nothing else; it does not reset the timer.
  /// </summary>
  public static IEnumerator Sakuya03_パーフェクトメイド(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    float startTime = Time.time;
    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }
  }

  /// <summary>
  /// Party buff: +60 attack, +60 defense and a 0.333 LifeSteal on every target, with the duration
  /// also used as the timer.
  /// </summary>
  public static IEnumerator Remilia01_Charisma(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    GameObject upFX = (GameObject)Resources.Load("Speca/PowerUp Speca Fx");

    foreach(var a in actors){
      UnityEngine.Object.Instantiate(upFX, a.position1, upFX.transform.rotation);
      UnityEngine.Object.Instantiate(upFX, a.position2, upFX.transform.rotation);
    }
    SoundManager.PlaySEIfExists(upFX.audio.clip);

    GameManager gman = (GameManager)GameObject.FindObjectOfType(typeof(GameManager));
    gman.mainCamera.distance = gman.mainCamera.maxDistance;

    float startTime = Time.time;
    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }
    // intellect 35 gives FloorToInt(10 + 5) = 15 s.
    int time = Mathf.FloorToInt(10f + caster.status.intellect/7f);
    foreach(var a in actors){
      a.AddBuff(BuffEffect.Type.AttackBonus, 60f, time, caster, BuffEffect.CasterType.Ally);
      a.AddBuff(BuffEffect.Type.DefenseBonus, 60f, time, caster, BuffEffect.CasterType.Ally);
      a.AddBuff(BuffEffect.Type.LifeSteal, 0.333f, time, caster, BuffEffect.CasterType.Ally);
    }
    caster.ResetSpecaTimer(0, time);
  }

  /// <summary>
  /// Spear throw along the aim. The caster's attack buff comes first, then damage to every target
  /// at 1.6 s. The timer is reset with the buff's duration even when nothing was hit.
  /// </summary>
  public static IEnumerator Remilia02_SpearTheGungnir(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    GameManager gman = (GameManager)GameObject.FindObjectOfType(typeof(GameManager));

    var rot = Quaternion.LookRotation(direction, Vector3.up);
    GameObject gungnir = speca.effectPrefabs[0];
    UnityEngine.Object.Instantiate(gungnir, caster.position1, rot);
    SoundManager.PlaySEIfExists(gungnir.audio.clip);

    float startTime = Time.time;
    while(Time.time - startTime < 1.1f){
      yield return null;
    }

    // The camera moves to the area at 1.1 s, half a second before the damage lands.
    gman.mainCamera.SetTarget(caster.position1 + direction*speca.area.offset + GameManager.CAMERA_TARGET_OFFSET);

    while(Time.time - startTime < 1.6f){
      yield return null;
    }

    // intellect 50 gives FloorToInt(15 + 5) = 20 s.
    int time = Mathf.FloorToInt(15f + caster.status.intellect/10f);
    caster.AddBuff(BuffEffect.Type.AttackBonus, 60f, time, caster, BuffEffect.CasterType.Ally);

    // Computed after the +60 attack buff is added, from caster.status.attack as it reads at that
    // moment.
    float damage = 250f + caster.status.attack/2f;
    foreach(var a in actors.Select(a => new {a, o = (a is CreatureBehaviour) ? 1 : 0}).OrderBy(a => a.o).Select(a => a.a)){
      if(!a) continue;

      if(a is PartyBehaviour){
        gman.mainCamera.SetTarget(a.position1 + GameManager.CAMERA_TARGET_OFFSET);
      }
      a.DoDamage(caster, damage, true, false);
    }

    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }

    caster.ResetSpecaTimer(0, time);
  }

  /// <summary>
  /// Damage burst along the aim. After one second every target takes 225 + attack/2, ordered
  /// non-creatures first. The timer is reset only if something was hit.
  /// </summary>
  public static IEnumerator Remilia03_不夜城レッド(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    GameManager gman = (GameManager)GameObject.FindObjectOfType(typeof(GameManager));

    var rot = Quaternion.LookRotation(direction, Vector3.up);
    GameObject fx = speca.effectPrefabs[0];
    UnityEngine.Object.Instantiate(fx, caster.position1, rot);
    SoundManager.PlaySEIfExists(fx.audio.clip);

    float startTime = Time.time;
    while(Time.time - startTime < 1f){
      yield return null;
    }

    float damage = 225f + caster.status.attack/2f;
    foreach(var a in actors.Select(a => new {a, o = (a is CreatureBehaviour) ? 1 : 0}).OrderBy(a => a.o).Select(a => a.a)){
      if(!a) continue;

      if(a is PartyBehaviour){
        gman.mainCamera.SetTarget(a.position1 + GameManager.CAMERA_TARGET_OFFSET);
      }
      a.DoDamage(caster, damage, true, false);
    }

    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }

    if(actors.Length > 0){
      caster.ResetSpecaTimer(0, DAMAGE_RECHARGE);
    }
  }

  /// <summary>
  /// All-in self buff for a few seconds: +150 attack, +10 intellect, +3 speed, half the fire
  /// interval, and the Suicide buff.
  /// </summary>
  public static IEnumerator Frandre01_SositeDaremo(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    GameObject upFX = (GameObject)Resources.Load("Speca/PowerUp Speca Fx");

    UnityEngine.Object.Instantiate(upFX, caster.position1, upFX.transform.rotation);
    UnityEngine.Object.Instantiate(upFX, caster.position2, upFX.transform.rotation);
    SoundManager.PlaySEIfExists(upFX.audio.clip);

    float startTime = Time.time;
    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }
    // intellect 35 gives FloorToInt(5 + 5) = 10 s.
    int time = Mathf.FloorToInt(5f + caster.status.intellect/7f);
    caster.AddBuff(BuffEffect.Type.AttackBonus, 150f, time, caster, BuffEffect.CasterType.Ally);
    caster.AddBuff(BuffEffect.Type.IntellectBonus, 10f, time, caster, BuffEffect.CasterType.Ally);
    caster.AddBuff(BuffEffect.Type.SpeedBonus, 3f, time, caster, BuffEffect.CasterType.Ally);
    // Signed change of minus half the interval: 0.8 gives 0.4 - 0.8 = -0.4.
    float fireIntervalBonus = caster.status.fireInterval * 0.5f - caster.status.fireInterval;
    caster.AddBuff(BuffEffect.Type.FireIntervalBonus, fireIntervalBonus, time, caster, BuffEffect.CasterType.Ally);
    caster.AddBuff(BuffEffect.Type.Suicide, 0, time, caster, BuffEffect.CasterType.Ally);
    caster.ResetSpecaTimer(0, time);
  }

  /// <summary>
  /// Taunts actors[0], which is expected to be a PartyBehaviour, and gives the caster +150 attack.
  /// With no target it ends after one second, keeping the fx but not resetting the timer.
  /// </summary>
  public static IEnumerator Frandre02_AsondeKureru(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    
    GameObject upFX = (GameObject)Resources.Load("Speca/PowerUp Speca Fx");

    UnityEngine.Object.Instantiate(upFX, caster.position1, upFX.transform.rotation);
    UnityEngine.Object.Instantiate(upFX, caster.position2, upFX.transform.rotation);
    SoundManager.PlaySEIfExists(upFX.audio.clip);

    float startTime = Time.time;
    while(Time.time - startTime < 1f){
      yield return null;
    }

    if(actors.Length == 0) yield break;
    BattleActor target = actors[0];

    GameManager gman = (GameManager)GameObject.FindObjectOfType(typeof(GameManager));
    gman.mainCamera.SetTarget(target.position1 + GameManager.CAMERA_TARGET_OFFSET);

    GameObject dwFX = (GameObject)Resources.Load("Speca/PowerDown Speca Fx");
    UnityEngine.Object.Instantiate(dwFX, target.position1, dwFX.transform.rotation);
    UnityEngine.Object.Instantiate(dwFX, target.position2, dwFX.transform.rotation);
    SoundManager.PlaySEIfExists(dwFX.audio.clip);

    // Caster 60 against target 40 gives FloorToInt(18 + 2) = 20 s, with 3 s as the floor. Both the
    // taunt and the caster's bonus use it.
    int time = Mathf.Max(3, Mathf.FloorToInt(18f + (caster.status.intellect - target.status.intellect)/10f));
    
    var victim = target as PartyBehaviour;
    // Before the Taunted buff is added, the victim leader's CharStateFollow, if it has one, is
    // made to exit its state.
    var follow = victim.leader.GetComponent<CharStateFollow>();
    if(follow != null) follow.ExitState();
    target.AddBuff(BuffEffect.Type.Taunted, 0, time, caster, BuffEffect.CasterType.Enemy);

    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }
    caster.AddBuff(BuffEffect.Type.AttackBonus, 150f, time, caster, BuffEffect.CasterType.Ally);
    caster.ResetSpecaTimer(0, time);
  }

  /// <summary>
  /// Damage-over-time on actors[0] after the animation. With no target it waits one second and ends
  /// without a timer reset.
  /// </summary>
  public static IEnumerator Wriggle01_リトルバグストーム(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    GameManager gman = (GameManager)GameObject.FindObjectOfType(typeof(GameManager));

    var fx = speca.effectPrefabs[0];

    float startTime = Time.time;
    if(actors.Length <= 0){
      while(Time.time - startTime < 1f){
        yield return null;
      }
      yield break;
    }

    var target = actors[0];
    UnityEngine.Object.Instantiate(fx, target.position1, fx.transform.rotation);
    UnityEngine.Object.Instantiate(fx, target.position2, fx.transform.rotation);
    SoundManager.PlaySEIfExists(fx.audio.clip);

    gman.mainCamera.SetTarget(target.position1 + GameManager.CAMERA_TARGET_OFFSET);

    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }
    // intellect 40 gives FloorToInt(30 + 4) = 34 s at 50/3 per tick of the buff, and the same 34 s
    // becomes the timer.
    int time = Mathf.FloorToInt(30f + caster.status.intellect/10f);
    target.AddBuff(BuffEffect.Type.DamageOverTime, 50f/3f, time, caster, BuffEffect.CasterType.Enemy);
    caster.ResetSpecaTimer(0, time);
  }

  /// <summary>
  /// Range debuff of -3 on every target, applied at once after the sound. With no targets it waits
  /// one second and ends with no timer reset.
  /// </summary>
  public static IEnumerator Mystia01_夜雀の歌(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    GameManager gman = (GameManager)GameObject.FindObjectOfType(typeof(GameManager));
  
    var fx = (GameObject)Resources.Load("Speca/PowerDown Speca Fx");

    foreach(var a in actors){
      UnityEngine.Object.Instantiate(fx, a.position1, fx.transform.rotation);
      UnityEngine.Object.Instantiate(fx, a.position2, fx.transform.rotation);
    }

    float startTime = Time.time;
    if(actors.Length > 0){
      SoundManager.PlaySEIfExists(fx.audio.clip);
    }else{
      while(Time.time - startTime < 1f){
        yield return null;
      }
      yield break;
    }
    // One shared duration from the caster's intellect only: intellect 50 gives 15 s.
    int time = Mathf.FloorToInt(10f + caster.status.intellect/10f);
    foreach(var a in actors){
      gman.mainCamera.SetTarget(a.position1 + GameManager.CAMERA_TARGET_OFFSET);
      a.AddBuff(BuffEffect.Type.RangeBonus, -3, time, caster, BuffEffect.CasterType.Enemy);
    }
    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }
    caster.ResetSpecaTimer(0, time);
  }

  /// <summary>
  /// Puts a CounterSpell buff on the caster. When an enemy card is later started with this party as
  /// the counter, Countered dismisses that buff and cancels the card.
  /// </summary>
  public static IEnumerator Keine01_歴史修正(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    GameObject upFX = (GameObject)Resources.Load("Speca/PowerUp Speca Fx");

    UnityEngine.Object.Instantiate(upFX, caster.position1, upFX.transform.rotation);
    UnityEngine.Object.Instantiate(upFX, caster.position2, upFX.transform.rotation);
    SoundManager.PlaySEIfExists(upFX.audio.clip);

    float startTime = Time.time;
    while(Time.time - startTime < 1f){
      yield return null;
    }

    // intellect 60 gives FloorToInt(10 + 6) = 16 s; the buff is added at one second, before the
    // animation ends.
    int time = Mathf.FloorToInt(10f + caster.status.intellect/10f);
    caster.AddBuff(BuffEffect.Type.CounterSpell, 99f, time, caster, BuffEffect.CasterType.Ally);

    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }
    caster.ResetSpecaTimer(0, time);
  }

  /// <summary>
  /// Taunts every target, with no caster passed to the buff. The timer becomes the longest taunt,
  /// never shorter than INSTANT_RECHARGE.
  /// </summary>
  public static IEnumerator Keine02_一条戻り橋(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    GameManager gman = (GameManager)GameObject.FindObjectOfType(typeof(GameManager));

    var fx = (GameObject)Resources.Load("Speca/PowerDown Speca Fx");

    foreach(var a in actors){
      UnityEngine.Object.Instantiate(fx, a.position1, fx.transform.rotation);
      UnityEngine.Object.Instantiate(fx, a.position2, fx.transform.rotation);
    }

    float startTime = Time.time;
    if(actors.Length > 0){
      SoundManager.PlaySEIfExists(fx.audio.clip);
    }else{
      while(Time.time - startTime < 1f){
        yield return null;
      }
      yield break;
    }
    float longestTime = INSTANT_RECHARGE;
    foreach(var a in actors){
      // Per-target duration: caster 60 against target 40 gives FloorToInt(8 + 2) = 10 s.
      int time = Mathf.FloorToInt(8f + (caster.status.intellect - a.status.intellect)/10f);
      // Keeps the largest duration: targets at 10 s and 6 s leave longestTime at 10.
      longestTime = Mathf.Max(longestTime, (float)time);
      gman.mainCamera.SetTarget(a.position1 + GameManager.CAMERA_TARGET_OFFSET);
      a.AddBuff(BuffEffect.Type.Taunted, 0, time, null, BuffEffect.CasterType.Enemy);
    }
    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }
    caster.ResetSpecaTimer(0, longestTime);
  }

  /// <summary>
  /// Places a 10 s escape hole at the aimed distance and moves the caster there. Only a host or an
  /// offline game spawns it, and only there does the caster get the move order. The timer is reset
  /// after 2 s on all peers.
  /// </summary>
  public static IEnumerator Tewi01_フラスターエスケープ(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    int time = 10;

    if(!Network.isClient){
      // The aimed distance is read from the scene's SpecaAreaRenderer, so that component must
      // exist.
      var areaRenderer = (SpecaAreaRenderer)GameObject.FindObjectOfType(typeof(SpecaAreaRenderer));
      float distance = areaRenderer.distance;
      // Same clamp IsInArea uses. With offset 6, freeRange 2 and an aim at 10, diff is 2 and the
      // hole lands 8 ahead; an aim at 3 gives diff -2 and 4 ahead.
      float diff = Mathf.Clamp(distance - speca.area.offset, -speca.area.freeRange, speca.area.freeRange);
      float range = speca.area.offset + diff;

      EscapeHoleBehaviour trap = null;
      GameObject prefab = speca.effectPrefabs[0];
      Vector3 position = caster.position1 + direction * range;
      Quaternion rotation = Quaternion.identity;
      if(Network.isServer){
        trap = ((GameObject)Network.Instantiate(prefab, position, rotation, 0)).GetComponent<EscapeHoleBehaviour>();
      }else{
        trap = ((GameObject)Object.Instantiate(prefab, position, rotation)).GetComponent<EscapeHoleBehaviour>();
      }
      // Setup hands the hole its owner and 10 s lifetime before the caster is sent to it.
      trap.Setup(caster, time);

      caster.MoveTo(position);
    }

    float startTime = Time.time;
    while(Time.time - startTime < 2f){
      yield return null;
    }
    caster.ResetSpecaTimer(0, time);
  }

  /// <summary>
  /// Full-screen vision effect. The main camera is swapped for an fx camera with vignetting and
  /// twirl, the caster's two models shrink away, and projectors and option clones are hidden. Then
  /// the camera comes back, the models regain scale one at 2.5 s, and the Visionary buff is added.
  /// </summary>
  public static IEnumerator Udonge01_ビジョナリーチューニング(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    var camObj = Camera.main;

    Vector3 camPos = Camera.main.transform.position;
    Quaternion camRot = Camera.main.transform.rotation;

    // The main camera is disabled while the fx copy, spawned at its exact pose, renders instead.
    // It is re-enabled at 1.5 s.
    camObj.enabled = false;

    var fx = UnityEngine.Object.Instantiate(speca.effectPrefabs[0], camPos, camRot) as GameObject;
    SoundManager.PlaySEIfExists(fx.audio.clip);

    // The prefab needs Vignetting and TwirlEffect components, since both are written every frame
    // below.
    var vignt = fx.GetComponent<Vignetting>() as Vignetting;
    var twirl = fx.GetComponent<TwirlEffect>() as TwirlEffect;
    // Both leader and fellow shrink to zero scale over 0.5 s with an exponential ease-in.
    iTween.ScaleTo(caster.leader, iTween.Hash("scale", Vector3.zero, "easetype", iTween.EaseType.easeInExpo, "time", 0.5f));
    iTween.ScaleTo(caster.fellow, iTween.Hash("scale", Vector3.zero, "easetype", iTween.EaseType.easeInExpo, "time", 0.5f));
    float startTime = Time.time;
    while(Time.time - startTime < 0.5f){
      float past = Time.time - startTime;
      // First half second: aberration follows sin(past·π)·10, rising from 0 to 10 at 0.5 s, while
      // the twirl turns from 0° to 180°.
      vignt.chromaticAberration = Mathf.Sin(past*Mathf.PI)*10f;
      twirl.angle = (past / 1f) * 360f;
      yield return null;
    }
    // Once the models are gone, every child Projector of the caster shrinks to 0.01 size.
    foreach(var p in caster.GetComponentsInChildren<Projector>()){
      p.orthographicSize = 0.01f;
    }
    // Every CharOptCreator under the caster has its cloned object deactivated with its children.
    foreach(var o in caster.GetComponentsInChildren<CharOptCreator>()){
      o.cloned.SetActiveRecursively(false);
    }
    while(Time.time - startTime < 1.5f){
      float past = Time.time - startTime;
      // From 0.5 s to 1.5 s the sine argument runs from 0.5π to π, so aberration falls from 10
      // back to 0 while the twirl goes on from 180° to 360°.
      vignt.chromaticAberration = Mathf.Sin((0.5f + (past - 0.5f)/2f)*Mathf.PI)*10f;
      twirl.angle = 180f + (past - 0.5f) * 180f;
      yield return null;
    }
    // Destroys the whole fx object, camera included, by way of the twirl component's GameObject.
    Object.Destroy(twirl.gameObject);
    camObj.enabled = true;

    while(Time.time - startTime < 2.5f){
      yield return null;
    }

    // Scale is set straight back to one at 2.5 s rather than tweened.
    caster.leader.transform.localScale = Vector3.one;
    caster.fellow.transform.localScale = Vector3.one;

    // intellect 50 gives FloorToInt(20 + 10) = 30 s.
    int time = Mathf.FloorToInt(20f + caster.status.intellect/5f);
    caster.AddBuff(BuffEffect.Type.Visionary, 0, time, caster, BuffEffect.CasterType.Ally);
    caster.ResetSpecaTimer(0, time);
  }

  /// <summary>
  /// Panic on actors[0]. The buff's value is the smaller side of the field, so for a 56 by 44 field
  /// it would be 44. With no target it waits one second and ends without a timer reset.
  /// </summary>
  public static IEnumerator Udonge02_ルナティックレッドアイズ(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    float startTime = Time.time;
    if(actors.Length <= 0){
      while(Time.time - startTime < 1f){
        yield return null;
      }
      yield break;
    }

    GameManager gman = (GameManager)GameObject.FindObjectOfType(typeof(GameManager));

    var dwFX = (GameObject)Resources.Load("Speca/PowerDown Speca Fx");
    var target = actors[0];
    UnityEngine.Object.Instantiate(dwFX, target.position1, dwFX.transform.rotation);
    UnityEngine.Object.Instantiate(dwFX, target.position2, dwFX.transform.rotation);

    // Caster 60 against target 30 gives FloorToInt(5 + 3) = 8 s; a smarter target still gets 3 s.
    int time = Mathf.FloorToInt(Mathf.Max(3f, 5f + (caster.status.intellect - target.status.intellect)/10f));
    target.AddBuff(BuffEffect.Type.Panic, Mathf.Min(gman.fieldSize.x, gman.fieldSize.y), time, caster, BuffEffect.CasterType.Enemy);
    SoundManager.PlaySEIfExists(dwFX.audio.clip);

    gman.mainCamera.SetTarget(target.position1 + GameManager.CAMERA_TARGET_OFFSET);

    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }
    caster.ResetSpecaTimer(0, time);
  }

  /// <summary>
  /// Strong ally boost followed by an Overdose debuff. One target gets the full heal and buffs;
  /// with two or more, everything is halved. The timer covers both the buff and the debuff.
  /// </summary>
  public static IEnumerator Eirin01_天才薬師の教え(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    var fx = (GameObject)Resources.Load("Speca/Heal Speca Fx");

    foreach(var a in actors){
      // The caster gets no heal fx of its own but is still healed and buffed below if it is in
      // actors.
      if(a == caster) continue;

      UnityEngine.Object.Instantiate(fx, a.position1, fx.transform.rotation);
      UnityEngine.Object.Instantiate(fx, a.position2, fx.transform.rotation);
    }
    if(actors.Length > 0){
      SoundManager.PlaySEIfExists(fx.audio.clip);
    }

    GameManager gman = (GameManager)GameObject.FindObjectOfType(typeof(GameManager));
    gman.mainCamera.SetTarget(caster.position1 + direction*speca.area.offset + GameManager.CAMERA_TARGET_OFFSET);

    float startTime = Time.time;
    while(Time.time - startTime < 1f){
      yield return null;
    }

    // Halving factor: one target heals 300, two or more heal 150 each.
    float rate = (actors.Length > 1) ? 0.5f : 1f;
    foreach(var a in actors){
      a.DoDamage(caster, -300f * rate, true, true);
    }

    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }
    int time = Mathf.FloorToInt(7f + caster.status.intellect/7f);
    // Higher intellect lengthens the buffs and shortens the debuff. Intellect 70 gives time 17 and
    // debufftime 30, so the timer becomes 47.
    int debufftime = Mathf.FloorToInt(40f - caster.status.intellect/7f);
    // Adds 100 to the Overdose value when the card hit more than one target. That folds the
    // double-target case and the debuff length into one number: 130 for the example above.
    int isDoubleFlag = (actors.Length > 1) ? 100 : 0;
    foreach(var a in actors){
      a.AddBuff(BuffEffect.Type.Overdose, isDoubleFlag+debufftime, time, caster, BuffEffect.CasterType.Ally);
      a.AddBuff(BuffEffect.Type.AttackBonus, 100f * rate, time, caster, BuffEffect.CasterType.Ally);
      a.AddBuff(BuffEffect.Type.DefenseBonus, 100f * rate, time, caster, BuffEffect.CasterType.Ally);
      a.AddBuff(BuffEffect.Type.IntellectBonus, 30f * rate, time, caster, BuffEffect.CasterType.Ally);
      a.AddBuff(BuffEffect.Type.SpeedBonus, 2 * rate, time, caster, BuffEffect.CasterType.Ally);
      a.AddBuff(BuffEffect.Type.RangeBonus, 2 * rate, time, caster, BuffEffect.CasterType.Ally);
      // Interval cut of 30%, or 15% when halved: interval 1.0 with one target gives -0.3.
      float fireInterval = a.status.fireInterval * (0.3f * rate);
      a.AddBuff(BuffEffect.Type.FireIntervalBonus, -fireInterval, time, caster, BuffEffect.CasterType.Ally);
    }
    if(actors.Length > 0){
      caster.ResetSpecaTimer(0, time+debufftime);
    }
  }

  /// <summary>
  /// Instant cleanse and heal. Enemy-cast buffs are dispelled, each target heals 30% of its maximum
  /// HP and gains +50 intellect, all before the 2.8 s wait.
  /// </summary>
  public static IEnumerator Eirin02_オモイカネブレイン(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    GameObject fx = (GameObject)Resources.Load("Speca/Heal Speca Fx");

    foreach(var a in actors){
      UnityEngine.Object.Instantiate(fx, a.position1, fx.transform.rotation);
      UnityEngine.Object.Instantiate(fx, a.position2, fx.transform.rotation);
    }
    SoundManager.PlaySEIfExists(fx.audio.clip);

    int time = Mathf.FloorToInt(10f + caster.status.intellect/10f);
    foreach(var a in actors){
      BuffEffect.Dispell(a, BuffEffect.CasterType.Enemy);
      
      // Floored: maximum HP 455 gives 136.5, floored to 136.
      float damage = Mathf.FloorToInt(a.status.hp * 30f/100f);
      a.DoDamage(caster, -damage, true, true);
      
      a.AddBuff(BuffEffect.Type.IntellectBonus, 50, time, caster, BuffEffect.CasterType.Ally);
    }

    float startTime = Time.time;
    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }
    caster.ResetSpecaTimer(0, time);
  }

  /// <summary>
  /// Damaging field ahead of the caster. Damage comes at 0.6 s; at 2.8 s survivors are pinned with
  /// DontMove, for less time the more targets were caught.
  /// </summary>
  public static IEnumerator Kaguya01_金閣寺の一枚天井(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    Vector3 fxpos = caster.position1 + direction * speca.area.offset;

    GameManager gman = (GameManager)GameObject.FindObjectOfType(typeof(GameManager));
    gman.mainCamera.SetTarget(fxpos + GameManager.CAMERA_TARGET_OFFSET);

    GameObject fx = speca.effectPrefabs[0];
    UnityEngine.Object.Instantiate(fx, fxpos, Quaternion.LookRotation(direction, Vector3.up));
    SoundManager.PlaySEIfExists(fx.audio.clip);

    float startTime = Time.time;
    while(Time.time - startTime < 0.6f){
      yield return null;
    }
    foreach(var a in actors.Select(a => new {a, o = (a is CreatureBehaviour) ? 1 : 0}).OrderBy(a => a.o).Select(a => a.a)){
      if(!a) continue;

      // Never below 270: caster 80 against target 40 gives 270 + 50 = 320, and a smarter target
      // takes 270.
      float damage = Mathf.Max(270f, 270f + (caster.status.intellect - a.status.intellect)*1.25f);
      a.DoDamage(caster, damage, true, false);
    }

    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }
    // One target is pinned for 12 s and three for 8 s; the same value becomes the timer.
    int time = 14 - actors.Length*2;
    // The foreach casts every element to PartyBehaviour, so all targets must be parties. Only
    // living ones are pinned.
    foreach(PartyBehaviour victim in actors){
      if(victim.isAlive) victim.AddBuff(BuffEffect.Type.DontMove, 0, time, caster, BuffEffect.CasterType.Enemy);
    }
    if(actors.Length > 0){
      caster.ResetSpecaTimer(0, time);
    }
  }

  /// <summary>
  /// Area weakening seen from bird view: every target gets -50 attack and -50 defense, each for its
  /// own duration. At 2 s the camera returns to the caster. The timer is the longest debuff.
  /// </summary>
  public static IEnumerator Kaguya02_姫君の哄笑(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    GameManager gman = (GameManager)GameObject.FindObjectOfType(typeof(GameManager));
    var dwFX = (GameObject)Resources.Load("Speca/PowerDown Speca Fx");

    // Bird view is switched on here. On the no-target path it stays on until Action restores the
    // flag saved before the card.
    gman.mainCamera.isBirdViewMode = true;

    float startTime = Time.time;
    while(Time.time - startTime < 0.5f){
      yield return null;
    }
    float longestTime = INSTANT_RECHARGE;
    foreach(var a in actors){
      UnityEngine.Object.Instantiate(dwFX, a.position1, dwFX.transform.rotation);
      // Caster 60 against target 40 gives FloorToInt(15 + 2) = 17 s.
      int time = Mathf.FloorToInt(15f + (caster.status.intellect - a.status.intellect)/10f);
      longestTime = Mathf.Max(longestTime, (float)time);
      a.AddBuff(BuffEffect.Type.AttackBonus, -50, time, caster, BuffEffect.CasterType.Enemy);
      a.AddBuff(BuffEffect.Type.DefenseBonus, -50, time, caster, BuffEffect.CasterType.Enemy);
    }
    if(actors.Length > 0){
      SoundManager.PlaySEIfExists(dwFX.audio.clip);
    }else{
      while(Time.time - startTime < 1f){
        yield return null;
      }
      yield break;
    }

    while(Time.time - startTime < 2f){
      yield return null;
    }

    gman.mainCamera.isBirdViewMode = false;
    gman.mainCamera.SetTarget(caster.position1 + GameManager.CAMERA_TARGET_OFFSET);

    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }
    caster.ResetSpecaTimer(0, longestTime);
  }

  /// <summary>
  /// Self rebirth buffs plus a heal of half the maximum HP. After one second the heal is capped so
  /// HP ends at most at 1.5 times the maximum.
  /// </summary>
  public static IEnumerator Mokou01_フェニックス再誕(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    GameObject heal = (GameObject)Resources.Load("Speca/Heal Speca Fx");

    UnityEngine.Object.Instantiate(heal, caster.position1, heal.transform.rotation);
    UnityEngine.Object.Instantiate(heal, caster.position2, heal.transform.rotation);
    SoundManager.PlaySEIfExists(heal.audio.clip);

    // intellect 35 gives FloorToInt(15 + 5) = 20 s for all three buffs and the timer.
    int time = Mathf.FloorToInt(15f + caster.status.intellect/7f);
    caster.AddBuff(BuffEffect.Type.AttackBonus, 50f, time, caster, BuffEffect.CasterType.Ally);
    caster.AddBuff(BuffEffect.Type.SpeedBonus, 1f, time, caster, BuffEffect.CasterType.Ally);
    caster.AddBuff(BuffEffect.Type.Phoenix, 0f, time, caster, BuffEffect.CasterType.Ally);

    float startTime = Time.time;
    while(Time.time - startTime < 1f){
      yield return null;
    }
    // Cap example with maximum HP 400: at 500 current the heal of 200 would reach 700 against a
    // 600 cap, so it drops to 100. At 650 current it drops to 0 and no heal is sent.
    float damage = Mathf.Floor(caster.status.hp * 0.5f);
    float total = caster.currentHP + damage;
    float maximum = caster.status.hp + caster.status.hp * 0.5f;
    if(total > maximum){
      damage = Mathf.Max(0, damage - (total - maximum));
    }
    if(damage > 0){
      caster.DoDamage(caster, -damage, true, true);
    }
    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }
    caster.ResetSpecaTimer(0, time);
  }

  /// <summary>
  /// Volcano under the caster. The fx rises from 5 below to y = -0.2 over 3 s, every target is hit
  /// at 2.5 s, and parties also get a burn. The fx is destroyed at 4 s.
  /// </summary>
  public static IEnumerator Mokoui02_フジヤマヴォルケイノ(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    GameManager gman = (GameManager)GameObject.FindObjectOfType(typeof(GameManager));

    var fx = speca.effectPrefabs[0];
    var fxObj = UnityEngine.Object.Instantiate(fx, caster.position1 - Vector3.up*5f, Quaternion.identity) as GameObject;
    iTween.MoveTo(fxObj, iTween.Hash("y", -0.2f, "time", 3f, "easetype", iTween.EaseType.easeOutQuad));
    SoundManager.PlaySEIfExists(fxObj.audio.clip);
    float startTime = Time.time;
    while(Time.time - startTime < 2.5f){
      yield return null;
    }

    // At least 1: intellect 35 gives 7 s of burn, and that is also the timer when something was
    // hit.
    int time = Mathf.FloorToInt(Mathf.Max(1, caster.status.intellect/5f));
    foreach(var a in actors.Select(a => new {a, o = (a is CreatureBehaviour) ? 1 : 0}).OrderBy(a => a.o).Select(a => a.a)){
      if(!a) continue;

      // attack 100 gives 220 + 50 = 270; the Max keeps 220 as the least.
      float damage = Mathf.Max(220f, 220f + caster.status.attack*0.5f);
      a.DoDamage(caster, damage, true, false);
      if(a is PartyBehaviour){
        gman.mainCamera.SetTarget(a.position1 + GameManager.CAMERA_TARGET_OFFSET);
        // The burn of 10/3 per tick of the buff goes on parties only, after their damage.
        a.AddBuff(BuffEffect.Type.DamageOverTime, 10f/3f, time, caster, BuffEffect.CasterType.Enemy);
      }
    }

    while(Time.time - startTime < 4f){
      yield return null;
    }

    UnityEngine.Object.Destroy(fxObj);
    if(actors.Length > 0){
      caster.ResetSpecaTimer(0, time);
    }
  }

  /// <summary>
  /// Self buff of +50 attack and defense plus a 200 heal, applied one second in.
  /// </summary>
  public static IEnumerator Reisen01_月の兎(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    GameObject fx = (GameObject)Resources.Load("Speca/Heal Speca Fx");

    UnityEngine.Object.Instantiate(fx, caster.position1, fx.transform.rotation);
    UnityEngine.Object.Instantiate(fx, caster.position2, fx.transform.rotation);
    SoundManager.PlaySEIfExists(fx.audio.clip);

    float startTime = Time.time;
    while(Time.time - startTime < 1f){
      yield return null;
    }

    // intellect 40 gives FloorToInt(15 + 2) = 17 s.
    int time = Mathf.FloorToInt(15f + caster.status.intellect/20f);
    caster.AddBuff(BuffEffect.Type.AttackBonus, 50f, time, caster, BuffEffect.CasterType.Ally);
    caster.AddBuff(BuffEffect.Type.DefenseBonus, 50f, time, caster, BuffEffect.CasterType.Ally);
    caster.DoDamage(caster, -200f, true, false);

    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }
    caster.ResetSpecaTimer(0, time);
  }

  /// <summary>
  /// Binding on actors[0]. The fx's children rise into place, and at 2.8 s the target gets TheWorld
  /// and a damage-over-time buff for 7 s. With no target it waits one second and ends with no timer
  /// reset.
  /// </summary>
  public static IEnumerator Yorihime01_祇園様の力(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    Vector3 fxpos = caster.position1 + direction * speca.area.offset;

    GameManager gman = (GameManager)GameObject.FindObjectOfType(typeof(GameManager));
    gman.mainCamera.SetTarget(fxpos + GameManager.CAMERA_TARGET_OFFSET);

    float startTime = Time.time;
    if(actors.Length <= 0){
      while(Time.time - startTime < 1f){
        yield return null;
      }
      yield break;
    }

    while(Time.time - startTime < 0.3f){
      yield return null;
    }

    BattleActor target = actors[0];

    GameObject fx = speca.effectPrefabs[0];
    GameObject fxObj = UnityEngine.Object.Instantiate(fx, target.position1, Quaternion.identity) as GameObject;
    for(int i = 0; i < fxObj.transform.childCount; ++i){
      // Each child starts 3.5 below its local place and eases up in 0.3 s after a random delay of
      // 0 to 0.8 s, so the pieces arrive out of step.
      iTween.MoveFrom(fxObj.transform.GetChild(i).gameObject, iTween.Hash("y", -3.5f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo, "time", 0.3f, "delay", Random.Range(0f, INSTANT_RECHARGE)));
    }

    while(Time.time - startTime < 0.5f){
      yield return null;
    }
    SoundManager.PlaySEIfExists(fx.audio.clip);
    

    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }

    // The fx is removed just before the buffs land.
    UnityEngine.Object.Destroy(fxObj);

    int time = 7;
    target.AddBuff(BuffEffect.Type.TheWorld, 0, time, caster, BuffEffect.CasterType.Enemy);
    target.AddBuff(BuffEffect.Type.DamageOverTime, 10f, time, caster, BuffEffect.CasterType.Enemy);
    caster.ResetSpecaTimer(0, time);
  }

  /// <summary>
  /// Bird-view wide blast. The fx spawns at the prefab's own position and rotation, every target is
  /// damaged at one second, and the card ends at 4 s with a timer reset even when nothing was hit.
  /// </summary>
  public static IEnumerator Toyohime01_光風霽月(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    GameManager gman = (GameManager)GameObject.FindObjectOfType(typeof(GameManager));
    GameObject fx = speca.effectPrefabs[0];
    UnityEngine.Object.Instantiate(fx);
    SoundManager.PlaySEIfExists(fx.audio.clip);
    gman.mainCamera.isBirdViewMode = true;
    float startTime = Time.time;
    while(Time.time - startTime < 1f){
      yield return null;
    }
    foreach(var a in actors.Select(a => new {a, o = (a is CreatureBehaviour) ? 1 : 0}).OrderBy(a => a.o).Select(a => a.a)){
      if(!a) continue;

      // Floor of 300: caster 70 against target 50 gives 300 + 30 = 330.
      float damage = Mathf.Max(300f, 300f + (caster.status.intellect - a.status.intellect)*1.5f);
      a.DoDamage(caster, damage, true, false);
    }
    while(Time.time - startTime < 4f){
      yield return null;
    }
    caster.ResetSpecaTimer(0, DAMAGE_RECHARGE);
  }

  /// <summary>
  /// Shock wave from the caster. From 0.2 s to 3.5 s a growing radius sweeps out. Each target is
  /// hit once when the radius passes its distance, then knocked ten units straight away from the
  /// caster unless the hit kills it.
  /// </summary>
  public static IEnumerator Ayaya01_天狗颪(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    GameObject fx = speca.effectPrefabs[0];
    UnityEngine.Object.Instantiate(fx, caster.position1, Quaternion.LookRotation(direction, Vector3.up));
    SoundManager.PlaySEIfExists(fx.audio.clip);

    GameManager gman = (GameManager)GameObject.FindObjectOfType(typeof(GameManager));

    // The camera looks at the middle of the area: offset plus half the radius ahead.
    Vector3 campos = caster.position1 + direction * (speca.area.offset + speca.area.width_radius/2);
    gman.mainCamera.SetTarget(campos + GameManager.CAMERA_TARGET_OFFSET);

    float startTime = Time.time;
    while(Time.time - startTime < 0.2f){
      yield return null;
    }

    // One flag per target so that no target is hit twice while the radius keeps growing.
    var isChecked = new bool[actors.Length];
    while(Time.time - startTime < 3.5f){
      // The radius grows from 0 at 0.2 s to width_radius at 3.2 s. With width_radius 12, at 1.7 s
      // it is (1.5/3) × 12 = 6.
      float elapsed = ((Time.time - startTime - 0.2f)/3f) * speca.area.width_radius;
      for(int i = 0; i < actors.Length; ++i){
        var a = actors[i];
        if(!a || isChecked[i]) continue;

        Vector3 velocity = a.position1 - caster.position1;
        float distance = velocity.magnitude;
        if(distance < elapsed){
          isChecked[i] = true;
          // Faster casters hit harder: speed 5 against 3 gives 150 + 30 = 180, never less than
          // 150.
          float damage = Mathf.Max(150f, 150f + (caster.status.speed - a.status.speed)*15f);
          // Lethality is judged before DoDamage changes currentHP. A target that will die is not
          // knocked back.
          bool willDead = a.currentHP <= damage;  
          a.DoDamage(caster, damage, true, false);

          if(willDead) continue;
          // A target standing exactly on the caster is pushed along the aim, because its own
          // direction cannot be normalized.
          if(Mathf.Approximately(0f, distance)){
            velocity = direction;
          }else{
            velocity /= distance;
          }
          velocity *= 10f;
          // ClampInField trims the 10-unit push so the landing point stays inside the field. The
          // cast below expects a PartyBehaviour target.
          gman.ClampInField(a.position1, ref velocity);
          (a as PartyBehaviour).KnockBackTo(a.position1 + velocity);
        }
      }
      yield return null;
    }
    if(actors.Length > 0){
      caster.ResetSpecaTimer(0, DAMAGE_RECHARGE);
    }
  }

  /// <summary>
  /// Dash show around the caster, which is stopped first. Its model runs a queue of delayed move
  /// and spin tweens between two clamped points, and the camera follows on the same schedule. At
  /// 2.8 s the camera returns and, on the host, the GensoFuubi object is placed. At 3.5 s the
  /// model's pose is restored.
  /// </summary>
  public static IEnumerator Ayaya02_幻想風靡(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    GameManager gman = (GameManager)GameObject.FindObjectOfType(typeof(GameManager));

    caster.Stop();

    // Works on the leader's PlayerChar animation and transform, not on the party object, which
    // stays where it stopped.
    var charAnim = caster.leader.GetComponentInChildren<PlayerChar>().animation;
    charAnim.Play("move", PlayMode.StopAll);

    charAnim.Sample();
    // height_angle is used as the dash length. The two ends lie half of it ahead and behind, each
    // clamped to the field.
    Vector3 velFrom = direction*(speca.area.height_angle*0.5f);
    Vector3 velTo = -velFrom;
    gman.ClampInField(charAnim.transform.position, ref velFrom);
    gman.ClampInField(charAnim.transform.position, ref velTo);

    // Rotation and position are saved to be written back at 3.5 s, after every queued tween has
    // run.
    var rotBase = charAnim.transform.rotation;
    var posBase = charAnim.transform.position;
    var posFrom = posBase + velFrom;
    var posTo = posBase + velTo;

    iTween.RotateAdd(charAnim.gameObject, iTween.Hash("z", 180, "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeInOutExpo, "delay", 0.8f));
    // The delays count from this frame: the moves start at 0, 1.2, 2, 2.4, 2.6, 2.8 and 3 s. The
    // camera waits below switch between posFrom and posTo on a similar schedule.
    iTween.MoveTo(charAnim.gameObject, iTween.Hash("time", 1f, "delay", 0f, "position", posFrom, "easetype", iTween.EaseType.easeInOutExpo));
    iTween.MoveTo(charAnim.gameObject, iTween.Hash("time", 0.8f, "delay", 1.2f, "position", posTo, "easetype", iTween.EaseType.easeInOutExpo));
    iTween.MoveTo(charAnim.gameObject, iTween.Hash("time", 0.4f, "delay", 2f, "position", posFrom, "easetype", iTween.EaseType.easeInOutExpo));
    iTween.MoveTo(charAnim.gameObject, iTween.Hash("time", 0.2f, "delay", 2.4f, "position", posTo, "easetype", iTween.EaseType.easeInOutExpo));
    iTween.MoveTo(charAnim.gameObject, iTween.Hash("time", 0.2f, "delay", 2.6f, "position", posFrom, "easetype", iTween.EaseType.easeInOutExpo));
    iTween.MoveTo(charAnim.gameObject, iTween.Hash("time", 0.2f, "delay", DEFAULT_EFFECT_TIME, "position", posTo, "easetype", iTween.EaseType.easeInOutExpo));
    iTween.MoveTo(charAnim.gameObject, iTween.Hash("time", 0.2f, "delay", 3f, "position", posFrom, "easetype", iTween.EaseType.easeInOutExpo));

    iTween.RotateAdd(charAnim.gameObject, iTween.Hash("time", 0.5f, "delay", 0.8f, "z", 180, "islocal", true, "easetype", iTween.EaseType.easeInOutExpo));
    iTween.RotateAdd(charAnim.gameObject, iTween.Hash("time", 0f, "delay", 2f, "z", 180, "islocal", true, "easetype", iTween.EaseType.easeInOutExpo));
    iTween.RotateAdd(charAnim.gameObject, iTween.Hash("time", 0f, "delay", 2.4f, "z", 180, "islocal", true, "easetype", iTween.EaseType.easeInOutExpo));
    iTween.RotateAdd(charAnim.gameObject, iTween.Hash("time", 0f, "delay", 2.6f, "z", 180, "islocal", true, "easetype", iTween.EaseType.easeInOutExpo));
    iTween.RotateAdd(charAnim.gameObject, iTween.Hash("time", 0f, "delay", DEFAULT_EFFECT_TIME, "z", 180, "islocal", true, "easetype", iTween.EaseType.easeInOutExpo));
    iTween.RotateAdd(charAnim.gameObject, iTween.Hash("time", 0f, "delay", 3f, "z", 180, "islocal", true, "easetype", iTween.EaseType.easeInOutExpo));

    // intellect 50 gives FloorToInt(10 + 5) = 15 s, used for the placed object's lifetime and the
    // timer.
    int time = Mathf.FloorToInt(10f + caster.status.intellect/10f);

    float startTime = Time.time;
    while(Time.time - startTime < 0.5f){
      yield return null;
    }
    gman.mainCamera.SetTarget(posFrom + GameManager.CAMERA_TARGET_OFFSET);
    while(Time.time - startTime < 1.8f){
      yield return null;
    }
    gman.mainCamera.SetTarget(posTo + GameManager.CAMERA_TARGET_OFFSET);
    while(Time.time - startTime < 2.2f){
      yield return null;
    }
    gman.mainCamera.SetTarget(posFrom + GameManager.CAMERA_TARGET_OFFSET);
    while(Time.time - startTime < 2.4f){
      yield return null;
    }
    gman.mainCamera.SetTarget(posTo + GameManager.CAMERA_TARGET_OFFSET);
    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }
    gman.mainCamera.SetTarget(posBase + GameManager.CAMERA_TARGET_OFFSET);

    // Only a host or an offline game places the object; a server does it with Network.Instantiate.
    if(!Network.isClient){
      GensoFuubiBehaviour trap = null;
      GameObject prefab = speca.effectPrefabs[0];
      Vector3 position = caster.position1;
      Quaternion rotation = Quaternion.LookRotation(direction, Vector3.up);
      if(Network.isServer){
        trap = ((GameObject)Network.Instantiate(prefab, position, rotation, 0)).GetComponent<GensoFuubiBehaviour>();
      }else{
        trap = ((GameObject)Object.Instantiate(prefab, position, rotation)).GetComponent<GensoFuubiBehaviour>();
      }
      trap.Setup(caster, time);
    }

    while(Time.time - startTime < 3.5f){
      yield return null;
    }
    // The idle animation and the saved rotation and position are forced back, so the model does
    // not stay where the last tween left it.
    charAnim.Play("wait", PlayMode.StopAll);
    charAnim.Sample();
    charAnim.transform.rotation = rotBase;
    charAnim.transform.position = posBase;
    caster.ResetSpecaTimer(0, time);
  }

  /// <summary>
  /// Self buff: +3 speed and a 30% shorter fire interval after the animation.
  /// </summary>
  public static IEnumerator Hatate01_ラピッドショット(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    GameObject upFX = (GameObject)Resources.Load("Speca/PowerUp Speca Fx");

    UnityEngine.Object.Instantiate(upFX, caster.position1, upFX.transform.rotation);
    UnityEngine.Object.Instantiate(upFX, caster.position2, upFX.transform.rotation);
    SoundManager.PlaySEIfExists(upFX.audio.clip);

    float startTime = Time.time;
    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }

    // intellect 45 gives FloorToInt(10 + 3) = 13 s.
    int time = Mathf.FloorToInt(10f + caster.status.intellect/15f);
    caster.AddBuff(BuffEffect.Type.SpeedBonus, 3f, time, caster, BuffEffect.CasterType.Ally);
    caster.AddBuff(BuffEffect.Type.FireIntervalBonus, -caster.status.fireInterval * 0.30f, time, caster, BuffEffect.CasterType.Ally);
    caster.ResetSpecaTimer(0, time);
  }

  /// <summary>
  /// Targeted strike on actors[0], expected to be a PartyBehaviour. The fx faces from the caster to
  /// the target and is removed at 1.5 s. Then a -50 defense debuff is added and the hit is dealt.
  /// With no target it waits 2 s and ends with no timer reset.
  /// </summary>
  public static IEnumerator Hatate02_天狗サイコグラフィ(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    GameManager gman = (GameManager)GameObject.FindObjectOfType(typeof(GameManager));

    GameObject fx = speca.effectPrefabs[0];

    float startTime = Time.time;
    if(actors.Length <= 0){
      while(Time.time - startTime < 2f){
        yield return null;
      }
      yield break;
    }
    
    var target = actors[0] as PartyBehaviour;

    var pos = target.position1;
    var rot = Quaternion.LookRotation(pos - caster.position1, Vector3.up);
    UnityEngine.Object fxObj = UnityEngine.Object.Instantiate(fx, pos, rot);
    SoundManager.PlaySEIfExists(fx.audio.clip);

    gman.mainCamera.SetTarget(target.position1 + GameManager.CAMERA_TARGET_OFFSET);

    while(Time.time - startTime < 1.5f){
      yield return null;
    }

    UnityEngine.Object.Destroy(fxObj);

    int time = Mathf.FloorToInt(10f + caster.status.intellect/20f);
    // Speed-based: caster 8 against target 3 gives 200 + 6 = 206, never below 200.
    float damage = Mathf.Max(200f, 200f + (caster.status.speed - target.status.speed)*1.2f);
    target.AddBuff(BuffEffect.Type.DefenseBonus, -50f, time, caster, BuffEffect.CasterType.Enemy);
    target.DoDamage(caster, damage, true, false);

    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }
    caster.ResetSpecaTimer(0, time);
  }

  /// <summary>
  /// Places a doll at area.offset ahead for 15 s plus one per 7 intellect. Only a host or an
  /// offline game spawns it, and the timer matches its lifetime.
  /// </summary>
  public static IEnumerator Medicine01_イントゥデリリウム(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    // Floored, then kept as a float: intellect 35 gives 20.
    float time = Mathf.FloorToInt(15f + caster.status.intellect/7f);
    float startTime = Time.time;

    Vector3 position = caster.position1 + direction*speca.area.offset;

    GameManager gman = (GameManager)GameObject.FindObjectOfType(typeof(GameManager));
    gman.mainCamera.SetTarget(position + GameManager.CAMERA_TARGET_OFFSET);

    if(!Network.isClient){
      MedicineDollBehaviour doll = null;
      GameObject prefab = speca.effectPrefabs[0];
      Quaternion rotation = Quaternion.identity;
      if(Network.isServer){
        doll = ((GameObject)Network.Instantiate(prefab, position, rotation, 0)).GetComponent<MedicineDollBehaviour>();
      }else{
        doll = ((GameObject)Object.Instantiate(prefab, position, rotation)).GetComponent<MedicineDollBehaviour>();
      }
      doll.Setup(caster, time);
    }

    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }
    caster.ResetSpecaTimer(0, time);
  }

  /// <summary>
  /// Bigger beam with the same flow as the first beam effect: 300 + attack/2 damage at one second
  /// with the camera zoomed out. It has no event-trigger check.
  /// </summary>
  public static IEnumerator Yuuka01_元祖マスタースパーク(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    GameManager gman = (GameManager)GameObject.FindObjectOfType(typeof(GameManager));

    var rot = Quaternion.LookRotation(direction, Vector3.up);
    GameObject msp = speca.effectPrefabs[0];
    UnityEngine.Object.Instantiate(msp, caster.position1, rot);

    GameObject hit = speca.effectPrefabs[1];
    foreach(var a in actors){
      if(a is PartyBehaviour) UnityEngine.Object.Instantiate(hit, a.position1, rot);
    }
    SoundManager.PlaySEIfExists(msp.audio.clip);

    // Full zoom-out, undone by Action after the coroutine.
    gman.mainCamera.distance = gman.mainCamera.maxDistance;
    gman.mainCamera.SetTarget(caster.position1 + direction*speca.area.offset + GameManager.CAMERA_TARGET_OFFSET);

    float startTime = Time.time;
    while(Time.time - startTime < 1f){
      yield return null;
    }

    float damage = 300f + caster.status.attack/2f;
    foreach(var a in actors.Select(a => new {a, o = (a is CreatureBehaviour) ? 1 : 0}).OrderBy(a => a.o).Select(a => a.a)){
      if(!a) continue;

      if(a is PartyBehaviour){
        gman.mainCamera.SetTarget(a.position1 + GameManager.CAMERA_TARGET_OFFSET);
      }
      a.DoDamage(caster, damage, true, false);
    }

    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }
    
    if(actors.Length > 0){
      caster.ResetSpecaTimer(0, DAMAGE_RECHARGE);
    }
  }

  /// <summary>
  /// Heals the caster by 300 at once, then after 2.8 s adds TenkaMusou with large attack, defense
  /// and speed bonuses and a halved fire interval.
  /// </summary>
  public static IEnumerator Yuuka02_天花無双(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    GameObject upFX = (GameObject)Resources.Load("Speca/PowerUp Speca Fx");

    UnityEngine.Object.Instantiate(upFX, caster.position1, upFX.transform.rotation);
    UnityEngine.Object.Instantiate(upFX, caster.position2, upFX.transform.rotation);
    SoundManager.PlaySEIfExists(upFX.audio.clip);
    caster.DoDamage(caster, -300f, true, false);

    float startTime = Time.time;
    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }

    // At least 5 s: intellect 50 gives FloorToInt(5 + 5) = 10 s.
    int time = Mathf.FloorToInt(Mathf.Max(5f, 5f + caster.status.intellect*0.1f));
    caster.AddBuff(BuffEffect.Type.TenkaMusou, 0, time, caster, BuffEffect.CasterType.Ally);
    caster.AddBuff(BuffEffect.Type.AttackBonus, 80f, time, caster, BuffEffect.CasterType.Ally);
    caster.AddBuff(BuffEffect.Type.DefenseBonus, 80f, time, caster, BuffEffect.CasterType.Ally);
    caster.AddBuff(BuffEffect.Type.SpeedBonus, 8f, time, caster, BuffEffect.CasterType.Ally);
    float fireIntervalBonus = caster.status.fireInterval * 0.5f - caster.status.fireInterval;
    caster.AddBuff(BuffEffect.Type.FireIntervalBonus, fireIntervalBonus, time, caster, BuffEffect.CasterType.Ally);
    caster.ResetSpecaTimer(0, time);
  }

  /// <summary>
  /// Gives the caster +80 attack and defense for 10 s at once. At one second it taunts every
  /// target. With no target it ends at one second with the self buff kept but no timer reset.
  /// </summary>
  public static IEnumerator Komachi01_三途川の仁王(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    GameObject upFX = (GameObject)Resources.Load("Speca/PowerUp Speca Fx");
    GameObject dwFX = (GameObject)Resources.Load("Speca/PowerDown Speca Fx");

    UnityEngine.Object.Instantiate(upFX, caster.position1, upFX.transform.rotation);
    UnityEngine.Object.Instantiate(upFX, caster.position2, upFX.transform.rotation);
    caster.AddBuff(BuffEffect.Type.AttackBonus, 80f, 10f, caster, BuffEffect.CasterType.Ally);
    caster.AddBuff(BuffEffect.Type.DefenseBonus, 80f, 10f, caster, BuffEffect.CasterType.Ally);
    SoundManager.PlaySEIfExists(upFX.audio.clip);

    float startTime = Time.time;
    while(Time.time - startTime < 1f){
      yield return null;
    }
    float longestTime = INSTANT_RECHARGE;
    if(actors.Length > 0){
      foreach(var a in actors){
        UnityEngine.Object.Instantiate(dwFX, a.position1, dwFX.transform.rotation);
        UnityEngine.Object.Instantiate(dwFX, a.position2, dwFX.transform.rotation);

        // Caster 60 against target 40 gives FloorToInt(10 + 2) = 12 s, with 3 s as the least.
        int time = Mathf.FloorToInt(Mathf.Max(3, 10 + (caster.status.intellect - a.status.intellect)*0.1f));
        longestTime = Mathf.Max(longestTime, (float)time);
        a.AddBuff(BuffEffect.Type.Taunted, 0f, time, caster, BuffEffect.CasterType.Enemy);
      }
      SoundManager.PlaySEIfExists(dwFX.audio.clip);
    }else{
      yield break;
    }

    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }

    caster.ResetSpecaTimer(0, longestTime);
  }

  /// <summary>
  /// Scythe on actors[0]. The slash comes at once, the hit at 1.2 s, and the fx objects are removed
  /// at 2.8 s. A lethal hit also adds a RepopIntervalBonus of 7 to the target and shows the death
  /// fx instead of the damage fx.
  /// </summary>
  public static IEnumerator Komachi02_死者選別の鎌(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    GameManager gman = (GameManager)GameObject.FindObjectOfType(typeof(GameManager));

    GameObject fxSlash = speca.effectPrefabs[0];
    GameObject fxDamage = speca.effectPrefabs[1];
    // Three prefabs are required: slash, plain hit and lethal hit.
    GameObject fxDeath = speca.effectPrefabs[2];

    float startTime = Time.time;
    if(actors.Length <= 0){
      while(Time.time - startTime < 1f){
        yield return null;
      }
      yield break;
    }

    BattleActor target = actors[0];

    var pos = target.position1;
    var rot = Quaternion.LookRotation(pos - caster.position1, Vector3.up);
    UnityEngine.Object slashObj = UnityEngine.Object.Instantiate(fxSlash, pos, rot);
    SoundManager.PlaySEIfExists(fxSlash.audio.clip);

    gman.mainCamera.SetTarget(target.position1 + GameManager.CAMERA_TARGET_OFFSET);

    while(Time.time - startTime < 1.2f){
      yield return null;
    }

    float damage = 200f + caster.status.attack/2f;
    UnityEngine.Object damageObj;
    // Lethal when the hit exceeds current HP. With attack 100 the hit is 250, so a target at 240
    // HP gets the death branch.
    if(target.currentHP < damage){
      // Added before DoDamage, while the target is still alive, with 0 as its duration.
      target.AddBuff(BuffEffect.Type.RepopIntervalBonus, 7f, 0f, caster, BuffEffect.CasterType.Enemy);
      damageObj = UnityEngine.Object.Instantiate(fxDeath, pos, rot);
      SoundManager.PlaySEIfExists(fxDeath.audio.clip);
    }else{
      damageObj = UnityEngine.Object.Instantiate(fxDamage, pos, rot);
      SoundManager.PlaySEIfExists(fxDamage.audio.clip);
    }
    target.DoDamage(caster, damage, true, false);

    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }

    UnityEngine.Object.Destroy(slashObj);
    UnityEngine.Object.Destroy(damageObj);

    caster.ResetSpecaTimer(0, DAMAGE_RECHARGE);
  }

  /// <summary>
  /// Judgement in two beats. Party allies in the area are healed at once. At one second every
  /// non-ally target loses its ally-cast buffs and takes damage. The timer is reset with
  /// DAMAGE_RECHARGE whenever there were targets.
  /// </summary>
  public static IEnumerator Eiki01_浄玻璃の鏡(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    GameManager gman = (GameManager)GameObject.FindObjectOfType(typeof(GameManager));
    GameObject fxHeal = (GameObject)Resources.Load("Speca/Heal Speca Fx");
    GameObject fxDamage = speca.effectPrefabs[0];

    gman.mainCamera.SetTarget(caster.position1 + direction*speca.area.offset + GameManager.CAMERA_TARGET_OFFSET);
    float startTime = Time.time;
    if(actors.Length <= 0){
      while(Time.time - startTime < 1f){
        yield return null;
      }
      yield break;
    }
    
    bool isHealed = false;
    // intellect 50 gives a 150 heal.
    float heal = 125f + caster.status.intellect/2f;
    foreach(var a in actors){
      if(!(a is PartyBehaviour)) continue;
      if(a.teamID == caster.teamID){
        isHealed = true;
        a.DoDamage(caster, -heal, true, false);
        UnityEngine.Object.Instantiate(fxHeal, a.position1, fxHeal.transform.rotation);
        UnityEngine.Object.Instantiate(fxHeal, a.position2, fxHeal.transform.rotation);
        gman.mainCamera.SetTarget(a.position1 + GameManager.CAMERA_TARGET_OFFSET);
      }
    }
    if(isHealed){
      SoundManager.PlaySEIfExists(fxHeal.audio.clip);
    }
    while(Time.time - startTime < 1f){
      yield return null;
    }
    bool isDamaged = false;
    foreach(var a in actors){
      if(a.teamID != caster.teamID){
        isDamaged = true;
        // Floor of 100: caster 60 against target 40 gives 100 + 30 = 130.
        float damage = Mathf.Max(100f, 100f + (caster.status.intellect - a.status.intellect)*1.5f);
        BuffEffect.Dispell(a, BuffEffect.CasterType.Ally);
        a.DoDamage(caster, damage, true, false);
        UnityEngine.Object.Instantiate(fxDamage, a.position1, fxDamage.transform.rotation);
        gman.mainCamera.SetTarget(a.position1 + GameManager.CAMERA_TARGET_OFFSET);
      }
    }
    if(isDamaged){
      SoundManager.PlaySEIfExists(fxDamage.audio.clip);
    }

    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }

    caster.ResetSpecaTimer(0, DAMAGE_RECHARGE);
  }

  /// <summary>
  /// Field-wide judgement. The BGM dips and the view switches to bird view. At 2.3 s party allies
  /// heal and enemy parties take damage by the same amount. The BGM is restored at 3.5 s and the
  /// cast fx removed at 4 s.
  /// </summary>
  public static IEnumerator Eiki02_ラストジャッジメント(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    GameManager gman = (GameManager)GameObject.FindObjectOfType(typeof(GameManager));
    // A SoundManager instance must be in the scene to fade the BGM.
    SoundManager sman = (SoundManager)GameObject.FindObjectOfType(typeof(SoundManager));

    GameObject fxCast = speca.effectPrefabs[0];
    GameObject fxHeal = (GameObject)Resources.Load("Speca/Heal Speca Fx");
    GameObject fxDamage = speca.effectPrefabs[1];

    UnityEngine.Object fxObj = UnityEngine.Object.Instantiate(fxCast);
    SoundManager.PlaySEIfExists(fxCast.audio.clip);

    // The volume is captured before the fade so it can be restored exactly; the fade drops it to a
    // fifth over 0.5 s.
    float lastBGMVolume = sman.volumeBGM;
    sman.FadeBGM(0.5f, lastBGMVolume * 0.2f);
    gman.mainCamera.isBirdViewMode = true;

    float startTime = Time.time;
    while(Time.time - startTime < 2.3f){
      yield return null;
    }
    bool isHealed = false;
    bool isDamaged = false;
    // intellect 60 gives 230 as both the heal and the damage.
    float amount = 200f + caster.status.intellect/2f;
    foreach(var a in actors){
      if(!(a is PartyBehaviour)) continue;

      if(a.teamID == caster.teamID){
        isHealed = true;
        a.DoDamage(caster, -amount, true, false);
        UnityEngine.Object.Instantiate(fxHeal, a.position1, fxHeal.transform.rotation);
        UnityEngine.Object.Instantiate(fxHeal, a.position2, fxHeal.transform.rotation);
      }else{
        isDamaged = true;
        a.DoDamage(caster, amount, true, false);
        UnityEngine.Object.Instantiate(fxDamage, a.position1, fxDamage.transform.rotation);
      }
    }
    if(isHealed){
      SoundManager.PlaySEIfExists(fxHeal.audio.clip);
    }
    if(isDamaged){
      SoundManager.PlaySEIfExists(fxDamage.audio.clip);
    }
    
    while(Time.time - startTime < 3.5f){
      yield return null;
    }

    sman.FadeBGM(0.5f, lastBGMVolume);

    while(Time.time - startTime < 4f){
      yield return null;
    }

    UnityEngine.Object.Destroy(fxObj);

    caster.ResetSpecaTimer(0, DAMAGE_RECHARGE);
  }

  /// <summary>
  /// Chill on actors[0]: fx at once, then after 2.8 s -70 attack and -3 speed. Without a target, or
  /// if it was destroyed during the wait, the card ends with no timer reset.
  /// </summary>
  public static IEnumerator Letty01_リンガリングコールド(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    GameManager gman = (GameManager)GameObject.FindObjectOfType(typeof(GameManager));
    
    BattleActor target = null;
    if(actors.Length > 0){
      target = actors[0];

      GameObject fx = (GameObject)Resources.Load("Speca/PowerDown Speca Fx");
      UnityEngine.Object.Instantiate(fx, target.position1, fx.transform.rotation);
      UnityEngine.Object.Instantiate(fx, target.position2, fx.transform.rotation);
      SoundManager.PlaySEIfExists(fx.audio.clip);

      gman.mainCamera.SetTarget(target.position1 + GameManager.CAMERA_TARGET_OFFSET);
    }

    float startTime = Time.time;
    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }

    if(!target) yield break;

    // Caster 40 against target 40 gives FloorToInt(5 + 50/10) = 10 s, with 3 s as the least.
    int time = Mathf.Max(3, Mathf.FloorToInt(5f + (50f + caster.status.intellect - target.status.intellect)/10f));
    target.AddBuff(BuffEffect.Type.AttackBonus, -70f, time, caster, BuffEffect.CasterType.Enemy);
    target.AddBuff(BuffEffect.Type.SpeedBonus, -3, time, caster, BuffEffect.CasterType.Enemy);

    caster.ResetSpecaTimer(0, time);
  }

  /// <summary>
  /// Places a cold-snap object at the caster for 25 s plus one per 20 intellect. Only a host or an
  /// offline game spawns it, and the timer equals its lifetime.
  /// </summary>
  public static IEnumerator Letty02_コールドスナップ(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    int time = Mathf.FloorToInt(25f + caster.status.intellect/20f);

    if(!Network.isClient){
      ColdsnapBehaviour trap = null;
      GameObject prefab = speca.effectPrefabs[0];
      Vector3 position = caster.position1;
      Quaternion rotation = Quaternion.identity;
      if(Network.isServer){
        trap = ((GameObject)Network.Instantiate(prefab, position, rotation, 0)).GetComponent<ColdsnapBehaviour>();
      }else{
        trap = ((GameObject)Object.Instantiate(prefab, position, rotation)).GetComponent<ColdsnapBehaviour>();
      }
      trap.Setup(caster, time);
    }

    float startTime = Time.time;
    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }

    caster.ResetSpecaTimer(0, time);
  }

  /// <summary>
  /// Self speed +3 after the animation, for 10 s plus one per 10 intellect.
  /// </summary>
  public static IEnumerator Cheng01_式走る(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    GameObject upFX = (GameObject)Resources.Load("Speca/PowerUp Speca Fx");

    UnityEngine.Object.Instantiate(upFX, caster.position1, upFX.transform.rotation);
    UnityEngine.Object.Instantiate(upFX, caster.position2, upFX.transform.rotation);
    SoundManager.PlaySEIfExists(upFX.audio.clip);

    float startTime = Time.time;
    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }

    int time = Mathf.FloorToInt(10f + caster.status.intellect/10f);
    caster.AddBuff(BuffEffect.Type.SpeedBonus, 3, time, caster, BuffEffect.CasterType.Ally);
    caster.ResetSpecaTimer(0, time);
  }

  /// <summary>
  /// Self buff of +50 attack, +50 intellect and +2 speed; intellect 30 gives FloorToInt(15 + 2) =
  /// 17 s.
  /// </summary>
  public static IEnumerator Cheng02_飛翔毘沙門天(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    GameObject upFX = (GameObject)Resources.Load("Speca/PowerUp Speca Fx");

    UnityEngine.Object.Instantiate(upFX, caster.position1, upFX.transform.rotation);
    UnityEngine.Object.Instantiate(upFX, caster.position2, upFX.transform.rotation);
    SoundManager.PlaySEIfExists(upFX.audio.clip);

    float startTime = Time.time;
    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }

    int time = Mathf.FloorToInt(15f + caster.status.intellect/15f);
    caster.AddBuff(BuffEffect.Type.AttackBonus, 50f, time, caster, BuffEffect.CasterType.Ally);
    caster.AddBuff(BuffEffect.Type.IntellectBonus, 50f, time, caster, BuffEffect.CasterType.Ally);
    caster.AddBuff(BuffEffect.Type.SpeedBonus, 2f, time, caster, BuffEffect.CasterType.Ally);
    caster.ResetSpecaTimer(0, time);
  }

  /// <summary>
  /// Places a doll turret at area.offset ahead, spawned only by a host or an offline game. The
  /// timer is left at 0 while the team owns at most one turret, so a second can be placed at once.
  /// </summary>
  public static IEnumerator Alice01_七色の人形(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    int time = Mathf.FloorToInt(25f + caster.status.intellect/20f);
    float startTime = Time.time;

    Vector3 position = caster.position1 + direction*speca.area.offset;

    GameManager gman = (GameManager)GameObject.FindObjectOfType(typeof(GameManager));
    gman.mainCamera.SetTarget(position + GameManager.CAMERA_TARGET_OFFSET);

    if(!Network.isClient){
      AliceDollTurretBehaviour doll = null;
      GameObject prefab = speca.effectPrefabs[0];
      Quaternion rotation = Quaternion.LookRotation(direction, Vector3.up);
      if(Network.isServer){
        doll = ((GameObject)Network.Instantiate(prefab, position, rotation, 0)).GetComponent<AliceDollTurretBehaviour>();
      }else{
        doll = ((GameObject)Object.Instantiate(prefab, position, rotation)).GetComponent<AliceDollTurretBehaviour>();
      }
      doll.Setup(caster, time);
    }
    
    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }

    // Counts every turret of the caster's team in the scene, including older ones. With two or
    // more the timer is set to the full lifetime.
    int numDolls = UnityEngine.Object.FindObjectsOfType(typeof(AliceDollTurretBehaviour)).Cast<AliceDollTurretBehaviour>().Where(k => k.teamID == caster.teamID).Count();
    caster.ResetSpecaTimer(0, (numDolls <= 1) ? 0 : time);
  }

  /// <summary>
  /// Places a bomb doll at area.offset ahead with a 25 s setup value. A client only waits and
  /// resets its timer. A host or an offline game spawns it, with Network.Instantiate on a server.
  /// </summary>
  public static IEnumerator Alice02_アーティフルサクリファイス(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    float time = 25f;
    float startTime = Time.time;

    Vector3 position = caster.position1 + direction*speca.area.offset;

    GameManager gman = (GameManager)GameObject.FindObjectOfType(typeof(GameManager));
    gman.mainCamera.SetTarget(position + GameManager.CAMERA_TARGET_OFFSET);

    if(Network.isClient){
      while(Time.time - startTime < DEFAULT_EFFECT_TIME){
        yield return null;
      }

      caster.ResetSpecaTimer(0, time);
      yield break;
    }

    AliceDollBombBehaviour doll = null;
    GameObject prefab = speca.effectPrefabs[0];
    Quaternion rotation = Quaternion.LookRotation(direction, Vector3.up);
    if(Network.isServer){
      doll = ((GameObject)Network.Instantiate(prefab, position, rotation, 0)).GetComponent<AliceDollBombBehaviour>();
    }else{
      doll = ((GameObject)Object.Instantiate(prefab, position, rotation)).GetComponent<AliceDollBombBehaviour>();
    }
    doll.Setup(caster, time);
    
    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }

    caster.ResetSpecaTimer(0, time);
  }

  /// <summary>
  /// Waits 2.8 s and does nothing else; it does not reset the timer.
  /// </summary>
  public static IEnumerator Alice03_首吊り蓬莱人形(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    float startTime = Time.time;
    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }
  }
 
  /// <summary>
  /// Cleanses enemy-cast buffs from every target and adds +30 intellect for a fixed 20 s, then
  /// resets the timer with 20.
  /// </summary>
  public static IEnumerator Lilywhite01_春を告げる程度の能力(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    GameObject upFX = (GameObject)Resources.Load("Speca/PowerUp Speca Fx");
    foreach(var a in actors){
      UnityEngine.Object.Instantiate(upFX, a.position1, upFX.transform.rotation);
      UnityEngine.Object.Instantiate(upFX, a.position2, upFX.transform.rotation);
    }
    SoundManager.PlaySEIfExists(upFX.audio.clip);

    float startTime = Time.time;
    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }
    int time = 20;
    foreach(var a in actors){
      BuffEffect.Dispell(a, BuffEffect.CasterType.Enemy);
      a.AddBuff(BuffEffect.Type.IntellectBonus, 30, time, caster, BuffEffect.CasterType.Ally);
    }

    caster.ResetSpecaTimer(0, time);
  }

  /// <summary>
  /// Lazily yields each living teammate other than the caster, among the GameManager's children,
  /// that has a PlayerChar with model id from 15 to 17. The inner break yields each party once even
  /// if several of its characters match. Liveness is tested only when the caller's loop reaches
  /// that party, so after the caller's earlier waits.
  /// </summary>
  private static IEnumerable<PartyBehaviour> FindPrismLiver(GameManager gman, PartyBehaviour caster){
    foreach(var a in gman.GetComponentsInChildren<PartyBehaviour>().Where(a => a.isAlive && a != caster && a.teamID == caster.teamID)){
      foreach(var c in a.GetComponentsInChildren<PlayerChar>()){
        if(15 <= c.baseStatus.charID.model && c.baseStatus.charID.model <= 17){
          yield return a;
          break;
        }
      }
    }
  }

  /// <summary>
  /// Attack song. The caster gets +70 attack at once, with fx on its instrument options. From one
  /// second, each matching teammate found by FindPrismLiver gets the same buff, one per second,
  /// with the camera moving to each.
  /// </summary>
  public static IEnumerator Lunasa01_グァルネリデルジェス(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    var gman = (GameManager)GameObject.FindObjectOfType(typeof(GameManager));

    GameObject upFX = (GameObject)Resources.Load("Speca/PowerUp Speca Fx");
    
    UnityEngine.Object.Instantiate(upFX, caster.position1, upFX.transform.rotation);
    UnityEngine.Object.Instantiate(upFX, caster.position2, upFX.transform.rotation);
    SoundManager.PlaySEIfExists(upFX.audio.clip);

    GameObject fx = speca.effectPrefabs[0];
    // The scene's CharOption list is fetched once and reused for the teammates' instruments.
    var charOptions = UnityEngine.Object.FindObjectsOfType(typeof(CharOption));
    foreach(CharOption o in charOptions){
      if(o.parent == caster && o.isInstruments){
        UnityEngine.Object.Instantiate(fx, o.visualRoot.position, fx.transform.rotation);
      }
    }

    // intellect 35 gives FloorToInt(10 + 5) = 15 s for every buff and for the timer.
    int time = Mathf.FloorToInt(10f + caster.status.intellect/7f);
    float amount = 70f;
    caster.AddBuff(BuffEffect.Type.AttackBonus, amount, time, caster, BuffEffect.CasterType.Ally);

    float startTime = Time.time;
    while(Time.time - startTime < 1f){
      yield return null;
    }

    // Pacing: with two teammates the buffs land at 1 s and 2 s, and the loop waits until 3 s, so
    // the end wait at 2.8 s is already past.
    float timer = 2f;
    foreach(var targ in FindPrismLiver(gman, caster)){
      gman.mainCamera.SetTarget(targ.position1 + GameManager.CAMERA_TARGET_OFFSET);
      UnityEngine.Object.Instantiate(upFX, targ.position1, upFX.transform.rotation);
      UnityEngine.Object.Instantiate(upFX, targ.position2, upFX.transform.rotation);
      SoundManager.PlaySEIfExists(upFX.audio.clip);

      foreach(CharOption o in charOptions){
        if(o.parent == targ && o.isInstruments){
          UnityEngine.Object.Instantiate(fx, o.visualRoot.position, fx.transform.rotation);
        }
      }
      targ.AddBuff(BuffEffect.Type.AttackBonus, amount, time, caster, BuffEffect.CasterType.Ally);
      while(Time.time - startTime < timer){
        yield return null;
      }
      timer += 1f;
    }

    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }

    caster.ResetSpecaTimer(0, time);
  }

  /// <summary>
  /// Defense song with the same flow as the attack song: +100 defense on the caster, then on each
  /// matching teammate one per second.
  /// </summary>
  public static IEnumerator Merlin01_ヒノファンタズム(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    var gman = (GameManager)GameObject.FindObjectOfType(typeof(GameManager));

    GameObject upFX = (GameObject)Resources.Load("Speca/PowerUp Speca Fx");
    
    UnityEngine.Object.Instantiate(upFX, caster.position1, upFX.transform.rotation);
    UnityEngine.Object.Instantiate(upFX, caster.position2, upFX.transform.rotation);
    SoundManager.PlaySEIfExists(upFX.audio.clip);

    GameObject fx = speca.effectPrefabs[0];
    var charOptions = UnityEngine.Object.FindObjectsOfType(typeof(CharOption));
    foreach(CharOption o in charOptions){
      if(o.parent == caster && o.isInstruments){
        UnityEngine.Object.Instantiate(fx, o.visualRoot.position, fx.transform.rotation);
      }
    }

    // intellect 35 gives FloorToInt(10 + 5) = 15 s for every buff and for the timer.
    int time = Mathf.FloorToInt(10f + caster.status.intellect/7f);
    float amount = 100f;
    caster.AddBuff(BuffEffect.Type.DefenseBonus, amount, time, caster, BuffEffect.CasterType.Ally);

    float startTime = Time.time;
    while(Time.time - startTime < 1f){
      yield return null;
    }

    float timer = 2f;
    foreach(var targ in FindPrismLiver(gman, caster)){
      gman.mainCamera.SetTarget(targ.position1 + GameManager.CAMERA_TARGET_OFFSET);
      UnityEngine.Object.Instantiate(upFX, targ.position1, upFX.transform.rotation);
      UnityEngine.Object.Instantiate(upFX, targ.position2, upFX.transform.rotation);
      SoundManager.PlaySEIfExists(upFX.audio.clip);

      foreach(CharOption o in charOptions){
        if(o.parent == targ && o.isInstruments){
          UnityEngine.Object.Instantiate(fx, o.visualRoot.position, fx.transform.rotation);
        }
      }
      targ.AddBuff(BuffEffect.Type.DefenseBonus, amount, time, caster, BuffEffect.CasterType.Ally);
      while(Time.time - startTime < timer){
        yield return null;
      }
      timer += 1f;
    }

    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }

    caster.ResetSpecaTimer(0, time);
  }

  /// <summary>
  /// Heal song. The caster heals at once; from one second each matching teammate heals one per
  /// second by the same amount. The timer is reset with INSTANT_RECHARGE.
  /// </summary>
  public static IEnumerator Lyrica01_ファツィオーリ冥奏(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    var gman = (GameManager)GameObject.FindObjectOfType(typeof(GameManager));

    GameObject heal = (GameObject)Resources.Load("Speca/Heal Speca Fx");
    UnityEngine.Object.Instantiate(heal, caster.position1, heal.transform.rotation);
    UnityEngine.Object.Instantiate(heal, caster.position2, heal.transform.rotation);
    SoundManager.PlaySEIfExists(heal.audio.clip);

    GameObject fx = speca.effectPrefabs[0];
    var charOptions = UnityEngine.Object.FindObjectsOfType(typeof(CharOption));
    foreach(CharOption o in charOptions){
      if(o.parent == caster && o.isInstruments){
        UnityEngine.Object.Instantiate(fx, o.visualRoot.position, fx.transform.rotation);
      }
    }

    // intellect 50 gives a 150 heal for the caster and every teammate.
    float amount = 125f + caster.status.intellect/2f;
    caster.DoDamage(caster, -amount, true, false);

    float startTime = Time.time;
    while(Time.time - startTime < 1f){
      yield return null;
    }

    float timer = 2f;
    foreach(var targ in FindPrismLiver(gman, caster)){
      gman.mainCamera.SetTarget(targ.position1 + GameManager.CAMERA_TARGET_OFFSET);
      UnityEngine.Object.Instantiate(heal, targ.position1, heal.transform.rotation);
      UnityEngine.Object.Instantiate(heal, targ.position2, heal.transform.rotation);
      SoundManager.PlaySEIfExists(heal.audio.clip);

      foreach(CharOption o in charOptions){
        if(o.parent == targ && o.isInstruments){
          UnityEngine.Object.Instantiate(fx, o.visualRoot.position, fx.transform.rotation);
        }
      }
      targ.DoDamage(caster, -amount, true, false);
      while(Time.time - startTime < timer){
        yield return null;
      }
      timer += 1f;
    }

    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }

    caster.ResetSpecaTimer(0, INSTANT_RECHARGE);
  }

  /// <summary>
  /// Fixed 17 s self buff: a 0.2 AbsorbDamage plus the Kirenumononado buff with the same value.
  /// </summary>
  public static IEnumerator Youmu01_斬れぬものなど(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    GameObject upFX = (GameObject)Resources.Load("Speca/PowerUp Speca Fx");
    UnityEngine.Object.Instantiate(upFX, caster.position1, upFX.transform.rotation);
    UnityEngine.Object.Instantiate(upFX, caster.position2, upFX.transform.rotation);
    SoundManager.PlaySEIfExists(upFX.audio.clip);

    float startTime = Time.time;
    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }

    int time = 17;
    caster.AddBuff(BuffEffect.Type.AbsorbDamage, 0.2f, time, caster, BuffEffect.CasterType.Ally);
    caster.AddBuff(BuffEffect.Type.Kirenumononado, 0.2f, time, caster, BuffEffect.CasterType.Ally);
    caster.ResetSpecaTimer(0, time);
  }
 
  /// <summary>
  /// Repeatable dash slash. The leader model dashes along the aim and, with targets, the party then
  /// jumps to the dash end and hits every target. The owning player may pay spell power during a
  /// short window to dash back and strike again, each repeat weaker. Without targets it only dashes
  /// and ends without damage or a timer reset.
  /// </summary>
  public static IEnumerator Youmu02_未来永劫斬(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    GameManager gman = (GameManager)GameObject.FindObjectOfType(typeof(GameManager));

    Animation charAnim = caster.leader.GetComponentInChildren<PlayerChar>().animation;
    var lastLocalPos = charAnim.transform.localPosition;

    // Fixed child path to the sword on the model. Its local pose is saved so the animation can
    // move it and the end can restore it.
    Transform sword = charAnim.transform.Find("kosi/youmu_MainWeapon_saya/youmu [Layer3]");
    var lastSwordPos = sword.localPosition;
    var lastSwordRot = sword.localRotation;

    charAnim.Play("MiraiEigohZan", PlayMode.StopAll);
    charAnim.Sample();

    GameObject fx = speca.effectPrefabs[0];
    // The hit prefab is fetched only when there are targets, which is the only branch that uses
    // it.
    GameObject hit = (actors.Length > 0) ? speca.effectPrefabs[1] : null;
    GameObject fxInst = (GameObject)UnityEngine.Object.Instantiate(fx, charAnim.transform.position, Quaternion.LookRotation(direction));
    // The dash fx is parented to the model so it travels with every dash, and it is destroyed at
    // the end.
    fxInst.transform.parent = charAnim.transform;
    SoundManager.PlaySEIfExists(fx.audio.clip);

    // Gap between the model and the party position, added to each destination so the model lands
    // in the same relative spot.
    var offset = charAnim.transform.position - caster.position1;

    // Dash length is height_angle - 0.5, clamped once to the field. Later dashes reverse this
    // vector and go back to the previous start.
    Vector3 velocity = direction * (speca.area.height_angle-0.5f);
    gman.ClampInField(caster.position1, ref velocity);

    // attack 150 gives 200 before the repeat scaling below.
    float damage = 50f + caster.status.attack;

    int iteration = 1;
    // Offline games and the peer owning the caster read the button and decide. Other peers only
    // wait for the decision in GameManager's additionalInput.
    bool isOfflineOrNetworkOwner = Network.peerType == NetworkPeerType.Disconnected || caster.networkView.isMine;

    while(true){
      // Computed from the party's current position each pass. After a repeat the party has already
      // jumped to the last end.
      var destination = caster.position1 + velocity;

      float startTime = Time.time;
      iTween.MoveTo(charAnim.gameObject, iTween.Hash("position", destination + offset, "easetype", iTween.EaseType.easeInOutExpo, "time", 0.2f));
      // Waits until iTween has removed its component from the model, that is until the 0.2 s dash
      // has finished.
      while(charAnim.GetComponent<iTween>()){
        yield return null;
      }

      gman.mainCamera.SetTarget(destination + GameManager.CAMERA_TARGET_OFFSET);

      if(actors.Length > 0){
        SoundManager.PlaySEIfExists(hit.audio.clip);
        foreach(var a in actors){
          if(a is PartyBehaviour){
            UnityEngine.Object.Instantiate(hit, a.position1, Quaternion.identity);
          }
        }

        // Cost of a repeat: 3 power after the first strike, then 2 from the second on.
        int extraPowerCost = Mathf.Max(2, 4 - iteration);
        while(Time.time - startTime < 1.5f){
          // From the end of the dash until 1.5 s, a Spell Card press marks a repeat in
          // GameManager, provided the team has enough power.
          if(isOfflineOrNetworkOwner && gman.GetSpecaPower(caster.teamID) >= extraPowerCost && Input.GetButtonDown("Spell Card")){
            gman.SetAdditionalInput(true);
          }
          yield return null;
        }

        // The model's local offset is put back and the whole party jumps to the destination, so
        // model and party meet again.
        charAnim.transform.localPosition = lastLocalPos;
        caster.JumpTo(destination);
        SoundManager.PlaySEIfExists(hit.transform.GetChild(0).audio.clip);

        foreach(var a in actors.Select(a => new {a, o = (a is CreatureBehaviour) ? 1 : 0}).OrderBy(a => a.o).Select(a => a.a)){
          if(!a) continue;

          if(a is PartyBehaviour){
            gman.mainCamera.SetTarget(a.position1 + GameManager.CAMERA_TARGET_OFFSET);
          }
          // Scaling by the pass count: iteration 1 deals damage × 4/4, iteration 2 deals × 3/4,
          // and iteration 3 or later deals × 2/4. With 200 that is 200, 150, 100.
          a.DoDamage(caster, damage / 4 * (5 - Mathf.Min(3, iteration)), true, false);
        }
        // Dead targets are dropped, so a repeat hits only survivors and needs at least one.
        actors = actors.Where(a => a.isAlive).ToArray();

        while(Time.time - startTime < 1.8f){
          if(isOfflineOrNetworkOwner && gman.GetSpecaPower(caster.teamID) >= extraPowerCost && Input.GetButtonDown("Spell Card")){
            gman.SetAdditionalInput(true);
          }
          yield return null;
        }

        // If no press came, the deciding peer records a no, which releases the other peers from
        // the wait below.
        if(isOfflineOrNetworkOwner && gman.additionalInput == GameManager.AdditionalInput.NotYet) gman.SetAdditionalInput(false);
        while(gman.additionalInput == GameManager.AdditionalInput.NotYet && !isOfflineOrNetworkOwner){
          yield return null;
        }

        // A repeat needs a yes and surviving targets. It spends the power, turns the caster around
        // and restarts the loop with a fresh start time.
        if(gman.additionalInput == GameManager.AdditionalInput.Yes && actors.Length > 0){
          ++iteration;
          gman.ClearAdditionalInput();
          gman.AddSpecaPower(caster.teamID, -extraPowerCost);
          SoundManager.PlaySEIfExists(fx.audio.clip);

          velocity *= -1;
          direction *= -1;
          caster.leader.transform.rotation = Quaternion.LookRotation(direction);
          continue;
        }

        // Clears any answer left over, including a yes with no survivors, so it does not carry
        // into a later cast.
        gman.ClearAdditionalInput();

        while(Time.time - startTime < DEFAULT_EFFECT_TIME){
          yield return null;
        }

        caster.ResetSpecaTimer(0, DAMAGE_RECHARGE);
      }else{
        while(Time.time - startTime < 1f){
          yield return null;
        }

        charAnim.transform.localPosition = lastLocalPos;
        caster.JumpTo(destination);
      }
      break;
    }

    // Shared cleanup for both branches: the move state is cleared and reset and the sword's saved
    // local pose is written back.
    caster.ClearMoveState();
    caster.ResetMoveState();
    sword.localPosition = lastSwordPos;
    sword.localRotation = lastSwordRot;

    UnityEngine.Object.Destroy(fxInst);
  }

  /// <summary>
  /// Party buff: +70 attack and defense plus NoSpecaTarget. IsAdmitted rejects non-ally actors
  /// carrying NoSpecaTarget, so enemy cards cannot target the buffed party.
  /// </summary>
  public static IEnumerator Yuyuko01_完全なる墨染の桜(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    GameObject upFX = (GameObject)Resources.Load("Speca/PowerUp Speca Fx");

    foreach(var a in actors){
      UnityEngine.Object.Instantiate(upFX, a.position1, upFX.transform.rotation);
      UnityEngine.Object.Instantiate(upFX, a.position2, upFX.transform.rotation);
    }
    SoundManager.PlaySEIfExists(upFX.audio.clip);

    GameManager gman = (GameManager)GameObject.FindObjectOfType(typeof(GameManager));
    gman.mainCamera.distance = gman.mainCamera.maxDistance;
    // The camera looks a fixed 5 units ahead, whatever the area.
    gman.mainCamera.SetTarget(caster.position1 + direction*5f + GameManager.CAMERA_TARGET_OFFSET);

    float startTime = Time.time;
    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }
    // intellect 35 gives FloorToInt(15 + 5) = 20 s.
    int time = Mathf.FloorToInt(15f + caster.status.intellect/7f);
    foreach(var a in actors){
      a.AddBuff(BuffEffect.Type.AttackBonus, 70f, time, caster, BuffEffect.CasterType.Ally);
      a.AddBuff(BuffEffect.Type.DefenseBonus, 70f, time, caster, BuffEffect.CasterType.Ally);
      a.AddBuff(BuffEffect.Type.NoSpecaTarget, 0, time, caster, BuffEffect.CasterType.Ally);
    }
    caster.ResetSpecaTimer(0, time);
  }
 
  /// <summary>
  /// Revives one dead party of the caster's team: the one with the largest timeToRepop. It comes
  /// back with more HP the smaller that value is, and is added as a freeze target of BattleTime.
  /// The timer is reset with INSTANT_RECHARGE even when nobody was revived.
  /// </summary>
  public static IEnumerator Yuyuko02_反魂蝶(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    GameManager gman = (GameManager)GameObject.FindObjectOfType(typeof(GameManager));
    // Reads every actor from GameManager, keeps the caster team's dead parties and orders them by
    // partyID.
    var targets = gman.allActors.Select(a => new {a, p = a as PartyBehaviour}).Where(a => a.p && a.p.teamID == caster.teamID && a.p.isDead).OrderBy(a => a.p.partyID).Select(a => a.p).ToArray();

    GameObject fx = speca.effectPrefabs[0];
    UnityEngine.Object.Instantiate(fx, caster.position1, fx.transform.rotation);
    SoundManager.PlaySEIfExists(fx.audio.clip);

    float startTime = Time.time;
    while(Time.time - startTime < 1f){
      yield return null;
    }

    PartyBehaviour target = null;
    int timeToRepop = -1;
    foreach(var a in targets){
      // The strict comparison from -1 picks the largest timeToRepop, keeps the lowest partyID on
      // ties, and skips parties whose value is below 0.
      if(a.timeToRepop > timeToRepop){
        target = a;
        timeToRepop = target.timeToRepop;
      }
    }
    
    if(target){
      // Maximum HP 400 with timeToRepop 20 gives Ceil(200 + 16 × 11) = 376.
      float hpWhenRevived = Mathf.Ceil(target.status.hp * 0.5f + target.status.hp * 0.04f*(31 - timeToRepop));
      target.Revive(hpWhenRevived);

      BattleTime.AppendFreezeTarget(target.gameObject);
      gman.mainCamera.SetTarget(target.homePosition + GameManager.CAMERA_TARGET_OFFSET);

      fx = (GameObject)Resources.Load("Speca/Heal Speca Fx");
      UnityEngine.Object.Instantiate(fx, target.homePosition, fx.transform.rotation);
      SoundManager.PlaySEIfExists(fx.audio.clip);
    }
    
    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }

    caster.ResetSpecaTimer(0, INSTANT_RECHARGE);
  }
 
  /// <summary>
  /// Weakens every target with -50 attack after the animation and strips its ally-cast buffs. If
  /// any buff was stripped, the caster's speed is halved and its fire interval lengthened by half
  /// for 15 s, and the timer is reset. Otherwise neither happens.
  /// </summary>
  public static IEnumerator Ran01_八千万枚護摩(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    GameObject fx = (GameObject)Resources.Load("Speca/PowerDown Speca Fx");
    
    foreach(var a in actors){
      UnityEngine.Object.Instantiate(fx, a.position1, fx.transform.rotation);
      UnityEngine.Object.Instantiate(fx, a.position2, fx.transform.rotation);
    }
    SoundManager.PlaySEIfExists(fx.audio.clip);
    
    GameManager gman = (GameManager)GameObject.FindObjectOfType(typeof(GameManager));
    gman.mainCamera.SetTarget(caster.position1 + direction*speca.area.offset + GameManager.CAMERA_TARGET_OFFSET);

    float startTime = Time.time;
    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }

    int time = Mathf.FloorToInt(15f + caster.status.intellect/20f);
    int dispelled = 0;
    foreach(var a in actors){
      dispelled += BuffEffect.Dispell(a, BuffEffect.CasterType.Ally);
      a.AddBuff(BuffEffect.Type.AttackBonus, -50f, time, caster, BuffEffect.CasterType.Enemy);
    }
    if(dispelled > 0){
      // Both self penalties are passed with no caster party, unlike the target debuffs.
      caster.AddBuff(BuffEffect.Type.SpeedBonus, -caster.status.speed/2f, 15f, null, BuffEffect.CasterType.Ally);
      caster.AddBuff(BuffEffect.Type.FireIntervalBonus, caster.status.fireInterval/2f, 15f, null, BuffEffect.CasterType.Ally);
      caster.ResetSpecaTimer(0, time);
    }
  }

  /// <summary>
  /// Sends every target home. The fade-in fx comes at 0.3 s and they hide at 0.5 s; at 1.3 s they
  /// move with ResetPosition and are shown again at 1.5 s with a heal. The foreach casts every
  /// target to PartyBehaviour.
  /// </summary>
  public static IEnumerator Ran02_プリンセス天狐(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    GameManager gman = (GameManager)GameObject.FindObjectOfType(typeof(GameManager));

    GameObject fxIn = speca.effectPrefabs[0];
    GameObject fxOut = speca.effectPrefabs[1];

    float startTime = Time.time;
    while(Time.time - startTime < 0.3f){
      yield return null;
    }

    foreach(PartyBehaviour a in actors){
      UnityEngine.Object.Instantiate(fxIn, a.position1, fxIn.transform.rotation);
      UnityEngine.Object.Instantiate(fxIn, a.position2, fxIn.transform.rotation);
    }
    SoundManager.PlaySEIfExists(fxIn.audio.clip);
    
    while(Time.time - startTime < 0.5f){
      yield return null;
    }
    foreach(PartyBehaviour a in actors){
      a.Show(false);
    }
    while(Time.time - startTime < 1f){
      yield return null;
    }
    // The camera moves to the caster's home position at one second, before the targets arrive
    // there.
    gman.mainCamera.SetTarget(caster.homePosition + GameManager.CAMERA_TARGET_OFFSET);
    while(Time.time - startTime < 1.3f){
      yield return null;
    }
    
    foreach(PartyBehaviour a in actors){
      a.ResetPosition();
      UnityEngine.Object.Instantiate(fxOut, a.position1, fxOut.transform.rotation);
      UnityEngine.Object.Instantiate(fxOut, a.position2, fxOut.transform.rotation);
    }
    while(Time.time - startTime < 1.5f){
      yield return null;
    }
    SoundManager.PlaySEIfExists(fxOut.audio.clip);
    
    // Floored: intellect 45 gives 122.
    int heal = Mathf.FloorToInt(100f + caster.status.intellect/2f);
    foreach(PartyBehaviour a in actors){
      a.Show(true);
      a.ClearMoveState();
      a.ResetMoveState();
      a.DoDamage(caster, -heal, true, false);
    }
    while(Time.time - startTime < 3f){
      yield return null;
    }
    caster.ResetSpecaTimer(0, INSTANT_RECHARGE);
  }

  /// <summary>
  /// Self barrier: DanmakuKekkai with value 50; intellect 50 gives FloorToInt(20 + 5) = 25 s.
  /// </summary>
  public static IEnumerator Yukari01_弾幕結界(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    GameObject upFX = (GameObject)Resources.Load("Speca/PowerUp Speca Fx");

    UnityEngine.Object.Instantiate(upFX, caster.position1, upFX.transform.rotation);
    UnityEngine.Object.Instantiate(upFX, caster.position2, upFX.transform.rotation);
    SoundManager.PlaySEIfExists(upFX.audio.clip);
    
    float startTime = Time.time;
    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }

    int time = Mathf.FloorToInt(20f + caster.status.intellect/10f);
    caster.AddBuff(BuffEffect.Type.DanmakuKekkai, 50f, time, caster, BuffEffect.CasterType.Ally);
    caster.ResetSpecaTimer(0, time);
  }

  /// <summary>
  /// Hides actors[0], cast straight to PartyBehaviour, with a 15 s Kamikakushi buff at once. At 2.8
  /// s it is sent back with ResetPosition and the timer is reset with 15. With no target it only
  /// waits.
  /// </summary>
  public static IEnumerator Yukari02_八雲紫の神隠し(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    float time = 15;
    PartyBehaviour target = null;

    if(actors.Length > 0){
      target = (PartyBehaviour)actors[0];
      target.AddBuff(BuffEffect.Type.Kamikakushi, 0, time, caster, BuffEffect.CasterType.Ally);

      GameManager gman = (GameManager)GameObject.FindObjectOfType(typeof(GameManager));
      gman.mainCamera.SetTarget(target.position1 + GameManager.CAMERA_TARGET_OFFSET);
    }

    float startTime = Time.time;
    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }
    
    if(target != null){
      target.ResetPosition();
      caster.ResetSpecaTimer(0, time);
    }
  }

  /// <summary>
  /// Giant stance. The leader's animation is forced to idle, then the caster gets +120 attack and
  /// defense, cannot attack or switch leader, and carries MissingPower.
  /// </summary>
  public static IEnumerator Suika01_ミッシングパワー(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    Animation charAnim = caster.leader.GetComponentInChildren<PlayerChar>().animation;

    charAnim.Play("wait", PlayMode.StopAll);
    charAnim.Sample();

    // intellect 35 gives FloorToInt(7 + 5) = 12 s.
    int time = Mathf.FloorToInt(7f + caster.status.intellect/7f);
    caster.AddBuff(BuffEffect.Type.AttackBonus, 120f, time, caster, BuffEffect.CasterType.Ally);
    caster.AddBuff(BuffEffect.Type.DefenseBonus, 120f, time, caster, BuffEffect.CasterType.Ally);
    caster.AddBuff(BuffEffect.Type.DontAttack, 0, time, caster, BuffEffect.CasterType.Ally);
    caster.AddBuff(BuffEffect.Type.DontChangeLeader, 0, time, caster, BuffEffect.CasterType.Ally);
    caster.AddBuff(BuffEffect.Type.MissingPower, 0, time, caster, BuffEffect.CasterType.Ally);
    
    float startTime = Time.time;
    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }

    caster.ResetSpecaTimer(0, time);
  }

  /// <summary>
  /// Places a 4 s object a fixed 8 units ahead, spawned only by a host or an offline game. At one
  /// second the camera moves to area.offset ahead.
  /// </summary>
  public static IEnumerator Suika02_百万同一鬼(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] actors, Vector3 direction){
    int time = 4;
    if(!Network.isClient){
      HyakumanBehaviour trap = null;
      GameObject prefab = speca.effectPrefabs[0];
      Vector3 position = caster.position1 + direction*8f;
      Quaternion rotation = Quaternion.identity;
      if(Network.isServer){
        trap = ((GameObject)Network.Instantiate(prefab, position, rotation, 0)).GetComponent<HyakumanBehaviour>();
      }else{
        trap = ((GameObject)Object.Instantiate(prefab, position, rotation)).GetComponent<HyakumanBehaviour>();
      }
      trap.Setup(caster, time);
    }

    float startTime = Time.time;
    while(Time.time - startTime < 1f){
      yield return null;
    }

    GameManager gman = (GameManager)GameObject.FindObjectOfType(typeof(GameManager));
    gman.mainCamera.SetTarget(caster.position1 + direction*speca.area.offset + GameManager.CAMERA_TARGET_OFFSET);

    while(Time.time - startTime < DEFAULT_EFFECT_TIME){
      yield return null;
    }
    caster.ResetSpecaTimer(0, time);
  }
}

// The spell card: a cut-in, then the SpecaEffects coroutine that `effect` names.
public class SpecaBehaviour : CutinSequence {

  /// <summary>
  /// Target rule tested by FilterSpecaTargets and IsAdmitted: team, kind of actor, and alive or
  /// dead.
  /// </summary>
  public enum FilterType { None, All, Self, AllyParty, AllyPartyAndSummon, AllyOutpost, EnemyParty, EnemyPartyAndSummon, EnemyOutpost, DeadAlly, DeadEnemy }
  public enum EffectType { None, Buff, Debuff, Damage, Heal, Dispel, Purify, Summon }

  /// <summary>
  /// Shape and placement of the card's area, serialized so it can be set per card in the inspector.
  /// </summary>
  [System.Serializable]
  public class AreaType {
    /// <summary>
    /// None, All and BattleField accept every point in IsInArea. Square, Circle, Torus and Cross
    /// are measured around a centre, and AllySide and EnemySide are fixed halves of the field.
    /// </summary>
    public enum Form { None, All, BattleField, Square, Circle, Torus, Cross, AllySide, EnemySide }
    public Form form;
    public float offset;        // distance of the centre from the caster (Torus: inner radius)
    public float width_radius;  // Square/Cross: width/size, Circle/Torus: (outer) radius
    public float height_angle;  // Square/Cross: height/thickness, Circle/Torus: angle in degrees
    public float freeRange;     // how far the aimed distance may move the centre from offset
    public bool directional;    // aimed at the cursor, else straight at the enemy side
  }

  // the same field as SpecaAreaRenderer draws
  private static readonly Vector2 FIELD_SIZE = new Vector2(56f, 44f);
  /// <summary>
  /// Time the cut-in renderers stay visible before the effect coroutine starts.
  /// </summary>
  private const float CUTIN_TIME = 1.5f;
  /// <summary>
  /// Wait after a countered card before its timer is reset.
  /// </summary>
  private const float COUNTERED_TIME = 2.8f;

  /// <summary>
  /// Read by the party buff effect that scales with spell power plus cost.
  /// </summary>
  public int cost;
  public string specaName;
  /// <summary>
  /// Must match a public static method name of SpecaEffects exactly; an unknown name falls back to
  /// None with an error log.
  /// </summary>
  public string effect = "None";
  /// <summary>
  /// Indexed directly by the effects, so each card needs as many prefabs as its effect reads, in
  /// the order it reads them.
  /// </summary>
  public GameObject[] effectPrefabs;
  public AreaType area = new AreaType();
  public FilterType filter;
  public EffectType effectType;

  /// <summary>
  /// Set by Initialize and handed to the effect. If it is destroyed before the cut-in ends, the
  /// effect is skipped.
  /// </summary>
  private PartyBehaviour caster;
  /// <summary>
  /// Non-null only through the counter overload of Initialize, and selects Countered instead of the
  /// effect.
  /// </summary>
  private PartyBehaviour counter;
  private Vector3 direction;
  private BattleActor[] targets;
  private Vector3 cameraPosition;
  /// <summary>
  /// Optional callback played at the start of the cut-in.
  /// </summary>
  private System.Action playSE;

  // the card is cancelled by counter's CounterSpell
  public void Initialize(PartyBehaviour caster, PartyBehaviour counter, Vector3 cameraPosition, System.Action playSE){
    // Delegates with no direction and no targets, then sets counter. The order matters, because
    // the other overload resets counter to null.
    Initialize(caster, Vector3.zero, new BattleActor[0], cameraPosition, playSE);
    this.counter = counter;
  }

  /// <summary>
  /// Stores what Action needs and hides every child renderer, so the cut-in stays invisible until
  /// Action shows it. A null target array becomes an empty one.
  /// </summary>
  public void Initialize(PartyBehaviour caster, Vector3 direction, BattleActor[] targets, Vector3 cameraPosition, System.Action playSE){
    this.caster = caster;
    this.counter = null;
    this.direction = direction;
    this.targets = targets ?? new BattleActor[0];
    this.cameraPosition = cameraPosition;
    this.playSE = playSE;
    foreach(Renderer r in GetComponentsInChildren<Renderer>()){
      r.enabled = false;
    }
  }

  /// <summary>
  /// Saves the camera's bird view and distance, shows the cut-in for CUTIN_TIME, then runs the
  /// counter path or the effect. Afterwards it writes both camera values back, undoing zoom or
  /// bird-view changes an effect left behind.
  /// </summary>
  public override IEnumerator Action(){
    GameManager gman = (GameManager)FindObjectOfType(typeof(GameManager));
    bool isBirdView = gman.mainCamera.isBirdViewMode;
    float lastDistance = gman.mainCamera.distance;
    gman.mainCamera.isBirdViewMode = false;
    gman.mainCamera.SetTarget(cameraPosition);
    if(playSE != null) playSE();

    // cut-in
    foreach(Renderer r in GetComponentsInChildren<Renderer>()){
      r.enabled = true;
    }
    float startTime = Time.time;
    while(Time.time - startTime < CUTIN_TIME){
      yield return null;
    }
    foreach(Renderer r in GetComponentsInChildren<Renderer>()){
      r.enabled = false;
    }

    // UnityEngine.Object truth test: a destroyed caster skips the effect, but the camera is still
    // restored.
    if(caster){
      IEnumerator e = counter ? Countered(gman) : RunEffect();
      // Steps the inner coroutine once per frame. The effects only yield null, so this keeps their
      // timing.
      while(e.MoveNext()){
        yield return null;
      }
    }

    gman.mainCamera.distance = lastDistance;
    gman.mainCamera.isBirdViewMode = isBirdView;
  }

  /// <summary>
  /// Finds the effect method by name with public and static binding, so the private helper can
  /// never be picked. It then calls it with this card, the caster, the non-null targets and the
  /// direction.
  /// </summary>
  private IEnumerator RunEffect(){
    var method = typeof(SpecaEffects).GetMethod(effect ?? "", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
    if(method == null){
      Debug.LogError("SpecaEffects." + effect + " is not found.");
      method = typeof(SpecaEffects).GetMethod("None");
    }
    // Drops null and destroyed entries, using Unity's overloaded comparison, so effects do not
    // meet dead references.
    var alive = targets.Where(a => a != null).ToArray();
    // Argument order must match the effect signature; Invoke throws if a method with this name has
    // other parameters.
    return (IEnumerator)method.Invoke(null, new object[]{this, caster, alive, direction});
  }

  // the counter's CounterSpell is used up and the card does nothing
  private IEnumerator Countered(GameManager gman){
    // Dismisses only the first CounterSpell buff found, so a counter holding several keeps the
    // rest.
    foreach(BuffEffect b in counter.GetComponents<BuffEffect>()){
      if(b.type == BuffEffect.Type.CounterSpell){
        b.Dismiss();
        break;
      }
    }
    var fx = (GameObject)Resources.Load("Speca/PowerDown Speca Fx");
    // Fx and sound are guarded here, so a missing resource only removes the visuals.
    if(fx){
      Object.Instantiate(fx, caster.position1, fx.transform.rotation);
      Object.Instantiate(fx, caster.position2, fx.transform.rotation);
      if(fx.audio) SoundManager.PlaySEIfExists(fx.audio.clip);
    }
    gman.mainCamera.SetTarget(counter.position1 + GameManager.CAMERA_TARGET_OFFSET);
    float startTime = Time.time;
    while(Time.time - startTime < COUNTERED_TIME){
      yield return null;
    }
    // Fixed short timer, as with INSTANT_RECHARGE, so the caster can try again soon.
    caster.ResetSpecaTimer(0, 0.8f);
  }

  // The actors that the filter admits and that stand inside the area, as SpecaAreaRenderer draws it.
  public static BattleActor[] FilterSpecaTargets(SpecaBehaviour speca, PartyBehaviour caster, BattleActor[] candidates, Vector3 direction, float distance){
    // None admits nobody. Self admits only the caster, without testing the area. Every other
    // filter tests each candidate's team, kind and state and its first position against the area.
    switch(speca.filter){
      case FilterType.None: return new BattleActor[0];
      case FilterType.Self: return new BattleActor[]{caster};
    }
    return candidates.Where(a => a != null && IsAdmitted(speca.filter, caster, a)
      && IsInArea(speca.area, caster, a.position1, direction, distance)).ToArray();
  }

  private static bool IsAdmitted(FilterType filter, PartyBehaviour caster, BattleActor a){
    // Allies are never hidden by cloak or NoSpecaTarget. Those two checks apply only to actors of
    // another team.
    bool ally = a.teamID == caster.teamID;
    if(!ally){
      if(a.isCloaked) return false;
      foreach(BuffEffect b in a.GetComponents<BuffEffect>()){
        if(b.type == BuffEffect.Type.NoSpecaTarget) return false;
      }
    }
    bool party = a is PartyBehaviour;
    // Summon filters accept parties as well as creatures; only the outpost filters leave parties
    // out.
    bool summon = party || a is CreatureBehaviour;
    bool outpost = a is OutpostBehaviour;
    switch(filter){
      case FilterType.All: return a.isAlive;
      case FilterType.AllyParty: return ally && party && a.isAlive;
      case FilterType.AllyPartyAndSummon: return ally && summon && a.isAlive;
      case FilterType.AllyOutpost: return ally && outpost && a.isAlive;
      case FilterType.EnemyParty: return !ally && party && a.isAlive;
      case FilterType.EnemyPartyAndSummon: return !ally && summon && a.isAlive;
      case FilterType.EnemyOutpost: return !ally && outpost && a.isAlive;
      case FilterType.DeadAlly: return ally && party && a.isDead;
      case FilterType.DeadEnemy: return !ally && party && a.isDead;
    }
    // Reached by None and Self, which FilterSpecaTargets already answers before calling here.
    return false;
  }

  // centre: the caster's position moved along direction by offset (clamped to distance within freeRange),
  // except Torus (centred on the caster) and the sides (fixed halves of the field); x across, z along direction
  public static bool IsInArea(AreaType area, PartyBehaviour caster, Vector3 point, Vector3 direction, float distance){
    // A missing area accepts every point, as do None, All and BattleField through the default
    // case.
    if(area == null) return true;
    switch(area.form){
      case AreaType.Form.Square:
      case AreaType.Form.Circle:
      case AreaType.Form.Torus:
      case AreaType.Form.Cross:
        break;
      case AreaType.Form.AllySide:
      case AreaType.Form.EnemySide:
        // Team 0, or a missing caster, has its ally side on the left (negative x). EnemySide flips
        // it, so team 1's ally side is the right half.
        bool left = (!caster || caster.teamID == 0) == (area.form == AreaType.Form.AllySide);
        float cx = FIELD_SIZE.x / 4f * (left ? -1f : 1f);
        // Each side is a quarter-width box around x = ±14 for a 56 by 44 field. It spans x from
        // -28 to 0 or 0 to 28, and z from -22 to 22.
        return Mathf.Abs(point.x - cx) <= FIELD_SIZE.x / 4f && Mathf.Abs(point.z) <= FIELD_SIZE.y / 2f;
      default:
        return true;
    }
    Vector3 f = direction;
    f.y = 0f;
    // Flattened aim; a zero direction falls back to world forward so the local axes stay defined.
    f = (f.sqrMagnitude > 0f) ? f.normalized : Vector3.forward;
    Vector3 centre = caster.position1;
    if(area.form != AreaType.Form.Torus){
      // Same clamp as the escape hole effect: offset 5, freeRange 2 and an aim at 9 put the centre
      // 7 ahead. A Torus stays centred on the caster and uses offset as its inner radius instead.
      centre += f * (area.offset + Mathf.Clamp(distance - area.offset, -area.freeRange, area.freeRange));
    }
    Vector3 d = point - centre;
    // Turns the offset into local axes, x across the aim and z along it. With the aim on +x, a
    // point one unit ahead gives x = 0 and z = 1.
    float x = d.x * f.z - d.z * f.x;
    float z = d.x * f.x + d.z * f.z;
    float w = area.width_radius / 2f, h = area.height_angle / 2f;
    switch(area.form){
      case AreaType.Form.Square:
        return Mathf.Abs(x) <= w && Mathf.Abs(z) <= h;
      case AreaType.Form.Cross:
        // Two bars through the centre: one h wide across and w long along the aim, the other the
        // same bar turned 90°.
        return (Mathf.Abs(x) <= h && Mathf.Abs(z) <= w) || (Mathf.Abs(z) <= h && Mathf.Abs(x) <= w);
      case AreaType.Form.Circle:
        return InSector(x, z, 0f, area.width_radius, area.height_angle);
      default:
        return InSector(x, z, area.offset, area.width_radius, area.height_angle);
    }
  }

  /// <summary>
  /// True when the point's distance is between inner and outer and its bearing from the forward
  /// axis is within half the angle. An angle of 360 or more, or a point exactly at the centre,
  /// passes the bearing test.
  /// </summary>
  private static bool InSector(float x, float z, float inner, float outer, float angle){
    float r = Mathf.Sqrt(x * x + z * z);
    if(r < inner || r > outer) return false;
    // atan2(x, z) measures from forward: x = 1, z = 1 gives 45°, inside a 90° sector and outside a
    // 60° one.
    return angle >= 360f || r == 0f || Mathf.Abs(Mathf.Atan2(x, z) * Mathf.Rad2Deg) <= angle / 2f;
  }
}
