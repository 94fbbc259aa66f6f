/*
 * Plays the scene after the duel with Kaguya, in which four casts take part and Eirin is reached,
 * then grants up to four saved rewards. Eiki and Eirin are created off-screen at the start but
 * held there. Eiki enters alone partway through the dialogue, and later all four casts are moved
 * at once to make room for Eirin. Dialogue follows the raise-print-wait pattern. Each reward is
 * checked against SaveData first, then announced and awaited, and saved only after that; the scene
 * fades out and calls Clean after the last reward.
 */
using System.Collections;
using UnityEngine;

// ★デュエル後1
public class EventPlot_0306_07 : EventPlot {
	protected override IEnumerator PlaySub() {
		const float s = 0.06666667f;
		print("begin EventPlot_0306_07");
		
		yield return StartCoroutine(FadeIn());
		
		// キャストの配置
		
		EventCast reimu = CreateCast(CharType.Reimu);
		EventCast eiki = CreateCast(CharType.Eiki);
		EventCast kaguya = CreateCast(CharType.Kaguya);
		EventCast eirin = CreateCast(CharType.Eirin);
		reimu.SetPosition(EventCast.Alignment.Outside_Left);
		// Eiki starts off the left edge with Reimu but gets no MoveTo here, so she stays out of
		// view until her entrance after Kaguya's third line.
		eiki.SetPosition(EventCast.Alignment.Outside_Left);
		kaguya.SetPosition(EventCast.Alignment.Outside_Right);
		eirin.SetPosition(EventCast.Alignment.Outside_Right);
		reimu.MoveTo(EventCast.Alignment.Mid_Left, 1f, iTween.EaseType.easeOutBack);
		kaguya.MoveTo(EventCast.Alignment.Mid_Right, 1f, iTween.EaseType.easeOutBack);
		
		yield return StartCoroutine(Wait(1f));
		
		
		// ウィンドウが開くまで少し待つ
		yield return StartCoroutine(AutoOpenWindow(0.5f));
		
		
		MoveToTop(kaguya);
		PrintSubtitleWithSpeed("負けたわー！", s);
		yield return StartCoroutine(WaitSubtitle(0.5f-0.3f));
		
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("さあ、約束通り永琳のとこへ案内してもらうわよ？", s);
		yield return StartCoroutine(WaitSubtitle(2.0f-1.23f));
		
		MoveToTop(kaguya);
		PrintSubtitleWithSpeed("約束は守るわよ、安心しなさい。", s);
		yield return StartCoroutine(WaitSubtitle(2.97f-2.47f));
		
		// Eiki's slide is followed by a 1-second wait that matches its duration, so her first line
		// does not print while she is still moving.
		eiki.MoveTo(EventCast.Alignment.Center, 1f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine(Wait(1f));
		
		MoveToTop(eiki);
		PrintSubtitleWithSpeed(
			"やっと追いつきました。\n" +
			"霊夢、調査はどうですか？",
		s);
		yield return StartCoroutine(WaitSubtitle(4.97f-4.14f));
		
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("ちょうど今から永琳のとこへ行くところよ。", s);
		yield return StartCoroutine(WaitSubtitle(6.97f-6.3f));
		
		MoveToTop(eiki);
		PrintSubtitleWithSpeed(
			"そうですか、では私も同行させていただきましょう。\n" +
			"構いませんか？蓬莱山輝夜。",
		s);
		yield return StartCoroutine(WaitSubtitle(9.27f-7.97f));
		
		MoveToTop(kaguya);
		PrintSubtitleWithSpeed("ええ、どうぞ。", s);
		yield return StartCoroutine(WaitSubtitle(9.5f-9.27f));
		
		MoveToTop(kaguya);
		PrintSubtitleWithSpeed("じゃあ…。\nえーりーん！えーりーーーん！\n入るわよー！", s);
		yield return StartCoroutine(WaitSubtitle(10.47f-9.5f));
		
		// All four moves start together with the same duration, so the single 1-second wait after
		// them covers every slide. Eirin, who was created off the right edge, enters only here.
		reimu.MoveTo(EventCast.Alignment.Left, 1f, iTween.EaseType.easeOutBack);
		kaguya.MoveTo(EventCast.Alignment.Center, 1f, iTween.EaseType.easeOutBack);
		eiki.MoveTo(EventCast.Alignment.Mid_Left, 1f, iTween.EaseType.easeOutBack);
		eirin.MoveTo(EventCast.Alignment.Mid_Right, 1f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine(Wait(1f));
		
		MoveToTop(eirin);
		PrintSubtitleWithSpeed("姫様、調合中は危ないからここには入らないで下さいとあれほど申し上げましたよね…？", s);
		yield return StartCoroutine(WaitSubtitle(13.8f-12.47f));
		
		MoveToTop(kaguya);
		PrintSubtitleWithSpeed(
			"はいはい、ごめんなさいね。\n" +
			"でも、永琳にお客さんだからしょうがないのよ。",
		s);
		yield return StartCoroutine(WaitSubtitle(15.67f-14.44f));
		
		MoveToTop(eirin);
		PrintSubtitleWithSpeed("お客様？\nあら、あなたは…。", s);
		yield return StartCoroutine(WaitSubtitle(17.47f-16.97f));
		
		MoveToTop(eiki);
		PrintSubtitleWithSpeed("こんにちは。四季映姫・ヤマザナドゥです。\n今日は貴方にお伺いしたい事があって参上しました。", s);
		yield return StartCoroutine(WaitSubtitle(19f-17.47f));
		
		MoveToTop(eirin);
		PrintSubtitleWithSpeed("私に…？\n一体何でしょうか？", s);
		yield return StartCoroutine(WaitSubtitle(20.47f-19.97f));
		
		MoveToTop(eiki);
		PrintSubtitleWithSpeed("単刀直入にお伺いします。\n貴方は蓬莱の薬を作ろうとしているのですか？", s);
		yield return StartCoroutine(WaitSubtitle(21.64f-20.47f));
		
		MoveToTop(eirin);
		PrintSubtitleWithSpeed("え？蓬莱の薬ですか？\nいえ、それは…。", s);
		yield return StartCoroutine(WaitSubtitle(22.81f-22.14f));
		
		// No MoveToTop comes before this line, so Eirin, the last cast raised, stays on top while
		// it prints; none of the four casts on screen is raised for it.
		PrintSubtitleWithSpeed("永琳はいるかしら？\n例の物はできたー？", s);
		yield return StartCoroutine(WaitSubtitle(23.81f-23.14f));
		
		MoveToTop(eiki);
		PrintSubtitleWithSpeed("ん…？\nあの声はもしや…？", s);
		yield return StartCoroutine(WaitSubtitle(24.31f-23.84f));
		
		
		// 陰陽玉と陽陽玉をアンロック済みにして
		// 四季映姫をアンロック
		// Chapter 4-8をアンロック
		if (SaveData.HasOnmyoPartsYIN(5) == false) {
			PlaySE(EventSE.Unlock);
			SystemMessage("陰陽玉_陰　歳破「撃滅」が使用可能になりました。");
			yield return StartCoroutine(WaitSubtitle(0f));  // フリーズ防止
			SaveData.ObtainOnmyoPartsYIN(5);
		}
		if (SaveData.HasOnmyoPartsYAN(3) == false) {
			PlaySE(EventSE.Unlock);
			SystemMessage("陰陽玉_陽　青竜「蒼帝」が使用可能になりました。");
			yield return StartCoroutine(WaitSubtitle(0f));  // フリーズ防止
			SaveData.ObtainOnmyoPartsYAN(3);
		}
		if (SaveData.IsCharUnlocked(CharType.Eiki, 0) == false) {
			PlaySE(EventSE.Unlock);
			SystemMessage("四季映姫が使用可能になりました。");
			yield return StartCoroutine(WaitSubtitle(0f));  // フリーズ防止
			SaveData.UnlockChar(CharType.Eiki, 0);
		}
		// The scenario arguments 3 and 7 go with the Chapter4-8 named in the message below.
		if (SaveData.IsScenarioUnlocked(3, 7) == false) {
			PlaySE(EventSE.Unlock);
			SystemMessage("Chapter4-8がアンロックされました。");
			yield return StartCoroutine(WaitSubtitle(0f));  // フリーズ防止
			SaveData.UnlockScenario(3, 7);
		}
		
		// 0.5秒待ってフェードアウトして終了
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());
		
		print("end EventPlot_0306_07");
		Clean();
	}
}
