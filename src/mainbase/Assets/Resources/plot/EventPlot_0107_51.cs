/*
 * Shows a single line from one cast entering from Outside_Right to Center, then fades out and
 * cleans up, with a 1.33 s subtitle wait before the closing pause.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0107_51 : EventPlot
{
    protected override IEnumerator PlaySub()
    {
        print("begin " + this.GetType().Name);

        // フェードイン
        yield return StartCoroutine(FadeIn());

        //キャラの名前を表示する為のキャストを用意
        EventCast Yuyuko = CreateCast(CharType.Yuyuko);

        // 初期配置は画面外
        Yuyuko.SetPosition(EventCast.Alignment.Outside_Right);

        Yuyuko.MoveTo(EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);

        // キャラの表示アニメーション終了を待って、字幕ウインドウをオートで表示する
        yield return StartCoroutine(Wait(1));
        yield return StartCoroutine(AutoOpenWindow(0.5f));
        //ここから会話
        MoveToTop(Yuyuko);
        PrintSubtitleWithSpeed("西行妖よ…わたしに力を貸して…！\nな～んてね♪", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(1.33f));

        // The 0.5 s pause after the 1.33 s subtitle wait delays FadeOut so the line stays on
        // screen a moment longer.
        yield return StartCoroutine(Wait(0.5f)); // 余韻を持たせる

        // フェードアウト
        yield return StartCoroutine(FadeOut());

        print("end " + this.GetType().Name);

        Clean();
    }
}
