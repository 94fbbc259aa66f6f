/*
 * Plays a Reimu-and-Runasa cutscene. Both slide in from opposite edges to the middle positions and
 * exchange six lines. The scene finishes by announcing a range buff for Reimu, applying it with
 * AddBuff, and then fading out and calling Clean, each step waiting on the one before.
 */
using System.Collections;

using UnityEngine;


public class EventPlot_0103_05 :
  EventPlot
{
  protected override IEnumerator PlaySub()
  {
    print("begin EventPlot_0103_05");

    yield return StartCoroutine(FadeIn());

    var reimu = this.CreateCast(CharType.Reimu);
    var runasa = this.CreateCast(CharType.Runasa);

    reimu.SetPosition(EventCast.Alignment.Outside_Left);
    runasa.SetPosition(EventCast.Alignment.Outside_Right);

    // The two entrances are not yielded, so they run in parallel for 1 second under the Wait
    // below.
    reimu.MoveTo(EventCast.Alignment.Mid_Left, 1, iTween.EaseType.easeOutBack);
    runasa.MoveTo(EventCast.Alignment.Mid_Right, 1, iTween.EaseType.easeOutBack);

    yield return StartCoroutine(Wait(1));

    yield return this.StartCoroutine(AutoOpenWindow(0.5f));

    this.MoveToTop(runasa);
    this.PrintSubtitleWithSpeed("きゃー！");
    yield return StartCoroutine(WaitSubtitle(0.27f));

    this.MoveToTop(reimu);
    this.PrintSubtitleWithSpeed("さあ…\nどういうつもりでリリーホワイトを酔わせたのか、聞かせてもらいましょうか？");
    yield return StartCoroutine(WaitSubtitle(2.67f));

    this.MoveToTop(runasa);
    this.PrintSubtitleWithSpeed("ち、違うんです！\n私たちはそんなつもりじゃ…。");
    yield return StartCoroutine(WaitSubtitle(1.53f));

    this.MoveToTop(reimu);
    this.PrintSubtitleWithSpeed("何言ってるの。\nあんたらがさっき自分たちが呑ませた、って言ってたじゃない。");
    yield return StartCoroutine(WaitSubtitle(2.47f));

    this.MoveToTop(runasa);
    this.PrintSubtitleWithSpeed("それは確かにそうなんですけど、幽々子さんに頼まれてというか言われて飲みに誘っただけなんです！");
    yield return StartCoroutine(WaitSubtitle(3.07f));

    this.MoveToTop(reimu);
    this.PrintSubtitleWithSpeed("やっぱり幽々子か…。");
    yield return StartCoroutine(WaitSubtitle(0.67f));

    // The range buff is applied only after the message's zero-length wait returns, keeping the
    // announce-then-apply order used by the other scenes.
    this.PlaySE(EventSE.Good);
    this.SystemMessage("博麗霊夢の射程が上昇した！");

    yield return StartCoroutine(WaitSubtitle(0));

    //霊夢の射程が上がります
    this.AddBuff(CharType.Reimu, BuffEffect.Type.RangeBonus, 3, 50);


    //Cast fadeout -> remain nothing
    yield return StartCoroutine(Wait(0.5f));
    yield return StartCoroutine(FadeOut());

    print("end EventPlot_0103_05");

    this.Clean();

    yield break;
  }
}
