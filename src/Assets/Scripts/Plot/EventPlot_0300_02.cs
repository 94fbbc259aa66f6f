/*
 * Plays a longer two-speaker exchange of seven alternating lines and then grants Reimu a
 * RangeBonus. Both casts enter from opposite sides to the Mid positions during a shared one-second
 * wait. After the last line, a sound and system message are shown and waited on. Then AddBuff runs
 * with no SaveData check, so every playthrough of this scene adds the buff.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0300_02 : EventPlot {

    protected override IEnumerator PlaySub() {
        print("begin EventPlot_0300_02");

        yield return StartCoroutine(FadeIn());

        EventCast reimu = CreateCast(CharType.Reimu);
        EventCast hatate = CreateCast(CharType.Hatate);
        reimu.SetPosition(EventCast.Alignment.Outside_Left);
        hatate.SetPosition(EventCast.Alignment.Outside_Right);
        reimu.MoveTo(EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
        hatate.MoveTo(EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
        yield return StartCoroutine(Wait(1.0f));

        yield return StartCoroutine(AutoOpenWindow(0.5f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("あんたもたまに表に出てきちゃ、余計なことしてくれるわね、ホント。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.07f));

        MoveToTop(hatate);
        PrintSubtitleWithSpeed("ご挨拶ね～。\nわたしは念写って特技があるから、現地に行かなくても取材活動ができるのよ。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.47f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("んじゃ、なんでわざわざ来たのよ。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(0.53f));

        MoveToTop(hatate);
        // The longest string in this scene has no newline, unlike most multi-clause lines here.
        PrintSubtitleWithSpeed("仕方ないじゃない。一応念写はしてみたけど、どういう感じでバトルが進んでいくかは写真だけじゃイマイチ伝わってこなかったんだもの。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(2.1f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("ん～…たしかに、この件に関して言えば、実際にやってみないと記事にするのは難しそうね。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.4f));

        MoveToTop(hatate);
        PrintSubtitleWithSpeed("でしょ？\nだからよろしくね！", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(0.5f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("やれやれ…。", 0.06666667f);
        // The shortest line gets the smallest wait value in this scene.
        yield return StartCoroutine(WaitSubtitle(0.2f));

        PlaySE(EventSE.Good);
        SystemMessage("博麗霊夢の射程が上昇した！");
        yield return StartCoroutine(WaitSubtitle(0.0f));
        // Applied after the message wait, so the buff takes effect only once the notice has been
        // dismissed or has finished waiting.
        AddBuff(CharType.Reimu, BuffEffect.Type.RangeBonus, 2.0f, 20.0f);

        yield return StartCoroutine(Wait(0.5f));
        yield return StartCoroutine(FadeOut());

        print("end EventPlot_0300_02");
        Clean();
    }

}
