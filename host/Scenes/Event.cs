// The cutscene scenes: "event" (loaded additively by EventDirector.LoadLevel; the director adds the EventPlot_SSCC_II
// class by name to its own object and destroys that object, the whole scene, when the cutscene ends), "PreBattleEvent"
// (chapter title, the chapter's pre-battle cutscene, then "Matching") and the developer scene "EventTest".
using System;
using System.Linq;
using UnityEngine;
using static Host.Compose;

namespace Host
{
	static class EventScenes
	{
		[Scene("event")]
		static void Event()
		{
			int layer = LayerMask.NameToLayer("Event");
			var root = new GameObject("Event Director");
			root.layer = layer; // the battle's freeze (BattleTime) spares the Event layer
			var director = root.AddComponent<EventDirector>();

			var cam = Child(root, "Event Camera", layer).AddComponent<Camera>();
			cam.orthographic = true;
			cam.orthographicSize = 3.84f; // 768 GUI units high: 1 unit = 100 GUI units
			cam.clearFlags = CameraClearFlags.Depth;
			director.EventCamera = cam;

			// a portrait: EventCast moves the object, its EventCastPanel child sizes and layers the picture
			var castPanel = Compose.Prefab("Event Cast");
			castPanel.layer = layer;
			var panel = Sprite(castPanel, "Panel", layer).AddComponent<EventCastPanel>();
			castPanel.AddComponent<EventCast>().Panel = panel;
			director.prefabEventCastPanel = castPanel;

			var subtitle = Child(root, "Subtitle", layer);
			var text = subtitle.AddComponent<SpriteText>();
			var typeText = subtitle.AddComponent<TypeText>();
			typeText.spriteText = text;
			typeText.speed = EventPlot.SubtitleSpeed_Normal;

			var skip = Child(root, "Skip Button", layer).AddComponent<UIButton>();
			skip.Text = "Skip";
			skip.Hide(true); // until the cutscene shows it
			skip.controlIsEnabled = false;
			director.props = new EventProps {
				director = director,
				subtitle = typeText,
				window = Sprite(root, "Subtitle Window", layer).AddComponent<EventSubtitleWindow>(),
				enterIcon = Sprite(root, "Enter Icon", layer).AddComponent<EventEnterIcon>(),
				skipButton = skip,
				letterBoxTop = Sprite(root, "Letter Box Top", layer),
				letterBoxBottom = Sprite(root, "Letter Box Bottom", layer),
				front = Sprite(root, "Front", layer),
				back = Sprite(root, "Back", layer),
			};

			// the icons of the conditions that raised the cutscene, one texture a condition
			var condition = Compose.Prefab("Trigger Condition");
			condition.layer = layer;
			condition.AddComponent<MeshRenderer>();
			director.triggerConditionPrefab = condition;
			director.triggerConditionLocators = Enumerable.Range(1, 4).Select(i => Child(root, "Condition Locator " + i, layer).transform).ToArray();
			director.triggerConditionTexs = Enum.GetNames(typeof(EventTrigger.Condition)).Select(n => (Texture)Compose.Texture()).ToArray();

			var se = root.AddComponent<EventSEManager>();
			se.beepSe = Clip("beep");
			se.goodSe = Clip("good");
			se.badSe = Clip("bad");
			se.unlockSe = Clip("unlock");
		}

		[Scene("PreBattleEvent")]
		static void PreBattleEvent()
		{
			Compose.Data();
			Camera();
			var task = new GameObject("PreBattleEventTask").AddComponent<PreBattleEventTask>();
			task.titleText = new GameObject("Chapter Title").AddComponent<SpriteText>();
			task.titleText.gameObject.AddComponent<MeshRenderer>();
		}

		[Scene("EventTest")]
		static void EventTest()
		{
			Compose.Data();
			Camera();
			new GameObject("EventTestTask").AddComponent<EventTestTask>();
		}

		static void Camera()
		{
			var cam = new GameObject("Main Camera").AddComponent<Camera>();
			cam.gameObject.tag = "MainCamera";
		}

		static GameObject Child(GameObject parent, string name, int layer)
		{
			var go = Compose.Child(parent, name);
			go.layer = layer;
			return go;
		}

		// a quad with blank art (the scripts tint its material)
		static GameObject Sprite(GameObject parent, string name, int layer)
		{
			var go = Child(parent, name, layer);
			go.AddComponent<MeshRenderer>().material.mainTexture = Compose.Texture();
			return go;
		}
	}
}
