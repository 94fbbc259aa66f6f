/*
 * Plays a scripted cutscene as a coroutine. It fades in, creates six cast members off screen and
 * moves them in and out in groups with one-second eased slides. Each spoken line is shown with
 * MoveToTop, PrintSubtitleWithSpeed and WaitSubtitle. At the end it announces and applies a
 * power-gauge reward, fades out and calls Clean. Every step yields on the coroutine before it, so
 * the order in the source is the order the player sees.
 */
using System.Collections;

using UnityEngine;


public class EventPlot_0103_00 :
  EventPlot
{
  /// <summary>
  /// Because the body yields the results of StartCoroutine, this method only works when it is run
  /// as a coroutine, never as a plain call.
  /// </summary>
  protected override IEnumerator PlaySub()
  {
    print("begin EventPlot_0103_00");

    // The fade has to finish before any cast exists, because this line waits on the FadeIn
    // coroutine.
    yield return StartCoroutine(FadeIn());

    // All six casts are created here, although Reimu, Remilia and Youmu stay off screen until
    // later. Later moves can then start from a known outside position.
    var reimu = this.CreateCast(CharType.Reimu);
    var remilia = this.CreateCast(CharType.Remilia);
    var runasa = this.CreateCast(CharType.Runasa);
    var meruran = this.CreateCast(CharType.Meruran);
    var ririka = this.CreateCast(CharType.Ririka);
    var youmu = this.CreateCast(CharType.Youmu);

    // Reimu and Remilia share Outside_Left, and the other four share Outside_Right. The overlap
    // only matters once someone is moved on screen.
    reimu.SetPosition(EventCast.Alignment.Outside_Left);
    remilia.SetPosition(EventCast.Alignment.Outside_Left);

    runasa.SetPosition(EventCast.Alignment.Outside_Right);
    meruran.SetPosition(EventCast.Alignment.Outside_Right);
    ririka.SetPosition(EventCast.Alignment.Outside_Right);
    youmu.SetPosition(EventCast.Alignment.Outside_Right);

    // MoveTo is not yielded, so these three slides run at the same time. Each lasts 1 second with
    // easeOutBack, which overshoots the target slightly before it settles.
    runasa.MoveTo(EventCast.Alignment.Left, 1, iTween.EaseType.easeOutBack);
    meruran.MoveTo(EventCast.Alignment.Center, 1, iTween.EaseType.easeOutBack);
    ririka.MoveTo(EventCast.Alignment.Right, 1, iTween.EaseType.easeOutBack);

    // This waits the same 1 second as the slides, so the dialogue window opens only after the
    // entrances end.
    yield return StartCoroutine(Wait(1));

    yield return this.StartCoroutine(AutoOpenWindow(0.5f));

    // Every spoken line follows the same three steps: bring the speaker to the top, print the
    // text, then wait. Larger waits go with longer lines, from 0.27 for a two-character reply up
    // to 4 for Youmu's long speech.
    this.MoveToTop(meruran);
    this.PrintSubtitleWithSpeed("いやー、いいことをした後は気分が良いねえ。");
    yield return StartCoroutine(WaitSubtitle(1.4f));

    this.MoveToTop(ririka);
    this.PrintSubtitleWithSpeed("リリー、ちょっと怯えていたように見えたけど…。");
    yield return StartCoroutine(WaitSubtitle(1.53f));

    this.MoveToTop(runasa);
    this.PrintSubtitleWithSpeed("そんなことないって。\n呑ませたあとは笑いながら帰っていったじゃない。");
    yield return StartCoroutine(WaitSubtitle(2.27f));

    this.MoveToTop(ririka);
    this.PrintSubtitleWithSpeed("うーん、そうなのかなあー。");
    yield return StartCoroutine(WaitSubtitle(0.87f));


    // Reimu enters at Left, so the trio shifts right: Runasa moves from Left to Center and Meruran
    // from Center to Mid_Right. Ririka is already at Right, so her move leaves her where she is.
    reimu.MoveTo(EventCast.Alignment.Left, 1, iTween.EaseType.easeOutBack);
    runasa.MoveTo(EventCast.Alignment.Center, 1, iTween.EaseType.easeOutBack);
    meruran.MoveTo(EventCast.Alignment.Mid_Right, 1, iTween.EaseType.easeOutBack);

    ririka.MoveTo(EventCast.Alignment.Right, 1, iTween.EaseType.easeOutBack);

    yield return StartCoroutine(Wait(1));

    this.MoveToTop(reimu);
    this.PrintSubtitleWithSpeed("犯人はお前達か！");
    yield return StartCoroutine(WaitSubtitle(0.53f));

    this.MoveToTop(runasa);
    this.PrintSubtitleWithSpeed("ひえええええ！博麗の巫女！");
    yield return StartCoroutine(WaitSubtitle(0.87f));

    this.MoveToTop(meruran);
    this.PrintSubtitleWithSpeed("い、いきなりなによ！");
    yield return StartCoroutine(WaitSubtitle(0.67f));

    this.MoveToTop(ririka);
    this.PrintSubtitleWithSpeed("そうよそうよ！");
    yield return StartCoroutine(WaitSubtitle(0.47f));

    this.MoveToTop(reimu);
    this.PrintSubtitleWithSpeed("やかましい！問答無用！");
    yield return StartCoroutine(WaitSubtitle(0.73f));

    this.MoveToTop(runasa);
    this.PrintSubtitleWithSpeed("ひ、ひえー。");
    yield return StartCoroutine(WaitSubtitle(0.4f));

    // The trio leaves through Outside_Right while Reimu takes Center. The one-second wait below
    // lets these moves finish before Reimu speaks again.
    reimu.MoveTo(EventCast.Alignment.Center, 1, iTween.EaseType.easeOutBack);

    runasa.MoveTo(EventCast.Alignment.Outside_Right, 1, iTween.EaseType.easeOutBack);
    meruran.MoveTo(EventCast.Alignment.Outside_Right, 1, iTween.EaseType.easeOutBack);
    ririka.MoveTo(EventCast.Alignment.Outside_Right, 1, iTween.EaseType.easeOutBack);

    //ちょっと余韻を残して
    yield return StartCoroutine(Wait(1));

    this.MoveToTop(reimu);
    this.PrintSubtitleWithSpeed("あ、待ちなさい！");
    yield return StartCoroutine(WaitSubtitle(0.53f));


    // Remilia and Youmu come on screen here for the first time, from opposite edges. Reimu steps
    // back to Mid_Left so that Left is free for Remilia.
    reimu.MoveTo(EventCast.Alignment.Mid_Left, 1, iTween.EaseType.easeOutBack);
    remilia.MoveTo(EventCast.Alignment.Left, 1, iTween.EaseType.easeOutBack);
    youmu.MoveTo(EventCast.Alignment.Right, 1, iTween.EaseType.easeOutBack);

    yield return StartCoroutine(Wait(1));

    this.MoveToTop(youmu);
    this.PrintSubtitleWithSpeed("どこへ行こうと言うのです…？");
    yield return StartCoroutine(WaitSubtitle(0.93f));

    this.MoveToTop(reimu);
    this.PrintSubtitleWithSpeed("む、妖夢じゃない。\n何よ、邪魔する気？");
    yield return StartCoroutine(WaitSubtitle(1.27f));

    this.MoveToTop(youmu);
    this.PrintSubtitleWithSpeed("ここから先は、みだりに生者が足を踏み入れてはならない冥界…。前回は侵入を許しましたが、今回はそうはいきません。それに…。");
    yield return StartCoroutine(WaitSubtitle(4));

    this.MoveToTop(reimu);
    this.PrintSubtitleWithSpeed("それに？");
    yield return StartCoroutine(WaitSubtitle(0.27f));

    this.MoveToTop(youmu);
    this.PrintSubtitleWithSpeed("リリーホワイトには…\nもっと酔ってもらう必要があるんです…！");
    yield return StartCoroutine(WaitSubtitle(2));

    this.MoveToTop(remilia);
    this.PrintSubtitleWithSpeed("らしいわよ、霊夢。");
    yield return StartCoroutine(WaitSubtitle(0.6f));
    this.MoveToTop(reimu);
    this.PrintSubtitleWithSpeed("お前が黒幕…いや、どうせ元凶は幽々子なんでしょ？");
    yield return StartCoroutine(WaitSubtitle(1.6f));

    this.MoveToTop(youmu);
    this.PrintSubtitleWithSpeed("答える必要はありません。");
    yield return StartCoroutine(WaitSubtitle(0.8f));

    this.MoveToTop(remilia);
    this.PrintSubtitleWithSpeed("でしょうねぇ。");
    yield return StartCoroutine(WaitSubtitle(0.47f));

    this.MoveToTop(reimu);
    this.PrintSubtitleWithSpeed("関係ないわ。騒霊共々蹴散らして進むだけよ！");
    yield return StartCoroutine(WaitSubtitle(1.4f));


    // The reward is announced first with a sound and a system message. AddSpecaPower runs only
    // after that message's WaitSubtitle(0) returns.
    this.PlaySE(EventSE.Good);
    this.SystemMessage("味方のパワーゲージが3上昇した！");
    yield return StartCoroutine(WaitSubtitle(0));

    this.AddSpecaPower(0, 3);

    //Cast fadeout -> remain nothing
    yield return StartCoroutine(Wait(0.5f));
    // Clean is called only after FadeOut has finished.
    yield return StartCoroutine(FadeOut());

    print("end EventPlot_0103_00");

    this.Clean();

    yield break;
  }
}
