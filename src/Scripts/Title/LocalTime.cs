/*
 * Keeps a clock that runs on real time, scaled by timeScale, so it still moves when Time.deltaTime
 * does not; deltaTime and WaitForSeconds both call Sample, which takes one real-time reading per
 * frame.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 独自の時間軸。実時間をtimeScale倍して進む(イベントのスキップ中は速く進める)
/// 戦闘中のイベントはTime.timeScale = 0で再生されるため、Time.deltaTimeではなく実時間を使う
/// </summary>
public class LocalTime
{
	public float timeScale = 1.0f;

	private int   frame = int.MinValue;
	private float realtime;
	private float delta;

	/// <summary>このフレームの経過時間(timeScale適用済み)</summary>
	public float deltaTime
	{
		get
		{
			Sample();
			return delta * timeScale;
		}
	}

	/// <summary>この時間軸で指定秒数待つ</summary>
	public IEnumerator WaitForSeconds(float time)
	{
		Sample();
		for (float t = 0.0f; t < time; t += deltaTime)
		{
			yield return null;
		}
	}

	private void Sample()
	{
		int f = Time.frameCount;
		if (f != frame)
		{
			float now = Time.realtimeSinceStartup;
			// The first reading, or one after a skipped frame, gives 0 rather than the whole gap.
			delta    = (f == frame + 1) ? now - realtime : 0.0f;
			frame    = f;
			realtime = now;
		}
	}
}
