using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventPlot_0310_00 : EventPlot {
    protected override IEnumerator PlaySub()
    {
        print("begin EventPlot_0310_00");
        yield return StartCoroutine(FadeIn());

        var reimu = CreateCast(CharType.Reimu);

        reimu.SetPosition(EventCast.Alignment.Outside_Left);
        reimu.MoveTo(EventCast.Alignment.Center, 1, iTween.EaseType.easeOutBack);

        yield return StartCoroutine(Wait(1));
        yield return StartCoroutine(AutoOpenWindow(0.5f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("※バトル終了", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(0.2f));

        // Each block checks and unlocks with the same character and 0, so once the unlock is saved
        // the block is skipped on later plays. UnlockChar runs only after the message wait
        // returns.
        if(!SaveData.IsCharUnlocked(CharType.Reisen, 0)) {
            PlaySE(EventSE.Unlock);
            SystemMessage("レイセンが使用可能になりました。");
            yield return StartCoroutine(WaitSubtitle(0f));
            SaveData.UnlockChar(CharType.Reisen, 0);
        }

        if(!SaveData.IsCharUnlocked(CharType.Yorihime, 0)) {
            PlaySE(EventSE.Unlock);
            SystemMessage("綿月依姫が使用可能になりました。");
            yield return StartCoroutine(WaitSubtitle(0f));
            SaveData.UnlockChar(CharType.Yorihime, 0);
        }

        if(!SaveData.IsCharUnlocked(CharType.Toyohime, 0)) {
            PlaySE(EventSE.Unlock);
            SystemMessage("綿月豊姫が使用可能になりました。");
            yield return StartCoroutine(WaitSubtitle(0f));
            SaveData.UnlockChar(CharType.Toyohime, 0);
        }

        yield return StartCoroutine(Wait(0.5f));
        yield return StartCoroutine(FadeOut());
        print("end EventPlot_0310_00");
        Clean();
    }
}
