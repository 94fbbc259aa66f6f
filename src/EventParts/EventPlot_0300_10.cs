/*
 * Plays the scene that introduces onmyo orbs. Reimu enters alone and a narration and monologue
 * run, then two more casts enter together and a fourth arrives later to explain the orb's two
 * halves at length. Tutorial lines then describe orb setup, and the first YIN and YAN parts, index
 * 0 each, are granted if SaveData does not yet hold them. Every step is an awaited coroutine, so
 * dialogue, movement and grants happen strictly in sequence, ending with the fade out and Clean.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventPlot_0300_10 : EventPlot
{
	protected override IEnumerator PlaySub()
	{
		print( "begin " + this.GetType().Name );
		yield return StartCoroutine( FadeIn() );

		#region キャスト作成
		// All four casts are created up front, even though three appear only later, so each has a
		// handle before any SetPosition or MoveTo call.
		EventCast reimu = CreateCast(CharType.Reimu);
		EventCast ayaya = CreateCast(CharType.Ayaya);
		EventCast hatate = CreateCast(CharType.Hatate);
		EventCast yukari = CreateCast(CharType.Yukari);
		#endregion
		#region キャスト配置
		reimu.SetPosition(EventCast.Alignment.Outside_Left);
		ayaya.SetPosition(EventCast.Alignment.Outside_Right);
		hatate.SetPosition(EventCast.Alignment.Outside_Right);
		// Every cast except Reimu begins off-screen and stays there for the opening lines. Ayaya
		// and Hatate share Outside_Right until their moves spread them out.
		yukari.SetPosition(EventCast.Alignment.Outside_Left);
		#endregion

		#region キャスト移動
		reimu.MoveTo(EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		// The Wait(1.0f) that other scenes place after MoveTo is absent here, so the window
		// opening is awaited as soon as Reimu's slide begins.
		yield return StartCoroutine( AutoOpenWindow( 0.5f ) );
		#endregion

		#region イベント開始
		// This is narration, and no MoveToTop precedes it, so no cast is raised for the line.
		PrintSubtitleWithSpeed("結局、数日間ぶっつづけで開かれた白玉楼での宴会。\nようやく博麗神社に帰ってきた霊夢は、二日酔いで気だるい午後を過ごしていた。", 4.0f / 60);
		// 126.0f / 60 evaluates to 2.1, and fraction-form and decimal waits are mixed freely
		// throughout.
		yield return StartCoroutine( WaitSubtitle( 126.0f / 60) );
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("…頭痛いわね…。\nまったく、ホント妖怪連中は飲みだしたらとまりゃしないんだから…。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 84.0f / 60) );
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("まあ、タダでご飯やお酒にありつけたからいいけどさ。\n遠出させられたんだから、そのくらいはないとね…。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 102.0f / 60) );
		// Ayaya is raised and speaks while still at Outside_Right, and she and Hatate slide in
		// only after this line.
		MoveToTop(ayaya);
		PrintSubtitleWithSpeed("れ、霊夢さーん！", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 0.27f ) );
		// All three MoveTo calls start together, and the one-second wait covers their shared 1.0
		// duration. Reimu shifts from Mid_Left to Left to make room for the two newcomers.
		reimu.MoveTo(EventCast.Alignment.Left, 1.0f, iTween.EaseType.easeOutBack);
		ayaya.MoveTo(EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
		hatate.MoveTo(EventCast.Alignment.Right, 1.0f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine(Wait(1.0f));
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("なによ、文とはたてじゃない。\nバカ天狗が揃ってなにか用？", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 0.97f ) );
		MoveToTop(ayaya);
		PrintSubtitleWithSpeed("なによじゃないですよ！\n聞けば、最近ネタになるようなことばかりしているらしいじゃないですか！", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 1.57f ) );
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("ネタ？\nなんのことよ。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 24.0f / 60) );
		MoveToTop(hatate);
		PrintSubtitleWithSpeed("とぼけても証拠はあがってるのよ！\n新しい遊びのルールに、白玉楼の宴会に…話題に飢えている幻想郷では特大のネタじゃない！", 4.0f / 60);
		// 120.0f / 60 evaluates to 2.0, the wait given to this long two-part line.
		yield return StartCoroutine( WaitSubtitle( 120.0f / 60) );
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("ああ…。\nだけど、あんだけあちこちで大騒ぎしてたのに、ずいぶん来るのが遅かったじゃない。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 90.0f / 60) );
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("こっちから教えてやる義理はないし…。\nどうでもいいときばっか来て、肝心なときに記事にすべき題材を逃すなんて、新聞記者としてどうなのよ。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 2.27f ) );
		MoveToTop(ayaya);
		PrintSubtitleWithSpeed("うっ…。\nそれを言われると返す言葉もないですが…。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 0.87f ) );
		MoveToTop(hatate);
		PrintSubtitleWithSpeed("仕方ないじゃない。\nこっちはこっちで色々あったのよ…。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 0.93f ) );
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("んで、どうしろっていうの？\nいっとくけど、理由もなくバトルなんてしないわよ。こちとらただでさえ二日酔いなのに…。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 114.0f / 60) );
		MoveToTop(ayaya);
		PrintSubtitleWithSpeed("そこをなんとか！\nまだ幻想郷でも知っている人たちは一部ですから、ここでどーんと特集してですね…。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 1.63f ) );
		MoveToTop(hatate);
		PrintSubtitleWithSpeed("興味津々の妖怪相手に大幅部数アップ間違いなしよ！", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 48.0f / 60) );
		MoveToTop(ayaya);
		PrintSubtitleWithSpeed("その通り！\nさあ、霊夢さん、早く！", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 36.0f / 60) );
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("だから面倒くさいって言ってるでしょ！\nわたしじゃなくて、発案者の紫のとこに聞きに行きなさいよ。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 96.0f / 60) );
		MoveToTop(ayaya);
		PrintSubtitleWithSpeed("いや～…。\nやっぱり紫さんのところは敷居が高くてちょっと…。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 1.03f ) );
		MoveToTop(hatate);
		PrintSubtitleWithSpeed("さすがにねえ…。\nマトモに相手してもらえるか怪しいもんだし…。\nなんか怖いし…。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 84.0f / 60) );
		// Yukari is raised before she moves, so her line plays while she is still at the
		// Outside_Left position set above.
		MoveToTop(yukari);
		PrintSubtitleWithSpeed("あら、失礼ね♪", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 0.23f ) );
		// This move takes 0.5 but the wait is 1.0, leaving half a second of stillness before her
		// next line.
		yukari.MoveTo(EventCast.Alignment.Center, 0.5f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine(Wait(1.0f));
		MoveToTop(yukari);
		PrintSubtitleWithSpeed("ごきげんよう、みなさん。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 24.0f / 60) );
		MoveToTop(ayaya);
		PrintSubtitleWithSpeed("ゆゆゆゆ紫さん！", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 0.27f ) );
		MoveToTop(hatate);
		PrintSubtitleWithSpeed("ここここんにちはははは。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 24.0f / 60) );
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("どっから現れるのよ、アンタは。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 30.0f / 60) );
		MoveToTop(yukari);
		PrintSubtitleWithSpeed("気にしない、気にしない♪\nそれより、あなた達にいいもの持ってきたのよ。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 72.0f / 60) );
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("二日酔いの薬かしら？\nそれなら大歓迎だけど。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 0.77f ) );
		MoveToTop(yukari);
		PrintSubtitleWithSpeed("ぶっぶー。\n正解は、コレ！", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 0.47f ) );
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("なにこれ？", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 0.17f ) );
		MoveToTop(ayaya);
		PrintSubtitleWithSpeed("陰陽玉…ですかね？", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 18.0f / 60) );
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("結構前に地底いったとき使ったやつ？\nいまさら何に使うのよ。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 60.0f / 60) );
		MoveToTop(yukari);
		PrintSubtitleWithSpeed("見た目は同じだけど、全然役割は違うのよ。\nこれはね、新ルールでのバトルを手助けしてくれるアイテムなの。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 1.73f ) );
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("手助け？", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 0.13f ) );
		MoveToTop(yukari);
		PrintSubtitleWithSpeed("そ、ちょっと長くなるけど説明するわね。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 0.63f ) );
		// MoveToTop is repeated for the same speaker on consecutive lines, which keeps each line
		// self-contained.
		MoveToTop(yukari);
		PrintSubtitleWithSpeed("この陰陽玉には2つの効果があるの。\nひとつは「陰」の部分の装備効果。もうひとつは「陽」の部分の奥義効果ね。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 108.0f / 60) );
		MoveToTop(yukari);
		PrintSubtitleWithSpeed("「陰」の効果は、持っているだけで自分の味方全体に効果を及ぼしてくれるの。例えば、攻撃力が上がったり、移動速度が上がったりとかね。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 2.13f ) );
		MoveToTop(yukari);
		PrintSubtitleWithSpeed("でも、そこまで劇的に上がるわけじゃないわ。ほんのちょっとの気休め程度。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 1.17f ) );
		MoveToTop(yukari);
		PrintSubtitleWithSpeed("で、「陽」の部分。こっちには、一撃必殺…とまではいかないけれど、使用すると「陰」の効果とは比べ物にならないほど大きな効果を発揮してくれるわ。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 2.33f ) );
		MoveToTop(yukari);
		PrintSubtitleWithSpeed("でも、「陽」の効果を使うと陰陽玉は一時的に力を失っちゃうの。だから、バトル中には1回しか使えないわ。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 1.67f ) );
		MoveToTop(yukari);
		PrintSubtitleWithSpeed("さらに、「陽」の効果を使うまでは、持っているだけで効果があった「陰」の効果も無くなっちゃうの。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 1.57f ) );
		MoveToTop(yukari);
		PrintSubtitleWithSpeed("だから、「陽」を使うタイミングは、慎重に考える必要があるわね。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 1.03f ) );
		MoveToTop(ayaya);
		PrintSubtitleWithSpeed("ちょ、ちょっと質問いいですか？\nその、「陽」の効果はどんなものがあるんですか？", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 1.33f ) );
		MoveToTop(yukari);
		PrintSubtitleWithSpeed("とりあえずいま霊夢に渡したものだと…", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 36.0f / 60) );
		MoveToTop(yukari);
		// The part described here matches the YIN index 0 message granted at the end of the scene,
		// and the next line matches YAN index 0.
		PrintSubtitleWithSpeed("・陰　歳殺「勇武」\n全ての味方パーティの攻撃力を+15する。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 1.03f ) );
		MoveToTop(yukari);
		PrintSubtitleWithSpeed("・陽　太歳「捲土重来」\n全ての撤退中の味方パーティの撤退カウントを15秒減らす。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 1.37f ) );
		MoveToTop(yukari);
		PrintSubtitleWithSpeed("こんな感じの効果を使うことができるわね。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 0.67f ) );
		MoveToTop(hatate);
		PrintSubtitleWithSpeed("効果の種類はそれだけなんですか？", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 0.53f ) );
		MoveToTop(yukari);
		PrintSubtitleWithSpeed("もちろん違うわよ。\nでも、いろんな種類の効果を陰陽玉に覚えさせるには、実際に使って陰陽玉を成長させるしかないわ。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 114.0f / 60) );
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("めんどくさ…。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 0.23f ) );
		MoveToTop(yukari);
		PrintSubtitleWithSpeed("まあまあ、そう言わないの♪\nとりあえずそこの2人と戦ってみれば？\nきっと何か効果が増えるわよ～♪", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 1.67f ) );
		MoveToTop(ayaya);
		PrintSubtitleWithSpeed("お願いします、霊夢さん！", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 24.0f / 60) );
		MoveToTop(hatate);
		PrintSubtitleWithSpeed("助けると思って！", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 0.27f ) );
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("やれやれ…なんだってウチの神社はこんなのしか集まってこないのかしら…。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 1.17f ) );
		// The tutorial lines follow with no MoveToTop, so Reimu, raised for the previous line,
		// stays on top while they play.
		PrintSubtitleWithSpeed("以降、陰陽玉をバトルで使用できるようになりました。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 0.83f ) );
		PrintSubtitleWithSpeed("陰陽玉のセッティングは、タイトル画面やパーティ編成画面から行くことができる「陰陽玉設定画面」でおこなうことができます。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 1.97f ) );
		// The limit of ten is only text, and nothing in this scene enforces it.
		PrintSubtitleWithSpeed("陰陽玉の組み合わせは10個まで登録できます。\nそのうちの1個を、マッチング画面で選択することができます。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 1.77f ) );
		PrintSubtitleWithSpeed("バトル時には、かならずどれかの陰陽玉を選ぶ必要があります。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 0.97f ) );

		// The grants run after all dialogue and each checks SaveData first, so on replay an owned
		// part gets no sound, no message and no second grant call.
		if (!SaveData.HasOnmyoPartsYIN(0))
		{
			PlaySE(EventSE.Unlock);
			SystemMessage("陰陽玉_陰　歳殺「勇武」が使用可能になりました。");
			yield return StartCoroutine( WaitSubtitle( 0.0f ) );
			SaveData.ObtainOnmyoPartsYIN(0);
		}
		if (!SaveData.HasOnmyoPartsYAN(0))
		{
			PlaySE(EventSE.Unlock);
			SystemMessage("陰陽玉_陽　太歳「捲土重来」が使用可能になりました。");
			yield return StartCoroutine( WaitSubtitle( 0.0f ) );
			SaveData.ObtainOnmyoPartsYAN(0);
		}

		// This half-second pause runs even when both parts were already owned.
		yield return StartCoroutine( Wait( 0.5f ) );

		#endregion

		// Here the fade out sits after the event region rather than inside it, yet FadeOut, the
		// end log and Clean still run in the same order as in the other scenes.
		yield return StartCoroutine( FadeOut() );
		print( "end " + this.GetType().Name );
		Clean();
		yield break;
	}
}
