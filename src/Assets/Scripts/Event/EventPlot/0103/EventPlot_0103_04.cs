/*
 * Plays an Alice-and-Youmu cutscene with six alternating lines after both slide in to the middle
 * positions. Unlike the buff scenes, it grants no buff. Its only lasting effect is a guarded
 * SaveData unlock for Alice with argument 1, made before the fade-out and Clean.
 */
using System.Collections;

using UnityEngine;


public class EventPlot_0103_04 :
  EventPlot
{
  protected override IEnumerator PlaySub()
  {
    print("begin EventPlot_0103_04");

    yield return StartCoroutine(FadeIn());

    var alice = this.CreateCast(CharType.Alice);
    var youmu = this.CreateCast(CharType.Youmu);

    alice.SetPosition(EventCast.Alignment.Outside_Left);
    youmu.SetPosition(EventCast.Alignment.Outside_Right);

    // Both slides run at once for 1 second, and the Wait(1) below lets them finish before the
    // window opens.
    alice.MoveTo(EventCast.Alignment.Mid_Left, 1, iTween.EaseType.easeOutBack);
    youmu.MoveTo(EventCast.Alignment.Mid_Right, 1, iTween.EaseType.easeOutBack);

    yield return StartCoroutine(Wait(1));

    yield return this.StartCoroutine(AutoOpenWindow(0.5f));

    this.MoveToTop(youmu);
    this.PrintSubtitleWithSpeed("くっ…。\n貴方は…森の人形使い…？");
    yield return StartCoroutine(WaitSubtitle(1.13f));

    this.MoveToTop(alice);
    this.PrintSubtitleWithSpeed("こんにちは。\n行きがかり上で申し訳ないけど、通らせてもらうわ。");
    yield return StartCoroutine(WaitSubtitle(2.07f));

    this.MoveToTop(youmu);
    this.PrintSubtitleWithSpeed("認められません。");
    yield return StartCoroutine(WaitSubtitle(0.53f));

    this.MoveToTop(alice);
    this.PrintSubtitleWithSpeed("あんまり手荒な真似は好みじゃないんだけど…。\nどうしても、というなら引き続きお相手するわよ？");
    yield return StartCoroutine(WaitSubtitle(3.07f));

    this.MoveToTop(youmu);
    this.PrintSubtitleWithSpeed("…まだまだ！");
    yield return StartCoroutine(WaitSubtitle(0.4f));

    this.MoveToTop(alice);
    this.PrintSubtitleWithSpeed("まあそう言うわよね。\nそれじゃ、私も本気を出させてもらうわ。");
    yield return StartCoroutine(WaitSubtitle(2));

    // IsCharUnlocked guards the unlock, so on a replay the sound and message are skipped and the
    // scene goes straight to the fade. UnlockChar runs after the message's wait, so the save
    // changes only once the announcement has been shown.
    if (!SaveData.IsCharUnlocked(CharType.Alice, 1))
    {
      this.PlaySE(EventSE.Unlock);
      this.SystemMessage("アリス★が使用可能になりました。");
      yield return StartCoroutine(WaitSubtitle(0));
      SaveData.UnlockChar(CharType.Alice, 1);
    }

    yield return StartCoroutine(Wait(0.5f));
    yield return StartCoroutine(FadeOut());

    print("end EventPlot_0103_04");

    this.Clean();

    yield break;
  }
}
