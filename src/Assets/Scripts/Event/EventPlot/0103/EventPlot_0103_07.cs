/*
 * Plays a Patchouli-and-Ririka cutscene. Both enter from opposite edges to the middle positions
 * and exchange eight lines, the longest exchange among the two-character scenes in this group. The
 * scene ends by announcing an attack buff for Patchouli, applying it after the announcement's
 * wait, and then fading out and calling Clean.
 */
using System.Collections;

using UnityEngine;


public class EventPlot_0103_07 :
  EventPlot
{
  protected override IEnumerator PlaySub()
  {
    print("begin EventPlot_0103_07");

    yield return StartCoroutine(FadeIn());

    var patchouli = this.CreateCast(CharType.Patchouli);
    var ririka = this.CreateCast(CharType.Ririka);

    patchouli.SetPosition(EventCast.Alignment.Outside_Left);
    ririka.SetPosition(EventCast.Alignment.Outside_Right);

    // Both one-second slides start together and are covered by the Wait(1) below.
    patchouli.MoveTo(EventCast.Alignment.Mid_Left, 1, iTween.EaseType.easeOutBack);
    ririka.MoveTo(EventCast.Alignment.Mid_Right, 1, iTween.EaseType.easeOutBack);

    yield return StartCoroutine(Wait(1));

    yield return this.StartCoroutine(AutoOpenWindow(0.5f));

    this.MoveToTop(ririka);
    this.PrintSubtitleWithSpeed("ぎゃふん。");
    yield return StartCoroutine(WaitSubtitle(0.33f));

    this.MoveToTop(patchouli);
    this.PrintSubtitleWithSpeed("それで、あなた達はなんであんなことしたのかしら？");
    yield return StartCoroutine(WaitSubtitle(1.6f));

    this.MoveToTop(ririka);
    this.PrintSubtitleWithSpeed("あんなもなにも…\n私たち三姉妹と、リリーホワイトとで宴会してただけですよ！");
    yield return StartCoroutine(WaitSubtitle(2.47f));

    this.MoveToTop(patchouli);
    this.PrintSubtitleWithSpeed("それにしては、リリーホワイトの酔っぱらいっぷりは尋常じゃなかったわよ？");
    yield return StartCoroutine(WaitSubtitle(2.33f));

    this.MoveToTop(ririka);
    // Ririka's line ends with a comma and is finished by her later line. Patchouli's brief
    // interjection between them gets a 0.2 wait.
    this.PrintSubtitleWithSpeed("さあ…私はそこまでは…。\nただ、宴会用のお酒は白玉楼の幽々子さんからもらったんですけど、");
    yield return StartCoroutine(WaitSubtitle(2.93f));

    this.MoveToTop(patchouli);
    this.PrintSubtitleWithSpeed("けど？");
    yield return StartCoroutine(WaitSubtitle(0.2f));

    this.MoveToTop(ririka);
    this.PrintSubtitleWithSpeed("とにかくリリーホワイトを絶対誘うように、しつこく言われましたね。それがお酒をあげる条件だ、と。");
    yield return StartCoroutine(WaitSubtitle(3.13f));

    this.MoveToTop(patchouli);
    this.PrintSubtitleWithSpeed("ふ～ん。\nいったいどういうことなのかしら…。");
    yield return StartCoroutine(WaitSubtitle(1.47f));

    //パチュリーの攻撃力がちょっと上がります
    this.PlaySE(EventSE.Good);
    this.SystemMessage("パチュリーの攻撃力が上昇した！");

    yield return StartCoroutine(WaitSubtitle(0));

    // This uses the same AttackBonus arguments, 50 and 50, that EventPlot_0103_01 gives Reimu. It
    // runs only after the message's wait returns.
    this.AddBuff(CharType.Patchouli, BuffEffect.Type.AttackBonus, 50, 50);

    //Cast fadeout -> remain nothing
    yield return StartCoroutine(Wait(0.5f));
    // FadeOut is awaited, so Clean runs only once the fade has finished.
    yield return StartCoroutine(FadeOut());

    print("end EventPlot_0103_07");

    this.Clean();

    yield break;
  }
}
