/*
 * Scripts a dialogue coroutine between Koakuma and Daiyousei that ends with three separate buffs
 * to Koakuma: attack, defense and speed. Each buff follows its own sound, system message and
 * yielded WaitSubtitle. The three announcements therefore appear one after another, and each buff
 * is applied only after its message has been waited out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventPlot_0100_05 : EventPlot
{
    protected override IEnumerator PlaySub()
    {
print("begin EventPlot_0100_05");
        
        // 暗転からのフェードイン
        yield return StartCoroutine(FadeIn());
        
        // キャストの作成
        EventCast koakuma = CreateCast(CharType.Koakuma);
        EventCast daiyousei = CreateCast(CharType.Daiyousei);
        
        // キャストの設定
        koakuma.SetPosition(EventCast.Alignment.Outside_Left);
        daiyousei.SetPosition(EventCast.Alignment.Outside_Right);
        
        // 左と右から飛び交う
        koakuma.MoveTo(EventCast.Alignment.Mid_Left, 1, iTween.EaseType.easeOutBack);
        daiyousei.MoveTo(EventCast.Alignment.Mid_Right, 1, iTween.EaseType.easeOutBack);
        
        // 少し待機
        yield return StartCoroutine(Wait(1f));
        
        // 会話ウィンドウオープン
        yield return StartCoroutine(AutoOpenWindow(0.5f));
        
        MoveToTop(koakuma);
        PrintSubtitleWithSpeed("あ…こんにちは。");
        // Delays are character count over 15: the 8-character greeting gives 0.53 and the
        // 4-character reply later gives 0.27.
        yield return StartCoroutine(WaitSubtitle(0.53f));
        
		MoveToTop(daiyousei);
        PrintSubtitleWithSpeed("こ、こんにちは…。");
        yield return StartCoroutine(WaitSubtitle(0.6f));
        
		MoveToTop(koakuma);
        PrintSubtitleWithSpeed("あの…大変ですね…。");
        yield return StartCoroutine(WaitSubtitle(0.67f));
        
		MoveToTop(daiyousei);
        PrintSubtitleWithSpeed("いえ…まあ、慣れてますんで…。");
        yield return StartCoroutine(WaitSubtitle(1f));
        
		MoveToTop(koakuma);
        PrintSubtitleWithSpeed("そ…そうですか…。");
        yield return StartCoroutine(WaitSubtitle(0.6f));
        
		MoveToTop(daiyousei);
        PrintSubtitleWithSpeed("ええ…。");
        yield return StartCoroutine(WaitSubtitle(0.27f));
        
		MoveToTop(koakuma);
        PrintSubtitleWithSpeed("が、がんばってくださいね。\n私、応援してますから！");
        // The \n counts as one character in the delay: 13 + 1 + 11 = 25 characters, and 25 over 15
        // gives 1.67.
        yield return StartCoroutine(WaitSubtitle(1.67f));
        
		MoveToTop(daiyousei);
        PrintSubtitleWithSpeed("はい…。ありがとうございます…。");
        yield return StartCoroutine(WaitSubtitle(1.07f));
        
        // 音
        PlaySE(EventSE.Good);
        
        // システムメッセージ
        SystemMessage("小悪魔の攻撃力が上昇した！");
        yield return StartCoroutine(WaitSubtitle());
        
        // 小悪魔へのバフ
        AddBuff(CharType.Koakuma, BuffEffect.Type.AttackBonus, 50f, 30f);
        
        // 音
        PlaySE(EventSE.Good);
        
        // システムメッセージ
        SystemMessage("小悪魔の防御力が上昇した！");
        yield return StartCoroutine(WaitSubtitle());
        
        // 小悪魔へのバフ
        AddBuff(CharType.Koakuma, BuffEffect.Type.DefenseBonus, 50f, 30f);
        
        // 音
        PlaySE(EventSE.Good);
        
        // システムメッセージ
        SystemMessage("小悪魔の速度が上昇した！");
        // Third and last announcement; after this wait only the speed buff, Wait(0.5f), the
        // fade-out and Clean remain.
        yield return StartCoroutine(WaitSubtitle());
        
        // 小悪魔へのバフ
        AddBuff(CharType.Koakuma, BuffEffect.Type.SpeedBonus, 3f, 30f);
        
        // 少し待機
        yield return StartCoroutine(Wait(0.5f));
        
        // フェードアウトしてシーン終了
        yield return StartCoroutine(FadeOut());
        print("end EventPlot_0100_05");
        Clean();
    }
}
