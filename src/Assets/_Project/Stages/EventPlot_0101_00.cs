/*
 * Plays a four-character scene in which Alice is created with the others but stays off screen
 * until midway, and ends by adding 3 to the allied power gauge. The opening places Reimu at
 * Mid_Left, Remilia at Left and Tyen at Right. After six lines, Tyen slides to Mid_Right as Alice
 * enters at Right, and one Wait(1f) follows both moves. Every other step is a yielded coroutine,
 * so the dialogue runs strictly in order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventPlot_0101_00 : EventPlot
{
    protected override IEnumerator PlaySub()
    {
        print("begin EventPlot_0101_00");

        // 暗転からのフェードイン
        yield return StartCoroutine(FadeIn());
        
        // キャストの作成
        EventCast reimu = CreateCast(CharType.Reimu);
        EventCast remilia = CreateCast(CharType.Remilia);
        EventCast tyen = CreateCast(CharType.Tyen);
        // Alice is created now but not moved in the opening block, so she stays at Outside_Right
        // until the second set of moves.
        EventCast alice = CreateCast(CharType.Alice);
        
        // キャストの設定
        reimu.SetPosition(EventCast.Alignment.Outside_Left);
        remilia.SetPosition(EventCast.Alignment.Outside_Left);
        tyen.SetPosition(EventCast.Alignment.Outside_Right);
        alice.SetPosition(EventCast.Alignment.Outside_Right);

        reimu.MoveTo(EventCast.Alignment.Mid_Left, 1, iTween.EaseType.easeOutBack);
        remilia.MoveTo(EventCast.Alignment.Left, 1, iTween.EaseType.easeOutBack);
        tyen.MoveTo(EventCast.Alignment.Right, 1, iTween.EaseType.easeOutBack);

        // 少し待機
        yield return StartCoroutine(Wait(1f));
        
        // 会話ウィンドウオープン
        yield return StartCoroutine(AutoOpenWindow(0.5f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("こら、待ちなさい！");
        // Delays follow character count over 15: 9 characters give 0.6. The next line's 8 + 1 + 28
        // = 37 characters, counting the \n, give 2.47.
        yield return StartCoroutine(WaitSubtitle(0.6f));

		MoveToTop(tyen);
        PrintSubtitleWithSpeed("追いつかれた…？\n藍様のところにたどり着くまでに、なんとかして撒かないと！");
        yield return StartCoroutine(WaitSubtitle(2.47f));

		MoveToTop(remilia);
        PrintSubtitleWithSpeed("何か知っているのかしら、子猫ちゃん？");
        yield return StartCoroutine(WaitSubtitle(1.2f));

		MoveToTop(tyen);
        PrintSubtitleWithSpeed("し、知らない！何も知らないです！");
        yield return StartCoroutine(WaitSubtitle(1.07f));

		MoveToTop(reimu);
        PrintSubtitleWithSpeed("本当に知らない子は、知らないなんて言わないのよ。\n分かる？");
        yield return StartCoroutine(WaitSubtitle(1.93f));

		MoveToTop(tyen);
        PrintSubtitleWithSpeed("た、助けてー！");
        yield return StartCoroutine(WaitSubtitle(0.47f));
        
        // Tyen leaves Right as Alice arrives there. Both moves start in the same frame, and the
        // single Wait(1f) after them holds back the next line.
        tyen.MoveTo(EventCast.Alignment.Mid_Right, 1, iTween.EaseType.easeOutBack);
        alice.MoveTo(EventCast.Alignment.Right, 1, iTween.EaseType.easeOutBack);
        yield return StartCoroutine(Wait(1f));
        
        MoveToTop(alice);
        PrintSubtitleWithSpeed("何よ、騒がしいわね。人の家の前で。");
        yield return StartCoroutine(WaitSubtitle(1.13f));
        
        MoveToTop(tyen);
        PrintSubtitleWithSpeed("助けてください！\nえーと…あ、あの二人が、私の持っているものを狙っているんです！");
        yield return StartCoroutine(WaitSubtitle(2.67f));
        
		MoveToTop(alice);
        PrintSubtitleWithSpeed("何やってるのよまったく…ってそれは？");
        yield return StartCoroutine(WaitSubtitle(1.2f));
        
		MoveToTop(tyen);
        PrintSubtitleWithSpeed("あ！助けていただければこの本を差し上げますー。");
        yield return StartCoroutine(WaitSubtitle(1.53f));
        
		MoveToTop(alice);
        PrintSubtitleWithSpeed("ふーん…。わかったわ。\n助けてあげる。");
        yield return StartCoroutine(WaitSubtitle(1.27f));
        
		MoveToTop(reimu);
        PrintSubtitleWithSpeed("何？私とやる気なの？");
        yield return StartCoroutine(WaitSubtitle(0.67f));
        
		MoveToTop(alice);
        PrintSubtitleWithSpeed("あなたに恨みはないけれど、私もたまにはモノに釣られることがあるってことよ。");
        yield return StartCoroutine(WaitSubtitle(2.47f));
        
        MoveToTop(remilia);
        PrintSubtitleWithSpeed("フフフ…\n面白いことになってきたわね。");
        yield return StartCoroutine(WaitSubtitle(1.27f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("相手が誰であっても、突き進むだけよ、私は。");
        yield return StartCoroutine(WaitSubtitle(1.4f));
        
        // 音
        PlaySE(EventSE.Good);
        
        // システムメッセージ
        SystemMessage("味方のパワーゲージが3上昇した！");
        yield return StartCoroutine(WaitSubtitle());

        // プレイヤー側のパワーゲージを増加
        AddSpecaPower(0, 3f);
        
        // 少し待機
        yield return StartCoroutine(Wait(0.5f));
        
        // フェードアウトしてシーン終了
        yield return StartCoroutine(FadeOut());
        print("end EventPlot_0101_00");
        Clean();
    }
}
