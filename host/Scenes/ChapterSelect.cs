// The "ChapterSelect" scene: ChapterSelectTask with the rolling chapter list (ChapterScrollList), the chapter's title,
// description and achievements (ChapterAchivement), a Back button, and SaveDataTweaker with its switches off.
// Buttons: the list items show the scenario or chapter name, "Up", "Down", "Back", achievement panels "実績 1", ...
using UnityEngine;
using static Host.Compose;

namespace Host
{
	static class ChapterSelectScene
	{
		const int AchivementPanels = 10;	// the most achievements a chapter has (EventData)

		[Scene("ChapterSelect")]
		static void ChapterSelect()
		{
			Compose.Data();
			// ScenarioData exists here because Compose.Data has just run or DataLoader ran before.
			// It is passed on to SaveDataTweaker at the end.
			var scenarioData = (ScenarioData)Object.FindObjectOfType(typeof(ScenarioData));

			var list = new GameObject("Chapter List").AddComponent<ChapterScrollList>();
			// Button with a parent makes a child carrying a renderer, a collider and the UIButton.
			list.UpButton = Button("Up", "Up", list.gameObject);
			list.DownButton = Button("Down", "Down", list.gameObject);
			list.RollingTable = Child(list.gameObject, "Rolling Table");
			list.ScrollListAngle = Child(list.gameObject, "Scroll List Angle");

			var achivement = new GameObject("Achivement").AddComponent<ChapterAchivement>();
			achivement.AchivementRatioText = Child(achivement.gameObject, "Achivement Ratio").AddComponent<SpriteText>();
			achivement.AchivementPanels = new AchivementPanel[AchivementPanels];
			for (int i = 0; i < AchivementPanels; i++) {
				// Renderer here is this class's own version. It adds a MeshRenderer without a
				// material and returns the GameObject, so AddComponent can follow directly.
				var panel = Renderer(Child(achivement.gameObject, "Achivement Panel " + (i + 1))).AddComponent<AchivementPanel>();
				panel.openedTexture = Compose.Texture();
				panel.closedTexture = Compose.Texture();
				var label = "実績 " + (i + 1);
				// Each panel gets a button whose name and text are the same numbered label, 1 to
				// 10.
				Button(label, label, panel.gameObject);
				achivement.AchivementPanels[i] = panel;
			}
			achivement.Cursor = Renderer(Child(achivement.gameObject, "Cursor"));
			achivement.FaceIcons = new DeckDisplayIcon[2];
			// Two face icons, each on its own child with a renderer.
			for (int i = 0; i < achivement.FaceIcons.Length; i++)
				achivement.FaceIcons[i] = Renderer(Child(achivement.gameObject, "Face Icon " + (i + 1))).AddComponent<DeckDisplayIcon>();

			var task = new GameObject("ChapterSelectTask").AddComponent<ChapterSelectTask>();
			task.scrollList = list;
			task.achivement = achivement;
			task.titleText = Child(task.gameObject, "Title").AddComponent<SpriteText>();
			task.descriptionText = Child(task.gameObject, "Description").AddComponent<SpriteText>();
			task.backButton = Button("Back", "Back", task.gameObject);
			// The chapter item prefab is kept outside the scene and carries a UIButton and a
			// BoxCollider but no renderer.
			task.itemPrefab = Compose.Prefab("Chapter Item");
			task.itemPrefab.AddComponent<UIButton>();
			task.itemPrefab.AddComponent<BoxCollider>();
			task.newMark = Renderer(Compose.Prefab("New Mark"));

			new GameObject("SaveDataTweaker").AddComponent<SaveDataTweaker>().scenarioData = scenarioData;
		}

		static GameObject Renderer(GameObject go)
		{
			go.AddComponent<MeshRenderer>();
			return go;
		}
	}
}
