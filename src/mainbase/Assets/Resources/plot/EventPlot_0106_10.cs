/*
 * Plays a short confrontation before a battle: three casts slide in, the window opens, seven timed
 * lines play, and the scene fades out and calls Clean. No save data is read or written, so
 * replaying it has no side effects beyond the display.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0106_10 : EventPlot
{
    protected override IEnumerator PlaySub()
    {
        print("begin " + this.GetType().Name);

        // フェードイン
        yield return StartCoroutine(FadeIn());

        //キャラの名前を表示する為のキャストを用意
        EventCast Reimu = CreateCast(CharType.Reimu);   //怒ってる人
        EventCast Remilia = CreateCast(CharType.Remilia); //文句を言われている人
        EventCast Yukari = CreateCast(CharType.Yukari); //言い訳など

        // 初期配置は画面外
        Reimu.SetPosition(EventCast.Alignment.Outside_Left);
        // Remilia starts at Outside_Left beside Reimu but is sent to Right below, so she crosses
        // the whole screen during the same 1.0 s slide.
        Remilia.SetPosition(EventCast.Alignment.Outside_Left);
        Yukari.SetPosition(EventCast.Alignment.Outside_Right);

        Reimu.MoveTo(EventCast.Alignment.Left, 1.0f, iTween.EaseType.easeOutBack);
        Yukari.MoveTo(EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);
        Remilia.MoveTo(EventCast.Alignment.Right, 1.0f, iTween.EaseType.easeOutBack);

        // キャラの表示アニメーション終了を待って、字幕ウインドウをオートで表示する
        yield return StartCoroutine(Wait(1));
        // Opening the window waits for the earlier Wait(1), which covers the 1.0 s entrance
        // tweens.
        yield return StartCoroutine(AutoOpenWindow(0.5f));
        //ここから会話
        MoveToTop(Reimu);
        PrintSubtitleWithSpeed("…どういうつもりよ、レミリア。", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(1.0f)); // 次の字幕の表示までの経過時間を指定        
        MoveToTop(Remilia);
        PrintSubtitleWithSpeed("どうもこうもないわ。\nすべては、私と紫、そして半分くらい幽々子で企んだことだったのよ。", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(2.87f)); // 次の字幕の表示までの経過時間を指定
        MoveToTop(Reimu);
        PrintSubtitleWithSpeed("興味深いわね。\n是非とも話を聞かせていただけるかしら？", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(1.8f)); // 次の字幕の表示までの経過時間を指定        
        MoveToTop(Yukari);
        PrintSubtitleWithSpeed("あら、ご機嫌斜めね。", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(0.67f)); // 次の字幕の表示までの経過時間を指定        
        MoveToTop(Reimu);
        PrintSubtitleWithSpeed("これで機嫌が良かったら、そいつは性格破綻者か聖人か、あるいはよっぽどのバカのどれかよ。", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(2.87f)); // 次の字幕の表示までの経過時間を指定
        MoveToTop(Yukari);
        PrintSubtitleWithSpeed("慌てない慌てない。\nさっき話した通り、私たちに勝てたらちゃんと説明してあげるから。", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(2.6f)); // 次の字幕の表示までの経過時間を指定        
        MoveToTop(Reimu);
        PrintSubtitleWithSpeed("約束よ。\nさあ、それじゃとっとと始めるわよ！", EventPlot.SubtitleSpeed_Normal);

        // The final line has no next subtitle, so this wait only lets it finish before the closing
        // pause.
        yield return StartCoroutine(WaitSubtitle(1.47f));

        // This extra 0.5 s holds the last frame before FadeOut starts, giving a total hold of 1.47
        // + 0.5 s after the line is printed.
        yield return StartCoroutine(Wait(0.5f)); // 余韻を持たせる

        // フェードアウト
        yield return StartCoroutine(FadeOut());

        print("end " + this.GetType().Name);

        Clean();
    }
}
