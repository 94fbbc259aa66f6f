/*
 * Picks one yin and one yan entry from OnmyoDama by the settings' indices and resolves each
 * entry's effect name to a public static method on OnmyoEffects. Initialize applies the yin effect
 * at once. Action is the cut-in sequence. It clears the team's Onmyo buffs and hides the HUD
 * display for the local team. It forces bird view, shows the cut-in and turns down the BGM, waits
 * 5.5 seconds, and runs the yan effect one step per frame. It then restores the camera and volume
 * and removes the cut-in.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Reflection;

public class OnmyoBehaviour : CutinSequence {
	public OnmyoDama.Data yin { get; private set; }
	public OnmyoDama.Data yan { get; private set; }

	public int teamID;

	public bool initialized;

	GameManager gman;
	MethodInfo yinMethod;
	MethodInfo yanMethod;

	public void Initialize(OnmyoDama.Settings setting) {
		isSelfDestructive = true;

		gman = FindObjectOfType(typeof(GameManager)) as GameManager;

		CharDBHolder dbh = FindObjectOfType(typeof(CharDBHolder)) as CharDBHolder;
		OnmyoDama dama = dbh.database.GetComponent<OnmyoDama>();

		yin = dama.onmyoYIN[setting.YIN];
		// The effect string must name a public static method on OnmyoEffects that accepts
		// (OnmyoBehaviour, GameManager) and returns an IEnumerator.
		yinMethod = typeof(OnmyoEffects).GetMethod(yin.effect
			, BindingFlags.Public | BindingFlags.Static);
		yan = dama.onmyoYAN[setting.YAN];
		yanMethod = typeof(OnmyoEffects).GetMethod(yan.effect
			, BindingFlags.Public | BindingFlags.Static);

		// yinは再利用するので別MethodInfoに持たせる
		ApplyYINEffect();

		initialized = true;
	}

	public void ApplyYINEffect() {
		// Draining the enumerator in a loop runs every step of the yin effect within this call;
		// its yields cause no waiting.
		var        enumerator = yinMethod.Invoke(null, new object[]{this, gman}) as IEnumerator;
		while(enumerator.MoveNext());
	}

	public override IEnumerator Action () {
		// 一度きり: 陽を使ったら陰の効果も終わる
		Destroy(this);
		foreach(var a in gman.allActors.Where(e => (e.teamID == teamID))) {
			BuffEffect.Dispell(a, BuffEffect.CasterType.Onmyo);
		}

		// ONMYO UIを隠す
		var netman = FindObjectOfType(typeof(NetworkManager)) as NetworkManager;
		// The && parts group first, so the display hides offline for team 0, on the server for
		// team 0, and on a client for team 1.
		if(!netman && teamID == 0
		   ||(Network.isServer && teamID == 0)
		   ||(Network.isClient && teamID == 1)) {
			var hud = FindObjectOfType(typeof(BattleHUD)) as BattleHUD;
			hud.onmyoDisplay.Disable();
		}

		// カメラ演出で片方の画面にしか映らない問題対応
		bool isBirdView = false;
		isBirdView = gman.mainCamera.isBirdViewMode;
		gman.mainCamera.isBirdViewMode = true;

		GameObject cutinObject = Instantiate(gman.onmyoCutin) as GameObject;
		OnmyoCutinEffect cutinEffect = cutinObject.GetComponent<OnmyoCutinEffect>();
		cutinEffect.Setup(teamID, yan);

		// BGM音量
		float lastVol = SaveData.GetVolumeBGM();
		var sndman = FindObjectOfType(typeof(SoundManager)) as SoundManager;
		// The target volume is a fifth of the saved BGM volume, which is restored at the end.
		sndman.FadeBGM(.5f, lastVol * .2f);

		sndman.PlaySE(cutinObject.audio.clip);

		float startTime = Time.time;
		while(Time.time -startTime < 5.5f) yield return null;

		var       enumerator = yanMethod.Invoke(null, new object[]{this, gman}) as IEnumerator;
		// Unlike the yin effect, the yan effect advances one step per frame.
		while(enumerator.MoveNext()) {
			yield return null;
		}

		sndman.FadeBGM(.5f, lastVol);
		gman.mainCamera.isBirdViewMode = isBirdView;

		Destroy(cutinObject);
	}
}
