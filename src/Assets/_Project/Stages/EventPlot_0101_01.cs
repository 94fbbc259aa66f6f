/*
 * Plays a three-character scene in which Letty is sent off stage mid-dialogue and then receives
 * three buffs: attack, defense and intellect. Each buff has its own sound, system message and
 * yielded WaitSubtitle before the AddBuff call. Announcements therefore appear one at a time, and
 * each buff is applied only after its message. All three AddBuff calls pass the same 30f and 100f
 * values.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventPlot_0101_01 : EventPlot
{
    protected override IEnumerator PlaySub()
    {
        print("begin EventPlot_0101_01");

        // 暗転からのフェードイン
        yield return StartCoroutine(FadeIn());
        
        // キャストの作成
        EventCast reimu = CreateCast(CharType.Reimu);
        EventCast remilia = CreateCast(CharType.Remilia);
        EventCast letty = CreateCast(CharType.Letty);
        
        // キャストの設定
        reimu.SetPosition(EventCast.Alignment.Outside_Left);
        remilia.SetPosition(EventCast.Alignment.Outside_Left);
        letty.SetPosition(EventCast.Alignment.Outside_Right);

        // それぞれの立ち位置へ移動
        reimu.MoveTo(EventCast.Alignment.Mid_Left, 1, iTween.EaseType.easeOutBack);
        remilia.MoveTo(EventCast.Alignment.Left, 1, iTween.EaseType.easeOutBack);
        letty.MoveTo(EventCast.Alignment.Right, 1, iTween.EaseType.easeOutBack);
        
        // 少し待機
        yield return StartCoroutine(Wait(1f));
        
        // 会話ウィンドウオープン
        yield return StartCoroutine(AutoOpenWindow(0.5f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("ほら、行くわよ。");
        // Delays are character count over 15: 8 characters give 0.53, and the 7-character reply
        // gives 0.47.
        yield return StartCoroutine(WaitSubtitle(0.53f));

		MoveToTop(letty);
        PrintSubtitleWithSpeed("なんで私が…。");
        yield return StartCoroutine(WaitSubtitle(0.47f));

		MoveToTop(reimu);
        PrintSubtitleWithSpeed("あら？\nあっちに見えるこわーい吸血鬼さんにすべてを任せちゃってもいいんだけど？");
        yield return StartCoroutine(WaitSubtitle(2.6f));

		MoveToTop(letty);
        PrintSubtitleWithSpeed("やる！何でもやりまーす！");
        yield return StartCoroutine(WaitSubtitle(0.8f));

        // AddBuff below takes a CharType, not this EventCast, so the buffs still name Letty after
        // her cast has moved off.
        letty.MoveTo(EventCast.Alignment.Outside_Right, 0.5f, iTween.EaseType.easeOutBack);
        yield return StartCoroutine(Wait(1f));
        
        MoveToTop(remilia);
        PrintSubtitleWithSpeed("相変わらず酷い扱いねえ。");
        yield return StartCoroutine(WaitSubtitle(0.8f));
        
        // 音
        PlaySE(EventSE.Good);
        
        // システムメッセージ
        SystemMessage("レティの攻撃力が上昇した！");
        yield return StartCoroutine(WaitSubtitle());
        
        // レティへのバフ
        AddBuff(CharType.Letty, BuffEffect.Type.AttackBonus, 30f, 100f);
        
        // 音
        PlaySE(EventSE.Good);
        
        // システムメッセージ
        SystemMessage("レティの防御力が上昇した！");
        yield return StartCoroutine(WaitSubtitle());
        
        // レティへのバフ
        AddBuff(CharType.Letty, BuffEffect.Type.DefenseBonus, 30f, 100f);
        
        // 音
        PlaySE(EventSE.Good);
        
        // システムメッセージ
        SystemMessage("レティの知力が上昇した！");
        yield return StartCoroutine(WaitSubtitle());
        
        // レティへのバフ
        AddBuff(CharType.Letty, BuffEffect.Type.IntellectBonus, 30f, 100f);
        
        // 少し待機
        yield return StartCoroutine(Wait(0.5f));
        
        // フェードアウトしてシーン終了
        yield return StartCoroutine(FadeOut());
        print("end EventPlot_0101_01");
        // Clean is called last, after the end marker is logged.
        Clean();
    }
}
