// The deck scenes. "DeckSelect": DeckSelectTask with the character list (DeckScrolllist: sort buttons "コスト順", "名前順",
// "昇順", "降順", "リセット", the value toggle "能力順" cycling Hp, Attack, ... (its value shown under it); items show the
// character's name, "★★" for a stronger form; a slot dragged onto "Character List" goes back), the six slots
// "Member 1".."Member 6" (a right click clears one), the three parties, the current member with "詳細", the total cost,
// "読込"/"保存"/"戻る"/"決定", "陰陽玉" (orb select), the saved decks (SaveSlotList: "選択 N", "削除 N", "キャンセル"),
// the detail page "Detail" (closed by "閉じる"), the alerts (DeckDialogs) and SaveDataTweaker with its switches off.
// "OnmyoSelect": OnmyoSelectMenu with the owned yin and yang orbs (buttons named after the orbs), their descriptions,
// "ロード"/"セーブ"/"戻る"/"閉じる" and the saved sets ("登録枠 N", "削除 N"). Blank art throughout.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using static Host.Compose;

namespace Host
{
	static class DeckScenes
	{
		const int CostMax = 140;	// the deck's cost limit (an inspector value of TotalCost)
		const float DetailShut = -110f, SlotsShut = 200f; // where DeckDetailTask and SaveSlotList put their closed pages

		[Scene("DeckSelect")]
		static void DeckSelect()
		{
			Compose.Data();
			var scenarioData = (ScenarioData)UnityEngine.Object.FindObjectOfType(typeof(ScenarioData));
			new GameObject("SaveDataTweaker").AddComponent<SaveDataTweaker>().scenarioData = scenarioData; // started before the list is filled
			Camera("GUI Camera").AddComponent<SpecaAreaRenderer>().lineMaterial = new Material((Shader)null);

			var list = CharacterList(); // started before the task, which fills it
			var task = new GameObject("DeckSelectTask").AddComponent<DeckSelectTask>();
			task.scenarioData = scenarioData;
			task.panelPutSE = Clip("panel put", 0.3f);
			task.mask = Button("Mask", "", null); // NetworkManager finds it by this name
			var buttons = new GameObject("Buttons");
			task.buttons = new[] { Button("Load", "読込", buttons), Button("Save", "保存", buttons), Button("Back", "戻る", buttons), Button("Ok", "決定", buttons) };
			var onmyo = Button("Onmyo", "陰陽玉", buttons);
			onmyo.scriptWithMethodToInvoke = task;
			onmyo.methodToInvoke = "OnOnmyoButton";

			task.scrollList = list;

			var slots = new GameObject("Members");
			task.memberSlot = Enumerable.Range(1, 6).Select(i => Member("Member " + i, slots, true)).ToArray();
			var parties = new GameObject("Parties");
			task.partySlot = Enumerable.Range(1, 3).Select(i => Party("Party " + i, parties)).ToArray();

			var current = new GameObject("Current Member");
			task.currentMember = current.AddComponent<DeckCurrentMember>();
			task.currentMember.deckDisplays = new[] {
				Display(DeckDisplay.DisplayType.LargeIcon, Icon("Face", current, DeckDisplayIcon.IconType.Large)),
				Display(DeckDisplay.DisplayType.Name, Text("Name", current)),
				Display(DeckDisplay.DisplayType.Star, Star("Star", current)),
				Display(DeckDisplay.DisplayType.Spellcard, Text("Spellcard", current)),
			}.Concat(Stats(current)).ToArray();
			task.currentMember.specialIcons = SpecialIcons("Skills", current);
			var enter = Button("Detail Button", "詳細", current);

			var cost = new GameObject("Total Cost");
			Label("Label", "コスト", cost);
			var total = Value("Total", cost);
			Label("Slash", "/", cost);
			task.totalCost = new DeckSelectTask.TotalCost {
				displayTotal = total, displayMax = Value("Max", cost), colorSafe = Color.white, colorOver = Color.red, max = CostMax,
			};

			task.saveSlotList = SaveSlots();
			Detail(enter);
			Dialogs();
		}

		// the character list: the list with its drop target and sort buttons; the items are made from a prefab
		static DeckScrolllist CharacterList()
		{
			var go = new GameObject("Character List");
			var sorts = new GameObject("Sort Buttons");
			go.AddComponent<UIScrollList>();
			var list = go.AddComponent<DeckScrolllist>();
			list.listBase = Button("Character List", "", go);
			list.sortByCostButton = Button("Sort By Cost", "コスト順", sorts);
			list.sortByNameButton = Button("Sort By Name", "名前順", sorts);
			list.sortAscButton = Button("Sort Asc", "昇順", sorts);
			list.sortDescButton = Button("Sort Desc", "降順", sorts);
			list.sortResetButton = Button("Sort Reset", "リセット", sorts);
			var toggle = Child(sorts, "Sort By Value");
			toggle.AddComponent<MeshRenderer>();
			toggle.AddComponent<BoxCollider>();
			list.sortByValueButton = toggle.AddComponent<UIStateToggleBtn>();
			list.sortByValueButton.Text = "能力順";
			list.sortByValueButton.States = new[] { "Hp", "Attack", "Defense", "Intellect", "Range", "Speed" }.Select(n => new TextureAnim { name = n }).ToArray();
			list.sortByValueButton.SetToggleState(1); // Attack, as the items' value display starts
			Label("Sort Value", "", toggle).AddComponent<StateText>();
			list.sortButtonSE = Clip("sort", 0.2f);

			var item = Compose.Prefab("Character");
			item.AddComponent<MeshRenderer>();
			item.AddComponent<BoxCollider>();
			item.AddComponent<UIListItem>().isDraggable = true;
			var scrollItem = item.AddComponent<DeckScrolllistItem>();
			item.AddComponent<CharLabel>();
			scrollItem.deckDisplays = new[] {
				Display(DeckDisplay.DisplayType.SmallIcon, Icon("Icon", item, DeckDisplayIcon.IconType.Small)),
				Display(DeckDisplay.DisplayType.Star, Star("Star", item)),
				Display(DeckDisplay.DisplayType.Cost, Value("Cost", item).gameObject),
			};
			scrollItem.variableValue = Display(DeckDisplay.DisplayType.Attack, Value("Value", item).gameObject);
			list.scrollItemPrefab = item;
			return list;
		}

		// a member slot (draggable in the deck, fixed in a saved deck): the character's face, name and cost; the button shows the name
		static DeckMember Member(string name, GameObject parent, bool withCost)
		{
			var go = Child(parent, name);
			go.AddComponent<MeshRenderer>();
			go.AddComponent<BoxCollider>();
			go.AddComponent<UIButton>();
			var member = go.AddComponent<DeckMember>();
			go.AddComponent<CharLabel>();
			var displays = new[] {
				Display(DeckDisplay.DisplayType.LargeIcon, Icon("Face", go, DeckDisplayIcon.IconType.Large)),
				Display(DeckDisplay.DisplayType.Star, Star("Star", go)),
			};
			member.deckDisplays = withCost ? displays.Concat(new[] { Display(DeckDisplay.DisplayType.Cost, Value("Cost", go).gameObject) }).ToArray() : displays;
			return member;
		}

		// a party of two: its cost and summed values under their labels, and its special skills
		static DeckDisplayParty Party(string name, GameObject parent)
		{
			var go = Child(parent, name);
			Label("Title", "パーティ " + name.Substring(name.Length - 1), go);
			var party = go.AddComponent<DeckDisplayParty>();
			party.items = Enum.GetValues(typeof(DeckDisplayParty.DisplayType)).Cast<DeckDisplayParty.DisplayType>().Select(t => {
				var row = Label(t.ToString(), StatLabel(t.ToString()), go);
				return new DeckDisplayParty.DisplayItem { displayType = t, gameObject = Value("Value", row).gameObject };
			}).ToArray();
			party.specialIcons = SpecialIcons("Skills", go);
			return party;
		}

		static DeckDisplay[] Stats(GameObject parent)
		{
			return new[] { DeckDisplay.DisplayType.Cost, DeckDisplay.DisplayType.Hp, DeckDisplay.DisplayType.Attack, DeckDisplay.DisplayType.Defense,
				DeckDisplay.DisplayType.Intellect, DeckDisplay.DisplayType.Range, DeckDisplay.DisplayType.Speed }
				.Select(t => Display(t, Value("Value", Label(t.ToString(), StatLabel(t.ToString()), parent)).gameObject)).ToArray();
		}

		internal static string StatLabel(string type)
		{
			switch (type) {
			case "Cost": return "コスト";
			case "Hp": return "体力";
			case "Attack": return "攻撃";
			case "Defense": return "防御";
			case "Intellect": return "知力";
			case "Range": return "射程";
			case "Speed": return "速度";
			default: return type;
			}
		}

		// the saved decks: ten items (select, delete, the six members, the slot's label), slid aside when closed
		static SaveSlotList SaveSlots()
		{
			var go = new GameObject("Save Slots");
			go.AddComponent<UIScrollList>();
			var slots = go.AddComponent<SaveSlotList>();
			go.transform.localPosition = new Vector3(SlotsShut, 0, 0);
			Compose.ShownWhile(go, () => go.transform.localPosition.x < SlotsShut / 2);
			slots.selected = Clip("selected", 0.3f);
			slots.labels = Enumerable.Range(1, 10).Select(i => Label("Slot Label " + i, "登録枠 " + i, go)).ToArray();
			slots.dummyRoot = Child(go, "Empty Slots");
			slots.dummyRoot.SetActive(false);
			var close = Button("Close", "キャンセル", go);
			close.scriptWithMethodToInvoke = slots;
			close.methodToInvoke = "Close";

			var item = Compose.Prefab("Save Slot");
			item.AddComponent<UIListItemContainer>();
			var select = Button("Select", "選択", item);
			select.gameObject.AddComponent<SelectSaveSlot>();
			select.gameObject.AddComponent<Numbered>().format = "選択 {0}";
			var delete = Button("Delete", "削除", item);
			delete.scriptWithMethodToInvoke = delete.gameObject.AddComponent<DeleteSlot>();
			delete.methodToInvoke = "OnClick";
			delete.gameObject.AddComponent<Numbered>().format = "削除 {0}";
			var members = Child(item, "Members");
			members.AddComponent<SlotMemberGuide>();
			for (int i = 1; i <= 6; i++)
				Member("Saved " + i, members, false);
			slots.scrollItemPrefab = item;
			return slots;
		}

		// the detail page: the character's picture, name, description, values, skills and spell card (name, cost, text,
		// area); "詳細" opens it (as a double click on a character does), "閉じる" slides it back aside
		static void Detail(UIButton enter)
		{
			var go = new GameObject("Detail");
			go.transform.localPosition = new Vector3(DetailShut, 0, 0);
			Compose.ShownWhile(go, () => go.transform.localPosition.x > DetailShut / 2);
			var detail = go.AddComponent<DeckDetailTask>();
			detail.enterButton = enter;
			detail.backButton = Button("Detail Back", "閉じる", go);
			detail.deckDisplays = new[] {
				Display(DeckDisplay.DisplayType.LargeIcon, Icon("Picture", go, DeckDisplayIcon.IconType.Detail)),
				Display(DeckDisplay.DisplayType.Name, Text("Name", go)),
				Display(DeckDisplay.DisplayType.Star, Star("Star", go)),
				Display(DeckDisplay.DisplayType.Description, Text("Description", go)),
			}.Concat(Stats(go)).Concat(new[] {
				Display(DeckDisplay.DisplayType.Spellcard, Text("Spellcard", Label("Spellcard Label", "スペルカード", go))),
				Display(DeckDisplay.DisplayType.SpellcardCost, Value("Value", Label("Spellcard Cost", "消費", go)).gameObject),
				Display(DeckDisplay.DisplayType.SpellcardDescription, Text("Spellcard Description", go)),
			}).ToArray();
			detail.specialIcons = SpecialIcons("Skills", go);
			detail.specaAreaLocator = Child(go, "Speca Area");
			detail.specaAreaLocator.AddComponent<SpriteText>();
			detail.specaAreaLocator.AddComponent<AreaText>();
		}

		// the alerts: a mask and a dialog, each a button that closes both
		static void Dialogs()
		{
			var dialogs = new GameObject("Dialogs").AddComponent<DeckDialogs>();
			dialogs.mask = Dialog("Dialog Mask", "");
			dialogs.dialogNumberOfMember = Dialog("Dialog Number Of Member", "メンバーが6人そろっていません");
			dialogs.dialogCostOver = Dialog("Dialog Cost Over", "コストが上限を超えています");
			dialogs.dialogFullSlot = Dialog("Dialog Full Slot", "登録枠がいっぱいです");
			dialogs.dialogNoticeSlot = Enumerable.Range(1, 10).Select(i => Dialog("Dialog Notice Slot " + i, "登録枠 " + i + " に保存しました")).ToArray();
		}

		static GameObject Dialog(string name, string text)
		{
			var go = Compose.Prefab(name);
			go.AddComponent<MeshRenderer>();
			go.AddComponent<BoxCollider>();
			go.AddComponent<UIButton>().Text = text;
			return go;
		}

		[Scene("OnmyoSelect")]
		static void OnmyoSelect()
		{
			Compose.Data();
			Camera("GUI Camera");
			var menu = new GameObject("OnmyoSelectMenu").AddComponent<OnmyoSelectMenu>();
			menu.dbholder = (CharDBHolder)UnityEngine.Object.FindObjectOfType(typeof(CharDBHolder));
			menu.sman = (SoundManager)UnityEngine.Object.FindObjectOfType(typeof(SoundManager));
			Label("Yin Label", "陰", menu.gameObject);
			menu.yinDesc = Label("Yin Description", "", menu.gameObject).GetComponent<SpriteText>();
			Label("Yan Label", "陽", menu.gameObject);
			menu.yanDesc = Label("Yan Description", "", menu.gameObject).GetComponent<SpriteText>();
			menu.yinCursor = Child(menu.gameObject, "Yin Cursor");
			menu.yinCursor.transform.position = new Vector3(-20, 10, 0);
			menu.yanCursor = Child(menu.gameObject, "Yan Cursor");
			menu.yanCursor.transform.position = new Vector3(20, 10, 0);
			menu.yinItemPrefab = OrbItem("Yin Item", new Vector3(-15, 10, 0));
			menu.yanItemPrefab = OrbItem("Yan Item", new Vector3(25, 10, 0));
			menu.saveSlotItemPrefab = OrbItem("Saved Set", new Vector3(0, 10, -1));
			menu.saveSlotItemPrefab.AddComponent<Numbered>().format = "登録枠 {0}";
			Label("yin name", "", menu.saveSlotItemPrefab);
			Label("yan name", "", menu.saveSlotItemPrefab);
			menu.saveDeleteButtonPrefab = OrbItem("Delete Set", new Vector3(10, 10, -1));
			menu.saveDeleteButtonPrefab.AddComponent<Numbered>().format = "削除 {0}";
			menu.saveSlotRoot = new GameObject("Saved Sets");
			menu.mask = Button("Mask", "", null).gameObject;
			menu.menuSkin = new GUISkin();
			menu.selectSE = Clip("select", 0.3f);
			menu.deleteSE = Clip("delete", 0.3f);
			menu.hoverSE = Clip("hover", 0.1f);
			menu.saveSE = Clip("save", 0.3f);

			var buttons = new GameObject("Buttons");
			foreach (var b in new[] { new[] { "Load", "ロード", "OnButtonLoad" }, new[] { "Save", "セーブ", "OnButtonSave" },
				new[] { "Back", "戻る", "OnButtonBack" }, new[] { "Save Close", "閉じる", "OnButtonSaveClose" } }) {
				var button = Button(b[0], b[1], buttons);
				button.scriptWithMethodToInvoke = menu;
				button.methodToInvoke = b[2];
			}
		}

		// an orb list item, a saved set or its delete button: a button at the place of the first of its list
		static GameObject OrbItem(string name, Vector3 position)
		{
			var go = Compose.Prefab(name);
			go.transform.position = position;
			go.AddComponent<MeshRenderer>();
			go.AddComponent<BoxCollider>();
			go.AddComponent<UIButton>();
			return go;
		}

		// ---- parts ----

		static GameObject Camera(string name)
		{
			var go = new GameObject(name);
			var camera = go.AddComponent<Camera>();
			camera.orthographic = true;
			go.tag = "MainCamera";
			return go;
		}

		static DeckDisplay Display(DeckDisplay.DisplayType type, GameObject go)
		{
			return new DeckDisplay { displayType = type, gameObject = go };
		}

		static GameObject Text(string name, GameObject parent)
		{
			var go = Child(parent, name);
			go.AddComponent<MeshRenderer>();
			go.AddComponent<SpriteText>();
			go.AddComponent<DeckDisplayText>();
			return go;
		}

		static DeckDisplayValue Value(string name, GameObject parent)
		{
			var go = Child(parent, name);
			go.AddComponent<MeshRenderer>();
			go.AddComponent<SpriteText>();
			return go.AddComponent<DeckDisplayValue>();
		}

		static GameObject Label(string name, string text, GameObject parent)
		{
			var go = Child(parent, name);
			go.AddComponent<MeshRenderer>();
			go.AddComponent<SpriteText>().Text = text;
			return go;
		}

		static GameObject Icon(string name, GameObject parent, DeckDisplayIcon.IconType type)
		{
			var go = Child(parent, name);
			go.AddComponent<MeshRenderer>();
			go.AddComponent<DeckDisplayIcon>().iconType = type;
			return go;
		}

		static GameObject Star(string name, GameObject parent)
		{
			var go = Child(parent, name);
			go.AddComponent<MeshRenderer>();
			go.AddComponent<DeckDisplayStar>().textures = new[] { Compose.Texture(), Compose.Texture(), Compose.Texture() };
			return go;
		}

		// special skill panels: an icon named after the skill each, on four places; the panel shows the icon's name
		static DisplaySpecialIcons SpecialIcons(string name, GameObject parent)
		{
			var go = Child(parent, name);
			var icons = go.AddComponent<DisplaySpecialIcons>();
			icons.Locators = Enumerable.Range(1, 4).Select(i => Child(go, "Skill " + i).transform).ToArray();
			// each group's icons in the order of their IDs (the group's own name, Passive, Active, Composition, names its first)
			Func<SpecialSkillDisplay.ID, SpecialSkillDisplay.ID, Texture[]> textures = (from, to) =>
				Enum.GetNames(typeof(SpecialSkillDisplay.ID)).Where(n => n != "Passive" && n != "Active" && n != "Composition")
					.Select(n => new { n, id = (SpecialSkillDisplay.ID)Enum.Parse(typeof(SpecialSkillDisplay.ID), n) }).Where(x => x.id >= from && x.id < to)
					.OrderBy(x => x.id).Select(x => (Texture)new Texture2D(4, 4) { name = x.n }).ToArray();
			icons.PassiveTexs = textures(SpecialSkillDisplay.ID.Passive, SpecialSkillDisplay.ID.Active);
			icons.ActiveTexs = textures(SpecialSkillDisplay.ID.Active, SpecialSkillDisplay.ID.Composition);
			icons.CompositionTexs = textures(SpecialSkillDisplay.ID.Composition, (SpecialSkillDisplay.ID)int.MaxValue);
			icons.PanelPrefab = Compose.Prefab("Skill Panel");
			icons.PanelPrefab.AddComponent<MeshRenderer>();
			return icons;
		}
	}

	// ---- what the art showed, as text for `screen` ----

	// a character's list item or slot: the button shows the character's name, with stars past the first for the
	// stronger forms (as DeckDisplayStar shows them): "博麗霊夢", "博麗霊夢 ★★"
	class CharLabel : MonoBehaviour
	{
		void LateUpdate()
		{
			var item = GetComponent<DeckScrolllistItem>();
			var member = GetComponent<DeckMember>();
			var status = item != null ? item.Status : member != null ? member.Status : null;
			int star = status != null ? CharDBHolder.GetStar(status) : 0;
			GetComponent<AutoSpriteControlBase>().Text = status == null ? "" : status.name + (star > 1 ? " " + new string('★', star) : "");
		}
	}

	// the value the list's value toggle sorts by (its state's picture)
	class StateText : MonoBehaviour
	{
		void LateUpdate()
		{
			GetComponent<SpriteText>().Text = DeckScenes.StatLabel(transform.parent.GetComponent<UIStateToggleBtn>().StateName);
		}
	}

	// the spell card area the page's SpecaAreaRenderer draws at this locator: its form and size
	class AreaText : MonoBehaviour
	{
		static readonly FieldInfo areaField = typeof(SpecaAreaRenderer).GetField("areaType", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);

		void LateUpdate()
		{
			var renderer = (SpecaAreaRenderer)FindObjectOfType(typeof(SpecaAreaRenderer));
			var area = renderer != null ? (SpecaBehaviour.AreaType)areaField.GetValue(renderer) : null;
			GetComponent<SpriteText>().Text = area == null ? "" : "範囲 " + area.form
				+ (area.width_radius != 0 || area.height_angle != 0 ? " " + area.width_radius + " x " + area.height_angle : "")
				+ (area.offset != 0 ? " (" + area.offset + " 先)" : "");
		}
	}

	// a button of a numbered slot: its text with the slot's number (SelectSaveSlot/DeleteSlot's slot, or the list index
	// that OnmyoSelectMenu gives a saved set, of this button or of the set it deletes)
	class Numbered : MonoBehaviour
	{
		public string format = "{0}";

		void OnEnable() { LateUpdate(); }

		void LateUpdate()
		{
			int n = Slot();
			if (n >= 0)
				GetComponent<AutoSpriteControlBase>().Text = string.Format(format, n + 1);
		}

		int Slot()
		{
			foreach (var c in GetComponents<MonoBehaviour>()) {
				var f = c.GetType().GetField("slot", BindingFlags.Instance | BindingFlags.NonPublic);
				if (f != null && f.FieldType == typeof(int))
					return (int)f.GetValue(c);
			}
			for (var t = transform; t != null; t = t.parent) {
				var button = t.GetComponent<AutoSpriteControlBase>();
				var data = button != null ? button.Data : null;
				var f = data != null ? data.GetType().GetField("listIndex") : null;
				if (f != null)
					return (int)f.GetValue(data);
			}
			return -1;
		}
	}
}
