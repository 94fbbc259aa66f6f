/*
 * A settings window. The BGM and SE sliders write straight to SoundManager, while three option
 * toggles edit local copies. OK saves the volumes and toggles to SaveData; Cancel restores all of
 * them from SaveData. isAskingName serves as the window's visibility flag.
 */
using UnityEngine;

public class VolumeControl : MonoBehaviour {
	public string title = "各種設定";
	public bool isAskingName = true;
	public UIButton mask;
	
	private int windowWidth = 256;
	private int coumnHeight = 40;
	
	private Rect windowRect;
	private SoundManager soundManager;
	
	private bool startWithBirdview;
	private bool pauseWhenLostFocus = true;
	private bool allowSpectateByDefault;
	
	void Awake()
	{
		int w = this.windowWidth;
		int h = this.coumnHeight * 5;
		// The window is five rows high (256x200), centered on the screen size read at Awake.
		this.windowRect = new Rect((Screen.width - w) / 2, (Screen.height - h) / 2, w, h);
	}

	void Start()
	{
		this.soundManager = FindObjectOfType(typeof(SoundManager)) as SoundManager;
		
		// The toggles work on local copies, so Cancel can throw away their edits.
		this.startWithBirdview = SaveData.StartWithBirdview;
		
		this.pauseWhenLostFocus = SaveData.PauseWhenLostFocus;
		
		this.allowSpectateByDefault = SaveData.AllowSpectateByDefault;

		// Start hides the window, whatever isAskingName was set to in the inspector.
		this.Show(false);
	}
	
	public void Show(bool flag)
	{
		this.isAskingName = flag;
		this.mask.Hide(!flag);
	}
	
	void OnGUI()
	{
		if(this.isAskingName)
		{
			GUI.Window(0, this.windowRect, DoMyWindow, this.title );	
		}
	}
	
	void DoMyWindow(int windowID)
	{
		GUILayout.BeginVertical("box");
		{
			GUILayout.BeginHorizontal();
			GUILayout.Label("BGM:", GUILayout.Width(60));
			// The BGM volume takes effect live while dragging; only OK saves it, and Cancel
			// reloads it.
			this.soundManager.volumeBGM = GUILayout.HorizontalSlider(this.soundManager.volumeBGM, 0f, 1f);
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal();
			GUILayout.Label("SE:", GUILayout.Width(60));
			float newValue = GUILayout.HorizontalSlider(this.soundManager.volumeSE, 0f, 1f);
			// The sample sound plays only on frames where the SE value changes, not on every GUI
			// pass.
			if(newValue != this.soundManager.volumeSE)
			{
				this.soundManager.volumeSE = newValue;
				this.soundManager.DecideSE();
			}
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			if(GUILayout.Button("Reset", GUILayout.Width(100)))
			{
				// Reset touches only the sound settings; the toggles below keep their edits.
				this.soundManager.ResetPrefs();
				this.soundManager.DecideSE();
			}
			GUILayout.EndHorizontal();
		}
		GUILayout.EndVertical();
		
		GUILayout.BeginVertical("box");
		{
			this.startWithBirdview =
				GUILayout.Toggle(this.startWithBirdview, "バトル開始時にカメラを最大限まで引く");
			
			this.pauseWhenLostFocus =
				GUILayout.Toggle(this.pauseWhenLostFocus, "バックグラウンドで自動的にポーズする");
			
			this.allowSpectateByDefault =
				GUILayout.Toggle(this.allowSpectateByDefault, "デフォルトで観戦を許可する");
		}
		GUILayout.EndVertical();
		
		GUILayout.FlexibleSpace();

		GUILayout.BeginHorizontal();
		if(GUILayout.Button("OK"))
		{
			// The volumes are read back from SoundManager because the sliders wrote them there.
			SaveData.SetVolumeBGM(this.soundManager.volumeBGM);
			SaveData.SetVolumeSE(this.soundManager.volumeSE);
			SaveData.StartWithBirdview = this.startWithBirdview;
			SaveData.PauseWhenLostFocus = this.pauseWhenLostFocus;
			SaveData.AllowSpectateByDefault = this.allowSpectateByDefault;
			SaveData.Save();
			this.soundManager.DecideSE();
			this.Show(false);
		}
		if(GUILayout.Button("Cancel"))
		{
			this.soundManager.volumeBGM = SaveData.GetVolumeBGM();
			this.soundManager.volumeSE = SaveData.GetVolumeSE();
			this.startWithBirdview = SaveData.StartWithBirdview;
			this.pauseWhenLostFocus = SaveData.PauseWhenLostFocus;
			this.allowSpectateByDefault = SaveData.AllowSpectateByDefault;
			this.soundManager.CancelSE();
			this.Show(false);
		}
		GUILayout.EndHorizontal();
	}
}
