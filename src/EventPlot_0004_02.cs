/*
 * Plays a dialogue cutscene with a stat penalty. Two casts enter from opposite sides, and five
 * lines alternate between them, each held with WaitSubtitle. A sound and a system message then
 * announce the change, and after that AddBuff lowers Meirin's attack. The scene ends with a
 * fade-out and Clean.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventPlot_0004_02 : EventPlot {
	protected override IEnumerator PlaySub () {
		print ("begin EventPlot_0004_02");

		yield return StartCoroutine (FadeIn ());

		EventCast meirin = CreateCast (CharType.Meirin);
		EventCast sakuya = CreateCast (CharType.Sakuya);
		meirin.SetPosition (EventCast.Alignment.Outside_Left);
		sakuya.SetPosition (EventCast.Alignment.Outside_Right);
		meirin.MoveTo (EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		sakuya.MoveTo (EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);

		yield return StartCoroutine (Wait (1.0f));
		yield return StartCoroutine (AutoOpenWindow (0.5f));

		MoveToTop (sakuya);
		PrintSubtitleWithSpeed("美鈴じゃない。\nあなた、こんなところで一体何しているの？", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (1.87f));

		MoveToTop (meirin);
		PrintSubtitleWithSpeed("ひっ。\nさ、咲夜さん、これには海よりも深いわけがありまして…（パチュリー様フォローしといて下さいよ！）。", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (3.47f));

		MoveToTop (sakuya);
		PrintSubtitleWithSpeed("あなたの仕事はいったいなんなのかしら？", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (1.27f));

		MoveToTop (meirin);
		PrintSubtitleWithSpeed("いえ、あの、その…。", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (0.67f));

		MoveToTop (sakuya);
		PrintSubtitleWithSpeed("はぁ…頭が痛いわ…。", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (0.67f));

		// The sound and message come first. AddBuff only runs after the coroutine resumes from
		// WaitSubtitle(0f), so the buff is applied after the announcement rather than before it.
		// The -10f value makes AttackBonus a reduction, and 30f is passed as the last argument.
		PlaySE(EventSE.Bad);
		SystemMessage("紅美鈴の攻撃力が低下した！");
		yield return StartCoroutine (WaitSubtitle (0f));
		AddBuff (CharType.Meirin, BuffEffect.Type.AttackBonus, -10f, 30f);

		yield return StartCoroutine (Wait (0.5f));
		yield return StartCoroutine (FadeOut ());

		print ("end EventPlot_0004_02");
		Clean ();
	}
}
