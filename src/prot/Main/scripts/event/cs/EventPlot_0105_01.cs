/*
 * Plays a six-line exchange between two casts and then grants one attack buff to the left-hand
 * speaker. The casts enter together from opposite sides, the window opens, and each line is
 * brought to the front, printed and waited on before the next. The buff is announced first with a
 * sound and a message and applied only after that message has been waited on. The scene then fades
 * out and calls Clean.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0105_01 : EventPlot {
	public EventPlot_0105_01 () : base () {
	}

	protected override IEnumerator PlaySub () {
		print ("begin EventPlot_0105_01");
		yield return StartCoroutine (FadeIn ());

		EventCast sakuya = CreateCast (CharType.Sakuya);
		EventCast youmu = CreateCast (CharType.Youmu);
		
		sakuya.SetPosition (EventCast.Alignment.Outside_Left);
		youmu.SetPosition (EventCast.Alignment.Outside_Right);

		sakuya.MoveTo (EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		youmu.MoveTo (EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
		
		yield return StartCoroutine (Wait (1.0f));

		yield return StartCoroutine (AutoOpenWindow (0.5f));
		
		MoveToTop (sakuya);
		PrintSubtitleWithSpeed ("下がりなさい。\n" +
								"お嬢様に刃を向けるなど、この私が許さないわ。");

		yield return StartCoroutine (WaitSubtitle (2.0f));
		
		MoveToTop (youmu);
		PrintSubtitleWithSpeed ("お互い様よ。\n" +
								"幽々子様を守るためなら、いかなる敵もこの刀で屠るのみ！");
		yield return StartCoroutine (WaitSubtitle (2.27f));
		
		MoveToTop (sakuya);
		PrintSubtitleWithSpeed ("貴方に一つ教えてあげるわ。\n" +
								"得物っていうのはね、大きければいいってもんじゃないのよ？");
		yield return StartCoroutine (WaitSubtitle (2.8f));
		
		// The same speaker talks twice in a row. The block still calls MoveToTop, so each line
		// stays self-contained.
		MoveToTop (sakuya);
		PrintSubtitleWithSpeed ("「鶏を割くに焉んぞ牛刀を用いん」。\n" +
								"貴方程度の相手、このナイフ一本で十分よ。");
		yield return StartCoroutine (WaitSubtitle (2.53f));
		
		MoveToTop (youmu);
		PrintSubtitleWithSpeed ("戯言を…！\n" +
								"我が刃、その身に受けてみなさい！");
		yield return StartCoroutine (WaitSubtitle (1.47f));
		
		MoveToTop (sakuya);
		PrintSubtitleWithSpeed ("ふふ…\n" +
								"この程度の挑発で頭に血が上るとは、まだまだね。");
		yield return StartCoroutine (WaitSubtitle (1.8f));

		PlaySE (EventSE.Good);
		SystemMessage ("十六夜咲夜の攻撃力が上昇した！");
		yield return StartCoroutine (WaitSubtitle (0.0f));

		// The pair 50.0f and 50.0f is the same one used for the single attack and intellect buffs
		// in the neighbouring scenes.
		AddBuff (CharType.Sakuya, BuffEffect.Type.AttackBonus, 50.0f, 50.0f);

		yield return StartCoroutine (Wait (0.5f));
		yield return StartCoroutine (FadeOut ());
		print ("end EventPlot_0105_01");
		Clean ();
	}
}
