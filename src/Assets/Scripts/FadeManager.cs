/*
 * Tints the whole screen through a hidden object that Fade creates on first use and keeps across
 * scene loads. Fade restarts an interpolation from the current tint to the new colour. It runs on
 * real time so it still moves while the game is paused, and the drawer reads the colour on each
 * GUI pass.
 */
using UnityEngine;

/// <summary>
/// 画面全体のフェード。Fadeで指定時間かけて色を変え、SetTextureの画像(無ければ白)をその色で全面に表示する
/// ポーズ中(Time.timeScale = 0)でも進むよう実時間で動く
/// </summary>
public static class FadeManager
{
	private static Color     fromColor = Color.black;
	private static Color     toColor   = Color.black;
	private static float     startTime;
	private static float     fadeTime;
	private static Texture2D texture;
	private static Drawer    drawer;

	/// <summary>フェード中か</summary>
	public static bool isFading
	{
		get { return Time.realtimeSinceStartup - startTime < fadeTime; }
	}

	/// <summary>現在のフェード色</summary>
	private static Color color
	{
		// Example: black to clear over 0.5 s gives half-transparent black at 0.25 s. Lerp clamps,
		// so the target colour stays once the fade ends, and a time of zero jumps straight to it.
		get { return fadeTime > 0.0f ? Color.Lerp(fromColor, toColor, (Time.realtimeSinceStartup - startTime) / fadeTime) : toColor; }
	}

	/// <summary>今の色からcolorへtime秒かけてフェードする</summary>
	public static void Fade(Color color, float time)
	{
		if (drawer == null)
		{
			GameObject obj = new GameObject("FadeManager");
			Object.DontDestroyOnLoad(obj);
			drawer = obj.AddComponent<Drawer>();
		}
		// Starting from the current colour lets a new fade break into a running one without a
		// jump.
		fromColor = FadeManager.color;
		toColor   = color;
		startTime = Time.realtimeSinceStartup;
		fadeTime  = time;
	}

	/// <summary>フェード色で表示する画像(nullで単色)</summary>
	public static void SetTexture(Texture2D texture)
	{
		FadeManager.texture = texture;
	}

	private class Drawer : MonoBehaviour
	{
		void OnGUI()
		{
			Color c = color;
			if (c.a > 0.0f)
			{
				GUI.depth = -1000;
				GUI.color = c;
				GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), texture != null ? texture : Texture2D.whiteTexture);
				GUI.color = Color.white;
			}
		}
	}
}
