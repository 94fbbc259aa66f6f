/*
 * Plays a scripted dialogue scene as a coroutine. After fading in, it creates five casts
 * off-screen and walks them into place. For each spoken line it raises the speaker with MoveToTop,
 * prints the text, and waits on WaitSubtitle before the next step. MoveTo calls are not awaited,
 * so several characters slide at once; a following Wait gives them time to arrive. The scene ends
 * by fading out and then calling Clean.
 */
using UnityEngine;
using System.Collections;

// 0304_10
public class EventPlot_0304_10 : EventPlot
{
	protected override IEnumerator PlaySub()
	{
		print("begin EventPlot_0304_10");
		
		yield return StartCoroutine(FadeIn());
		
		// All five casts are created up front, including the two who enter later. Udonge and Tewi
		// stay parked at Outside_Right until their own MoveTo calls.
		EventCast reimu = CreateCast(CharType.Reimu);
		EventCast ayaya = CreateCast(CharType.Ayaya);
		EventCast mokou = CreateCast(CharType.Mokou);
		EventCast udonge = CreateCast(CharType.Udonge);
		EventCast tewi = CreateCast(CharType.Tewi);

		reimu.SetPosition(EventCast.Alignment.Outside_Left);
		ayaya.SetPosition(EventCast.Alignment.Outside_Left);
		mokou.SetPosition(EventCast.Alignment.Outside_Left);
		udonge.SetPosition(EventCast.Alignment.Outside_Right);
		tewi.SetPosition(EventCast.Alignment.Outside_Right);
	
		// Only the three travellers walk in here. None of these moves is awaited, so the
		// Wait(1.0f) below is what lets them settle before the window opens.
		reimu.MoveTo(EventCast.Alignment.Mid_Left);
		ayaya.MoveTo(EventCast.Alignment.Mid_Right);
		mokou.MoveTo(EventCast.Alignment.Right);

		yield return StartCoroutine(Wait(1.0f));
		// AutoOpenWindow is awaited only once, before the first subtitle is printed.
		yield return StartCoroutine(AutoOpenWindow());
		MoveToTop(reimu);	PrintSubtitleWithSpeed("やれやれ、ようやく竹林までついたわね。");
		// The float passed to each WaitSubtitle grows with the line's length: 1.5f goes with the
		// two-line remark that follows, 0.33f with the short reply after it. Keep that relation
		// when editing text.
		yield return StartCoroutine(WaitSubtitle(0.63f));
		MoveToTop(ayaya);	PrintSubtitleWithSpeed("ここを超えれば永遠亭ですね。\n道に詳しい妹紅さんもいますし、問題なく到着できそうですね。");
		yield return StartCoroutine(WaitSubtitle(1.5f));
		MoveToTop(reimu);	PrintSubtitleWithSpeed("だといいんだけどね。");
		yield return StartCoroutine(WaitSubtitle(0.33f));
		MoveToTop(mokou);	PrintSubtitleWithSpeed("もうじき見えてくるはずだけど…。");
		yield return StartCoroutine(WaitSubtitle(0.53f));
					// No MoveToTop precedes this shout, so the last raised cast, Mokou, stays on
					// top while it shows. The speaker walks in only after it.
					PrintSubtitleWithSpeed("待つウサ！");
		yield return StartCoroutine(WaitSubtitle(0.17f));
		
		// Tewi enters at Mid_Right while the other three shift left to make room, all moving
		// together.
		tewi.MoveTo(EventCast.Alignment.Mid_Right);
		reimu.MoveTo(EventCast.Alignment.Center);
		ayaya.MoveTo(EventCast.Alignment.Mid_Left);
		mokou.MoveTo(EventCast.Alignment.Left);
		
		yield return StartCoroutine(Wait(1.0f));
		MoveToTop(tewi);	PrintSubtitleWithSpeed("なんだかずいぶん大人数ウサねえ。\nいったい何事ウサ？");
		yield return StartCoroutine(WaitSubtitle(0.9f));
		MoveToTop(reimu);	PrintSubtitleWithSpeed("永琳に用があるのよ。\n通らせてもらうわよ。");
		yield return StartCoroutine(WaitSubtitle(0.73f));
		MoveToTop(tewi);	PrintSubtitleWithSpeed("お師匠様？\nいまいないウサよ。");
		yield return StartCoroutine(WaitSubtitle(0.53f));
		MoveToTop(reimu);	PrintSubtitleWithSpeed("いない？\nどこに行ったのよ。");
		yield return StartCoroutine(WaitSubtitle(0.5f));
		MoveToTop(tewi);	PrintSubtitleWithSpeed("さあ？\n知らないウサ♪");
		yield return StartCoroutine(WaitSubtitle(0.4f));
		MoveToTop(reimu);	PrintSubtitleWithSpeed("…まあいいわ。\nともかく永遠亭まで行けばわかることよ。");
		yield return StartCoroutine(WaitSubtitle(0.93f));
		MoveToTop(tewi);	PrintSubtitleWithSpeed("だからいないって言ってるのに！");
		yield return StartCoroutine(WaitSubtitle(0.5f));
		MoveToTop(reimu);	PrintSubtitleWithSpeed("まったく信用出来ないわね。");
		yield return StartCoroutine(WaitSubtitle(0.43f));
		MoveToTop(tewi);	PrintSubtitleWithSpeed("しょうがないウサねえ…。\nおーい、鈴仙ー！鈴仙ー！");
		yield return StartCoroutine(WaitSubtitle(0.87f));
		
		// Tewi steps aside to Right so Udonge can take the Mid_Right slot she vacates.
		tewi.MoveTo(EventCast.Alignment.Right);
		udonge.MoveTo(EventCast.Alignment.Mid_Right);

		yield return StartCoroutine(Wait(1.0f));
		MoveToTop(udonge);	PrintSubtitleWithSpeed("なによ、てゐ。\nどうしたの？");
		yield return StartCoroutine(WaitSubtitle(0.5f));
		MoveToTop(tewi);	PrintSubtitleWithSpeed("こいつらに言ってやってよ。\nお師匠様はいない、って。");
		yield return StartCoroutine(WaitSubtitle(0.9f));
		MoveToTop(udonge);	PrintSubtitleWithSpeed("あれ、みなさんこんにちは。\nてゐの言うとおり、お師匠様はおでかけになられてお留守なんですよ。");
		yield return StartCoroutine(WaitSubtitle(1.57f));
		MoveToTop(tewi);	PrintSubtitleWithSpeed("ちなみに姫様は寝てるけどね。");
		yield return StartCoroutine(WaitSubtitle(0.47f));
		MoveToTop(reimu);	PrintSubtitleWithSpeed("ふうむ…。\nまあうどんげがそう言うならそうなんでしょうね。");
		yield return StartCoroutine(WaitSubtitle(1.0f));
		MoveToTop(tewi);	PrintSubtitleWithSpeed("ひどい差別ウサ！");
		yield return StartCoroutine(WaitSubtitle(0.27f));
		MoveToTop(mokou);	PrintSubtitleWithSpeed("普段が普段だからなあ…。");
		yield return StartCoroutine(WaitSubtitle(0.4f));
		MoveToTop(ayaya);	PrintSubtitleWithSpeed("仕方ないですね、扱いに差が出ても。");
		yield return StartCoroutine(WaitSubtitle(0.57f));
		MoveToTop(tewi);	PrintSubtitleWithSpeed("なにを～？\nあんないい加減な新聞作ってるやつに言われたくないウサ！");
		yield return StartCoroutine(WaitSubtitle(1.13f));
		MoveToTop(ayaya);	PrintSubtitleWithSpeed("ちょっとした誇張とウソを一緒にしないでください！");
		yield return StartCoroutine(WaitSubtitle(0.8f));
		MoveToTop(tewi);	PrintSubtitleWithSpeed("ムカー！");
		yield return StartCoroutine(WaitSubtitle(0.13f));
		// Tewi leaves only after her last line's wait ends, so her exit follows the text.
		tewi.MoveTo(EventCast.Alignment.Outside_Right);
		
		yield return StartCoroutine(Wait(1.0f));
		MoveToTop(mokou);	PrintSubtitleWithSpeed("なんだあいつ。\nどっか行っちゃったぞ。");
		yield return StartCoroutine(WaitSubtitle(0.67f));
		MoveToTop(ayaya);	PrintSubtitleWithSpeed("しょせんウサギごときでは烏天狗の敵ではないということですよ。");
		yield return StartCoroutine(WaitSubtitle(1.0f));
		MoveToTop(reimu);	PrintSubtitleWithSpeed("何やってんのよ…。\nそんなことよりうどんげ、永琳はいったいどこへ行ったの？");
		yield return StartCoroutine(WaitSubtitle(1.27f));
		MoveToTop(udonge);	PrintSubtitleWithSpeed("あ、はい、お師匠様は今…。");
		yield return StartCoroutine(WaitSubtitle(0.43f));
		MoveToTop(mokou);	PrintSubtitleWithSpeed("あ、危ない！");
		yield return StartCoroutine(WaitSubtitle(0.2f));
		
		// These moves pass an extra 0.2f argument, unlike the earlier entrances. Mokou is pushed
		// to Outside_Left and is not moved or raised again in this scene.
		tewi.MoveTo(EventCast.Alignment.Center, 0.2f);
		reimu.MoveTo(EventCast.Alignment.Mid_Left, 0.2f);
		ayaya.MoveTo(EventCast.Alignment.Left, 0.2f);
		mokou.MoveTo(EventCast.Alignment.Outside_Left, 0.2f);
		
		yield return StartCoroutine(Wait(1.0f));
		MoveToTop(tewi);	PrintSubtitleWithSpeed("チッ、外したウサ！");
		yield return StartCoroutine(WaitSubtitle(0.3f));
		MoveToTop(reimu);	PrintSubtitleWithSpeed("何するのよ、てゐ！");
		yield return StartCoroutine(WaitSubtitle(0.3f));
		MoveToTop(tewi);	PrintSubtitleWithSpeed("ふっふっふ、ウサギを侮るやつには天罰が下るウサ！");
		yield return StartCoroutine(WaitSubtitle(0.8f));
		// Tewi and then Udonge exit right one at a time. Each exit follows her own line and a
		// Wait(1.0f).
		tewi.MoveTo(EventCast.Alignment.Outside_Right, 0.2f);
		
		yield return StartCoroutine(Wait(1.0f));
		MoveToTop(udonge);	PrintSubtitleWithSpeed("ま、待ちなさい、てゐ！");
		yield return StartCoroutine(WaitSubtitle(0.37f));
		udonge.MoveTo(EventCast.Alignment.Outside_Right, 0.2f);
		
		yield return StartCoroutine(Wait(1.0f));
		MoveToTop(reimu);	PrintSubtitleWithSpeed("ま、待ちなさい、二人とも！\n永琳はどこ行ったのよ！");
		yield return StartCoroutine(WaitSubtitle(0.87f));
		MoveToTop(ayaya);	PrintSubtitleWithSpeed("追いましょう、霊夢さん！");
		yield return StartCoroutine(WaitSubtitle(0.4f));
		// Reimu and Aya leave together. The shorter Wait(0.5f) leaves less time before FadeOut
		// than the mid-scene pauses.
		reimu.MoveTo(EventCast.Alignment.Outside_Right, 0.2f);
		ayaya.MoveTo(EventCast.Alignment.Outside_Right, 0.2f);

		yield return StartCoroutine(Wait(0.5f));

		yield return StartCoroutine(FadeOut());

		print("end EventPlot_0304_10");
		
		Clean();
	}
}
