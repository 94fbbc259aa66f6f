/*
 * Plays the scene before the Reimu versus Remilia fight with five casts. Reimu stands in the
 * middle, Remilia and Alice are to her left, and Koakuma and Lilywhite are on the right. Lilywhite
 * is created off-screen and brought in only after Koakuma's second line, while Koakuma shifts
 * inward to make room. The dialogue then moves among all five speakers. No buff or unlock follows,
 * and the coroutine ends with the usual wait, fade out and Clean.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 第一話霊夢VSレミリア前イベント
/// 博麗霊夢、レミリア・スカーレット、アリス・マーガトロイド、小悪魔、リリーホワイト
/// </summary>
public class EventPlot_0102_00 : EventPlot {
	public EventPlot_0102_00() : base() {}

	// Plotを継承して、必ずこのPlaySubを実装する
	protected override IEnumerator PlaySub () {
		print("begin EventPlot_0102_00");

		// 開始演出・フェードイン
		yield return StartCoroutine(FadeIn());

		// 役者生成
		EventCast cf_reimu = CreateCast(CharType.Reimu);
		EventCast cf_remilia = CreateCast(CharType.Remilia);
		EventCast cf_alice = CreateCast(CharType.Alice);
		EventCast cf_lilywhite = CreateCast(CharType.Lilywhite);
		EventCast cf_koakuma = CreateCast(CharType.Koakuma);

		// 役者位置指定
		cf_reimu.SetPosition(EventCast.Alignment.Outside_Left);
		cf_remilia.SetPosition(EventCast.Alignment.Outside_Left);
		cf_alice.SetPosition(EventCast.Alignment.Outside_Left);
		cf_lilywhite.SetPosition(EventCast.Alignment.Outside_Right);
		// Lilywhite and Koakuma both start at Outside_Right, but only Koakuma moves in the opening
		// layout, taking the Right slot.
		cf_koakuma.SetPosition(EventCast.Alignment.Outside_Right);
		cf_reimu.MoveTo(EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);
		cf_remilia.MoveTo(EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		cf_alice.MoveTo(EventCast.Alignment.Left, 1.0f, iTween.EaseType.easeOutBack);
		// Reimu takes Center here, unlike the earlier events where she stands at Mid_Left, because
		// Remilia and Alice occupy Mid_Left and Left.
		cf_koakuma.MoveTo(EventCast.Alignment.Right, 1.0f, iTween.EaseType.easeOutBack);

		// 少し待つ
		yield return StartCoroutine(Wait(1.0f));

		// 自動字幕ウィンドウを開く
		yield return StartCoroutine(AutoOpenWindow(0.5f));

		// 小悪魔
		MoveToTop(cf_koakuma);
		PrintSubtitleWithSpeed("あ、みなさんいいところに！\nお嬢様も！", 0.3f / 4.5f);
		yield return StartCoroutine(WaitSubtitle(1.27f));

		// レミリア
		MoveToTop(cf_remilia);
		PrintSubtitleWithSpeed("落ち着きなさい。何があったの？", 0.3f / 4.5f);
		yield return StartCoroutine(WaitSubtitle(1.0f));

		// 小悪魔・リリー登場
		MoveToTop(cf_koakuma);
		PrintSubtitleWithSpeed("き、来た！", 0.3f / 4.5f);
		// Koakuma's move starts only after this 0.33f pause, so the line appears before the layout
		// changes.
		yield return StartCoroutine(WaitSubtitle(0.33f));
		cf_koakuma.MoveTo(EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
		// Koakuma steps from Right to Mid_Right while Lilywhite takes Right, so the two right-side
		// casts end in different slots. The Wait(1.0f) below covers both 1.0f moves.
		cf_lilywhite.MoveTo(EventCast.Alignment.Right, 1.0f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine(Wait(1.0f));

		// リリー
		MoveToTop(cf_lilywhite);
		PrintSubtitleWithSpeed("ふにゃ～。\nみなさ～～～～ん、春ですよ～～～～～～～～。\nあはははは。", 0.3f / 4.5f);
		// This three-row line is followed by a 2.33f pause.
		yield return StartCoroutine(WaitSubtitle(2.33f));

		// 霊夢
		MoveToTop(cf_reimu);
		PrintSubtitleWithSpeed("なにこれ、リリーホワイトじゃない。\n…にしてはなんか様子がおかしいけど。", 0.3f / 4.5f);
		yield return StartCoroutine(WaitSubtitle(2.4f));

		// 小悪魔
		MoveToTop(cf_koakuma);
		PrintSubtitleWithSpeed("そ、そうなんです。\n散歩してたら、いきなり襲いかかってきて…。", 0.3f / 4.5f);
		yield return StartCoroutine(WaitSubtitle(2.07f));

		// レミリア
		MoveToTop(cf_remilia);
		PrintSubtitleWithSpeed("なんか、ものすごいテンションね。", 0.3f / 4.5f);
		yield return StartCoroutine(WaitSubtitle(1.07f));

		// アリス
		MoveToTop(cf_alice);
		PrintSubtitleWithSpeed("止めないと、季節のめぐりがメチャクチャになっちゃったりしてね。", 0.3f / 4.5f);
		yield return StartCoroutine(WaitSubtitle(2.07f));

		// 霊夢
		MoveToTop(cf_reimu);
		PrintSubtitleWithSpeed("まったく冗談じゃないわ。\nそんなことになったら、また異変だなんだかんだって働かされるじゃない。", 0.3f / 4.5f);
		// The longest pause in this event, 3.13f, follows Reimu's two-row complaint.
		yield return StartCoroutine(WaitSubtitle(3.13f));

		// レミリア
		MoveToTop(cf_remilia);
		PrintSubtitleWithSpeed("ならどうするのかしら？", 0.3f / 4.5f);
		yield return StartCoroutine(WaitSubtitle(0.73f));

		// 霊夢
		MoveToTop(cf_reimu);
		PrintSubtitleWithSpeed("簡単よ。\n面倒事は、小さいうちに片付ければいいわ。", 0.3f / 4.5f);
		yield return StartCoroutine(WaitSubtitle(1.67f));

		// アリス
		MoveToTop(cf_alice);
		PrintSubtitleWithSpeed("いやな予感しかしないわ…。", 0.3f / 4.5f);
		yield return StartCoroutine(WaitSubtitle(0.87f));

		// レミリア
		MoveToTop(cf_remilia);
		PrintSubtitleWithSpeed("あら、人形使いと意見が初めて一致したかもね。", 0.3f / 4.5f);
		yield return StartCoroutine(WaitSubtitle(1.47f));

		// 霊夢
		MoveToTop(cf_reimu);
		PrintSubtitleWithSpeed("たった一つの冴えたやり方、ってやつよ。\nさあ、いくわよ！", 0.3f / 4.5f);
		// The final line's 1.87f pause is followed by the usual Wait(0.5f) before the fade out.
		yield return StartCoroutine(WaitSubtitle(1.87f));

		// 終了演出・フェードアウト
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());

		print("end EventPlot_0102_00");
		Clean();
	}
}
