/*
 * Runs a five-character scene and then performs two one-time unlocks stored through SaveData:
 * Letty as a usable character and a further chapter. Each unlock block is guarded by a SaveData
 * check. The sound, message and unlock call happen only while that item is still locked, and
 * replaying the scene skips them. Every other step waits on a yielded coroutine except the MoveTo
 * entrances.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventPlot_0100_07 : EventPlot
{
    protected override IEnumerator PlaySub()
    {
print("begin EventPlot_0100_07");
        
        // 暗転からのフェードイン
        yield return StartCoroutine(FadeIn());
        
        // キャストの作成
        EventCast letty = CreateCast(CharType.Letty);
        EventCast reimu = CreateCast(CharType.Reimu);
        EventCast remilia = CreateCast(CharType.Remilia);
        EventCast cirno = CreateCast(CharType.Cirno);
        EventCast daiyousei = CreateCast(CharType.Daiyousei);
        
        // キャストの設定
        letty.SetPosition(EventCast.Alignment.Outside_Right);
        reimu.SetPosition(EventCast.Alignment.Outside_Left);
        remilia.SetPosition(EventCast.Alignment.Outside_Left);
        cirno.SetPosition(EventCast.Alignment.Outside_Right);
        daiyousei.SetPosition(EventCast.Alignment.Outside_Right);
        
        // それぞれの立ち位置へ移動
        letty.MoveTo(EventCast.Alignment.Center, 1, iTween.EaseType.easeOutBack);
        reimu.MoveTo(EventCast.Alignment.Mid_Left, 1, iTween.EaseType.easeOutBack);
        remilia.MoveTo(EventCast.Alignment.Left, 1, iTween.EaseType.easeOutBack);
        daiyousei.MoveTo(EventCast.Alignment.Right, 1, iTween.EaseType.easeOutBack);
        cirno.MoveTo(EventCast.Alignment.Mid_Right, 1, iTween.EaseType.easeOutBack);
        
        // 少し待機
        yield return StartCoroutine(Wait(1f));
        
        // 会話ウィンドウオープン
        yield return StartCoroutine(AutoOpenWindow(0.5f));
        
        MoveToTop(letty);
        PrintSubtitleWithSpeed("負けた…。");
        // Most delays in this scene equal character count over 15; here 5 characters give 0.33.
        // The mixed English and Japanese line further down does not follow that count.
        yield return StartCoroutine(WaitSubtitle(0.33f));
        
		MoveToTop(cirno);
        PrintSubtitleWithSpeed("むきゃー。");
        yield return StartCoroutine(WaitSubtitle(0.33f));
        
		MoveToTop(daiyousei);
        PrintSubtitleWithSpeed("や、やっぱり…。");
        yield return StartCoroutine(WaitSubtitle(0.53f));
        
		MoveToTop(remilia);
        PrintSubtitleWithSpeed("言わんこっちゃないわね。");
        yield return StartCoroutine(WaitSubtitle(0.8f));
        
		MoveToTop(reimu);
        PrintSubtitleWithSpeed("あんた何も言ってないじゃない。\nっていうかなんなの、この子たちは。");
        yield return StartCoroutine(WaitSubtitle(2.2f));
        
        MoveToTop(remilia);
        PrintSubtitleWithSpeed("Give the devil his due.\nどんなに取り柄のない者にでも功を見いだせ。あの子らなりにも頑張ったってことよ。");
        yield return StartCoroutine(WaitSubtitle(3.5f));
        
		MoveToTop(reimu);
        PrintSubtitleWithSpeed("何言ってんのよあんた。急いで次行くわよ、次。");
        yield return StartCoroutine(WaitSubtitle(1.47f));
        
		MoveToTop(remilia);
        PrintSubtitleWithSpeed("はいはい。霊夢は相変わらず騒がしいわねえ。");
        yield return StartCoroutine(WaitSubtitle(1.4f));
        
		MoveToTop(reimu);
        PrintSubtitleWithSpeed("けしかけたのはあんただってのに…。");
        yield return StartCoroutine(WaitSubtitle(1.13f));
        
        // アンロック
        if (!SaveData.IsCharUnlocked(CharType.Letty))
        {
            // 音
            PlaySE(EventSE.Unlock);
            
            // システムメッセージ
            SystemMessage("レティが使用可能になりました。");
            // The unlock is written only after the message wait returns. If the coroutine stops
            // during the message, Letty stays locked and this block runs again next time.
            yield return StartCoroutine(WaitSubtitle());
            
            // アンロック
            SaveData.UnlockChar(CharType.Letty);
        }
                
        // This check is independent of the Letty check, so either, both or neither block may run.
        // The (1, 1) arguments and the chapter name in the message are not tied by code, so change
        // them together.
        if (!SaveData.IsScenarioUnlocked(1, 1))
        {
            // 音
            PlaySE(EventSE.Unlock);
            
            // システムメッセージ
            SystemMessage("Chapter2-2がアンロックされました。");
            yield return StartCoroutine(WaitSubtitle());
            
            // アンロック
            SaveData.UnlockScenario(1, 1);
        }
        
        // 少し待機
        yield return StartCoroutine(Wait(0.5f));
        
        // フェードアウトしてシーン終了
        yield return StartCoroutine(FadeOut());
        print("end EventPlot_0100_07");
        Clean();
    }
}
