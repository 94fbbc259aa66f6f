/*
 * Plays a Marisa-and-Meruran cutscene. The two slide in to Mid_Left and Mid_Right and alternate
 * six lines. The scene ends by announcing a speed buff for Marisa, applying it after the
 * announcement's wait, and then fading out and calling Clean.
 */
using System.Collections;

using UnityEngine;


public class EventPlot_0103_06 :
  EventPlot
{
  protected override IEnumerator PlaySub()
  {
    print("begin EventPlot_0103_06");

    yield return StartCoroutine(FadeIn());

    var marisa = this.CreateCast(CharType.Marisa);
    var meruran = this.CreateCast(CharType.Meruran);

    marisa.SetPosition(EventCast.Alignment.Outside_Left);
    meruran.SetPosition(EventCast.Alignment.Outside_Right);

    // These slides run together for 1 second, matching the Wait(1) that follows.
    marisa.MoveTo(EventCast.Alignment.Mid_Left, 1, iTween.EaseType.easeOutBack);
    meruran.MoveTo(EventCast.Alignment.Mid_Right, 1, iTween.EaseType.easeOutBack);

    yield return StartCoroutine(Wait(1));

    yield return this.StartCoroutine(AutoOpenWindow(0.5f));

    this.MoveToTop(meruran);
    this.PrintSubtitleWithSpeed("やられたー。");
    yield return StartCoroutine(WaitSubtitle(0.4f));

    this.MoveToTop(marisa);
    this.PrintSubtitleWithSpeed("さあ、お前らの企み、白状してもらうぜ？");
    yield return StartCoroutine(WaitSubtitle(1.27f));

    this.MoveToTop(meruran);
    this.PrintSubtitleWithSpeed("なにも企みなんてしてないですって！\n私たちはただ…。");
    yield return StartCoroutine(WaitSubtitle(1.73f));

    this.MoveToTop(marisa);
    this.PrintSubtitleWithSpeed("ただ？");
    yield return StartCoroutine(WaitSubtitle(0.2f));

    this.MoveToTop(meruran);
    // The text contains a line break and inner quotation marks, and it gets one of the longest
    // waits in this scene, 3.6.
    this.PrintSubtitleWithSpeed("幽々子さんに、\n「いいお酒があるからあげるわ～。リリーホワイトちゃんにも飲ませてあげてね～」って言われて…。");
    yield return StartCoroutine(WaitSubtitle(3.6f));

    this.MoveToTop(marisa);
    this.PrintSubtitleWithSpeed("やっぱりあの死人嬢の仕業か。");
    yield return StartCoroutine(WaitSubtitle(0.93f));

    // The sound, message and zero wait come before AddBuff, so the message always appears before
    // Marisa's speed changes.
    this.PlaySE(EventSE.Good);
    this.SystemMessage("霧雨魔理沙の速度が上昇した！");

    yield return StartCoroutine(WaitSubtitle(0));

    //魔理沙の速度が上がります
    this.AddBuff(CharType.Marisa, BuffEffect.Type.SpeedBonus, 3, 50);

    //Cast fadeout -> remain nothing
    yield return StartCoroutine(Wait(0.5f));
    yield return StartCoroutine(FadeOut());

    print("end EventPlot_0103_06");

    this.Clean();

    yield break;
  }
}
