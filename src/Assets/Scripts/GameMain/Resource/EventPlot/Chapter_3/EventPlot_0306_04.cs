/*
 * Plays a short post-duel scene as a coroutine. It fades in, slides two casts in from opposite
 * edges, opens the dialogue window and alternates speakers line by line. Before fading out and
 * calling Clean, it grants Sakuya's level-2 unlock once. Each line keeps the same order: MoveToTop
 * raises the speaker, PrintSubtitleWithSpeed starts the text, and WaitSubtitle is awaited before
 * the next speaker.
 */
using System.Collections;
using UnityEngine;

// ★デュエル後1
public class EventPlot_0306_04 : EventPlot {
	protected override IEnumerator PlaySub() {
		// Every subtitle in the scene shares this one text speed, so changing it changes the pace
		// of all lines at once.
		const float s = 0.06666667f;
		print("begin EventPlot_0306_04");
		
		yield return StartCoroutine(FadeIn());
		
		// キャストの配置
		
		EventCast sakuya = CreateCast(CharType.Sakuya);
		EventCast udonge = CreateCast(CharType.Udonge);
		sakuya.SetPosition(EventCast.Alignment.Outside_Left);
		udonge.SetPosition(EventCast.Alignment.Outside_Right);
		sakuya.MoveTo(EventCast.Alignment.Mid_Left, 1f, iTween.EaseType.easeOutBack);
		udonge.MoveTo(EventCast.Alignment.Mid_Right, 1f, iTween.EaseType.easeOutBack);
		
		// Waits the same 1 second given to both MoveTo calls, so the dialogue starts after the
		// slide-in has ended.
		yield return StartCoroutine(Wait(1f));
		
		
		// ウィンドウが開くまで少し待つ
		// 目安：0.5 ～ 1 秒
		yield return StartCoroutine(AutoOpenWindow(0.5f));
		
		
		MoveToTop(udonge);
		PrintSubtitleWithSpeed("あいたたたた…。", s);
		// Each wait argument is written as the difference of two literals; here 0.5f-0.23f gives
		// 0.27.
		yield return StartCoroutine(WaitSubtitle(0.5f-0.23f));
		
		MoveToTop(sakuya);
		PrintSubtitleWithSpeed(
			"あら、案外他愛もないのね。\n" +
			"主を守る盾としてはいささか物足りないわよ？",
		s);
		yield return StartCoroutine(WaitSubtitle(2.33f-1.13f));
		
		MoveToTop(udonge);
		PrintSubtitleWithSpeed("次は…次は負けません！", s);
		yield return StartCoroutine(WaitSubtitle(3.67f-3.3f));
		
		MoveToTop(sakuya);
		PrintSubtitleWithSpeed(
			"楽しみにしてるわ。\n" +
			"私はお嬢様を守るため、常に完全を目指しているの。",
		s);
		yield return StartCoroutine(WaitSubtitle(5.33f-4.16f));
		
		MoveToTop(sakuya);
		PrintSubtitleWithSpeed(
			"そのためには死をも厭わぬ覚悟…。\n" +
			"あなたにはその覚悟はあるのかしら？",
		s);
		yield return StartCoroutine(WaitSubtitle(7-5.83f));
		
		MoveToTop(udonge);
		PrintSubtitleWithSpeed(
			"こう見えてもわたしも元軍人です。\n" +
			"それに、使える主はあなたよりも多いのです。\n" +
			"わたしは…もっと強くなる！",
		s);
		yield return StartCoroutine(WaitSubtitle(9.33f-7.53f));
		
		MoveToTop(sakuya);
		PrintSubtitleWithSpeed(
			"フフフ…\n" +
			"切磋琢磨すべきライバルが多いのは幸せな事…。",
		s);
		yield return StartCoroutine(WaitSubtitle(10.86f-9.93f));
		
		MoveToTop(sakuya);
		PrintSubtitleWithSpeed(
			"あなたがそれに値すべき人物である事を、心から願うわ。",
		s);
		yield return StartCoroutine(WaitSubtitle(11.93f-11.06f));
		
		
		// アンロックで、音を鳴らして画面中央テキスト表示。
		if (SaveData.IsCharUnlocked(CharType.Sakuya, 2) == false) {
			PlaySE(EventSE.Unlock);
			SystemMessage("十六夜咲夜★★が使用可能になりました。");
			yield return StartCoroutine(WaitSubtitle(0f));  // フリーズ防止
			// The unlock is saved only after the message's wait returns, so nothing is written
			// until the coroutine resumes past the notice.
			SaveData.UnlockChar(CharType.Sakuya, 2);
		}
		
		// 0.5秒待ってフェードアウトして終了
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());
		
		print("end EventPlot_0306_04");
		Clean();
	}
}
