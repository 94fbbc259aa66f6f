/*
 * Builds and runs the menu where one YIN item and one YAN item are chosen and stored in up to ten
 * save slots. Start clones the hidden prefab buttons for each owned item and each filled slot, and
 * moves the cursors to the last used choice. isBusy stays set until the fade-in ends. selectedItem
 * holds the current choice: item taps change it through SelectItem, the save button writes it into
 * the first empty slot, and a slot tap loads a slot back into it. Every handler returns early
 * while isBusy is set. GoNextScene stores the choice before leaving, but asks through the OnGUI
 * alert first when no slot exists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/***
 * 陰陽玉セレクトシーンのプログラム
	yinCursor,yanCursorは通常陰と陽各1つだけ
 * ***/
public class OnmyoSelectMenu : MonoBehaviour
{
	/// <summary>
	/// Vertical spacing between stacked buttons. Row n sits at the prefab's y plus n times this
	/// value, so row 2 is 92 units below row 0.
	/// </summary>
	private const float BUTTON_OFFSET = -46f;
	private const float TRANS_FADE_TIME = 0.2f;

	public CharDBHolder dbholder;
	public SoundManager sman;
	public SpriteText yinDesc;
	public SpriteText yanDesc;
	public GameObject yinCursor;
	public GameObject yanCursor;
	public GameObject saveSlotRoot;
	public GameObject mask;

	public GameObject yinItemPrefab;
	public GameObject yanItemPrefab;
	public GameObject saveSlotItemPrefab;
	public GameObject saveDeleteButtonPrefab;
	public GUISkin menuSkin;
	public AudioClip selectSE;
	public AudioClip deleteSE;
	public AudioClip hoverSE;
	public AudioClip saveSE;

	private OnmyoDama onmyoData;
	private OnmyoDama.Settings selectedItem;
	/// <summary>
	/// Taken from yinCursor only and used as the row-0 height for both cursors in SelectItem.
	/// </summary>
	private float cursorDefaultY;
	/// <summary>
	/// Index 0 holds the YIN buttons and index 1 the YAN buttons, in screen order, so a button's
	/// position in its list is also its row.
	/// </summary>
	private List<UIButton>[] itemButtons = new List<UIButton>[] { new List<UIButton>(), new List<UIButton>() };
	/// <summary>
	/// Shared by GoNextScene, which waits while the value is Asking, and AlertWindow, which sets
	/// Accept or Deny.
	/// </summary>
	private AlertState alertState;
	private bool isBusy;
	private Rect alertRect;
	private string noticeMessage = string.Empty;
	/// <summary>
	/// Seconds left to show noticeMessage; OnGUI counts it down.
	/// </summary>
	private float noticeTimer;
	private Rect noticeRect;

	/// <summary>
	/// 陰陽玉セットデータ
	/// 利用できる陰玉及び陽玉の配列番号
	/// </summary>
	private class OnmyoItemData
	{
		/// <summary>
		/// 0 means a YIN item and 1 a YAN item. It picks the list, the description text and the
		/// cursor.
		/// </summary>
		public int yinyan;
		/// <summary>
		/// Only owned items get buttons, so this value can differ from the row. For example, with
		/// items 0 and 2 owned, item 2 sits in row 1.
		/// </summary>
		public int dataNo;	// 配列番号
		public OnmyoDama.Data data;
	}

	private class SaveSlotData
	{
		/// <summary>
		/// Slot number 0 to 9, given back to SaveData when the slot is deleted.
		/// </summary>
		public int listIndex;
		public OnmyoDama.Settings settings;
	}

	private enum AlertState
	{
		None,	// なにもしてない
		Asking,	// YESかNOを尋ねてる間
		Accept,	// YESと判断
		Deny	// NOと判断
	}

	IEnumerator Start()
	{
		// Set first so the button handlers ignore input until the wait at the end of Start.
		isBusy = true;

		// フェードインから開始
		FadeManager.Fade(Color.clear, TRANS_FADE_TIME);

		// 各テンプレートは表示しないようにする
		yinItemPrefab.SetActiveRecursively(false);
		yanItemPrefab.SetActiveRecursively(false);
		saveSlotItemPrefab.SetActiveRecursively(false);
		saveDeleteButtonPrefab.SetActiveRecursively(false);
		mask.SetActiveRecursively(false);
		
		// 編成している陰陽玉の情報を取得
		onmyoData = dbholder.database.GetComponent<OnmyoDama>();

		// ロードしている陰陽玉ID番号取得
		selectedItem = SaveData.GetLastOnmyoSetting();

		// ポインタ位置初期化
		cursorDefaultY = yinCursor.transform.position.y;
		
		///////////////////////////////////////////////////////////////////////
		// 持っている陰陽玉
		Vector3 basePos = yinItemPrefab.transform.position;
		for (int i = 0; i < onmyoData.onmyoYIN.Count; ++i)
		{
			// 持っている陰陽玉だけ表示する
			if (SaveData.HasOnmyoPartsYIN(i))
			{
				OnmyoDama.Data data = onmyoData.onmyoYIN[i];

				// プレハブを複製
				GameObject obj = Instantiate(yinItemPrefab, basePos, Quaternion.identity) as GameObject;
				UIButton button = obj.GetComponent<UIButton>();

				// 陰陽玉情報
				button.Text = data.name;

				// ボタンが持つ情報
				button.Data = new OnmyoItemData() {
					dataNo=i, data=data
				};
				button.AddInputDelegate(OnItemButtonInput);
				// The button has to be in the list before SelectItem below runs, because
				// SelectItem searches this list to place the cursor.
				itemButtons[0].Add(button);
				
				// ロードしている陰陽玉ならカーソル表示
				if (selectedItem.YIN == i)
					SelectItem(0, i);
				
				basePos.y += BUTTON_OFFSET;		// 各ボタンの間隔は46
			}
		}
		///////////////////////////////////////////////////////////////////////
		
		///////////////////////////////////////////////////////////////////////
		// 持っている陽玉
		basePos = yanItemPrefab.transform.position;
		for (int i = 0; i < onmyoData.onmyoYAN.Count; ++i)
		{
			// 持っている玉だけ表示する
			if (SaveData.HasOnmyoPartsYAN(i))
			{
				OnmyoDama.Data data = onmyoData.onmyoYAN[i];

				// プレハブを複製
				GameObject obj = Instantiate(yanItemPrefab, basePos, Quaternion.identity) as GameObject;
				UIButton button = obj.GetComponent<UIButton>();

				// 陰陽玉情報
				button.Text = data.name;

				// ボタンが持つ情報
				button.Data = new OnmyoItemData() {
					yinyan = 1, dataNo = i, data = data
				};
				button.AddInputDelegate(OnItemButtonInput);
				itemButtons[1].Add(button);
				
				// ロードしている陰陽玉ならカーソル表示
				if (selectedItem.YAN == i)
					SelectItem(1, i);

				basePos.y += BUTTON_OFFSET;		// 間隔
			}
		}
		///////////////////////////////////////////////////////////////////////

		///////////////////////////////////////////////////////////////////////
		// 保存した陰陽玉
		basePos = saveSlotItemPrefab.transform.position;
		Vector3 delPos = saveDeleteButtonPrefab.transform.position;
		// Every slot index moves the position down, filled or not, so slot i always sits at row i.
		// OnButtonSave places a new slot at the same spot.
		for(int i=0; i<10; ++i)
		{
			OnmyoDama.Settings savedata = SaveData.GetOnmyoSaveData(i);
			if (savedata != null)
			{
				GameObject obj = Instantiate(
					saveSlotItemPrefab, basePos, Quaternion.identity) as GameObject;

				UIButton button = obj.GetComponent<UIButton>();

				onmyoData.ApplyOnmyoNameText(button, savedata);

				button.Data = new SaveSlotData() {
					listIndex=i, settings=savedata
				};
				button.AddInputDelegate(OnSaveItemInput);
				// Parenting under saveSlotRoot lets one SetActiveRecursively call show or hide the
				// whole list. It also makes childCount the slot count that GoNextScene checks.
				button.transform.parent = saveSlotRoot.transform;

				// 削除ボタン
				UIButton delbtn = (Instantiate(saveDeleteButtonPrefab,
					delPos, Quaternion.identity) as GameObject).GetComponent<UIButton>();
				delbtn.AddInputDelegate(OnSaveDeleteInput);
				// The delete button is a child of its slot button. OnSaveDeleteInput finds the
				// slot through this parent link, and destroying the slot takes the delete button
				// with it.
				delbtn.transform.parent = button.transform;
			}
			basePos.y += BUTTON_OFFSET;
			delPos.y += BUTTON_OFFSET;
		}

		// ロードボタンを開いた時に表示させるリストにする
		saveSlotRoot.SetActiveRecursively(false);
		///////////////////////////////////////////////////////////////////////

		yield return new WaitForSeconds(TRANS_FADE_TIME);
		isBusy = false;
	}

	/// <summary>
	/// Leaves the menu after storing the current choice. When saveSlotRoot has no children, it
	/// shows the mask and the alert, then polls once per frame until AlertWindow answers. Deny
	/// resets the state and the busy flag and stays on this screen; Accept goes on.
	/// </summary>
	private IEnumerator GoNextScene(string scene, float fadeoutTime)
	{
		if (isBusy)
			yield break;
		
		isBusy = true;

		// 保存してないのをアラート確認
		if (saveSlotRoot.transform.childCount <= 0) {
			mask.SetActiveRecursively(true);
			sman.NoticeSE();
			alertState = AlertState.Asking;
			while (alertState == AlertState.Asking) {
				yield return null;
			}
			mask.SetActiveRecursively(false);

			if (alertState == AlertState.Deny) {
				alertState = AlertState.None;
				isBusy = false;
				yield break;
			}
			alertState = AlertState.None;
		} else {
			sman.CancelSE();		// ただの戻り音
		}

		// 次に開いた時のために選んだ陰陽玉を残す
		SaveData.SetLastOnmyoSetting(selectedItem);
		SaveData.Save();

		FadeManager.Fade(Color.black, fadeoutTime);
		yield return new WaitForSeconds(fadeoutTime);
		Application.LoadLevel(scene);
		isBusy = false;
	}
	
	/// <summary>
	/// Stores dataNo as the YIN (0) or YAN (1) choice, then finds the button with that dataNo to
	/// show its description and move the cursor to its row. For example, with items 0 and 2 owned,
	/// dataNo 2 is row 1, so the cursor goes to cursorDefaultY - 46. A dataNo with no button still
	/// changes selectedItem but leaves the cursor and the text unchanged.
	/// </summary>
	private void SelectItem(int yinyan, int dataNo)	{
		SpriteText desc = null;
		GameObject cursor = null;
		if (yinyan == 0) {
			selectedItem.YIN = dataNo;
			desc = yinDesc;
			cursor = yinCursor;
		} else {
			selectedItem.YAN = dataNo;
			desc = yanDesc;
			cursor = yanCursor;
		}
		
		// ポインタ位置をリストから見つける
		List<UIButton> bList = this.itemButtons[yinyan];
		for (int n = 0; n < bList.Count; ++n) {
			OnmyoItemData data = bList[n].Data as OnmyoItemData;
			if (data.dataNo == dataNo)
			{
				desc.Text = data.data.FormattedDescription;
				cursor.transform.position = new Vector3(cursor.transform.position.x, 
					cursorDefaultY + BUTTON_OFFSET * n, cursor.transform.position.z);
				return;
			}
		}
		
		print ("invalid data No.");
	}

	/// <summary>
	/// Hovering shows the item's description, moving off shows the current choice's description
	/// again, and a tap makes the item the choice.
	/// </summary>
	private void OnItemButtonInput(ref POINTER_INFO ptr)
	{
		if (isBusy)
			return;
		
		UIButton button = ptr.targetObj as UIButton;
		OnmyoItemData data = button.Data as OnmyoItemData;
		
		switch (ptr.evt) {
		case POINTER_INFO.INPUT_EVENT.MOVE:
			// Skipped while the button is already in its OVER state, so the text and sound are not
			// repeated on every move over it.
			if (button.controlState != UIButton.CONTROL_STATE.OVER)
			{
				// 持っている玉を経由した場合は決定させるまで表示を維持
				if (data.yinyan == 0)
					yinDesc.Text = data.data.FormattedDescription;
				else
					yanDesc.Text = data.data.FormattedDescription;

				// 移動SE
				sman.PlaySE(hoverSE);
			}
			break;
		case POINTER_INFO.INPUT_EVENT.MOVE_OFF:
		case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
			// 現在の設定のアイコン表示
			if (data.yinyan == 0)
				yinDesc.Text = onmyoData.onmyoYIN[selectedItem.YIN].FormattedDescription;
			else
				yanDesc.Text = onmyoData.onmyoYAN[selectedItem.YAN].FormattedDescription;
			break;
		case POINTER_INFO.INPUT_EVENT.TAP:
			SelectItem(data.yinyan, data.dataNo);
			
			// 決定SE
			sman.PlaySE(selectSE);
			break;
		default:
			break;
		}
	}
	
	private void OnSaveItemInput(ref POINTER_INFO ptr)
	{
		if (isBusy)
			return;
		
		UIButton button = ptr.targetObj as UIButton;

		switch (ptr.evt) {
		case POINTER_INFO.INPUT_EVENT.MOVE:
			if (button.controlState != UIButton.CONTROL_STATE.OVER)
			{
				// 移動SE
				sman.PlaySE(hoverSE);
			}
			break;
		case POINTER_INFO.INPUT_EVENT.TAP:
			SaveSlotData data = button.Data as SaveSlotData;
			// 陰陽玉セレクトかカーソル位置に直接反映
			SelectItem(0, data.settings.YIN);
			SelectItem(1, data.settings.YAN);

			// 保存データも閉じる
			OnButtonSaveClose();

			// 決定SE
			sman.PlaySE(selectSE);
			break;
		}
	}

	private void OnSaveDeleteInput(ref POINTER_INFO ptr)
	{
		if (isBusy)
			return;
		
		UIButton button = ptr.targetObj as UIButton;
		switch (ptr.evt)
		{
		case POINTER_INFO.INPUT_EVENT.TAP: {
			// The delete button's parent is its slot button, which carries the slot index.
			UIButton parent = button.transform.parent.GetComponent<UIButton>();
			SaveSlotData data = parent.Data as SaveSlotData;

			// セーブスロットからは情報を消す
			SaveData.SetOnmyoSaveData(data.listIndex, null);

			// ゲームオブジェクトは削除
			Destroy(parent.gameObject);

			// 決定SE
			sman.PlaySE(deleteSE);
			break;
		}
		}
	}

	// ロード保存リストを閉じる
	private void OnButtonSaveClose()
	{
		if (isBusy)
			return;
		
		// Only an open list is hidden and saved. A successful save sets both BattleConfig onmyo
		// entries to null. The mask is hidden either way.
		if (saveSlotRoot.active)
		{
			saveSlotRoot.SetActiveRecursively(false);

			// 「保存して戻る」
			if (SaveData.Save())
			{
				BattleConfig b = BattleConfig.Instance;
				b.SetOnmyoDama(0, null);
				b.SetOnmyoDama(1, null);
			}

			// キャンセルSE（戻り音）
			sman.CancelSE();
		}

		mask.SetActiveRecursively(false);
		return;
	}

	// 「ロードボタン」
	private void OnButtonLoad()
	{
		if (isBusy)
			return;
		
		// The mask is shown together with the list, and OnButtonSaveClose hides both.
		saveSlotRoot.SetActiveRecursively(true);
		mask.SetActiveRecursively(true);
		
		// 決定音（選択音）
		sman.DecideSE();
	}

	// 「セーブボタン」
	private void OnButtonSave()
	{
		if (isBusy)
			return;

		// 登録した１０個から空いてる数を探す
		for (int i = 0; i < 10; ++i) {
			if (SaveData.GetOnmyoSaveData(i) == null) {
				SaveData.SetOnmyoSaveData(i, selectedItem);

				// セーブ保存する
				if (SaveData.Save())
				{
					BattleConfig b = BattleConfig.Instance;
					b.SetOnmyoDama(0, null);
					b.SetOnmyoDama(1, null);
				}

				Vector3 delta = new Vector3(0, BUTTON_OFFSET*i, 0);
				Vector3 pos = saveSlotItemPrefab.transform.position + delta;
				Vector3 delpos = saveDeleteButtonPrefab.transform.position + delta;

				// 新しいアイテムを追加
				UIButton button = (Instantiate(saveSlotItemPrefab,
					pos, Quaternion.identity) as GameObject).GetComponent<UIButton>();

				onmyoData.ApplyOnmyoNameText(button, selectedItem);

				button.Data = new SaveSlotData() {
					listIndex=i, settings=selectedItem.Clone()
				};
				button.AddInputDelegate(OnSaveItemInput);

				// 削除ボタンも追加する
				UIButton delete = (Instantiate(saveDeleteButtonPrefab, delpos, Quaternion.identity) as GameObject).GetComponent<UIButton>();
				delete.AddInputDelegate(OnSaveDeleteInput);
				delete.transform.parent = button.transform;

				// 表示は他と同じにしないと表示が崩れる
				button.transform.parent = saveSlotRoot.transform;

				// 新しいアイテムは他と別で管理されてため最初これやると表示が壊れる
				button.gameObject.SetActiveRecursively(false);

				// 保存音
				sman.PlaySE(saveSE);
				// Slot numbers shown to the player are one-based, so slot index 2 is reported as
				// 3.
				ShowNotice (5f, "登録枠 " + (i + 1) + " に保存しました");
				return;
			}
		}

		// ロード登録数がいっぱいだったので保存できない
		sman.NoticeSE();
		ShowNotice (5f, "登録枠がいっぱいです！不要なものを削除して下さい");
	}

	// 「戻るボタン」
	private void OnButtonBack()
	{
		if (isBusy)
			return;
		
		StartCoroutine(GoNextScene("DeckSelect", TRANS_FADE_TIME));
	}
	
	/// <summary>
	/// OnGUI draws this while alertState is Asking. Each button sets the answer that GoNextScene is
	/// polling for.
	/// </summary>
	private void AlertWindow(int id)
	{
		GUILayout.Label("陰陽玉を１つも保存していないとバトルで使用することができません。\n\nこのまま編集画面を抜けてもよろしいですか？",
		                GUILayout.Width(340));

		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		if (GUILayout.Button("はい"))
		{
			sman.CancelSE();
			alertState = AlertState.Accept;
		}
		if (GUILayout.Button("いいえ"))
		{
			sman.DecideSE();
			alertState = AlertState.Deny;
		}
		GUILayout.EndHorizontal();
	}

	/// <summary>
	/// A later call replaces the message and restarts the timer.
	/// </summary>
	public void ShowNotice(float time, string msg)
	{
		noticeTimer = time;
		noticeMessage = msg;
	}
	
	private void NoticeWindow(int id)
	{
		GUILayout.BeginHorizontal();
		GUILayout.Label(noticeMessage, GUILayout.Width(320));
		GUILayout.EndHorizontal();
	}
	
	/// <summary>
	/// Both windows are re-centred each call from the current screen size. The alert's default
	/// 340×150 size is set only on first use, because the rect returned by GUILayout.Window is
	/// kept.
	/// </summary>
	void OnGUI()
	{
		if (menuSkin)
			GUI.skin = menuSkin;
		
		if (alertState == AlertState.Asking)
		{
			if (alertRect.width == 0) {
				alertRect.width = 340;
				alertRect.height = 150;
			}
			alertRect.x = (Screen.width - alertRect.width) / 2;
			alertRect.y = (Screen.height - alertRect.height) / 2;
			alertRect = GUILayout.Window(1, alertRect, AlertWindow, "確認");
		}

		// Counts down by frame time until the notice disappears. Its rect is not updated from the
		// window call, so it stays 340×50, 8 pixels above the bottom edge.
		if (noticeTimer > 0f)
		{
			noticeTimer -= Time.deltaTime;
			if (noticeRect.width == 0) {
				noticeRect.width = 340;
				noticeRect.height = 50;
			}
			noticeRect.x = (Screen.width - noticeRect.width) / 2;
			noticeRect.y = Screen.height - noticeRect.height - 8;
			GUILayout.Window(1, noticeRect, NoticeWindow, string.Empty);
		}
	}
}
