/*
 * Plays a two-part introduction with six casts and makes no save-data changes. eirin, sakuya and
 * keine slide in and speak. Then one group of moves swaps them for udonge, youmu and komachi in
 * the same Center, Left and Right spots, and the second trio speaks before the fade-out.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0308_10 : EventPlot {
	protected override IEnumerator PlaySub()
	{
		print ("begin EventPlot_0308_10");

		yield return StartCoroutine(FadeIn());

		// キャラ登録
		var eirin = CreateCast(CharType.Eirin);
		var udonge = CreateCast(CharType.Udonge);
		var sakuya = CreateCast(CharType.Sakuya);
		var youmu = CreateCast(CharType.Youmu);
		var keine = CreateCast(CharType.Keine);
		var komachi = CreateCast(CharType.Komachi);

		// udonge, youmu and komachi are placed off screen now and stay hidden through the first
		// exchange.
		eirin.SetPosition(EventCast.Alignment.Outside_Left);
		udonge.SetPosition(EventCast.Alignment.Outside_Left);
		sakuya.SetPosition(EventCast.Alignment.Outside_Left);
		youmu.SetPosition(EventCast.Alignment.Outside_Left);
		keine.SetPosition(EventCast.Alignment.Outside_Right);
		komachi.SetPosition(EventCast.Alignment.Outside_Right);

		eirin.MoveTo(EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);
		sakuya.MoveTo(EventCast.Alignment.Left, 1.0f, iTween.EaseType.easeOutBack);
		keine.MoveTo(EventCast.Alignment.Right, 1.0f, iTween.EaseType.easeOutBack);

		yield return StartCoroutine(Wait(1.0f));
		yield return StartCoroutine(AutoOpenWindow(0.5f));

		//テキスト設定
		MoveToTop(eirin); PrintSubtitleWithSpeed("さて、とりあえず本編からは外れて、毎度おなじみのボスラッシュのお時間です。");yield return StartCoroutine(WaitSubtitle(1.23f));
		MoveToTop(sakuya); PrintSubtitleWithSpeed("もちろん私達を倒した後は…。"); yield return StartCoroutine(WaitSubtitle(0.47f));
		MoveToTop(keine); PrintSubtitleWithSpeed("さらなるお楽しみが待ってるぞ。"); yield return StartCoroutine(WaitSubtitle(0.5f));

		// All six 1.0f moves start together. Each outgoing cast leaves by the side it came from
		// while a newcomer takes its spot, and the Wait(1.0f) below matches the tween length.
		eirin.MoveTo(EventCast.Alignment.Outside_Left, 1.0f, iTween.EaseType.easeOutBack);
		udonge.MoveTo(EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);
		sakuya.MoveTo(EventCast.Alignment.Outside_Left, 1.0f, iTween.EaseType.easeOutBack);
		youmu.MoveTo(EventCast.Alignment.Left, 1.0f, iTween.EaseType.easeOutBack);
		keine.MoveTo(EventCast.Alignment.Outside_Right, 1.0f, iTween.EaseType.easeOutBack);
		komachi.MoveTo(EventCast.Alignment.Right, 1.0f, iTween.EaseType.easeOutBack);

		yield return StartCoroutine(Wait(1.0f));
		
		// The second trio shares one sentence across three lines, each with its own short
		// WaitSubtitle.
		MoveToTop(udonge); PrintSubtitleWithSpeed("もちろん、黙って通すつもりはありませんよ。"); yield return StartCoroutine(WaitSubtitle(0.7f));
		MoveToTop(youmu); PrintSubtitleWithSpeed("本気の私達が…。"); yield return StartCoroutine(WaitSubtitle(0.27f));
		MoveToTop(komachi); PrintSubtitleWithSpeed("相手してやるよ！"); yield return StartCoroutine(WaitSubtitle(0.27f));

		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());

		print ("end EventPlot_0308_10");

		// 消去
		Clean();
	}
}
