/*
 * Plays a Marisa and Letty dialogue coroutine and then grants Marisa a speed buff. Entrances,
 * dialogue and the reward are strictly ordered by yielded coroutines. The only parallel step is
 * the pair of MoveTo calls, started back to back without waiting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventPlot_0100_06 : EventPlot
{
    protected override IEnumerator PlaySub()
    {
print("begin EventPlot_0100_06");
        
        // 暗転からのフェードイン
        yield return StartCoroutine(FadeIn());
        
        // キャストの作成
        EventCast marisa = CreateCast(CharType.Marisa);
        EventCast letty = CreateCast(CharType.Letty);
        
        // キャストの設定
        marisa.SetPosition(EventCast.Alignment.Outside_Left);
        letty.SetPosition(EventCast.Alignment.Outside_Right);
        
        // 左と右から飛び交う
        marisa.MoveTo(EventCast.Alignment.Mid_Left, 1, iTween.EaseType.easeOutBack);
        letty.MoveTo(EventCast.Alignment.Mid_Right, 1, iTween.EaseType.easeOutBack);
        
        // 少し待機
        yield return StartCoroutine(Wait(1f));
        
        // 会話ウィンドウオープン
        yield return StartCoroutine(AutoOpenWindow(0.5f));
        
        MoveToTop(marisa);
        PrintSubtitleWithSpeed("ほんと、相変わらず寒いヤツだな。");
        yield return StartCoroutine(WaitSubtitle(1.07f));
        
		MoveToTop(letty);
        PrintSubtitleWithSpeed("ちょっと、誤解されるような言い方しないでくれる？");
        yield return StartCoroutine(WaitSubtitle(1.6f));
        
		MoveToTop(marisa);
        PrintSubtitleWithSpeed("誤解？\n別にどっちの意味でとってもらっても結構なんだぜ？");
        // The delay is character count over 15 with the \n as one character: 3 + 1 + 24 = 28,
        // giving 1.87.
        yield return StartCoroutine(WaitSubtitle(1.87f));
        
		MoveToTop(letty);
        PrintSubtitleWithSpeed("きー！\n覚悟しなさい、遭難させてやるから！");
        yield return StartCoroutine(WaitSubtitle(1.4f));
        
		MoveToTop(marisa);
        PrintSubtitleWithSpeed("そんじゃ、お手並み拝見といきますか。");
        yield return StartCoroutine(WaitSubtitle(1.2f));
        
        // 音
        PlaySE(EventSE.Good);
        
        // システムメッセージ
        SystemMessage("霧雨魔理沙の速度が上昇した！");
        yield return StartCoroutine(WaitSubtitle());
        
        // 魔理沙の速度を上昇
        AddBuff(CharType.Marisa, BuffEffect.Type.SpeedBonus, 3f, 50f);
        
        // 少し待機
        yield return StartCoroutine(Wait(0.5f));
        
        // フェードアウトしてシーン終了
        yield return StartCoroutine(FadeOut());
        // Clean is the final call, made only after FadeOut has finished and the end marker is
        // logged.
        print("end EventPlot_0100_06");
        Clean();
    }
}
