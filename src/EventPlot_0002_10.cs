/*
 * Plays a three-character scene. Two casts enter from the left and talk. A third cast, parked at
 * the right edge, slides to Mid_Right only after it is called out. The rest alternates subtitle
 * lines and ends with a 0.5 s Wait, FadeOut and Clean.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0002_10 : EventPlot
{
	public EventPlot_0002_10 ()
	{
	}

	protected override IEnumerator	PlaySub () {
		print ("begin EventPlot_0002_10");
		
		// フェードイン
		yield return StartCoroutine (FadeIn ());
		
		// キャストを出す
		EventCast	reimu = CreateCast (CharType.Reimu);
		EventCast	marisa = CreateCast (CharType.Marisa);
		EventCast	meirin = CreateCast (CharType.Meirin);
		
		// 場所を決めて
		reimu.SetPosition (EventCast.Alignment.Outside_Left);
		marisa.SetPosition (EventCast.Alignment.Outside_Left);
		// meirin is placed off-screen but not moved with the other two, so it stays hidden until
		// the MoveTo after marisa's line.
		meirin.SetPosition (EventCast.Alignment.Outside_Right);
		// 移動させる
		reimu.MoveTo (EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		marisa.MoveTo (EventCast.Alignment.Left, 1.0f, iTween.EaseType.easeOutBack);
		// 出揃うまでちょっと待つ
		yield return StartCoroutine (Wait (1.0f));
		
		// ウィンドウ表示
		yield return StartCoroutine (AutoOpenWindow (0.5f));
		
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("さあ、紅魔館についたわね。", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (0.87f));
		
		MoveToTop (marisa);
		PrintSubtitleWithSpeed ("おーい、門番。\nレミリアはいるかー？", 1.0f / 15);
		// 18 / 15f is 1.2 s.
		yield return StartCoroutine (WaitSubtitle (18 / 15f));
		
		// The un-yielded slide is covered by the Wait(1.0f) below, so the next line starts once
		// the 1.0 s move is over.
		meirin.MoveTo (EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine (Wait (1.0f));
		
		MoveToTop (meirin);
		PrintSubtitleWithSpeed ("おや、これはお揃いで。\nお嬢様はおられますが…お休み中です。まだ、陽が高いですからね。", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (2.87f));
		
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("あらそう。\nじゃ、勝手に上がって待たせてもらうわ。", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (1.67f));
		
		MoveToTop (marisa);
		PrintSubtitleWithSpeed ("私もちょっと本を…じゃなくて、パチュリーに用事があるから、通してもらうぜ。", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (2.47f));
		
		MoveToTop (meirin);
		PrintSubtitleWithSpeed ("ちょ、ちょっと待ってください。\nそんなことされたら私が咲夜さんに怒られます！\nどうかお引取りを…。", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (3.27f));
		
		MoveToTop (marisa);
		PrintSubtitleWithSpeed ("って言われて帰ると思うか？", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (0.87f));
		
		MoveToTop (meirin);
		PrintSubtitleWithSpeed ("ですよねー…（涙）。", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (0.67f));
		
		// meirin speaks twice in a row, yet MoveToTop is called again before the second line.
		MoveToTop (meirin);
		PrintSubtitleWithSpeed ("しかし、タダでは通せません！\nどうしてもこの門をくぐりたければ、私の屍を乗り越えて行ってもらいましょう！", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (3.47f));
		
		MoveToTop (marisa);
		PrintSubtitleWithSpeed ("いいねぇ。\n私はわかりやすくて好きだぜ、そういうの。", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (1.73f));

		// 余韻
		yield return StartCoroutine (Wait (0.5f));
		
		// フェードとか
		yield return StartCoroutine (FadeOut ());
		
		print ("end EventPlot_0002_10");
		// Clean runs only after the yielded FadeOut completes.
		Clean ();
	}
}
