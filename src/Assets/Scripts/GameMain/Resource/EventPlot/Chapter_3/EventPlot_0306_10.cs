/*
 * Plays the scene before the duel with Kaguya's side; it sets up the fight and has no unlock or
 * reward step. Five casts are created off-screen. Reimu, ayaya and Udonge enter first, while
 * Kaguya and Tewi wait off the right edge until the dialogue calls them in. Every line uses the
 * same sequence: raise the speaker, print at the shared speed, then await WaitSubtitle. The scene
 * ends with a short wait, a fade-out and Clean.
 */
using System.Collections;
using UnityEngine;

// ★デュエル前
public class EventPlot_0306_10 : EventPlot {
	protected override IEnumerator PlaySub() {
		const float s = 0.06666667f;
		print("begin EventPlot_0306_10");
		
		yield return StartCoroutine(FadeIn());
		
		// キャストの配置
		
		EventCast reimu = CreateCast(CharType.Reimu);
		EventCast ayaya = CreateCast(CharType.Ayaya);
		EventCast kaguya = CreateCast(CharType.Kaguya);
		EventCast udonge = CreateCast(CharType.Udonge);
		EventCast tewi = CreateCast(CharType.Tewi);
		reimu.SetPosition(EventCast.Alignment.Outside_Left);
		ayaya.SetPosition(EventCast.Alignment.Outside_Left);
		kaguya.SetPosition(EventCast.Alignment.Outside_Right);
		udonge.SetPosition(EventCast.Alignment.Outside_Right);
		// Kaguya and Tewi share the right-hand off-screen spot with Udonge, but only Udonge moves
		// now. The other two stay hidden until after the line that interrupts her.
		tewi.SetPosition(EventCast.Alignment.Outside_Right);
		reimu.MoveTo(EventCast.Alignment.Mid_Left, 1f, iTween.EaseType.easeOutBack);
		// ayaya goes to the Left slot and Reimu to Mid_Left, so both stand on the left side
		// without taking the same position.
		ayaya.MoveTo(EventCast.Alignment.Left, 1f, iTween.EaseType.easeOutBack);
		udonge.MoveTo(EventCast.Alignment.Mid_Right, 1f, iTween.EaseType.easeOutBack);
		
		yield return StartCoroutine(Wait(1f));
		
		
		// ウィンドウが開くまで少し待つ
		yield return StartCoroutine(AutoOpenWindow(0.5f));
		
		
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("さてと…いよいよね。", s);
		yield return StartCoroutine(WaitSubtitle(0.5f-0.17f));
		
		MoveToTop(udonge);
		PrintSubtitleWithSpeed("あ、霊夢さん！", s);
		yield return StartCoroutine(WaitSubtitle(0.97f-0.74f));
		
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("うどんげ、永琳は帰ってきてるわよね？", s);
		yield return StartCoroutine(WaitSubtitle(1.94f-1.34f));
		
		MoveToTop(udonge);
		PrintSubtitleWithSpeed("ええ、お戻りになられました。\nただ…。", s);
		yield return StartCoroutine(WaitSubtitle(3.28f-2.61f));
		
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("ただ？", s);
		// 3.97f-3.87f gives about 0.1, the shortest wait in this scene.
		yield return StartCoroutine(WaitSubtitle(3.97f-3.87f));
		
		MoveToTop(udonge);
		PrintSubtitleWithSpeed(
			"戻られた途端、調合室にこもりきりになられてまして、" +
			"作業中だから誰もいれないように、とのことでした。",
		s);
		yield return StartCoroutine(WaitSubtitle(5.6f-3.97f));
		
		MoveToTop(reimu);
		PrintSubtitleWithSpeed(
			"そうはいかないのよ、こっちも急ぎの用なんだから。",
		s);
		yield return StartCoroutine(WaitSubtitle(7.77f-6.97f));
		
		MoveToTop(udonge);
		PrintSubtitleWithSpeed(
			"そう言われましても…。\n" +
			"師匠のご命令ですし、わたしもお通しするわけには…。",
		s);
		yield return StartCoroutine(WaitSubtitle(9.04f-7.77f));
		
		// No MoveToTop comes before this line, so Udonge stays on top while it prints; Tewi and
		// Kaguya only start moving after it.
		PrintSubtitleWithSpeed("騒々しいわね～。", s);
		yield return StartCoroutine(WaitSubtitle(9.31f-9.04f));
		
		// Tewi and Kaguya start moving together, and the 1-second wait matches their slide, so
		// Udonge's next line waits for both to arrive.
		tewi.MoveTo(EventCast.Alignment.Right, 1f, iTween.EaseType.easeOutBack);
		kaguya.MoveTo(EventCast.Alignment.Center, 1f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine(Wait(1f));
		
		MoveToTop(udonge);
		PrintSubtitleWithSpeed("あ、姫様！", s);
		yield return StartCoroutine(WaitSubtitle(10.65f-10.48f));
		
		MoveToTop(kaguya);
		PrintSubtitleWithSpeed("にぎやかだから目が覚めちゃったわよ。\nで、霊夢は何しに来たの？", s);
		yield return StartCoroutine(WaitSubtitle(12.38f-11.31f));
		
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("ちょっと閻魔からの依頼で、永琳に聞きたいことがあるのよ。", s);
		yield return StartCoroutine(WaitSubtitle(14.07f-13.14f));
		
		MoveToTop(kaguya);
		PrintSubtitleWithSpeed(
			"へ～。\n" +
			"でも、作業中の永琳には近寄らないほうがいいわよ。ものすごい集中してるから。",
		s);
		yield return StartCoroutine(WaitSubtitle(15.24f-13.84f));
		
		MoveToTop(tewi);
		PrintSubtitleWithSpeed("下手に近寄ると、矢で撃たれるウサ…。", s);
		yield return StartCoroutine(WaitSubtitle(15.88f-15.28f));
		
		MoveToTop(ayaya);
		PrintSubtitleWithSpeed("う～ん…困りましたね、霊夢さん。", s);
		yield return StartCoroutine(WaitSubtitle(16.37f-15.84f));
		
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("仕方ないじゃない。強行突破するより他ないわ。", s);
		yield return StartCoroutine(WaitSubtitle(17.21f-16.48f));
		
		MoveToTop(udonge);
		PrintSubtitleWithSpeed("ま、待ってください！\nどうかそればかりは…。", s);
		yield return StartCoroutine(WaitSubtitle(18.14f-17.37f));
		
		MoveToTop(kaguya);
		PrintSubtitleWithSpeed(
			"うーん…じゃ、こうしましょう！\n" +
			"わたしにバトルで勝ったら、永琳のとこへ案内してあげるわ。",
		s);
		// 19.64f-18.14f gives 1.5, one of the longest waits in the scene, given to a two-line
		// proposal.
		yield return StartCoroutine(WaitSubtitle(19.64f-18.14f));
		
		MoveToTop(kaguya);
		PrintSubtitleWithSpeed(
			"わたしだったら永琳のところ行っても怒られないし。\n\nたぶん。",
		s);
		yield return StartCoroutine(WaitSubtitle(20.71f-19.64f));
		
		MoveToTop(reimu);
		PrintSubtitleWithSpeed(
			"え～？\n" +
			"さんざんあちこち振り回されて疲れてるんだけど…。",
		s);
		yield return StartCoroutine(WaitSubtitle(21.81f-20.84f));
		
		MoveToTop(kaguya);
		PrintSubtitleWithSpeed(
			"いいじゃない。\n" +
			"こっちは時間持て余しすぎてヒマなのよ。",
		s);
		yield return StartCoroutine(WaitSubtitle(23.74f-22.81f));
		
		MoveToTop(kaguya);
		// Both named casts must already be on screen for this line; Udonge and Tewi answer in the
		// next two blocks.
		PrintSubtitleWithSpeed("さ、イナバもてゐも準備して！", s);
		yield return StartCoroutine(WaitSubtitle(24.21f-23.74f));
		
		MoveToTop(udonge);
		PrintSubtitleWithSpeed("え～！？", s);
		yield return StartCoroutine(WaitSubtitle(24.34f-24.21f));
		
		MoveToTop(tewi);
		PrintSubtitleWithSpeed("さっきボコボコにされたウサ…。", s);
		yield return StartCoroutine(WaitSubtitle(24.84f-24.34f));
		
		MoveToTop(kaguya);
		PrintSubtitleWithSpeed(
			"大丈夫大丈夫！\n" +
			"この蓬莱の玉の枝でちょっとパワーアップさせたげるから。",
		s);
		yield return StartCoroutine(WaitSubtitle(26.04f-24.84f));
		
		MoveToTop(kaguya);
		PrintSubtitleWithSpeed(
			"こっちは人数少ないし、" +
			"そのくらいのハンデはいいでしょう？",
		s);
		yield return StartCoroutine(WaitSubtitle(26.97f-26.04f));
		
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("う、うん…まあ…。", s);
		yield return StartCoroutine(WaitSubtitle(27.27f-26.97f));
		
		MoveToTop(kaguya);
		PrintSubtitleWithSpeed("さ、はじめましょー！", s);
		yield return StartCoroutine(WaitSubtitle(27.6f-27.27f));
		
		
		// 0.5秒待ってフェードアウトして終了
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());
		
		print("end EventPlot_0306_10");
		// Clean runs only after FadeOut has been awaited, so it is the last step of the coroutine.
		Clean();
	}
}
