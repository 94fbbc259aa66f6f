// The title scenes: "TitleLogo" (the first scene), "PreLoader" (first-run name question), "TitleMenu" with its three
// background scenes ("Title BG Hakurei", "Title BG Kouma", "Title BG Hakugyoku") and "ConfigMenu". Blank art throughout.
using System.Linq;
using UnityEngine;
using static Host.Compose;

namespace Host
{
	/// <summary>
	/// Each method marked with a Scene attribute builds its scene's objects in code and fills the
	/// task component's fields, and the helpers at the end return the parts they add so that
	/// callers can keep them.
	/// </summary>
	static class TitleScenes
	{
		[Scene("TitleLogo")]
		static void TitleLogo()
		{
			Camera("Main Camera");
			var task = new GameObject("TitleLogoTask").AddComponent<TitleLogoTask>();
			// The developer logo is listed first and the team logo second, each with its own blank
			// texture.
			task.props = new[] { Logo("Developer Logo"), Logo("Team Logo") };
		}

		static TitleLogoTask.Prop Logo(string name)
		{
			// Each logo gets a 0.5 second fade-in, a wait between 1 and 3 seconds, and a 0.5
			// second fade-out.
			return new TitleLogoTask.Prop { name = name, texture = Compose.Texture(), fadeinTime = 0.5f, minWaitTime = 1f, maxWaitTime = 3f, fadeoutTime = 0.5f };
		}

		[Scene("PreLoader")]
		static void PreLoader()
		{
			SaveData.Load(); // started on its own, the save file is read here (TitleLogo has read it otherwise)
			Camera("Main Camera");
			var panel = new GameObject("Loading Panel").AddComponent<MeshRenderer>();
			panel.sharedMaterial = new Material((Shader)null);
			var task = new GameObject("PreLoadSceneTask").AddComponent<PreLoadSceneTask>();
			task.panel = panel;
			// Select with an index numbers the characters in the order listed, so Reimu gets
			// textureNo 0 and Youmu gets textureNo 5.
			task.lookupTable = new[] { CharType.Reimu, CharType.Marisa, CharType.Cirno, CharType.Sakuya, CharType.Remilia, CharType.Youmu }
				.Select((c, i) => new PreLoadSceneTask.CharFlagLookUp { charType = c, textureNo = i }).ToArray();
			// The "00" format pads each number to two digits, so textureNo 3 registers
			// "Loading/nowloading_03" and the six entries cover "_00" to "_05".
			foreach (var l in task.lookupTable)
				Engine.RegisterResource("Loading/nowloading_" + l.textureNo.ToString("00"), Compose.Texture());
			task.font = new Font();
			task.fontInfo = NameFont();
		}

		// the characters a player name may use (BMFont text: a "char id=N" line each)
		static TextAsset NameFont()
		{
			// Resources.Load returns null when the asset is missing, so both the loader and the
			// config menu's name input would get a null fontInfo.
			return (TextAsset)Resources.Load("Font/name", typeof(TextAsset));
		}

		[Scene("TitleMenu")]
		static void TitleMenu()
		{
			Compose.Data();
			Camera("Main Camera");
			var task = new GameObject("TitleMenuTask").AddComponent<TitleMenuTask>();
			task.mask = Button("Mask", "", null); // NetworkManager finds it by this name
			var buttons = new GameObject("Menu Buttons");
			task.scenarioButton = Button("Scenario Button", "Scenario", buttons);
			task.onlineButton = Button("Online Button", "Online", buttons);
			task.configButton = Button("Config Button", "Config", buttons);
			task.exitButton = Button("Exit Button", "Exit", buttons);
			// Each call gives a fresh object its own Animation whose default clip is the named 2
			// second blank clip.
			task.logoAnime = Clip(new GameObject("Logo"), "logo in", 2f);
			task.subtitle = Clip(new GameObject("Subtitle"), "subtitle in", 2f);
			task.logoFlash = new GameObject("Logo Flash");
			task.version = new GameObject("Version").AddComponent<GUIText>();
			// The NetworkManager prefab carries a NetworkView next to the NetworkManager
			// component, and the task keeps the whole object.
			var networkManager = Compose.Prefab("NetworkManager");
			networkManager.AddComponent<NetworkView>();
			networkManager.AddComponent<NetworkManager>();
			task.networkManager = networkManager;
		}

		[Scene("Title BG Hakurei")]
		static void BgHakurei() { Background(new Color(0.8f, 0.85f, 1f), CharType.Reimu, CharType.Marisa, CharType.Suika); }

		[Scene("Title BG Kouma")]
		static void BgKouma() { Background(new Color(0.6f, 0.3f, 0.3f), CharType.Remilia, CharType.Sakuya, CharType.Meirin); }

		[Scene("Title BG Hakugyoku")]
		static void BgHakugyoku() { Background(new Color(0.9f, 0.8f, 0.9f), CharType.Youmu, CharType.Yuyuko); }

		// a background: its own camera (drawn under the menu's), fog, a turning sky and characters roaming about
		static void Background(Color fog, params CharType[] roamers)
		{
			// This camera goes through the same helper as the menu's, so it is also tagged
			// MainCamera and carries its own AudioListener.
			var camera = Camera("BG Camera");
			camera.gameObject.AddComponent<DontClearIfExistOtherCamera>();
			camera.transform.position = new Vector3(0, 5, -15);
			new GameObject("Fog").AddComponent<FogEnabler>().fogColor = fog;
			new GameObject("Sky").AddComponent<AutoRotator>().speed = 2f;
			// One roamer is made for each listed character and named by its enum name, with the
			// roaming area spanning -10 to 10 by -5 to 5.
			foreach (var c in roamers) {
				var roamer = new GameObject(c.ToString()).AddComponent<RoamingBehaviour>();
				roamer.areaMin = new Vector2(-10, -5);
				roamer.areaMax = new Vector2(10, 5);
				var model = Child(roamer.gameObject, "Model");
				// Both clips share the model's one Animation; "wait" is added first while
				// animation.clip is still null, so it becomes the default, and "move" is only
				// added.
				Clip(model, "wait", 1f, WrapMode.Loop);
				Clip(model, "move", 1f, WrapMode.Loop);
			}
		}

		[Scene("ConfigMenu")]
		static void ConfigMenu()
		{
			Compose.Data();
			Camera("Main Camera");
			var task = new GameObject("ConfigMenuTask").AddComponent<ConfigMenuTask>();
			task.mask = Button("Mask", "", null);
			var buttons = new GameObject("Config Buttons");
			task.renameButton = Button("Rename Button", "Rename", buttons);
			task.volumeButton = Button("Volume Button", "Volume", buttons);
			task.networkButton = Button("Network Button", "Network", buttons);
			task.returnButton = Button("Return Button", "Return", buttons);
			// A single Font object is shared by the name input and the network settings.
			var font = new Font();
			task.nameInput = new GameObject("NameInput").AddComponent<NameInput>();
			task.nameInput.font = font;
			task.nameInput.fontInfo = NameFont();
			task.nameInput.mask = Button("NameInput Mask", "", null);
			task.volumeControler = new GameObject("VolumeControl").AddComponent<VolumeControl>();
			task.volumeControler.mask = Button("VolumeControl Mask", "", null);
			task.networkSetting = new GameObject("NetworkSetting").AddComponent<NetworkSetting>();
			task.networkSetting.font = font;
			task.networkSetting.title = "ネットワーク設定";
			task.networkSetting.mask = Button("NetworkSetting Mask", "", null);
		}

		static Camera Camera(string name)
		{
			// Every camera made here is tagged MainCamera and gets an AudioListener, whichever
			// scene builds it.
			var go = new GameObject(name) { tag = "MainCamera" };
			go.AddComponent<AudioListener>();
			return go.AddComponent<Camera>();
		}

		// an EZ GUI button showing text (masks show none), under parent if given
		static UIButton Button(string name, string text, GameObject parent)
		{
			// A null parent makes the button a root object, as the masks are.
			var go = parent != null ? Child(parent, name) : new GameObject(name);
			var button = go.AddComponent<UIButton>();
			button.text = text;
			return button;
		}

		// an Animation holding a blank clip of that length (the default clip)
		static Animation Clip(GameObject go, string name, float length, WrapMode wrap = WrapMode.Once)
		{
			// An existing Animation is reused, so repeated calls on one object collect their clips
			// in a single component.
			var animation = go.GetComponent<Animation>();
			if (animation == null)
				animation = go.AddComponent<Animation>();
			var clip = new AnimationClip { name = name, length = length, wrapMode = wrap };
			animation.AddClip(clip, name);
			// Only the first clip added to an Animation becomes its default; later clips leave the
			// default unchanged.
			if (animation.clip == null)
				animation.clip = clip;
			return animation;
		}
	}
}
