/*
 * Plays music and sound effects through two audio sources that it adds to its own object on wake.
 * Update applies the music volume each frame, so FadeBGM only has to change volumeBGM. An intro
 * plays once, and Update starts the queued loop clip as soon as the source stops.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// BGMとSEの再生。音量はvolumeBGM/volumeSEで、シーンをまたいで使う
/// </summary>
public class SoundManager : MonoBehaviour
{
	/// <summary>音量の既定値(SaveDataの初期値と同じ)</summary>
	public const float DEFAULT_VOLUME = 0.5f;

	public AudioClip decideSE;
	public AudioClip cancelSE;
	public AudioClip noticeSE;

	public float volumeBGM = DEFAULT_VOLUME;
	public float volumeSE  = DEFAULT_VOLUME;

	private AudioSource bgmSource;
	private AudioSource seSource;
	/// <summary>イントロが終わったら流すBGM</summary>
	private AudioClip   nextBGM;
	private bool        nextLoop;

	void Awake()
	{
		bgmSource = gameObject.AddComponent<AudioSource>();
		seSource  = gameObject.AddComponent<AudioSource>();
	}

	void Update()
	{
		bgmSource.volume = volumeBGM;
		// This checks only whether the source has stopped, so stopping the intro early also starts
		// the queued clip.
		if (nextBGM != null && !bgmSource.isPlaying)
		{
			PlayBGM(nextBGM, nextLoop);
		}
	}

	/// <summary>シーンにSoundManagerがあればSEを鳴らす</summary>
	public static void PlaySEIfExists(AudioClip clip)
	{
		SoundManager soundManager = FindObjectOfType(typeof(SoundManager)) as SoundManager;
		if (soundManager != null)
		{
			soundManager.PlaySE(clip);
		}
	}

	public void PlaySE(AudioClip clip)
	{
		if (clip != null)
		{
			seSource.PlayOneShot(clip, volumeSE);
		}
	}

	public void DecideSE() { PlaySE(decideSE); }
	public void CancelSE() { PlaySE(cancelSE); }
	public void NoticeSE() { PlaySE(noticeSE); }

	public void PlayBGM(AudioClip clip, bool loop)
	{
		// Clearing the queue makes a direct call cancel a pending intro switch; PlayBGMWithIntro
		// sets it again after this call.
		nextBGM          = null;
		bgmSource.clip   = clip;
		bgmSource.loop   = loop;
		bgmSource.volume = volumeBGM;
		bgmSource.Play();
	}

	/// <summary>introを一度流し、終わったらloopClipに切り替える</summary>
	public void PlayBGMWithIntro(AudioClip intro, AudioClip loopClip, bool loop)
	{
		PlayBGM(intro, false);
		nextBGM  = loopClip;
		nextLoop = loop;
	}

	/// <summary>BGMの音量をtime秒かけてvolumeにする</summary>
	public void FadeBGM(float time, float volume)
	{
		// Ends any earlier fade so that two fades can't fight over volumeBGM.
		StopAllCoroutines();
		StartCoroutine(FadeBGMCoroutine(time, volume));
	}

	private IEnumerator FadeBGMCoroutine(float time, float volume)
	{
		float from = volumeBGM;
		// Example: 0.5 to 0 over 1 s gives 0.25 after half a second, and the line after the loop
		// sets the exact target. Because it steps by scaled deltaTime, a time scale of zero halts
		// the fade.
		for (float t = 0.0f; t < time; t += Time.deltaTime)
		{
			volumeBGM = Mathf.Lerp(from, volume, t / time);
			yield return null;
		}
		volumeBGM = volume;
	}

	/// <summary>音量を既定値に戻す</summary>
	public void ResetPrefs()
	{
		volumeBGM = DEFAULT_VOLUME;
		volumeSE  = DEFAULT_VOLUME;
	}
}
