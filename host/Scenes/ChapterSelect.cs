// The "ChapterSelect" scene: ChapterSelectTask with the rolling chapter list (ChapterScrollList), the chapter's title,
// description and achievements (ChapterAchivement), a Back button, and SaveDataTweaker with its switches off.
// Buttons: the list items show the scenario or chapter name, "Up", "Down", "Back", achievement panels "実績 1", ...
using UnityEngine;

namespace Host
{
	static class ChapterSelectScene
	{
		const int AchivementPanels = 10;	// the most achievements a chapter has (EventData)

		[Scene("ChapterSelect")]
		static void ChapterSelect()
		{
			Compose.Data();
			var scenarioData = (ScenarioData)Object.FindObjectOfType(typeof(ScenarioData));

			var list = new GameObject("Chapter List").AddComponent<ChapterScrollList>();
			list.UpButton = Button("Up", list.gameObject);
			list.DownButton = Button("Down", list.gameObject);
			list.RollingTable = Child("Rolling Table", list.gameObject);
			list.ScrollListAngle = Child("Scroll List Angle", list.gameObject);

			var achivement = new GameObject("Achivement").AddComponent<ChapterAchivement>();
			achivement.AchivementRatioText = Child("Achivement Ratio", achivement.gameObject).AddComponent<SpriteText>();
			achivement.AchivementPanels = new AchivementPanel[AchivementPanels];
			for (int i = 0; i < AchivementPanels; i++) {
				var panel = Renderer(Child("Achivement Panel " + (i + 1), achivement.gameObject)).AddComponent<AchivementPanel>();
				panel.openedTexture = Compose.Texture();
				panel.closedTexture = Compose.Texture();
				Button("実績 " + (i + 1), panel.gameObject);
				achivement.AchivementPanels[i] = panel;
			}
			achivement.Cursor = Renderer(Child("Cursor", achivement.gameObject));
			achivement.FaceIcons = new DeckDisplayIcon[2];
			for (int i = 0; i < achivement.FaceIcons.Length; i++)
				achivement.FaceIcons[i] = Renderer(Child("Face Icon " + (i + 1), achivement.gameObject)).AddComponent<DeckDisplayIcon>();

			var task = new GameObject("ChapterSelectTask").AddComponent<ChapterSelectTask>();
			task.scrollList = list;
			task.achivement = achivement;
			task.titleText = Child("Title", task.gameObject).AddComponent<SpriteText>();
			task.descriptionText = Child("Description", task.gameObject).AddComponent<SpriteText>();
			task.backButton = Button("Back", task.gameObject);
			task.itemPrefab = Compose.Prefab("Chapter Item");
			task.itemPrefab.AddComponent<UIButton>();
			task.itemPrefab.AddComponent<BoxCollider>();
			task.newMark = Renderer(Compose.Prefab("New Mark"));

			new GameObject("SaveDataTweaker").AddComponent<SaveDataTweaker>().scenarioData = scenarioData;
		}

		static UIButton Button(string text, GameObject parent)
		{
			var go = Renderer(Child(text, parent));
			go.AddComponent<BoxCollider>();
			var button = go.AddComponent<UIButton>();
			button.Text = text;
			return button;
		}

		static GameObject Renderer(GameObject go)
		{
			go.AddComponent<MeshRenderer>();
			return go;
		}

		static GameObject Child(string name, GameObject parent)
		{
			var go = new GameObject(name);
			go.transform.parent = parent.transform;
			return go;
		}
	}
}
