/*
 * Runs a post-duel conversation between Komachi and Tewi as a coroutine. It fades in, slides both
 * casts from off-screen edges to the middle positions and opens the window. Lines then alternate:
 * MoveToTop raises the speaker before each PrintSubtitleWithSpeed, and a WaitSubtitle is awaited
 * after it. At the end it grants Komachi's level-1 unlock if that is not yet saved, then fades out
 * and calls Clean after every await has finished.
 */
using System.Collections;
using UnityEngine;

// ★デュエル後1
public class EventPlot_0306_05 : EventPlot {
	protected override IEnumerator PlaySub() {
		const float s = 0.06666667f;
		print("begin EventPlot_0306_05");
		
		yield return StartCoroutine(FadeIn());
		
		// キャストの配置
		
		EventCast komachi = CreateCast(CharType.Komachi);
		EventCast tewi = CreateCast(CharType.Tewi);
		komachi.SetPosition(EventCast.Alignment.Outside_Left);
		tewi.SetPosition(EventCast.Alignment.Outside_Right);
		// Both MoveTo calls start in the same frame with no yield between them, so the two casts
		// slide in together rather than one after the other.
		komachi.MoveTo(EventCast.Alignment.Mid_Left, 1f, iTween.EaseType.easeOutBack);
		tewi.MoveTo(EventCast.Alignment.Mid_Right, 1f, iTween.EaseType.easeOutBack);
		
		yield return StartCoroutine(Wait(1f));
		
		
		// ウィンドウが開くまで少し待つ
		yield return StartCoroutine(AutoOpenWindow(0.5f));
		
		
		MoveToTop(komachi);
		PrintSubtitleWithSpeed("ふーん…。", s);
		yield return StartCoroutine(WaitSubtitle(0.5f-0.33f));
		
		MoveToTop(tewi);
		PrintSubtitleWithSpeed("？\n何ウサ？", s);
		yield return StartCoroutine(WaitSubtitle(0.66f-0.43f));
		
		MoveToTop(komachi);
		PrintSubtitleWithSpeed(
			"いやね、あたいは船頭が生業なんだけどさ、" +
			"サメを騙して船を使わずに海を渡ったウサギがいる、って" +
			"聞いてたもんでね。",
		s);
		yield return StartCoroutine(WaitSubtitle(3.14f-1.31f));
		
		// Komachi speaks twice in a row; repeating MoveToTop leaves her on top and keeps each
		// line's block self-contained.
		MoveToTop(komachi);
		PrintSubtitleWithSpeed("その本物を拝めたなー、と思ってさ。", s);
		yield return StartCoroutine(WaitSubtitle(4.2f-3.63f));
		
		MoveToTop(tewi);
		PrintSubtitleWithSpeed("ほほう！\n地獄でもわたしは有名なのか！\n照れるウサね～。", s);
		yield return StartCoroutine(WaitSubtitle(6.43f-5.43f));
		
		MoveToTop(komachi);
		PrintSubtitleWithSpeed(
			"ああ、結局は詐欺がバレてひどい目に遭った、ってとこまでね。" +
			"あいつは、こっち来たら間違いなく地獄行きだな！hahaha！" +
			"ってもっぱらの評判だよ。",
		s);
		yield return StartCoroutine(WaitSubtitle(8.8f-6.43f));
		
		MoveToTop(tewi);
		PrintSubtitleWithSpeed("な、なんだとー！", s);
		// 9.07f-8.8f gives about 0.27, one of the shorter waits in this scene.
		yield return StartCoroutine(WaitSubtitle(9.07f-8.8f));
		
		MoveToTop(komachi);
		PrintSubtitleWithSpeed("ははは、冗談冗談。\nそんな怒るなって（笑）。", s);
		yield return StartCoroutine(WaitSubtitle(9.84f-9.07f));
		
		MoveToTop(komachi);
		PrintSubtitleWithSpeed(
			"ま、こっちに来たときはちゃんとあたいが送り届けてやるよ。" +
			"地獄か極楽か…そのあとどうなるかは、" +
			"あたいの管轄外だからどうしようもないけどね。",
		s);
		yield return StartCoroutine(WaitSubtitle(12.11f-9.84f));
		
		MoveToTop(tewi);
		PrintSubtitleWithSpeed("お断りウサー！", s);
		yield return StartCoroutine(WaitSubtitle(12.34f-12.11f));
		
		
		// アンロックで、音を鳴らして画面中央テキスト表示。
		if (SaveData.IsCharUnlocked(CharType.Komachi, 1) == false) {
			PlaySE(EventSE.Unlock);
			SystemMessage("小野塚小町★が使用可能になりました。");
			yield return StartCoroutine(WaitSubtitle(0f));  // フリーズ防止
			SaveData.UnlockChar(CharType.Komachi, 1);
		}
		
		// 0.5秒待ってフェードアウトして終了
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());
		
		print("end EventPlot_0306_05");
		Clean();
	}
}
