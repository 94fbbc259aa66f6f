/*
 * Plays a Remilia-and-Youmu cutscene. Both enter from the edges to the middle positions and
 * exchange five lines. The scene ends by announcing and applying a speed buff, this time for
 * Remilia rather than Reimu, before fading out and cleaning up.
 */
using System.Collections;

using UnityEngine;


public class EventPlot_0103_03 :
  EventPlot
{
  protected override IEnumerator PlaySub()
  {
    print("begin EventPlot_0103_03");

    yield return StartCoroutine(FadeIn());

    var remilia = this.CreateCast(CharType.Remilia);
    var youmu = this.CreateCast(CharType.Youmu);

    remilia.SetPosition(EventCast.Alignment.Outside_Left);
    youmu.SetPosition(EventCast.Alignment.Outside_Right);

    // These simultaneous one-second slides are covered by the Wait(1) that follows.
    remilia.MoveTo(EventCast.Alignment.Mid_Left, 1, iTween.EaseType.easeOutBack);
    youmu.MoveTo(EventCast.Alignment.Mid_Right, 1, iTween.EaseType.easeOutBack);

    yield return StartCoroutine(Wait(1));

    yield return this.StartCoroutine(AutoOpenWindow(0.5f));

    this.MoveToTop(youmu);
    this.PrintSubtitleWithSpeed("くっ…。");
    yield return StartCoroutine(WaitSubtitle(0.27f));

    this.MoveToTop(remilia);
    this.PrintSubtitleWithSpeed("貴方の主人に伝えなさい。\n紅い悪魔が直々に参上させていただくわ、ってね。");
    yield return StartCoroutine(WaitSubtitle(2.4f));

    this.MoveToTop(youmu);
    this.PrintSubtitleWithSpeed("幽々子様には指一本触れさせない！");
    yield return StartCoroutine(WaitSubtitle(1.07f));

    this.MoveToTop(remilia);
    this.PrintSubtitleWithSpeed("あらあら、勘違いしないでくれる？\n別にケンカをしに行くわけじゃあないんだから。");
    yield return StartCoroutine(WaitSubtitle(2.6f));

    this.MoveToTop(youmu);
    this.PrintSubtitleWithSpeed("…。");
    // The shortest wait in the scene, 0.13, goes with its shortest line, a lone ellipsis.
    yield return StartCoroutine(WaitSubtitle(0.13f));

    // This uses the same order as the other reward scenes: sound, message, a zero-length subtitle
    // wait, and only then the buff.
    this.PlaySE(EventSE.Good);
    this.SystemMessage("レミリアの移動速度が上昇した！");

    yield return StartCoroutine(WaitSubtitle(0));

    //レミリアの移動速度が上昇します
    this.AddBuff(CharType.Remilia, BuffEffect.Type.SpeedBonus, 3, 30);

    //Cast fadeout -> remain nothing
    yield return StartCoroutine(Wait(0.5f));
    yield return StartCoroutine(FadeOut());

    print("end EventPlot_0103_03");

    this.Clean();

    yield break;
  }
}
