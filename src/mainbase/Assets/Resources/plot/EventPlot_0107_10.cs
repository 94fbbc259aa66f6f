/*
 * Plays a two-phase opening with six casts. Yukari alone is visible at first and speaks three
 * lines. Then one group of tweens sends her off to the right while the other five casts enter to
 * fill the Left, Mid_Left, Center, Mid_Right and Right slots. Each newcomer then speaks one line
 * before the scene pauses, fades out and calls Clean. The subtitle window is opened only once and
 * stays open across both phases.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0107_10 : EventPlot
{
    protected override IEnumerator PlaySub()
    {
        print("begin " + this.GetType().Name);

        // フェードイン
        yield return StartCoroutine(FadeIn());

        //キャラの名前を表示する為のキャストを用意
        EventCast Yukari = CreateCast(CharType.Yukari);
        EventCast Yuyuko = CreateCast(CharType.Yuyuko);
        EventCast Ran = CreateCast(CharType.Ran);
        EventCast Youmu = CreateCast(CharType.Youmu);
        EventCast Alice = CreateCast(CharType.Alice);
        EventCast Tyen = CreateCast(CharType.Tyen);

        // 初期配置
        Yukari.SetPosition(EventCast.Alignment.Center);
        Yuyuko.SetPosition(EventCast.Alignment.Outside_Left);
        Ran.SetPosition(EventCast.Alignment.Outside_Left);
        Youmu.SetPosition(EventCast.Alignment.Outside_Right);
        Alice.SetPosition(EventCast.Alignment.Outside_Right);
        Tyen.SetPosition(EventCast.Alignment.Outside_Left);

        // キャラの表示アニメーション終了を待って、字幕ウインドウをオートで表示する
        yield return StartCoroutine(Wait(1));
        // No tweens are running during these two Wait(1) calls, so they add a plain 2 s delay
        // before the window opens, rather than covering an entrance animation.
        yield return StartCoroutine(Wait(1));

        yield return StartCoroutine(AutoOpenWindow(0.5f));
        //ここから会話
        MoveToTop(Yukari);
        PrintSubtitleWithSpeed("あら、どうやらヒマを持て余しているようね。", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(1.4f)); // 次の字幕の表示までの経過時間を指定        
        MoveToTop(Yukari);
        PrintSubtitleWithSpeed("それじゃ、また私たちが遊んであげるわ。\nどうせ私たちもヒマだしね。", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(2.2f)); // 次の字幕の表示までの経過時間を指定
        MoveToTop(Yukari);
        PrintSubtitleWithSpeed("さあみんな、準備はいいかしら？", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(1.0f)); // 次の字幕の表示までの経過時間を指定        

        // These six MoveTo calls are not yielded and run together for 1.0 s. Yukari's exit and the
        // five entrances overlap, and Yuyuko arrives at the Center slot Yukari is leaving.
        Yukari.MoveTo(EventCast.Alignment.Outside_Right, 1.0f, iTween.EaseType.easeOutBack);
        Yuyuko.MoveTo(EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);
        Ran.MoveTo(EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
        Youmu.MoveTo(EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
        Alice.MoveTo(EventCast.Alignment.Right, 1.0f, iTween.EaseType.easeOutBack);
        Tyen.MoveTo(EventCast.Alignment.Left, 1.0f, iTween.EaseType.easeOutBack);

        // Wait(1) matches the 1.0 s tweens, so Yuyuko's line starts only after everyone has
        // settled. The window was opened earlier and is not reopened here.
        yield return StartCoroutine(Wait(1));


	// From here each of the five newcomers gets one MoveToTop and one line, in the order Yuyuko,
	// Ran, Youmu, Alice, Tyen.
	MoveToTop(Yuyuko);
        PrintSubtitleWithSpeed("よ～し、頑張るわよ～♪", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(0.73f)); // 次の字幕の表示までの経過時間を指定        
        MoveToTop(Ran);
        PrintSubtitleWithSpeed("準備万端滞りございません、紫様。", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(1.07f)); // 次の字幕の表示までの経過時間を指定        
        MoveToTop(Youmu);
        PrintSubtitleWithSpeed("幽々子様を守るための剣となります！", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(1.13f)); // 次の字幕の表示までの経過時間を指定        
        MoveToTop(Alice);
        PrintSubtitleWithSpeed("なんで私が…。\nそんなにヒマじゃないんだけど…。", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(1.6f)); // 次の字幕の表示までの経過時間を指定
        MoveToTop(Tyen);
        PrintSubtitleWithSpeed("藍様と一緒なら百人力ですー！", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(0.93f));

        // The 0.5 s pause after the last 0.93 s wait delays the fade-out.
        yield return StartCoroutine(Wait(0.5f)); // 余韻を持たせる

        // フェードアウト
        yield return StartCoroutine(FadeOut());

        print("end " + this.GetType().Name);

        Clean();
    }
}
