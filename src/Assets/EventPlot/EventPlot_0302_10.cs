/*
 * Stages a longer encounter in which Reimu enters alone and the four others are brought on in two
 * waves. All five casts are created up front. Reimu starts off the left edge and the rest off the
 * right, so they stay out of view until moved. The first wave brings Cirno and Rumia to the right
 * side; they then exit as Mystia and Wriggle take their slots. The scene ends on dialogue with no
 * buff, unlock or save change, followed by the fade-out and Clean().
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0302_10 : EventPlot {
	
	// 博麗霊夢ルート2回目のシナリオ
	protected override IEnumerator PlaySub(){
		print("begin EventPlot_0302_10");
		yield return StartCoroutine(FadeIn());
		EventCast reimu = CreateCast(CharType.Reimu);
		EventCast cirno = CreateCast(CharType.Cirno);
		EventCast rumia = CreateCast(CharType.Rumia);
		EventCast wriggle = CreateCast(CharType.Wriggle);
		EventCast mystia = CreateCast(CharType.Mystia);
		
		// 霊夢だけが画面の外から登場
		reimu.SetPosition(EventCast.Alignment.Outside_Left);
		cirno.SetPosition(EventCast.Alignment.Outside_Right);
		rumia.SetPosition(EventCast.Alignment.Outside_Right);
		wriggle.SetPosition(EventCast.Alignment.Outside_Right);
		mystia.SetPosition(EventCast.Alignment.Outside_Right);
		
		reimu.MoveTo(EventCast.Alignment.Center,1);
		yield return StartCoroutine(Wait(1));
		
		// SubtitleWindowを開く
		yield return StartCoroutine(AutoOpenWindow());
		
		// 霊夢が
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("仕方ない…永遠亭へ行きますかね…。", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(0.57f));
		
		// 霊夢が
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("とりあえず、竹林のほうを目指して、適当に進んでいけばいいんだっけ。\nあんまり行かないからなあうろ覚えだな…。", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(1.83f));
		
		// No MoveToTop precedes this line, so Reimu, who was brought forward for the previous
		// line, stays in front while it is shown. At this point no other cast has yet moved on
		// stage.
		PrintSubtitleWithSpeed("待てい！", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(0.13f));
		
		// Reimu is already at Center, so this call targets her current slot while Cirno and Rumia
		// slide in from the right. The single Wait(1) covers all three moves.
		reimu.MoveTo(EventCast.Alignment.Center,1);
		cirno.MoveTo(EventCast.Alignment.Mid_Right,1);
		rumia.MoveTo(EventCast.Alignment.Right,1);
		yield return StartCoroutine(Wait(1));
		
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("なによ。\nチルノにルーミアじゃない。何か用？\nわたし忙しいんだけど。", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(1.2f));
		
		MoveToTop(cirno);
		PrintSubtitleWithSpeed("こないだはよくもやってくれたわね！\nアタイたちと勝負しなさい！", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(1.07f));
		
		MoveToTop(rumia);
		PrintSubtitleWithSpeed("そーだそーだ！", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(0.23f));
		
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("はあ…アンタたちも懲りないわねえ…。\n相手にしてるヒマなんてないわよ。", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(1.2f));
		
		MoveToTop(cirno);
		PrintSubtitleWithSpeed("そんなこと言って逃げるつもりか～？\n博麗の巫女も大したことないな！", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(1.13f));
		
		MoveToTop(rumia);
		PrintSubtitleWithSpeed("そーだそーだ！", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(0.23f));
		
		MoveToTop(cirno);
		PrintSubtitleWithSpeed("それに、今回はこっちにも助っ人がいるんだぞ！", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(0.73f));
		
		// The swap is one batch of four unyielded moves. Cirno and Rumia go back to Outside_Right
		// while Mystia and Wriggle enter the Mid_Right and Right slots those two held. The
		// following Wait(1) covers both directions.
		cirno.MoveTo(EventCast.Alignment.Outside_Right,1);
		rumia.MoveTo(EventCast.Alignment.Outside_Right,1);
		mystia.MoveTo(EventCast.Alignment.Mid_Right,1);
		wriggle.MoveTo(EventCast.Alignment.Right,1);
		yield return StartCoroutine(Wait(1));
		
		MoveToTop(wriggle);
		PrintSubtitleWithSpeed("えーっと…なにが始まるの？\n新しい遊びがどうのこうのってチルノに聞いたんだけど…。", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(1.4f));
		
		MoveToTop(mystia);
		PrintSubtitleWithSpeed("このへんでいいんだっけ…？。\nあれ？そういえば大ちゃんは？", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(1f));
		
		MoveToTop(wriggle);
		PrintSubtitleWithSpeed("さっきまで一緒にいたけど、なんかチルノと話してたあと、どっか走ってったよ。\nトイレとかじゃない？", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(1.63f));
		
		MoveToTop(mystia);
		PrintSubtitleWithSpeed("そっかー。", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(0.17f));
		
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("またお前らかー！", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(0.27f));
		
		MoveToTop(wriggle);
		PrintSubtitleWithSpeed("ええええええ！？", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(0.27f));
		
		MoveToTop(mystia);
		PrintSubtitleWithSpeed("な、なに！？", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(0.2f));
		
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("二度と絡んでこないようにギッタンギッタンにしてあげるわよ！", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(0.97f));
		
		
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());
		print("end EventPlot_0302_10");
		
		Clean();
	}
	
}
