/*
 * Plays a short post-battle exchange between two casts and then grants one reward. The casts slide
 * to Mid_Left and Mid_Right, three timed lines play, and a guarded block unlocks a character entry
 * at index 1 if the save reports it as still locked. A pause, a fade-out and Clean follow.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0107_00 : EventPlot
{
    protected override IEnumerator PlaySub()
    {
        print("begin " + this.GetType().Name);

        // フェードイン
        yield return StartCoroutine(FadeIn());

        //キャラの名前を表示する為のキャストを用意
        EventCast Yukari = CreateCast(CharType.Yukari);
        EventCast Yuyuko = CreateCast(CharType.Yuyuko);

        // 初期配置は画面外
        Yukari.SetPosition(EventCast.Alignment.Outside_Left);
        Yuyuko.SetPosition(EventCast.Alignment.Outside_Right);

        Yukari.MoveTo(EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
        Yuyuko.MoveTo(EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);

        // キャラの表示アニメーション終了を待って、字幕ウインドウをオートで表示する
        yield return StartCoroutine(Wait(1));
        yield return StartCoroutine(AutoOpenWindow(0.5f));
        //ここから会話
        MoveToTop(Yuyuko);
        PrintSubtitleWithSpeed("ありゃ～、負けちゃったわね～。", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(1.0f)); // 次の字幕の表示までの経過時間を指定        
        MoveToTop(Yukari);
        PrintSubtitleWithSpeed("仕方ないわね。\nそれじゃ、あなた達にご褒美をあげるわ。", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(1.8f)); // 次の字幕の表示までの経過時間を指定
        MoveToTop(Yukari);
        PrintSubtitleWithSpeed("気が向いたらまたいらっしゃ～い♪", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(1.07f));
        // 継続プレイ
        if (!SaveData.IsCharUnlocked(CharType.Yukari, 1))
        {
            // This block follows the same check, sound, message, wait and write order as the other
            // reward blocks. Here it uses index 1, which is a different entry from the index 0
            // checked for the same CharType elsewhere, so each entry is guarded separately.
            PlaySE(EventSE.Unlock);
            SystemMessage("八雲紫★が使用可能になりました。");
            yield return StartCoroutine(WaitSubtitle(0f));
            // The write comes after the zero-second message wait returns, and its arguments must
            // match the check above.
            SaveData.UnlockChar(CharType.Yukari, 1);

        }


        // The 0.5 s pause runs whether or not the unlock block fired, so the fade-out timing is
        // the same on first clears and on replays.
        yield return StartCoroutine(Wait(0.5f)); // 余韻を持たせる

        // フェードアウト
        yield return StartCoroutine(FadeOut());

        print("end " + this.GetType().Name);

        Clean();
    }
}
