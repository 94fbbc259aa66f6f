/*
 * Plays a short dialogue scene as a coroutine: fade in, slide Reimu and Letty in from opposite
 * edges, four subtitle lines, announce and grant Reimu an attack buff, then fade out and call
 * Clean. Each yielded StartCoroutine call holds the script until that step ends. The MoveTo calls
 * are not yielded, so both entrances start together.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventPlot_0100_02 : EventPlot
{
    protected override IEnumerator PlaySub()
    {
print("begin EventPlot_0100_02");
        
        // 暗転からのフェードイン
        yield return StartCoroutine(FadeIn());
        
        // キャストの作成
        EventCast reimu = CreateCast(CharType.Reimu);
        EventCast letty = CreateCast(CharType.Letty);
        
        // キャストの設定
        reimu.SetPosition(EventCast.Alignment.Outside_Left);
        letty.SetPosition(EventCast.Alignment.Outside_Right);
        
        // 左と右から飛び交う
        reimu.MoveTo(EventCast.Alignment.Mid_Left, 1, iTween.EaseType.easeOutBack);
        letty.MoveTo(EventCast.Alignment.Mid_Right, 1, iTween.EaseType.easeOutBack);
        
        // 少し待機
        yield return StartCoroutine(Wait(1f));
        
        // 会話ウィンドウオープン
        yield return StartCoroutine(AutoOpenWindow(0.5f));
        
        MoveToTop(letty);
        PrintSubtitleWithSpeed("くっ…。");
        // Each WaitSubtitle argument here is the line's character count divided by 15: 4
        // characters give 0.27, 19 give 1.27 and 30 give 2.
        yield return StartCoroutine(WaitSubtitle(0.27f));
        
		MoveToTop(reimu);
        PrintSubtitleWithSpeed("まったく…相手を見てからにしなさいよ。");
        yield return StartCoroutine(WaitSubtitle(1.27f));
        
		MoveToTop(letty);
        PrintSubtitleWithSpeed("ただのかよわい雪女の私にそんなこと言っても仕方ないじゃない！");
        yield return StartCoroutine(WaitSubtitle(2f));
        
		MoveToTop(reimu);
        PrintSubtitleWithSpeed("やれやれ…ひどい開き直りもあったもんだわ。");
        yield return StartCoroutine(WaitSubtitle(1.4f));
        
        // 音
        PlaySE(EventSE.Good);
        
        // システムメッセージ
        SystemMessage("博麗霊夢の攻撃力が上昇した！");
        yield return StartCoroutine(WaitSubtitle());
        
        // 霊夢の攻撃力を上昇
        AddBuff(CharType.Reimu, BuffEffect.Type.AttackBonus, 30f, 50f);
        
        // 少し待機
        yield return StartCoroutine(Wait(0.5f));
        
        // フェードアウトしてシーン終了
        yield return StartCoroutine(FadeOut());
        // The begin and end log strings repeat the class name as literals and do not follow a
        // rename.
        print("end EventPlot_0100_02");
        Clean();
    }
}
