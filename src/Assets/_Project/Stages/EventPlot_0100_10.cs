/*
 * Plays a story scene with no buff, gauge change or unlock. Narration opens while both cast
 * members are still at their outside positions. Reimu then enters alone, shifts aside for Remilia,
 * and later exits right while Remilia closes the scene. Movement is interleaved with dialogue, and
 * each move is followed by its own Wait(1f) because MoveTo is not awaited.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventPlot_0100_10 : EventPlot
{
    protected override IEnumerator PlaySub()
    {
print("begin EventPlot_0100_10");
        
        // 暗転からのフェードイン
        yield return StartCoroutine(FadeIn());
        
        // キャストの作成
        EventCast reimu = CreateCast(CharType.Reimu);
        EventCast remilia = CreateCast(CharType.Remilia);
        
        // キャストの設定
        reimu.SetPosition(EventCast.Alignment.Outside_Left);
        remilia.SetPosition(EventCast.Alignment.Outside_Right);
        
        // 会話ウィンドウオープン
        yield return StartCoroutine(AutoOpenWindow(0.5f));
        
        // No MoveToTop comes before this narration line, since nobody has entered yet. Its 31
        // characters over 15 give the 2.07 delay.
        PrintSubtitleWithSpeed("紅魔館での一件の後、博麗神社には以前と同じ退屈な日々が訪れた。");
        yield return StartCoroutine(WaitSubtitle(2.07f));
        
		reimu.MoveTo(EventCast.Alignment.Center, 1, iTween.EaseType.easeOutBack);
		yield return StartCoroutine(Wait(1f));
		
        MoveToTop(reimu);
        PrintSubtitleWithSpeed("あー、ヒマねー…。\n何か、お賽銭がガッポリ入るとか、そういう異変起きないかしら…。");
        yield return StartCoroutine(WaitSubtitle(2.73f));
        // This narration follows Reimu's line with no MoveToTop change in between; its 8
        // characters give 0.53.
        PrintSubtitleWithSpeed("そんなある日…。");
        yield return StartCoroutine(WaitSubtitle(0.53f));
        
		reimu.MoveTo(EventCast.Alignment.Mid_Left, 1, iTween.EaseType.easeOutBack);
        remilia.MoveTo(EventCast.Alignment.Mid_Right, 1, iTween.EaseType.easeOutBack);
        yield return StartCoroutine(Wait(1f));
        
        MoveToTop(remilia);
        PrintSubtitleWithSpeed("ごきげんよう。");
        yield return StartCoroutine(WaitSubtitle(0.47f));
        
		MoveToTop(reimu);
        PrintSubtitleWithSpeed("何が「ごきげんよう」よ、この吸血鬼。\nどうせまた、ろくでもない話を持ってきたんでしょ。");
        yield return StartCoroutine(WaitSubtitle(2.87f));
        
		MoveToTop(remilia);
        PrintSubtitleWithSpeed("あらあら。けんもほろろね、霊夢。\nでも、私は貴方に忠告をしに来たの。早く白玉楼に行ったほうがいいわよ、って。");
        yield return StartCoroutine(WaitSubtitle(3.6f));
        
		MoveToTop(reimu);
        PrintSubtitleWithSpeed("それはご苦労様。\nでもよっぽどの事じゃない限り私は動かないわよ？");
        yield return StartCoroutine(WaitSubtitle(2.13f));
        
		MoveToTop(remilia);
        PrintSubtitleWithSpeed("それがよっぽどの事なのよ…。\nどうも、西行寺幽々子が、また異変を起こそうとしているらしいの。");
        yield return StartCoroutine(WaitSubtitle(3.07f));
        
		MoveToTop(reimu);
        PrintSubtitleWithSpeed("…なんですって！\nなんでそれをもっと早く言わないのよ！！");
        yield return StartCoroutine(WaitSubtitle(1.87f));
        
		// The exit passes 0.5 to MoveTo instead of 1, but the following Wait stays at 1f, so
		// Remilia's next line starts after the same pause as the entrances.
		reimu.MoveTo(EventCast.Alignment.Outside_Right, 0.5f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine(Wait(1f));
		
        MoveToTop(remilia);
        PrintSubtitleWithSpeed("あらあら、慌てん坊さんね。\nせっかくだし、私もご一緒するわよ？");
        yield return StartCoroutine(WaitSubtitle(2.07f));
        
        // Remilia is already top from the previous line; this repeat call comes before her second
        // line in a row.
        MoveToTop(remilia);
        PrintSubtitleWithSpeed("フフフ…。");
        yield return StartCoroutine(WaitSubtitle(0.33f));

        // 少し待機
        yield return StartCoroutine(Wait(0.5f));
        
        // フェードアウトしてシーン終了
        yield return StartCoroutine(FadeOut());
        print("end EventPlot_0100_10");
        Clean();
    }
}
