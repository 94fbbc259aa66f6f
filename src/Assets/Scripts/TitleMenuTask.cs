/*
 * Runs the title screen. Start is a coroutine that restores volumes and loads the selected
 * background scene additively. It fades in, plays the logo intro if needed, and only then connects
 * the menu buttons. Scenario and config fade to black before loading their scenes. Online
 * instantiates the network manager prefab, and exit quits.
 */
using UnityEngine;
using System.Collections;

public class TitleMenuTask : MonoBehaviour {
	public UIButton mask;
	public UIButton scenarioButton;
	public UIButton onlineButton;
	public UIButton configButton;
	public UIButton exitButton;
	
	public Animation logoAnime;
	public GameObject logoFlash;
	public Animation subtitle;
	public GameObject networkManager;
	
	public bool isAbleAnimaton;
	public GUIText version;
	
	private SoundManager soundManager;
	
	private bool isBusy = false;
	private float fadeTime = 0.2f;
		
	IEnumerator Start() {
		version.text = "v2.0.0";
		
		soundManager = FindObjectOfType(typeof(SoundManager)) as SoundManager;
		if (soundManager != null) {
			soundManager.volumeBGM = SaveData.GetVolumeBGM();
			soundManager.volumeSE = SaveData.GetVolumeSE();
		}
		mask.Hide(false);
		
		// シナリオ開始からの帰還
		TitleBgSelector bgSelector = FindObjectOfType(typeof(TitleBgSelector)) as TitleBgSelector;
		// With no TitleBgSelector yet, one is created and the logo, subtitle and buttons are
		// hidden so the intro can play. If one already exists, only the flash is hidden.
		if (null == bgSelector) {
			// アニメを要再生状態に
			bgSelector = new GameObject("Title BG Selector").AddComponent<TitleBgSelector>();
			logoAnime.gameObject.SetActiveRecursively(false);
			subtitle.gameObject.SetActiveRecursively(false);
			scenarioButton.transform.parent.gameObject.SetActiveRecursively(false);
			onlineButton.transform.parent.gameObject.SetActiveRecursively(false);
			configButton.transform.parent.gameObject.SetActiveRecursively(false);
			exitButton.transform.parent.gameObject.SetActiveRecursively(false);
		} else {
			// そうでない場合はフラッシュを殺す
			logoFlash.SetActiveRecursively(false);
		}
		
		// シーン読み込み
		yield return Application.LoadLevelAdditiveAsync(bgSelector.selected);
		mask.Hide(true);
		
		// フェードが終わるまで待機
		FadeManager.Fade(Color.clear, fadeTime);
		while (FadeManager.isFading) {
			yield return null;
		}
		
		// アニメ未再生であれば再生する
		if (!logoAnime.gameObject.active) {
			logoAnime.gameObject.SetActiveRecursively(true);
			logoAnime.Play();
			subtitle.gameObject.SetActiveRecursively(true);
			subtitle.Play();
			while (logoAnime.isPlaying) {
				yield return null;
			}
			
			scenarioButton.transform.parent.gameObject.SetActiveRecursively(true);
			onlineButton.transform.parent.gameObject.SetActiveRecursively(true);
			configButton.transform.parent.gameObject.SetActiveRecursively(true);
			exitButton.transform.parent.gameObject.SetActiveRecursively(true);
		}
		
		// 押せるようにする
		scenarioButton.AddValueChangedDelegate(OnScenarioButton);
		onlineButton.AddValueChangedDelegate(OnOnlineButton);
		configButton.AddValueChangedDelegate(OnConfigButton);
		exitButton.AddValueChangedDelegate(OnExitButton);
	}
	
	private void OnScenarioButton(IUIObject obj) {
		if (soundManager) {
			soundManager.DecideSE();
		}
		StartCoroutine(GoNextScene("ChapterSelect", fadeTime));
	}
	
	private void OnOnlineButton(IUIObject obj) {
		if (soundManager) {
			soundManager.DecideSE();
		}
		Instantiate(networkManager);
	}
	
	private void OnConfigButton(IUIObject obj) {
		if (soundManager) {
			soundManager.DecideSE();
		}
		StartCoroutine(GoNextScene("ConfigMenu", fadeTime));
	}
	
	private void OnExitButton(IUIObject obj) {
		Application.Quit();
	}
	
	private IEnumerator GoNextScene(string scene, float faoutTime) {
		// isBusy ignores further requests while a fade and load are in progress, so a double click
		// does not start two fades.
		if (!isBusy) {
			isBusy = true;
			
			FadeManager.Fade(Color.black, faoutTime);
			yield return new WaitForSeconds(faoutTime);
			Application.LoadLevel(scene);
			
			isBusy = false;
		}
	}

}
