/*
 * Plays a four-character scene in two stages. First two casts slide in and talk. Then a regrouping
 * moves one of them aside and brings in two casts that were parked off-screen until that point.
 * Lines alternate speakers through MoveToTop, PrintSubtitleWithSpeed and a yielded WaitSubtitle.
 * The scene ends with a 0.5 s Wait, FadeOut and Clean.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0002_00 : EventPlot
{
	public EventPlot_0002_00 ()
	{
	}

	protected override IEnumerator	PlaySub () {
		print ("begin EventPlot_0002_00");
		
		// フェードイン
		yield return StartCoroutine (FadeIn ());
		
		// キャストを出す
		EventCast	reimu = CreateCast (CharType.Reimu);
		EventCast	marisa = CreateCast (CharType.Marisa);
		EventCast	cirno = CreateCast (CharType.Cirno);
		// All four casts are created up front. The last two stay out of view until the MoveTo
		// calls partway through.
		EventCast	daiyousei = CreateCast (CharType.Daiyousei);
		
		// 場所を決めて
		reimu.SetPosition (EventCast.Alignment.Outside_Left);
		marisa.SetPosition (EventCast.Alignment.Outside_Right);
		cirno.SetPosition (EventCast.Alignment.Outside_Right);
		// marisa, cirno and daiyousei all start at Outside_Right. Only marisa leaves at first, so
		// the other two wait there unseen.
		daiyousei.SetPosition (EventCast.Alignment.Outside_Right);
		
		// 移動させる
		reimu.MoveTo (EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		marisa.MoveTo (EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
		
		// 出揃うまでちょっと待つ
		yield return StartCoroutine (Wait (1.0f));
		
		// ウィンドウ表示
		yield return StartCoroutine (AutoOpenWindow (0.5f));
		
		// 台詞いれて喋る
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("ふむ、美鈴のほかに、妖精メイドの増援がいるわね。", 1.0f / 15);
		// 24 / 15f is 1.6 s, and 18/15f below is 1.2 s.
		yield return StartCoroutine (WaitSubtitle (24 / 15f));
		
		MoveToTop (marisa);
		PrintSubtitleWithSpeed ("ははは、あの程度の連中なら訳ないぜ！", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (18/15f));
		
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("でしょうね。\nでも、せっかくだからこっちも1パーティ増やしてみましょう。", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (2.37f));
		
		// marisa moves from Mid_Right to Left, which frees Mid_Right for cirno. The three MoveTo
		// calls run together, and the Wait(1.0f) after them lets all of them finish before the
		// next line.
		marisa.MoveTo (EventCast.Alignment.Left, 1.0f, iTween.EaseType.easeOutBack);
		cirno.MoveTo (EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
		daiyousei.MoveTo (EventCast.Alignment.Right, 1.0f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine (Wait (1.0f));
		
		MoveToTop (cirno);
		PrintSubtitleWithSpeed ("あたいたちの出番ね！", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (0.67f));
		MoveToTop (daiyousei);
		PrintSubtitleWithSpeed ("わ、わたしもですか…？", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (0.73f));
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("ええ。二人は別働隊として頑張ってちょうだい。", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (1.47f));
		
		MoveToTop (marisa);
		PrintSubtitleWithSpeed ("どうやってこいつらに指示するんだ？", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (1.13f));
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("カンタンよ。\nキーボードの「Tabキー」を押せば、操作パーティを変更できるわ。", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (2.5f));
		
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("もしくは、数字キーの「1」を押してもチルノたちのパーティに操作が切り替わるのよ。元に戻したければ「2」を押せばいいわ。", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (3.87f));
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("数字キーは、それぞれのパーティ番号に対応しているの。番号は、画面の上から順に並んでいるわ。私と魔理沙のパーティが「2」で…。", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (4.1f));
		MoveToTop (daiyousei);
		PrintSubtitleWithSpeed ("わたしとチルノちゃんのパーティが「1」ですね。", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (1.43f));
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("そういうこと。さっきも言ったけど、「Tabキー」を押すと「1」→「2」→「1」→…という風に順番に切り替わるの。", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (3.53f));
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("あと、操作中じゃないパーティも、範囲内に敵がいれば自動で攻撃するし、あらかじめ移動場所を指定しておけば勝手に向かってくれるわ。", 1.0f / 15);
		// 63/15f is 4.2 s, and 42/15f below is 2.8 s.
		yield return StartCoroutine (WaitSubtitle (63/15f));
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("うまく画面を切り替えたりしながら、効率よくそれぞれのパーティに指示を出していってね。", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (42/15f));
		
		MoveToTop (cirno);
		PrintSubtitleWithSpeed ("まかしといて！\nよくわからないけど、あたいわかったよ！", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (27/15f));
		MoveToTop (daiyousei);
		PrintSubtitleWithSpeed ("…。", 1.0f / 15);
		// This is the shortest hold in the scene, 0.13 s.
		yield return StartCoroutine (WaitSubtitle (0.13f));
		
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("あと、見てもらえばわかるけど、チルノたちのところにも岩が増えてるでしょう？", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (2.47f));
		MoveToTop (cirno);
		PrintSubtitleWithSpeed ("あるわね！", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (0.33f));
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("そっちの岩もだいたい機能は一緒よ。", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (1.13f));
		
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("ただ、こっちの岩よりもちょっと脆いの。そのせいで壊れやすくなってるけど、これを壊しても勝ちにはならないわ。", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (3.53f));
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("もちろん、こっちの岩と同様、弾を当てればダメージはあたえられるわ。だから、あまりおろそかにしないほうがいいかもね。", 1.0f / 15);
		// 57/15f is 3.8 s.
		yield return StartCoroutine (WaitSubtitle (57/15f));
		
		MoveToTop (marisa);
		PrintSubtitleWithSpeed ("そろそろ行くか。\n門番も待ちくたびれてるだろうしな。", 1.0f / 15);
		// This is the last spoken line. The 0.5 s Wait then pauses before the fade.
		yield return StartCoroutine (WaitSubtitle (1.73f));
		
		// 余韻
		yield return StartCoroutine (Wait (0.5f));
		
		// フェードとか
		yield return StartCoroutine (FadeOut ());
		
		print ("end EventPlot_0002_00");
		// Clean runs only after the yielded FadeOut has finished.
		Clean ();
	}
}
