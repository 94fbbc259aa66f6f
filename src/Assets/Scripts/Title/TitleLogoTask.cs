/*
 * Runs the title splash. It loads save data, shows each logo in props in turn, and fetches a
 * version text from the web while they play. After the logos it waits for that download. If the
 * text differs from 2.0.0, it opens an OnGUI dialog offering to open the download page and quit,
 * or to carry on; it then loads PreLoader.
 */
using UnityEngine;
using System.Collections;

public class TitleLogoTask : MonoBehaviour
{
	[System.Serializable]
	public class Prop
	{
		public string name;
		public Texture2D texture;
		public float fadeinTime;
		public float minWaitTime;
		public float maxWaitTime;
		public float fadeoutTime;
		
		/// <summary>
		/// Fades the texture in and holds it for minWaitTime. It then holds up to maxWaitTime minus
		/// minWaitTime more unless the left mouse button is pressed, and fades to black. For
		/// example, min 1 and max 3 allow skipping after one second and end by three at the latest.
		/// </summary>
		public IEnumerator Play()
		{
			FadeManager.SetTexture(texture);
			FadeManager.Fade(Color.white, fadeinTime);
			yield return new WaitForSeconds(fadeinTime);
			yield return new WaitForSeconds(minWaitTime);

			if (minWaitTime < maxWaitTime) {
				float delay = maxWaitTime - minWaitTime;
				float timer = Time.time + delay;
				while (Time.time < timer) {
					if (Input.GetMouseButtonDown(0))
						break;
					yield return null;
				}
			}
			
			FadeManager.Fade(Color.black, fadeoutTime);
			yield return new WaitForSeconds(fadeoutTime);
		}
	}

	public Prop[] props = new Prop[0];

	IEnumerator Start()
	{
		SaveData.Load();

		// 追加シナリオの解放対応
		if (SaveData.IsScenarioUnlocked(3, 0) == false && SaveData.IsScenarioUnlocked(1, 6))
		{
			SaveData.UnlockScenario(3, 0);
			SaveData.Save();
		}

		// The request starts before the logos so it can finish while they play.
		WWW www = new WWW("http://game-site.example/taisen/version.txt");
		
		foreach (Prop prop in props) {
			yield return StartCoroutine(prop.Play());
		}

		// Stops waiting once the download finishes or reports an error.
		while (www.isDone == false && string.IsNullOrEmpty(www.error))
			yield return null;

		if (!string.IsNullOrEmpty(www.error))
			Debug.LogWarning(www.error);
		
		if (www.isDone && string.IsNullOrEmpty(www.error) && www.text.Trim() != "" && www.text.Trim() != "2.0.0") {
			string[] serverVer = www.text.Split('.');
			string[] localVer = "2.0.0".Split('.');
			
			// With the local version 2.0.0, the first test (2 <= 1) fails, so the negated
			// condition is true and any other non-blank server text opens the dialog.
			if (!(int.Parse(localVer[0]) <= 1 && int.Parse(localVer[1]) <= 2 && (int.Parse(serverVer[0]) > 1 || int.Parse(serverVer[1]) >= 3))) {
				wnd = (id) => {
					GUILayout.Label("最新バージョン " + www.text + " が公開されています（現在のバージョン 2.0.0）。\n一旦ゲームを終了し、Webサイトのダウンロードページを開きますか？");
					GUILayout.FlexibleSpace();
					GUILayout.BeginHorizontal();
					if (GUILayout.Button("一旦終了しWebへ")) {
						Application.OpenURL("http://game-site.example/taisen/download.html");
						Application.Quit();
					}
					if (GUILayout.Button("このまま続ける")) {
						wnd = null;
					}
					GUILayout.EndHorizontal();
				};
			}
		}

		// The continue button sets wnd to null, which releases this wait. Without a dialog, the
		// loop is skipped.
		while (wnd != null) {
			yield return null;
		}
		
		FadeManager.SetTexture(null);
		Application.LoadLevel("PreLoader");
	}

	Rect wndRect = new Rect(0, 0, 420, 100);
	UnityEngine.GUI.WindowFunction wnd;
	
	void OnGUI()
	{
		if (wnd != null) {
			wndRect.x = (Screen.width - wndRect.width) / 2;
			wndRect.y = (Screen.height - wndRect.height) / 2;
			wndRect = GUILayout.Window(0, wndRect, wnd, "バージョンアップ通知");
			GUI.FocusWindow(0);
		}
	}
}
