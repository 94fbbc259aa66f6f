/*
 * Plays a Frandre and Mokou dialogue of eight lines, then grants Frandre a speed buff through
 * AddBuff. The order is fixed: fade in, slide both casts in and open the window. Each line is then
 * spoken after MoveToTop on its speaker. Finally the buff is announced and applied, and the scene
 * fades out and calls Clean.
 */
using UnityEngine;
using System.Collections;
//ふふ…こんにちは。
//ん…ああ、こんにちは。
//…お嬢ちゃんはあれか、紅魔館の吸血鬼、だよな。
//ええ、そうよ。
//最近はこうやって表に出れるようになったから、探してるの。
//探してる、って何をだ？
//新しい、オ・モ・チャ♪
//なんでも、それなりに強くて、いくら殺しても絶対に死なない、なんて人がいるって聞いたんだけど…ご存知ない？
//…ああ、そうそう、この先の家に住んでるヤツが不死身だって聞いたな、そういえば。
//本当！？
//楽しみだわー。ありがとうね、お姉ちゃん♪
//（輝夜と永琳ならなんとかするだろう…きっと…）。
public class EventPlot_0303_03 : EventPlot
{
	protected override IEnumerator PlaySub()
	{
		print ("begin EventPlot_0303_03");
		yield return StartCoroutine (FadeIn());

		EventCast frandre = CreateCast (CharType.Frandre);
		EventCast mokou = CreateCast (CharType.Mokou);

		frandre.SetPosition (EventCast.Alignment.Outside_Left);
		mokou.SetPosition (EventCast.Alignment.Outside_Right);

		// Both moves start together without being awaited; the one-second Wait below lets them
		// play out before AutoOpenWindow.
		frandre.MoveTo (EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		mokou.MoveTo (EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);

		yield return StartCoroutine (Wait (1.0f));
		yield return StartCoroutine (AutoOpenWindow (0.5f));

		MoveToTop (frandre);
		PrintSubtitleWithSpeed ("ふふ…こんにちは。");
		yield return StartCoroutine (WaitSubtitle (0.3f));

		MoveToTop (mokou);
		PrintSubtitleWithSpeed ("ん…ああ、こんにちは。\n…お嬢ちゃんはあれか、紅魔館の吸血鬼、だよな。");
		yield return StartCoroutine (WaitSubtitle (1.2f));

		MoveToTop (frandre);
		PrintSubtitleWithSpeed ("ええ、そうよ。\n最近はこうやって表に出れるようになったから、探してるの。");
		yield return StartCoroutine (WaitSubtitle (1.23f));

		MoveToTop (mokou);
		PrintSubtitleWithSpeed ("探してる、って何をだ？");
		yield return StartCoroutine (WaitSubtitle (0.37f));

		MoveToTop (frandre);
		PrintSubtitleWithSpeed ("新しい、オ・モ・チャ♪\nなんでも、それなりに強くて、いくら殺しても絶対に死なない、なんて人がいるって聞いたんだけど…ご存知ない？");
		// The longest line gets the largest wait in this scene, 2.17, against 0.3 for the opening
		// greeting.
		yield return StartCoroutine (WaitSubtitle (2.17f));

		MoveToTop (mokou);
		PrintSubtitleWithSpeed ("…ああ、そうそう、この先の家に住んでるヤツが不死身だって聞いたな、そういえば。");
		yield return StartCoroutine (WaitSubtitle (1.3f));

		MoveToTop (frandre);
		PrintSubtitleWithSpeed ("本当！？\n楽しみだわー。ありがとうね、お姉ちゃん♪");
		yield return StartCoroutine (WaitSubtitle (0.87f));

		MoveToTop (mokou);
		PrintSubtitleWithSpeed ("（輝夜と永琳ならなんとかするだろう…きっと…）。");
		yield return StartCoroutine (WaitSubtitle (0.8f));

		PlaySE (EventSE.Good);
		SystemMessage ("フランドールの移動速度が上昇した！");
		yield return StartCoroutine (WaitSubtitle (0.0f));
		// AddBuff runs after the message's zero-length WaitSubtitle returns, so the notice comes
		// first; the message names the effect but not the 3.0 or 30.0 passed here.
		AddBuff (CharType.Frandre, BuffEffect.Type.SpeedBonus, 3.0f, 30.0f);

		yield return StartCoroutine (Wait (0.5f));
		yield return StartCoroutine (FadeOut());

		print ("end EventPlot_0303_03");
		Clean ();
	}
}
