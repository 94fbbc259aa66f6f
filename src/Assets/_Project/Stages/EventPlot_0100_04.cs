/*
 * Plays a Reimu and Remilia dialogue as a coroutine and ends by adding 1 to the allied power
 * gauge. The order is fixed: fade in, entrances, Wait(1f), window open, five subtitle lines, sound
 * and system message, gauge increase, Wait(0.5f), fade out, then Clean.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventPlot_0100_04 : EventPlot
{
    protected override IEnumerator PlaySub()
    {
print("begin EventPlot_0100_04");
        
        // 暗転からのフェードイン
        yield return StartCoroutine(FadeIn());
        
        // キャストの作成
        EventCast reimu = CreateCast(CharType.Reimu);
        EventCast remilia = CreateCast(CharType.Remilia);
        
        // キャストの設定
        reimu.SetPosition(EventCast.Alignment.Outside_Left);
        remilia.SetPosition(EventCast.Alignment.Outside_Right);
        
        // 左と右から飛び交う
        reimu.MoveTo(EventCast.Alignment.Mid_Left, 1, iTween.EaseType.easeOutBack);
        remilia.MoveTo(EventCast.Alignment.Mid_Right, 1, iTween.EaseType.easeOutBack);
        
        // 少し待機
        yield return StartCoroutine(Wait(1f));
        
        // 会話ウィンドウオープン
        yield return StartCoroutine(AutoOpenWindow(0.5f));
        
        MoveToTop(reimu);
        PrintSubtitleWithSpeed("こんな最初から本気出しちゃっていいの？");
        // Delay values equal character count divided by 15: 19 characters give 1.27, and the
        // closing 8-character line gives 0.53.
        yield return StartCoroutine(WaitSubtitle(1.27f));
        
		MoveToTop(remilia);
        PrintSubtitleWithSpeed("本気？本気なんか出してないでしょ、霊夢。");
        yield return StartCoroutine(WaitSubtitle(1.33f));
        
		MoveToTop(reimu);
        PrintSubtitleWithSpeed("貴方のことを心配しているのよ、吸血鬼さん。");
        yield return StartCoroutine(WaitSubtitle(1.4f));
        
		MoveToTop(remilia);
        PrintSubtitleWithSpeed("そんなことより相手のことを心配してあげたら？");
        yield return StartCoroutine(WaitSubtitle(1.47f));
        
		MoveToTop(reimu);
        PrintSubtitleWithSpeed("…それもそうね。");
        yield return StartCoroutine(WaitSubtitle(0.53f));
        
        // 音
        PlaySE(EventSE.Good);
        
        // システムメッセージ
        SystemMessage("味方のパワーゲージが1上昇した！");
        yield return StartCoroutine(WaitSubtitle());
        
        // プレイヤーゲージを上昇
        AddSpecaPower(0, 1f);
        
        // 少し待機
        yield return StartCoroutine(Wait(0.5f));
        
        // フェードアウトしてシーン終了
        yield return StartCoroutine(FadeOut());
        print("end EventPlot_0100_04");
        Clean();
    }
}
