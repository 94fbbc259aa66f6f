/*
 * Runs the pre-battle matchup screen. It fills both teams' names, members and party skills from
 * BattleConfig, animates them in with iTween, lets the player pick an onmyo setting from save
 * slots, then fades out and loads the stage. Setup decides which side gets a live picker from the
 * network role and must run first, because it sets onmyoData and netman. The Start coroutine then
 * chains the intro, a countdown-limited decision, NetworkManager semaphore syncs, a flash of the
 * final choices and the scene change. Each Team's currentOnmyoSetting holds the pending pick until
 * OnDecideButtonInput commits it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(NetworkView))]
public class MatchingTask : MonoBehaviour
{
	/// <summary>
	/// One character slot. Setting Status pushes the name into the text display and the status into
	/// the icon, so both follow status_; a null value throws on status_.name.
	/// </summary>
	[System.Serializable]
	public class Member
	{
		public DeckDisplayIcon icon;
		public DeckDisplayText name;
		CharStatus status_;
		public CharStatus Status {
			get { return status_; }
			set {
				status_ = value;
				name.Text = status_.name;
				icon.Status = status_;
			}
		}
	}
	
	/// <summary>
	/// UI for one side. members are indexed party*2 for a party's first character and party*2+1 for
	/// its second; parties and skills are indexed by party.
	/// </summary>
	[System.Serializable]
	public class Team
	{
		public DeckDisplayText name;
		public GameObject teamPanel;
		public GameObject onmyoFlash;
		public GameObject onmyoListRoot;
		public UIButton selectedOnmyo;
		public UIButton dropdownButton;
		public OnmyoDama.Settings currentOnmyoSetting;
		public Member[] members = new Member[6];
		public GameObject[] parties = new GameObject[3];
		public DisplaySpecialIcons[] skills = new DisplaySpecialIcons[3];
		
		public string Name { set { name.Text = value; } }
	}
	
	public bool isAbleAnimaton;
	public Team[] teams = new Team[2];
	public GameObject VsPanel;
	public GameObject CirclePanel;
	public UIButton DecideButton;
	public NumberDisplay CountDown;
	public BattleConfigTestSet testSetting;
	
	public float upperFadeInTime = 0.5f;
	public float memberEnterTime = 1.5f, memberDelayTime = 1, memberMoveDistance = 60;
	public iTween.EaseType memberEaseType = iTween.EaseType.easeInExpo;
	public float vsEnterTime = 1, vsFadeInTime = 0.5f;
	public iTween.EaseType vsEaseType = iTween.EaseType.easeOutBounce;
	public float circleFadeInTime = 2, circleRotationTime = 4;
	public float safeTime = 1;
	public float waitTime = 3;
	float fadeTime = 0.5f;
	/// <summary>
	/// Parties slide in in this order, so party 1 enters first and party 0 last.
	/// </summary>
	static int[] enterOrder = {1, 2, 0};
	public AudioClip hoverSE, selectSE, decideSE;
	
	/// <summary>
	/// Stays null offline, which routes decisions and scene loads through BattleConfig and
	/// Application instead.
	/// </summary>
	NetworkManager netman;
	bool isBusy;
	OnmyoDama onmyoData;
	
	IEnumerator Start()
	{
		testSetting.Setup();
		Setup();
		FadeManager.Fade(Color.clear, fadeTime);
		// Every tween is scheduled against this running delay. With the defaults, the parties
		// start at 1.0, 2.0 and 3.0 s, and the VS panel starts at 4.5 s, when the last party
		// lands.
		float delayOffset = fadeTime;
		iTween.FadeFrom(teams[0].teamPanel, iTween.Hash("alpha", 0, "time", upperFadeInTime, "delay", delayOffset));
		iTween.FadeFrom(teams[1].teamPanel, iTween.Hash("alpha", 0, "time", upperFadeInTime, "delay", delayOffset));
		delayOffset += upperFadeInTime;
		for (int i = 0; i < 3; i++) {
			moveMember(teams[0].parties[enterOrder[i]], -1, delayOffset);
			moveMember(teams[1].parties[enterOrder[i]], 1, delayOffset);
			delayOffset += memberDelayTime;
		}
		// The loop added one memberDelayTime too many for the last party, so this swaps it for the
		// full move time: 4.0 + 1.5 - 1 = 4.5.
		delayOffset += memberEnterTime - memberDelayTime;
		iTween.FadeFrom(VsPanel, iTween.Hash("alpha", 0, "time", vsFadeInTime, "delay", delayOffset));
		iTween.ScaleFrom(VsPanel, iTween.Hash("scale", new Vector3(4, 4, 1), "time", vsEnterTime, "delay", delayOffset, "easetype", vsEaseType));
		delayOffset += vsEnterTime;
		// No delay here, so the circle fades and spins from the first frame.
		iTween.FadeFrom(CirclePanel, iTween.Hash("alpha", 0, "time", circleFadeInTime));
		iTween.RotateAdd(CirclePanel, iTween.Hash("z", -360f, "time", circleRotationTime, "looptype", iTween.LoopType.loop, "easetype", iTween.EaseType.linear));
		
		// SetupOnmyoList deactivates the decide button when there is nothing to choose; in that
		// case no countdown runs.
		bool needToDecide = DecideButton.gameObject.active;
		if (needToDecide) {
			// Zero-length fades make the button and countdown pop in one second after the VS panel
			// settles; the increment below keeps the wait covering that.
			iTween.FadeFrom(DecideButton.gameObject, iTween.Hash("alpha", 0, "time", 0, "delay", delayOffset + 1));
			iTween.FadeFrom(CountDown.gameObject, iTween.Hash("alpha", 0, "time", 0, "delay", delayOffset + 1));
			CountDown.Value = (int)safeTime;
			delayOffset++;
		}
		
		// Waits one frame, then rebuilds the yin and yang name meshes on both selected buttons
		// after Setup wrote their text.
		yield return null;
		
		((SpriteText)teams[0].selectedOnmyo.transform.FindChild("yin name").GetComponent(typeof(SpriteText))).UpdateMesh();
		((SpriteText)teams[0].selectedOnmyo.transform.FindChild("yan name").GetComponent(typeof(SpriteText))).UpdateMesh();
		((SpriteText)teams[1].selectedOnmyo.transform.FindChild("yin name").GetComponent(typeof(SpriteText))).UpdateMesh();
		((SpriteText)teams[1].selectedOnmyo.transform.FindChild("yan name").GetComponent(typeof(SpriteText))).UpdateMesh();
		// Blocks input until the whole intro timeline has played.
		yield return new WaitForSeconds(delayOffset);
		
		if (needToDecide) {
			DecideButton.scriptWithMethodToInvoke = this;
			DecideButton.methodToInvoke = "OnDecideButtonInput";
			float timeToDecide = Time.time + safeTime;
			// Ends once OnDecideButtonInput deactivates the button, whether by a tap or by the
			// timeout. remain is whole seconds rounded up, so 0.3 s left shows 1.
			while (DecideButton.gameObject.active) {
				int remain = Mathf.CeilToInt(timeToDecide - Time.time);
				if (remain == 0) {
					OnDecideButtonInput();
				}
				else {
					CountDown.Value = remain;
				}
				yield return null;
			}
		}
		else {
			// With nothing to choose, the current setting is committed at once.
			OnDecideButtonInput();
		}
		
		// First sync: both peers exchange view IDs and wait here for each other. A cancelled ready
		// state ends the coroutine without loading a scene.
		if (netman) {
			netman.ExchangeViewID();
			netman.SignalSemaphore();
			while (netman.WaitSemaphore()) {
				yield return null;
			}
			if (netman.isReadyStateCanceled) {
				yield break;
			}
		}
		
		// A side with no committed setting has its button hidden. Each visible one shows the final
		// name and flashes, fading to alpha 0 over 0.5 s, and the decide sound plays once if any
		// side flashed.
		bool flashed = false;
		for (int i = 0; i < 2; i++) {
			if (BattleConfig.Instance.GetOnmyoDama(i) == null) {
				teams[i].selectedOnmyo.gameObject.SetActiveRecursively(false);
			}
			if (teams[i].selectedOnmyo.gameObject.active) {
				onmyoData.ApplyOnmyoNameText(teams[i].selectedOnmyo, BattleConfig.Instance.GetOnmyoDama(i));
				flashed = true;
				teams[i].onmyoFlash.SetActiveRecursively(true);
				iTween.ColorTo(teams[i].onmyoFlash, iTween.Hash("a", 0, "NamedColorValue", iTween.NamedValueColor._TintColor, "easeType", iTween.EaseType.linear, "time", 0.5f));
			}
		}
		if (flashed) {
			SoundManager.PlaySEIfExists(decideSE);
		}
		
		// Holds the result for 2 s after a live decision, or for waitTime otherwise; a left click
		// cuts it short.
		float time = Time.time + (needToDecide ? 2 : waitTime);
		while (Time.time < time) {
			if (Input.GetMouseButtonDown(0)) {
				break;
			}
			yield return null;
		}
		
		// Second sync, so both peers leave the screen together.
		if (netman) {
			netman.SignalSemaphore();
			while (netman.WaitSemaphore()) {
				yield return null;
			}
			if (netman.isReadyStateCanceled) {
				yield break;
			}
		}
		
		// The circle grows to 4x and turns opaque while the white fade runs.
		iTween.ScaleTo(CirclePanel, iTween.Hash("scale", new Vector3(4, 4, 1), "time", fadeTime));
		iTween.FadeTo(CirclePanel, iTween.Hash("alpha", 1f, "time", fadeTime));
		iTween.RotateAdd(CirclePanel, iTween.Hash("z", -360f, "time", fadeTime, "looptype", iTween.LoopType.loop, "easetype", iTween.EaseType.linear));
		// An empty stage name falls back to the BattleTest scene.
		if (string.IsNullOrEmpty(BattleConfig.Instance.StageName)) {
			StartCoroutine(GoNextScene("BattleTest", fadeTime));
		}
		else {
			StartCoroutine(GoNextScene(BattleConfig.Instance.StageName, fadeTime));
		}
	}
	
	/// <summary>
	/// MoveFrom starts memberMoveDistance away along x and slides back to the current spot; sign -1
	/// brings team 0 in from the left and +1 brings team 1 in from the right.
	/// </summary>
	void moveMember(GameObject go, int sign, float delay)
	{
		Vector3 position = go.transform.position;
		iTween.MoveFrom(go, iTween.Hash("x", position.x + memberMoveDistance * sign, "time", memberEnterTime, "delay", delay, "easetype", memberEaseType));
	}
	
	/// <summary>
	/// isBusy stops a second call from fading and loading again while one is still waiting.
	/// </summary>
	IEnumerator GoNextScene(string scene, float fadeoutTime)
	{
		if (!isBusy) {
			isBusy = true;
			FadeManager.Fade(Color.white, fadeoutTime);
			yield return new WaitForSeconds(fadeoutTime);
			if (netman != null) {
				netman.LoadLevel(scene);
			}
			else {
				Application.LoadLevel(scene);
			}
			isBusy = false;
		}
	}
	
	/// <summary>
	/// Scans save slots 0 to 9. The first non-null slot becomes the team's setting if BattleConfig
	/// has none, and each slot clones selectedOnmyo 4.4 units below the previous one, with the
	/// first at -5.2.
	/// </summary>
	void SetupOnmyoList(int teamID)
	{
		BattleConfig config = BattleConfig.Instance;
		Vector3 position = teams[teamID].selectedOnmyo.transform.position;
		position.y -= 0.8f;
		for (int i = 0; i < 10; i++) {
			OnmyoDama.Settings setting = SaveData.GetOnmyoSaveData(i);
			if (setting != null) {
				// 初期設定
				if (config.GetOnmyoDama(teamID) == null) {
					config.SetOnmyoDama(teamID, setting);
				}
				
				// セーブデータからリストを作成
				position.y -= 4.4f;
				GameObject copy = Instantiate(teams[teamID].selectedOnmyo.gameObject, position, Quaternion.identity) as GameObject;
				UIButton button = copy.GetComponent<UIButton>();
				onmyoData.ApplyOnmyoNameText(button, setting);
				button.Data = new SaveSlotData{teamID = teamID, setting = setting};
				button.AddInputDelegate(OnListInput);
				button.transform.parent = teams[teamID].onmyoListRoot.transform;
			}
		}
		// The list stays hidden until the dropdown toggles it.
		teams[teamID].onmyoListRoot.SetActiveRecursively(false);
		teams[teamID].currentOnmyoSetting = config.GetOnmyoDama(teamID);
		if (config.GetOnmyoDama(teamID) == null) {
			teams[teamID].selectedOnmyo.gameObject.SetActiveRecursively(false);
		}
		
		// At most one entry means there is nothing to pick. This disables the picker and the
		// decide UI, which also makes Start skip the countdown.
		if (teams[teamID].onmyoListRoot.transform.childCount <= 1) {
			teams[teamID].dropdownButton.gameObject.SetActiveRecursively(false);
			teams[teamID].selectedOnmyo.SetControlState(UIButton.CONTROL_STATE.DISABLED);
			DecideButton.gameObject.SetActiveRecursively(false);
			CountDown.gameObject.SetActiveRecursively(false);
		}
		else {
			// Data carries the team index so OnDropdownInput knows which list to toggle.
			teams[teamID].dropdownButton.Data = teamID;
			teams[teamID].dropdownButton.AddInputDelegate(OnDropdownInput);
			teams[teamID].selectedOnmyo.Data = teamID;
			teams[teamID].selectedOnmyo.AddInputDelegate(OnDropdownInput);
		}
	}
	
	/// <summary>
	/// Attached to each cloned list button, so a tap knows its team and the setting it stands for.
	/// </summary>
	class SaveSlotData
	{
		public int teamID;
		public OnmyoDama.Settings setting;
	}
	
	/// <summary>
	/// Hover plays a sound only when the button is not already in OVER state. A tap updates the
	/// shown name and currentOnmyoSetting and closes the list; nothing reaches BattleConfig until
	/// decided.
	/// </summary>
	void OnListInput(ref POINTER_INFO ptr)
	{
		UIButton button = ptr.targetObj as UIButton;
		switch (ptr.evt) {
		case POINTER_INFO.INPUT_EVENT.MOVE:
			if (button.controlState != UIButton.CONTROL_STATE.OVER) {
				SoundManager.PlaySEIfExists(hoverSE);
			}
			break;
		case POINTER_INFO.INPUT_EVENT.TAP:
			SaveSlotData data = ((AutoSpriteControlBase)button).Data as SaveSlotData;
			onmyoData.ApplyOnmyoNameText(teams[data.teamID].selectedOnmyo, data.setting);
			teams[data.teamID].onmyoListRoot.SetActiveRecursively(false);
			teams[data.teamID].currentOnmyoSetting = data.setting;
			SoundManager.PlaySEIfExists(selectSE);
			break;
		}
	}
	
	/// <summary>
	/// A press or drag toggles the team's list, unless the button is already ACTIVE.
	/// </summary>
	void OnDropdownInput(ref POINTER_INFO ptr)
	{
		UIButton button = ptr.targetObj as UIButton;
		switch (ptr.evt) {
		case POINTER_INFO.INPUT_EVENT.PRESS:
		case POINTER_INFO.INPUT_EVENT.DRAG:
			if (button.controlState != UIButton.CONTROL_STATE.ACTIVE) {
				GameObject list = teams[(int)((AutoSpriteControlBase)button).Data].onmyoListRoot;
				list.SetActiveRecursively(!list.active);
			}
			break;
		}
	}
	
	/// <summary>
	/// Hides the decide UI and locks the local side's picker. The local side is team 0 on the
	/// server or in OneMan mode and team 1 otherwise. Online, the pick goes out through
	/// NetworkManager; offline, it is written straight into BattleConfig.
	/// </summary>
	void OnDecideButtonInput()
	{
		DecideButton.gameObject.SetActiveRecursively(false);
		CountDown.gameObject.SetActiveRecursively(false);
		BattleConfig config = BattleConfig.Instance;
		int teamID = Network.isServer || config.Mode == BattleConfig.BattleMode.OneMan ? 0 : 1;
		teams[teamID].onmyoListRoot.gameObject.SetActiveRecursively(false);
		teams[teamID].dropdownButton.gameObject.SetActiveRecursively(false);
		teams[teamID].selectedOnmyo.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		if (netman) {
			netman.ExchangeOnmyoSetting(teamID, teams[teamID].currentOnmyoSetting);
		}
		else {
			config.SetOnmyoDama(teamID, teams[teamID].currentOnmyoSetting);
		}
	}
	
	/// <summary>
	/// Spectators get both sides cleared and locked. The server edits team 0 and the client edits
	/// team 1, with the other side cleared. In OneMan mode team 0 is editable and team 1 shows its
	/// preset choice locked.
	/// </summary>
	void Setup()
	{
		BattleConfig config = BattleConfig.Instance;
		onmyoData = ((CharDBHolder)FindObjectOfType(typeof(CharDBHolder))).database.GetComponent<OnmyoDama>();
		netman = (NetworkManager)FindObjectOfType(typeof(NetworkManager));
		if (netman && netman.state == NetworkManager.State.Spectating) {
			config.SetOnmyoDama(0, null);
			teams[0].currentOnmyoSetting = null;
			teams[0].dropdownButton.gameObject.SetActiveRecursively(false);
			teams[0].selectedOnmyo.SetControlState(UIButton.CONTROL_STATE.DISABLED);
			config.SetOnmyoDama(1, null);
			teams[1].currentOnmyoSetting = null;
			teams[1].dropdownButton.gameObject.SetActiveRecursively(false);
			teams[1].selectedOnmyo.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}
		else if (Network.isServer) {
			SetupOnmyoList(0);
			config.SetOnmyoDama(1, null);
			teams[1].currentOnmyoSetting = null;
			teams[1].dropdownButton.gameObject.SetActiveRecursively(false);
			teams[1].selectedOnmyo.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}
		else if (Network.isClient) {
			config.SetOnmyoDama(0, null);
			teams[0].currentOnmyoSetting = null;
			teams[0].dropdownButton.gameObject.SetActiveRecursively(false);
			teams[0].selectedOnmyo.SetControlState(UIButton.CONTROL_STATE.DISABLED);
			SetupOnmyoList(1);
		}
		else if (config.Mode == BattleConfig.BattleMode.OneMan) {
			SetupOnmyoList(0);
			if (config.GetOnmyoDama(1) == null) {
				teams[1].selectedOnmyo.gameObject.SetActiveRecursively(false);
			}
			teams[1].currentOnmyoSetting = config.GetOnmyoDama(1);
			teams[1].dropdownButton.gameObject.SetActiveRecursively(false);
			teams[1].selectedOnmyo.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}
		
		// Each party is a pair: [0] is the first member and [1] the second. A missing party, or
		// one with no first member, is hidden through a "Hide" broadcast.
		CharStatus[][][] charArray = config.GetTeams();
		for (int i = 0; i < 2; i++) {
			teams[i].name.Text = config.GetTeamName(i);
			teams[i].onmyoFlash.SetActiveRecursively(false);
			onmyoData.ApplyOnmyoNameText(teams[i].selectedOnmyo, teams[i].currentOnmyoSetting);
			
			CharStatus[][] charStatusArray = charArray[i];
			for (int j = 0; j < 3; j++) {
				if (charStatusArray[j] != null && charStatusArray[j][0] != null) {
					CharStatus rStatus = charStatusArray[j][0];
					CharStatus lStatus = charStatusArray[j][1];
					PartySpec temp = new PartySpec(rStatus, lStatus);
					teams[i].skills[j].Set(temp.skillList);
					teams[i].members[j * 2].Status = rStatus;
					teams[i].members[j * 2 + 1].Status = lStatus;
				}
				else {
					teams[i].parties[j].BroadcastMessage("Hide", true);
				}
			}
		}
	}
}
