/*
 * Shows one line from a single cast that slides from Outside_Right to Center, then fades out and
 * cleans up, using the same enter, open, speak, pause and fade order as the longer scenes.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0106_50 : EventPlot
{
    protected override IEnumerator PlaySub()
    {
        print("begin " + this.GetType().Name);

        // フェードイン
        yield return StartCoroutine(FadeIn());

        //キャラの名前を表示する為のキャストを用意
        EventCast Yukari = CreateCast(CharType.Yukari);

        // 初期配置は画面外
        Yukari.SetPosition(EventCast.Alignment.Outside_Right);

        Yukari.MoveTo(EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);

        // キャラの表示アニメーション終了を待って、字幕ウインドウをオートで表示する
        yield return StartCoroutine(Wait(1));
        yield return StartCoroutine(AutoOpenWindow(0.5f));
        //ここから会話
        MoveToTop(Yukari);
        PrintSubtitleWithSpeed("境界を司りし、この八雲紫の弾幕。\n貴方たちに受けきれるかしら？", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(2.07f));

        // The 0.5 s pause after the 2.07 s subtitle wait delays FadeOut so the line stays readable
        // before the screen fades.
        yield return StartCoroutine(Wait(0.5f)); // 余韻を持たせる

        // フェードアウト
        yield return StartCoroutine(FadeOut());

        print("end " + this.GetType().Name);

        Clean();
    }
}
