/*
 * Plays a scene between mokou and kaguya and ends by giving mokou three stat buffs. The dialogue
 * is a fixed run of speaker-then-line pairs, each held by WaitSubtitle. mokou has three lines in a
 * row in the middle, and each is still preceded by MoveToTop. Each buff follows the same order of
 * sound, message, wait and then AddBuff, so the three messages and changes come one after another
 * rather than together.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0307_05 : EventPlot
{
	override protected IEnumerator PlaySub()
	{
		print ("begin EventPlot_0307_05");

		yield return StartCoroutine (FadeIn ());

		EventCast mokou = CreateCast (CharType.Mokou);
		EventCast kaguya = CreateCast (CharType.Kaguya);

		mokou.SetPosition (EventCast.Alignment.Outside_Left);
		kaguya.SetPosition (EventCast.Alignment.Outside_Right);

		// Both casts move at once, and Wait(1) below matches their value of 1.
		mokou.MoveTo (EventCast.Alignment.Mid_Left, 1, iTween.EaseType.easeOutBack);
		kaguya.MoveTo (EventCast.Alignment.Mid_Right, 1, iTween.EaseType.easeOutBack);

		yield return StartCoroutine (Wait (1));


		yield return StartCoroutine (AutoOpenWindow ());

		MoveToTop (kaguya);
		PrintSubtitleWithSpeed ("妹紅。");

		yield return StartCoroutine (WaitSubtitle (0.1f));

		MoveToTop (mokou);
		PrintSubtitleWithSpeed ("なんだ、輝夜。");

		yield return StartCoroutine (WaitSubtitle (0.23f));

		MoveToTop (kaguya);
		PrintSubtitleWithSpeed ("あなたさっきの態度はなんなのよ。\n何か気になることでもあるの？");

		yield return StartCoroutine (WaitSubtitle (1.07f));

		MoveToTop (mokou);
		PrintSubtitleWithSpeed ("…永琳が蓬莱の薬を作ってるかもしれない、って聞いて、ちょっと昔を思い出しちゃってな…。");

		yield return StartCoroutine (WaitSubtitle (1.43f));

		MoveToTop (mokou);
		PrintSubtitleWithSpeed ("お互い、永遠というものがどういうことかよくわかっているだろう？もう、一人でもわたし達みたいな存在は生み出されちゃダメなんだ。");

		yield return StartCoroutine (WaitSubtitle (2.07f));

		MoveToTop (mokou);
		PrintSubtitleWithSpeed ("だから、万が一お前が永琳に協力して蓬莱の薬を作ろうとしてたとしたら、絶対に許せなかった。他でもない、お前が作ろうとしていたなら、な。");

		yield return StartCoroutine (WaitSubtitle (2.2f));

		MoveToTop (kaguya);
		PrintSubtitleWithSpeed ("…。");

		// The one-symbol line gets the shortest wait in this scene, 0.07.
		yield return StartCoroutine (WaitSubtitle (0.07f));

		MoveToTop (mokou);
		PrintSubtitleWithSpeed ("だけど安心したよ。\nわたしの問いを否定した、即座に。");

		yield return StartCoroutine (WaitSubtitle (0.9f));

		MoveToTop (kaguya);
		PrintSubtitleWithSpeed ("わたしがウソをついているかもしれないわよ？");

		yield return StartCoroutine (WaitSubtitle (0.7f));

		MoveToTop (mokou);
		PrintSubtitleWithSpeed ("いや、それは絶対にないと思ったよ。\nあの時のお前の答え方、あれだけで十分さ。");

		yield return StartCoroutine (WaitSubtitle (1.3f));

		MoveToTop (kaguya);
		PrintSubtitleWithSpeed ("ふん、ずいぶん分かった風な口を利いてくれるじゃない。");

		yield return StartCoroutine (WaitSubtitle (0.87f));

		MoveToTop (mokou);
		PrintSubtitleWithSpeed ("ああ、そうだな。\nある意味、お前の一番の理解者はわたしだろうし、その逆もまたそうなんだろう。シャクだけどな。");

		yield return StartCoroutine (WaitSubtitle (1.83f));

		MoveToTop (kaguya);
		PrintSubtitleWithSpeed ("ま、いいわ。\n残念ながら、この件に関してはあんたに同意せざるを得ないしね。");

		yield return StartCoroutine (WaitSubtitle (1.27f));

		MoveToTop (mokou);
		PrintSubtitleWithSpeed ("さ、とっととこの乱痴気騒ぎを終わらせようぜ。");

		yield return StartCoroutine (WaitSubtitle (0.73f));

		PlaySE (EventSE.Good);
		SystemMessage ("藤原妹紅の攻撃力が上昇した！");

		yield return StartCoroutine (WaitSubtitle ());

		// Attack and defense both get 100, each with a last argument of 100, and each is applied
		// only after its own message wait.
		AddBuff (CharType.Mokou , BuffEffect.Type.AttackBonus, 100, 100);

		PlaySE (EventSE.Good);
		SystemMessage ("藤原妹紅の防御力が上昇した！");

		yield return StartCoroutine (WaitSubtitle ());

		AddBuff (CharType.Mokou , BuffEffect.Type.DefenseBonus, 100, 100);

		PlaySE (EventSE.Good);
		SystemMessage ("藤原妹紅の移動速度が上昇した！");

		yield return StartCoroutine (WaitSubtitle ());

		// 300.0f / 100.0f is float division, so the value passed is 3.0f rather than the 100 used
		// for attack and defense. The last argument is again 100.
		AddBuff (CharType.Mokou , BuffEffect.Type.SpeedBonus, 300.0f / 100.0f, 100);

		yield return StartCoroutine (Wait (0.5f));

		yield return StartCoroutine (FadeOut ());

		print ("end EventPlot_0307_05");

		Clean ();
	}
}
