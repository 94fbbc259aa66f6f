/*
 * Plays one of four inspector-assigned clips, chosen by an EventSE value, through
 * SoundManager.PlaySEIfExists.
 */
using UnityEngine;

/// <summary>
/// Eventシーンにアタッチして使う、BGM・SEレパートリー。特定のEventを担当していない
/// </summary>
public class EventSEManager : MonoBehaviour
{

	public AudioClip beepSe;
    public AudioClip goodSe;
    public AudioClip badSe;
    public AudioClip unlockSe;

    public void PlaySE(EventSE se)
    {
        AudioClip clip = convertSEtoClip(se);
        if (clip != null)
        {
            SoundManager.PlaySEIfExists(clip);
        }
    }

    /// <summary>
    /// An unassigned field, or a value with no case, gives null, which PlaySE skips.
    /// </summary>
    protected AudioClip convertSEtoClip(EventSE se)
    {
        AudioClip clip = null;
        switch (se){
        case EventSE.Beep:
            clip = beepSe;
            break;
        case EventSE.Good:
            clip = goodSe;
            break;
        case EventSE.Bad:
            clip = badSe;
            break;
        case EventSE.Unlock:
            clip = unlockSe;
            break;
        }
        return clip;
    }
}
