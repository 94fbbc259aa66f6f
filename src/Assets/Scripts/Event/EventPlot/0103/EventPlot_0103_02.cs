/*
 * Plays a Reimu-and-Youmu cutscene. Both slide in to Mid_Left and Mid_Right and exchange six
 * lines. The scene closes by announcing a speed buff for Reimu, applying it with AddBuff, then
 * fading out and calling Clean. Each step is yielded in turn, so no line can appear until the wait
 * for the previous one returns.
 */
using System.Collections;

using UnityEngine;


public class EventPlot_0103_02 :
  EventPlot
{
  protected override IEnumerator PlaySub()
  {
    print("begin EventPlot_0103_02");

    yield return StartCoroutine(FadeIn());

    var reimu = this.CreateCast(CharType.Reimu);
    var youmu = this.CreateCast(CharType.Youmu);

    reimu.SetPosition(EventCast.Alignment.Outside_Left);
    youmu.SetPosition(EventCast.Alignment.Outside_Right);

    reimu.MoveTo(EventCast.Alignment.Mid_Left, 1, iTween.EaseType.easeOutBack);
    // The two entrances run side by side for 1 second, and the Wait that follows covers them.
    youmu.MoveTo(EventCast.Alignment.Mid_Right, 1, iTween.EaseType.easeOutBack);

    yield return StartCoroutine(Wait(1));

    yield return this.StartCoroutine(AutoOpenWindow(0.5f));

    this.MoveToTop(reimu);
    this.PrintSubtitleWithSpeed("さあ、どういうつもりか説明してもらおうかしら？");
    yield return StartCoroutine(WaitSubtitle(1.53f));

    this.MoveToTop(youmu);
    this.PrintSubtitleWithSpeed("答える必要はない、と言ったはずです。");
    yield return StartCoroutine(WaitSubtitle(1.2f));

    this.MoveToTop(reimu);
    this.PrintSubtitleWithSpeed("じゃあ、直接幽々子に聞くからそこをどきなさい。");
    yield return StartCoroutine(WaitSubtitle(1.53f));

    this.MoveToTop(youmu);
    this.PrintSubtitleWithSpeed("お断りします。");
    yield return StartCoroutine(WaitSubtitle(0.47f));

    this.MoveToTop(reimu);
    this.PrintSubtitleWithSpeed("そんなナマクラで私を斬れるとでも？");
    yield return StartCoroutine(WaitSubtitle(1.13f));

    this.MoveToTop(youmu);
    this.PrintSubtitleWithSpeed("試してみますか？その身をもって。");
    yield return StartCoroutine(WaitSubtitle(1.07f));

    this.PlaySE(EventSE.Good);
    this.SystemMessage("博麗霊夢の移動速度が上昇した！");

    // A zero wait follows the system message, whereas the dialogue lines all use positive values.
    // AddBuff runs only once this wait returns.
    yield return StartCoroutine(WaitSubtitle(0));

    //霊夢の移動速度が上昇します
    this.AddBuff(CharType.Reimu, BuffEffect.Type.SpeedBonus, 3, 30);

    //Cast fadeout -> remain nothing
    yield return StartCoroutine(Wait(0.5f));
    // FadeOut is awaited, so Clean runs only after the fade has finished.
    yield return StartCoroutine(FadeOut());

    print("end EventPlot_0103_02");

    this.Clean();

    yield break;
  }
}
