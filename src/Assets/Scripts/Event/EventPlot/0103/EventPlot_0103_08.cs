/*
 * Plays a five-character closing cutscene. Reimu and Remilia enter from the left and the three
 * sisters from the right, all at the same time. After seven lines of dialogue it runs four guarded
 * unlocks, three for characters and one for a scenario, then fades out and calls Clean. Each
 * unlock is announced before it is written to SaveData.
 */
using System.Collections;

using UnityEngine;


public class EventPlot_0103_08 :
  EventPlot
{
  protected override IEnumerator PlaySub()
  {
    print("begin EventPlot_0103_08");

    yield return StartCoroutine(FadeIn());

    //今回はごちゃっと出る
    var reimu = this.CreateCast(CharType.Reimu);
    var remilia = this.CreateCast(CharType.Remilia);
    var runasa = this.CreateCast(CharType.Runasa);
    var meruran = this.CreateCast(CharType.Meruran);
    var ririka = this.CreateCast(CharType.Ririka);

    //全員画面外
    reimu.SetPosition(EventCast.Alignment.Outside_Left);
    remilia.SetPosition(EventCast.Alignment.Outside_Left);

    runasa.SetPosition(EventCast.Alignment.Outside_Right);
    meruran.SetPosition(EventCast.Alignment.Outside_Right);
    ririka.SetPosition(EventCast.Alignment.Outside_Right);

    //登場
    reimu.MoveTo(EventCast.Alignment.Mid_Left, 1, iTween.EaseType.easeOutBack);
    remilia.MoveTo(EventCast.Alignment.Left, 1, iTween.EaseType.easeOutBack);

    runasa.MoveTo(EventCast.Alignment.Center, 1, iTween.EaseType.easeOutBack);
    meruran.MoveTo(EventCast.Alignment.Mid_Right, 1, iTween.EaseType.easeOutBack);
    ririka.MoveTo(EventCast.Alignment.Right, 1, iTween.EaseType.easeOutBack);

    yield return StartCoroutine(Wait(1));

    // The window opens only after the Wait(1) above, once every entrance has settled.
    yield return this.StartCoroutine(AutoOpenWindow(0.5f));

    this.MoveToTop(meruran);
    this.PrintSubtitleWithSpeed("とほほ…すいませんでしたー…。");
    yield return StartCoroutine(WaitSubtitle(1));

    this.MoveToTop(reimu);
    this.PrintSubtitleWithSpeed("分かればよろしい。\n私は急いで白玉楼に行かなきゃいけないの。\nあんたたち、道案内なさい！");
    yield return StartCoroutine(WaitSubtitle(2.93f));

    this.MoveToTop(ririka);
    this.PrintSubtitleWithSpeed("はいいい！");
    yield return StartCoroutine(WaitSubtitle(0.33f));

    this.MoveToTop(runasa);
    this.PrintSubtitleWithSpeed("白玉楼はこっちです～。");
    yield return StartCoroutine(WaitSubtitle(0.73f));

    this.MoveToTop(reimu);
    this.PrintSubtitleWithSpeed("…って、妖夢はどこいったのよ。\nあいつにもまだ聞かなきゃいけないことが山ほどあるんだけど？");
    yield return StartCoroutine(WaitSubtitle(3));

    this.MoveToTop(remilia);
    this.PrintSubtitleWithSpeed("さっき逃げてったわよ。");
    yield return StartCoroutine(WaitSubtitle(0.73f));

    this.MoveToTop(reimu);
    this.PrintSubtitleWithSpeed("あいつめ…。\nま、どっちにしろ、このまま突き進めばまた会うことになるだろうけど。さ、とっとといくわよ。");
    yield return StartCoroutine(WaitSubtitle(3.4f));

    // Four independent guards follow. Any entry that is already unlocked is skipped silently, and
    // the rest play in order, each waiting on its message before writing to SaveData. For example,
    // if only Meruran is still locked, one sound and one message play and only
    // UnlockChar(CharType.Meruran, 0) runs.
    if (!SaveData.IsCharUnlocked(CharType.Runasa, 0))
    {
      this.PlaySE(EventSE.Unlock);
      this.SystemMessage("ルナサが使用可能になりました。");
      yield return StartCoroutine(WaitSubtitle(0));
      SaveData.UnlockChar(CharType.Runasa, 0);
    }

    if (!SaveData.IsCharUnlocked(CharType.Meruran, 0))
    {
      this.PlaySE(EventSE.Unlock);
      this.SystemMessage("メルランが使用可能になりました。");
      yield return StartCoroutine(WaitSubtitle(0));
      SaveData.UnlockChar(CharType.Meruran, 0);
    }

    if (!SaveData.IsCharUnlocked(CharType.Ririka, 0))
    {
      this.PlaySE(EventSE.Unlock);
      this.SystemMessage("リリカが使用可能になりました。");
      yield return StartCoroutine(WaitSubtitle(0));
      SaveData.UnlockChar(CharType.Ririka, 0);
    }

    // The scenario unlock keeps the same check, announce, then write order, using
    // IsScenarioUnlocked and UnlockScenario with arguments 1 and 4.
    if (!SaveData.IsScenarioUnlocked(1, 4))
    {
      this.PlaySE(EventSE.Unlock);
      this.SystemMessage("Chapter2-5がアンロックされました。");
      yield return StartCoroutine(WaitSubtitle(0));
      SaveData.UnlockScenario(1, 4);
    }

    yield return StartCoroutine(Wait(0.5f));
    // The fade is awaited, so Clean runs only after it has finished.
    yield return StartCoroutine(FadeOut());

    print("end EventPlot_0103_08");

    this.Clean();

    yield break;
  }
}
