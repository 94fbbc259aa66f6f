/*
 * Plays the closing conversation after a battle and then hands out first-clear rewards. It fades
 * in, slides four casts in from the screen edges, opens the subtitle window, and steps through a
 * fixed run of lines, each timed by a yielded wait. Next come nine guarded unlock blocks, eight
 * for characters and one for each of two scenarios. A block fires only while the save still
 * reports its target as locked. The scene ends with a fade-out and Clean, so nothing here is torn
 * down until the whole sequence has finished.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0106_09 : EventPlot
{
    protected override IEnumerator PlaySub()
    {
        print("begin " + this.GetType().Name);

        // フェードイン
        yield return StartCoroutine(FadeIn());

        //キャラの名前を表示する為のキャストを用意
        EventCast Reimu = CreateCast(CharType.Reimu);   //メタ的な質問を行う人
        // CreateCast is called once per character, and the EventCast it returns stays in a local
        // for the rest of the coroutine; every later MoveTo and MoveToTop call targets these
        // locals.
        EventCast Yukari = CreateCast(CharType.Yukari); //答える人
        EventCast Remilia = CreateCast(CharType.Remilia); //答えるのを手伝う人
        EventCast Yuyuko = CreateCast(CharType.Yuyuko);//答えるのを手伝う人

        // 初期配置は画面外
        Reimu.SetPosition(EventCast.Alignment.Outside_Left);
        // Yukari, Remilia and Yuyuko all start at Outside_Right and separate only when their
        // MoveTo calls send them to Center, Mid_Right and Right; Reimu enters alone from the left.
        Yukari.SetPosition(EventCast.Alignment.Outside_Right);
        Remilia.SetPosition(EventCast.Alignment.Outside_Right);
        Yuyuko.SetPosition(EventCast.Alignment.Outside_Right);

        // The four MoveTo calls are not yielded, so all slides run at once. Each lasts 1.0 s with
        // easeOutBack, which overshoots slightly before settling.
        Reimu.MoveTo(EventCast.Alignment.Left, 1.0f, iTween.EaseType.easeOutBack);
        Yukari.MoveTo(EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);
        Remilia.MoveTo(EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
        Yuyuko.MoveTo(EventCast.Alignment.Right, 1.0f, iTween.EaseType.easeOutBack);

        // キャラの表示アニメーション終了を待って、字幕ウインドウをオートで表示する
        yield return StartCoroutine(Wait(1));
        // The Wait(1) before this matches the 1.0 s tween length, so the window opens (over 0.5 s)
        // only after every cast has arrived. Lengthening a MoveTo beyond 1.0 s would open the
        // window while that cast is still sliding, unless this wait grows too.
        yield return StartCoroutine(AutoOpenWindow(0.5f));
        //ここから会話
        MoveToTop(Reimu);
        // From here every line follows the same order: MoveToTop on the speaker, a
        // PrintSubtitleWithSpeed at normal speed that is not yielded, then a yielded WaitSubtitle
        // whose seconds set the gap before the next line. Without that wait the next print would
        // follow at once.
        PrintSubtitleWithSpeed("ようやくこの茶番劇も終わりよ！", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(1.0f)); // 次の字幕の表示までの経過時間を指定
        MoveToTop(Yukari);
        PrintSubtitleWithSpeed("はいはい、みんなお疲れ様～。", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(0.93f)); // 次の字幕の表示までの経過時間を指定
        MoveToTop(Remilia);
        PrintSubtitleWithSpeed("フフフ…\nなかなか楽しい余興だったわ。", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(1.27f)); // 次の字幕の表示までの経過時間を指定
        MoveToTop(Yuyuko);
        PrintSubtitleWithSpeed("おつかれ～。\nあ～、疲れたわ～♪", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(1.07f)); // 次の字幕の表示までの経過時間を指定
        MoveToTop(Reimu);
        PrintSubtitleWithSpeed("さあ、キチンと説明しなさい。\n返答次第では、ただじゃ済まさないわよ…？", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(2.33f)); // 次の字幕の表示までの経過時間を指定
        MoveToTop(Yukari);
        PrintSubtitleWithSpeed("そうねえ…。\nあなた、この前私を博麗神社に呼んだでしょ。\nその時、なんて言ったか覚えてる？", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(3.0f)); // 次の字幕の表示までの経過時間を指定
        MoveToTop(Reimu);
        PrintSubtitleWithSpeed("え…確か…\n「妖怪連中に緊張感がなくてヤル気が感じられない」\nとか言ったかしら…。", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(2.73f)); // 次の字幕の表示までの経過時間を指定
        MoveToTop(Yukari);
        PrintSubtitleWithSpeed("そうね。\nそれで私は今回のルールを提案したんだけど…それじゃ天下の博麗霊夢さんには物足りないと思ってね。", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(3.47f)); // 次の字幕の表示までの経過時間を指定
        // Yukari speaks twice in a row, and MoveToTop is still called again on the same cast; the
        // same repetition appears before the second of her consecutive lines further down.
        MoveToTop(Yukari);
        PrintSubtitleWithSpeed("この間の戦いが終わった後、レミリアと相談したの。\n「何か、霊夢の退屈を紛らわせてあげられる方法はないかしら？」ってね。", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(3.93f)); // 次の字幕の表示までの経過時間を指定
        MoveToTop(Remilia);
        PrintSubtitleWithSpeed("そこで、今回の騒動をでっち上げたってわけ。", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(1.4f)); // 次の字幕の表示までの経過時間を指定        
        MoveToTop(Yukari);
        PrintSubtitleWithSpeed("私が幽々子のことをあなたに話しても信用されないでしょうからねえ。\nだからあえてレミリアに行ってもらったのよ。", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(3.6f)); // 次の字幕の表示までの経過時間を指定
        MoveToTop(Remilia);
        PrintSubtitleWithSpeed("適当に誘導できるよう、手伝うフリしながらね…。\nフフフ…。", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(1.93f)); // 次の字幕の表示までの経過時間を指定        
        MoveToTop(Yukari);
        PrintSubtitleWithSpeed("で、肝心の幽々子には、本来の目的は教えないまま異変起こし役に徹してもらう、と。\nバレバレだったけどね。", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(3.4f)); // 次の字幕の表示までの経過時間を指定
        MoveToTop(Yuyuko);
        PrintSubtitleWithSpeed("紫もつれないわよね～。\nリアリティ出すためとはいえ、友達を騙すなんてひどい妖怪よ、ホント。", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(3.0f)); // 次の字幕の表示までの経過時間を指定
        MoveToTop(Yukari);        
        PrintSubtitleWithSpeed("ごめんごめん。\n実際のところ、リリーホワイトはただ酔っ払ってるだけだし、春が溜まるなんてこともないわ。", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(3.4f)); // 次の字幕の表示までの経過時間を指定
        MoveToTop(Yukari);
        PrintSubtitleWithSpeed("でも、それっぽかったでしょう？筋書きとしては。", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(1.53f)); // 次の字幕の表示までの経過時間を指定        
        MoveToTop(Reimu);
        PrintSubtitleWithSpeed("…。\nまったくあんたらは…。", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(0.93f)); // 次の字幕の表示までの経過時間を指定        
        MoveToTop(Yuyuko);
        PrintSubtitleWithSpeed("でも、最大の目的は別にあるのよね～。", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(1.2f)); // 次の字幕の表示までの経過時間を指定        
        MoveToTop(Reimu);
        PrintSubtitleWithSpeed("え？", EventPlot.SubtitleSpeed_Normal);

        // Gaps are set by hand for each line rather than computed from the text: 0.13 s after a
        // one-character reply, against 3.93 s after a long two-line speech. Editing a line's text
        // therefore needs its following value retuned by hand.
        yield return StartCoroutine(WaitSubtitle(0.13f)); // 次の字幕の表示までの経過時間を指定        
        MoveToTop(Yukari);
        PrintSubtitleWithSpeed("周りを見てご覧なさい。\n関係者が勢ぞろいしてるでしょう？", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(1.87f)); // 次の字幕の表示までの経過時間を指定
        MoveToTop(Remilia);
        PrintSubtitleWithSpeed("異変…新ルール…道中に小出しに現れる妖怪…。", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(1.47f)); // 次の字幕の表示までの経過時間を指定
        MoveToTop(Yuyuko);
        PrintSubtitleWithSpeed("自然と最終目的地のココに人が集まるのよね～。", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(1.47f)); // 次の字幕の表示までの経過時間を指定
        MoveToTop(Reimu);
        PrintSubtitleWithSpeed("集めてどうしようっていうのよ。", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(1.0f)); // 次の字幕の表示までの経過時間を指定
        MoveToTop(Yukari);
        PrintSubtitleWithSpeed("決まっているでしょう？\n古来から人が桜の木の下に集まったら、やることはひとつしかないと思わない？", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(3.2f)); // 次の字幕の表示までの経過時間を指定
        MoveToTop(Yuyuko);
        PrintSubtitleWithSpeed("そうそう。\n早く飲みましょうよ～！\n満開じゃあないけど、綺麗な夜桜の西行妖でしょ？", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(2.73f)); // 次の字幕の表示までの経過時間を指定
        MoveToTop(Reimu);
        PrintSubtitleWithSpeed("まさか、あんた…いろいろ言ってたけど…。\nただ単に宴会したいがために、こんな手の込んだ…。", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(3.0f)); // 次の字幕の表示までの経過時間を指定
        MoveToTop(Yukari);
        PrintSubtitleWithSpeed("ピンポ～ン。\n大正解！", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(0.73f)); // 次の字幕の表示までの経過時間を指定        
        MoveToTop(Reimu);
        PrintSubtitleWithSpeed("はあ…。\nそれだけのために…。ていうか宴会するだけならウチの境内でいいじゃないの…。", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(2.8f)); // 次の字幕の表示までの経過時間を指定
        MoveToTop(Yuyuko);
        PrintSubtitleWithSpeed("あら、失礼しちゃうわね～。\n幻想郷一のお花見スポットよ、白玉楼は！", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(2.2f)); // 次の字幕の表示までの経過時間を指定        
        MoveToTop(Reimu);
        PrintSubtitleWithSpeed("飲みたいからって異変をでっち上げる妖怪達に、それにのっかる吸血鬼。ほんとどうなっちゃってるのよ。", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(3.2f)); // 次の字幕の表示までの経過時間を指定
        MoveToTop(Remilia);
        PrintSubtitleWithSpeed("ある意味、それが異変だったと言えなくもないわね。\nフフフ…。", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(2.0f)); // 次の字幕の表示までの経過時間を指定        
        MoveToTop(Reimu);
        PrintSubtitleWithSpeed("自分で言ってりゃ世話ないわよ！\nはあ…どっと疲れたわ。", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(1.8f)); // 次の字幕の表示までの経過時間を指定
        MoveToTop(Yukari);
        PrintSubtitleWithSpeed("さ、とっとと始めましょう。\n藍、橙、用意を手伝ってきなさい。", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(2.0f)); // 次の字幕の表示までの経過時間を指定        
        MoveToTop(Remilia);
        PrintSubtitleWithSpeed("咲夜、あなたも行ってらっしゃい。", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(1.07f)); // 次の字幕の表示までの経過時間を指定        
        MoveToTop(Yuyuko);
        PrintSubtitleWithSpeed("妖夢～、みんな手伝ってくれるらしいから、どんどんお料理とお酒持ってきて～。", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(2.47f)); // 次の字幕の表示までの経過時間を指定        
        MoveToTop(Reimu);
        PrintSubtitleWithSpeed("ああ、もう！\n今日は徹底的に飲むわよ！\n飲まなきゃやってられないわ！", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(2.27f)); // 次の字幕の表示までの経過時間を指定
        MoveToTop(Yukari);
        PrintSubtitleWithSpeed("そうそう、どんどんやりましょ。\n…あ、でも。", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(1.47f)); // 次の字幕の表示までの経過時間を指定        
        MoveToTop(Reimu);
        PrintSubtitleWithSpeed("でも？", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(0.2f)); // 次の字幕の表示までの経過時間を指定        
        MoveToTop(Yukari);
        PrintSubtitleWithSpeed("リリーホワイトにはあんまり飲まさないでね。\nどうなるかは、あなたも見たでしょう？", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(2.67f)); // 次の字幕の表示までの経過時間を指定        
        MoveToTop(Reimu);
        PrintSubtitleWithSpeed("またアレを取り押さえるのはまっぴらゴメンよー！", EventPlot.SubtitleSpeed_Normal);


        // The last line's wait has no trailing comment and no MoveToTop follows; after it the
        // reward blocks run with the casts left where they are.
        yield return StartCoroutine(WaitSubtitle(1.53f));


        //初回クリア報酬
        if (!SaveData.IsCharUnlocked(CharType.Yukari, 0))
        {
            // Each reward block repeats one pattern. Only if the save reports the target as still
            // locked does it play the unlock sound, show a system message, wait with
            // WaitSubtitle(0f), and then write the unlock. A character already unlocked skips its
            // block silently, so if every target is already unlocked the scene goes straight on to
            // the fade-out.
            PlaySE(EventSE.Unlock);
            SystemMessage("八雲紫が使用可能になりました。");
            yield return StartCoroutine(WaitSubtitle(0f));
            // The unlock is written only after the message wait has returned, so the save change
            // follows the message. Its CharType and index must match the IsCharUnlocked check that
            // guards this block, or the check and the write would refer to different entries.
            SaveData.UnlockChar(CharType.Yukari, 0);
        }

        if (!SaveData.IsCharUnlocked(CharType.Keine, 0))
        {
            PlaySE(EventSE.Unlock);
            SystemMessage("上白沢慧音が使用可能になりました。");
            yield return StartCoroutine(WaitSubtitle(0f));
            SaveData.UnlockChar(CharType.Keine, 0);
        }

        if (!SaveData.IsCharUnlocked(CharType.Udonge, 0))
        {
            PlaySE(EventSE.Unlock);
            SystemMessage("鈴仙・優曇華院・イナバが使用可能になりました。");
            yield return StartCoroutine(WaitSubtitle(0f));
            SaveData.UnlockChar(CharType.Udonge, 0);
        }

        if (!SaveData.IsCharUnlocked(CharType.Eirin, 0))
        {
            PlaySE(EventSE.Unlock);
            SystemMessage("八意永琳が使用可能になりました。");
            yield return StartCoroutine(WaitSubtitle(0f));
            SaveData.UnlockChar(CharType.Eirin, 0);
        }

        if (!SaveData.IsCharUnlocked(CharType.Kaguya, 0))
        {
            PlaySE(EventSE.Unlock);
            SystemMessage("蓬莱山輝夜が使用可能になりました。");
            yield return StartCoroutine(WaitSubtitle(0f));
            SaveData.UnlockChar(CharType.Kaguya, 0);
        }

        if (!SaveData.IsCharUnlocked(CharType.Mokou, 0))
        {
            PlaySE(EventSE.Unlock);
            SystemMessage("藤原妹紅が使用可能になりました。");
            yield return StartCoroutine(WaitSubtitle(0f));
            SaveData.UnlockChar(CharType.Mokou, 0);
        }

        if (!SaveData.IsCharUnlocked(CharType.Ayaya, 0))
        {
            PlaySE(EventSE.Unlock);
            SystemMessage("射命丸文が使用可能になりました。");
            yield return StartCoroutine(WaitSubtitle(0f));
            SaveData.UnlockChar(CharType.Ayaya, 0);
        }

        if (!SaveData.IsCharUnlocked(CharType.Hatate, 0))
        {
            PlaySE(EventSE.Unlock);
            SystemMessage("姫海棠はたてが使用可能になりました。");
            yield return StartCoroutine(WaitSubtitle(0f));
            SaveData.UnlockChar(CharType.Hatate, 0);
        }

        if (!SaveData.IsScenarioUnlocked(1, 7))
        {
            // The scenario unlocks use the same order of check, sound, message, wait and write.
            // IsScenarioUnlocked and UnlockScenario must receive the same pair of numbers.
            PlaySE(EventSE.Unlock);
            SystemMessage("ExtraChapterがアンロックされました。");
            yield return StartCoroutine(WaitSubtitle(0f));
            SaveData.UnlockScenario(1, 7);
        }

        if (!SaveData.IsScenarioUnlocked(2, 0))
        {
            PlaySE(EventSE.Unlock);
            SystemMessage("シナリオ「？？？」がアンロックされました。");
            yield return StartCoroutine(WaitSubtitle(0f));
            SaveData.UnlockScenario(2, 0);
        }

        // フェードアウト
        yield return StartCoroutine(FadeOut());

        // The begin and end prints bracket the coroutine in the log, so a scene that stops partway
        // shows a begin with no matching end.
        print("end " + this.GetType().Name);

        // Clean is reached only after the yielded FadeOut returns.
        Clean();
    }
}
