/*
 * Plays a two-character cutscene. Reimu and Remilia slide in from opposite edges to the middle
 * positions and trade six lines using the MoveToTop, PrintSubtitleWithSpeed and WaitSubtitle
 * pattern. The scene ends by announcing an attack buff for Reimu, applying it, fading out and
 * calling Clean.
 */
using System.Collections;

using UnityEngine;


public class EventPlot_0103_01 :
  EventPlot
{
  protected override IEnumerator PlaySub()
  {
    print("begin EventPlot_0103_01");

    yield return StartCoroutine(FadeIn());

    var reimu = this.CreateCast(CharType.Reimu);
    var remilia = this.CreateCast(CharType.Remilia);

    reimu.SetPosition(EventCast.Alignment.Outside_Left);
    remilia.SetPosition(EventCast.Alignment.Outside_Right);

    // Both slides start together because MoveTo is not yielded. The 1-second Wait below matches
    // their duration, so the window opens once both have arrived.
    reimu.MoveTo(EventCast.Alignment.Mid_Left, 1, iTween.EaseType.easeOutBack);
    remilia.MoveTo(EventCast.Alignment.Mid_Right, 1, iTween.EaseType.easeOutBack);

    yield return StartCoroutine(Wait(1));

    yield return this.StartCoroutine(AutoOpenWindow(0.5f));

    this.MoveToTop(remilia);
    this.PrintSubtitleWithSpeed("怒っても解決しないんだから、落ち着きなさい霊夢。");
    yield return StartCoroutine(WaitSubtitle(1.6f));

    this.MoveToTop(reimu);
    this.PrintSubtitleWithSpeed("まったく、妖怪といい亡霊といい吸血鬼といい、どうしてロクでもないことしかしないのかしら…。");
    yield return StartCoroutine(WaitSubtitle(3));

    this.MoveToTop(remilia);
    this.PrintSubtitleWithSpeed("そこで私まで含めるのが、霊夢のヒドいところよね。");
    yield return StartCoroutine(WaitSubtitle(1.6f));

    this.MoveToTop(reimu);
    this.PrintSubtitleWithSpeed("実際にそうじゃない。");
    yield return StartCoroutine(WaitSubtitle(0.67f));

    this.MoveToTop(remilia);
    this.PrintSubtitleWithSpeed("高貴なる吸血鬼である私の高尚な考えは、凡人には理解できないのよ。");
    yield return StartCoroutine(WaitSubtitle(2.13f));

    this.MoveToTop(reimu);
    this.PrintSubtitleWithSpeed("よく言うわね、ほんと…。");
    yield return StartCoroutine(WaitSubtitle(0.8f));

    // The buff is granted after the announcement's WaitSubtitle(0) returns, so the message always
    // comes before the effect.
    this.PlaySE(EventSE.Good);
    this.SystemMessage("博麗霊夢の攻撃力が上昇した！");

    yield return StartCoroutine(WaitSubtitle(0));

    //霊夢の攻撃力が上がります
    this.AddBuff(CharType.Reimu, BuffEffect.Type.AttackBonus, 50, 50);

    //Cast fadeout -> remain nothing
    yield return StartCoroutine(Wait(0.5f));
    yield return StartCoroutine(FadeOut());

    print("end EventPlot_0103_01");

    this.Clean();

    yield break;
  }
}
