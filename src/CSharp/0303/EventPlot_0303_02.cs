/*
 * Plays a Remilia and Keine dialogue scene and unlocks a Remilia variant if the save data does not
 * hold it yet. The casts enter from opposite edges. Each line is preceded by MoveToTop on its
 * speaker and followed by an awaited WaitSubtitle. The unlock check runs after the last line,
 * before the closing wait and fade-out.
 */
using UnityEngine;
using System.Collections;
//フフフ…
//あなた、ちょっといいかしら？
//む…あなたは紅魔館の御当主か。
//何用かな。
//ちょっと相談があってね。
//ウチの妹の家庭教師になってくれないかしら？
//む…たしか妹御は…。
//ええ。
//長いこと地下室にいたから、いろいろと学ぶことがないままここまで来ちゃったのよねえ。
//最近は少しずつ表に出すようにしたからちょっとずつ成長してるけど、あの子の力のこともあるし、さすがに学校に通わすのはまだまだ難しいの。だから…。
//呼ぶしかない、というわけか。
//…了解した。一人でも多くの人間や妖怪に学問を教えるのが私の役目。授業がない日でよければ伺おう。
//フフフ…
//商談成立ね。期待しているわ。
public class EventPlot_0303_02 : EventPlot
{
	protected override IEnumerator PlaySub()
	{
		print ("begin EventPlot_0303_02");
		yield return StartCoroutine (FadeIn());

		EventCast remilia = CreateCast (CharType.Remilia);
		EventCast keine = CreateCast (CharType.Keine);

		remilia.SetPosition (EventCast.Alignment.Outside_Left);
		keine.SetPosition (EventCast.Alignment.Outside_Right);

		remilia.MoveTo (EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		keine.MoveTo (EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);

		yield return StartCoroutine (Wait (1.0f));
		yield return StartCoroutine (AutoOpenWindow (0.5f));

		MoveToTop (remilia);
		PrintSubtitleWithSpeed ("フフフ…\nあなた、ちょっといいかしら？");
		// The WaitSubtitle value grows with the length of the line: 0.33 for the shortest line
		// below and 2.37 for the longest.
		yield return StartCoroutine (WaitSubtitle (0.67f));

		MoveToTop (keine);
		PrintSubtitleWithSpeed ("む…あなたは紅魔館の御当主か。\n何用かな。");
		yield return StartCoroutine (WaitSubtitle (0.73f));

		MoveToTop (remilia);
		PrintSubtitleWithSpeed ("ちょっと相談があってね。\nウチの妹の家庭教師になってくれないかしら？");
		yield return StartCoroutine (WaitSubtitle (1.17f));

		MoveToTop (keine);
		PrintSubtitleWithSpeed ("む…たしか妹御は…。");
		yield return StartCoroutine (WaitSubtitle (0.33f));

		MoveToTop (remilia);
		PrintSubtitleWithSpeed ("ええ。\n長いこと地下室にいたから、いろいろと学ぶことがないままここまで来ちゃったのよねえ。");
		yield return StartCoroutine (WaitSubtitle (1.53f));

		// MoveToTop is called again even though Remilia spoke the previous line too; every line in
		// these scenes gets its own call.
		MoveToTop (remilia);
		PrintSubtitleWithSpeed ("最近は少しずつ表に出すようにしたからちょっとずつ成長してるけど、あの子の力のこともあるし、さすがに学校に通わすのはまだまだ難しいの。だから…。");
		yield return StartCoroutine (WaitSubtitle (2.37f));

		MoveToTop (keine);
		PrintSubtitleWithSpeed ("呼ぶしかない、というわけか。\n…了解した。一人でも多くの人間や妖怪に学問を教えるのが私の役目。授業がない日でよければ伺おう。");
		yield return StartCoroutine (WaitSubtitle (2.1f));

		MoveToTop (remilia);
		PrintSubtitleWithSpeed ("フフフ…\n商談成立ね。期待しているわ。");
		yield return StartCoroutine (WaitSubtitle (0.67f));

		// The IsCharUnlocked guard means that once the variant is saved as unlocked, replays skip
		// both the message and the UnlockChar call; the 2 pairs with the two stars in the message.
		if (!SaveData.IsCharUnlocked (CharType.Remilia, 2)) {
			SystemMessage ("レミリア★★が使用可能になりました。");
			yield return StartCoroutine (WaitSubtitle (0.0f));
			SaveData.UnlockChar (CharType.Remilia, 2);
		}

		yield return StartCoroutine (Wait (0.5f));
		yield return StartCoroutine (FadeOut());

		print ("end EventPlot_0303_02");
		Clean ();
	}
}
