// The "DataLoader" scene (PreLoadSceneTask loads it additively): the objects later scenes look up by type, kept across
// level loads and filled from the JSON text of src/Resources/Data/{characters,onmyo,scenarios}.txt (.txt: a Unity 4
// TextAsset), which holds what the scene held as inspector values.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;
using static Host.Compose;

namespace Host
{
	public static class DataLoaderScene
	{
		// the data files' records; a field left out of a record keeps the default written here
		class Speca
		{
			public string specaName = "", effect = "None";
			public int cost;
			public SpecaBehaviour.AreaType area = new SpecaBehaviour.AreaType();
			public SpecaBehaviour.FilterType filter;
			public SpecaBehaviour.EffectType effectType;
			public string[] effectPrefabs = new string[0]; // each: the component names of one effect prefab ("" = sound only)
		}
		class Status
		{
			public float cost = 20, hp = 500, attack = 50, defense = 50, intellect = 50, range = 3, speed = 3;
			public SkillType[] skill = new SkillType[0];
			public string charSpecaText = "", charDescText = "";
			public Speca speca;
		}
		class Char
		{
			public CharType type;
			public string name = "", ruby = "";
			public string[] clips = new string[0], paths = new string[0]; // extra animation clips and bones the scripts use
			public List<Status> status = new List<Status>();
		}
		class Chapter
		{
			public string title = "", description = "", teamName = "", sceneName = "BattleTest";
			public string[] team = new string[0]; // "CharType" or "CharType:ex"
		}
		class Scenario
		{
			public string name = "";
			public List<Chapter> chapters = new List<Chapter>();
		}
		class Onmyo
		{
			public List<OnmyoDama.Data> onmyoYIN = new List<OnmyoDama.Data>(), onmyoYAN = new List<OnmyoDama.Data>();
		}

		static readonly JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };

		static T Read<T>(string path)
		{
			return JsonSerializer.Deserialize<T>(((TextAsset)Resources.Load(path)).text, json);
		}

		[Scene("DataLoader")]
		public static void Compose()
		{
			var database = new GameObject("CharDB");
			var db = database.AddComponent<CharDB>();
			database.AddComponent<CharDBHolder>().database = db;
			db.defaultBullet1 = Bullet("Bullet 1");
			db.defaultBullet2 = Bullet("Bullet 2");
			db.data = new List<BaseCharData>();
			foreach (var c in Read<List<Char>>("Data/characters"))
			{
				int model = (int)c.type;
				while (db.data.Count <= model)
					db.data.Add(new BaseCharData()); // CharType values without a character keep the indices in line
				var b = db.data[model] = new BaseCharData { name = c.name, ruby = c.ruby, namePlate = Texture(), model = Model(c) };
				b.charStatus = c.status.Select((s, ex) => new CharStatus {
					charID = new CharDB.ID(model, ex), baseChar = b, bulletType = new[] { db.defaultBullet1, db.defaultBullet2 },
					paperdoll = Texture(), faceIcon = new[] { Texture(), Texture() },
					charDescTexture = Texture(), skill = s.skill, charSpecaText = s.charSpecaText, charDescText = s.charDescText,
					cost = s.cost, hp = s.hp, attack = s.attack, defense = s.defense, intellect = s.intellect, range = s.range, speed = s.speed,
					speca = s.speca != null ? SpecaPrefab(s.speca) : null,
				}).ToList();
			}
			var onmyo = Read<Onmyo>("Data/onmyo");
			var dama = database.AddComponent<OnmyoDama>();
			dama.onmyoYIN = onmyo.onmyoYIN;
			dama.onmyoYAN = onmyo.onmyoYAN;

			var scenarioData = new GameObject("ScenarioData").AddComponent<ScenarioData>();
			scenarioData.scenarios = Read<List<Scenario>>("Data/scenarios").Select(s => new ScenarioData.Scenario {
				name = s.name,
				chapters = s.chapters.Select(c => new ChapterData {
					title = c.title, description = c.description, teamName = c.teamName, sceneName = c.sceneName,
					team = c.team.Select(id => id.Split(':')).Select(p => new PermanentCharID((CharType)Enum.Parse(typeof(CharType), p[0]), p.Length > 1 ? int.Parse(p[1]) : 0)).ToArray(),
				}).ToList(),
			}).ToArray();

			var battleConfig = new GameObject("BattleConfig").AddComponent<BattleConfig>();
			var soundManager = new GameObject("SoundManager").AddComponent<SoundManager>();
			Fill(soundManager);
			foreach (var o in new Component[] { db, scenarioData, battleConfig, soundManager })
				UnityEngine.Object.DontDestroyOnLoad(o.gameObject);
		}

		// a character model: Animation with the clips the battle plays ("wait", "move", "atack1", ...) and a SkinnedMeshRenderer below
		static GameObject Model(Char c)
		{
			var go = Prefab(c.type.ToString());
			var animation = go.AddComponent<Animation>();
			foreach (var n in new[] { "wait", "move", "atack1" }.Concat(c.clips))
			{
				bool loop = n == "wait" || n == "move";
				animation.AddClip(new AnimationClip { name = n, length = loop ? 1f : 0.5f, wrapMode = loop ? WrapMode.Loop : WrapMode.Once }, n);
			}
			animation.clip = animation.GetClip("wait");
			Child(go, "Body").AddComponent<SkinnedMeshRenderer>();
			foreach (var path in c.paths)
			{
				var t = go.transform;
				foreach (var part in path.Split('/'))
					t = t.Find(part) ?? Child(t.gameObject, part).transform;
			}
			return Engine.Prefab(go);
		}

		// a spell card: the SpecaBehaviour whose effect names its SpecaEffects coroutine
		static GameObject SpecaPrefab(Speca s)
		{
			var go = Prefab(s.effect);
			var speca = go.AddComponent<SpecaBehaviour>();
			speca.specaName = s.specaName;
			speca.cost = s.cost;
			speca.effect = s.effect;
			speca.area = s.area;
			speca.filter = s.filter;
			speca.effectType = s.effectType;
			speca.effectPrefabs = s.effectPrefabs.Select((f, i) => Fx(s.effect + " Fx " + i, f)).ToArray();
			return go;
		}

		// an effect prefab: a sound on it and on a child (the effects read .audio.clip of both), plus the named components
		// (the game's scripts or the plug-ins: Vignetting, TwirlEffect)
		static GameObject Fx(string name, string components)
		{
			var go = Prefab(name);
			go.AddComponent<AudioSource>().clip = Clip(name);
			Child(go, "Sub").AddComponent<AudioSource>().clip = Clip(name);
			foreach (var n in components.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
				Fill(go.AddComponent(typeof(SpecaBehaviour).Assembly.GetType(n) ?? typeof(Vignetting).Assembly.GetType(n)));
			if (go.GetComponent<CreatureBehaviour>() != null) // the dolls play their animation
				go.AddComponent<Animation>().AddClip(new AnimationClip { name = "idle", length = 1, wrapMode = WrapMode.Loop }, "idle");
			if (go.GetComponent<CreatureBehaviour>() != null || go.GetComponent<TrapObjectBehaviour>() != null)
				go.AddComponent<NetworkView>(); // online the server places the summons with Network.Instantiate
			return Engine.Prefab(go);
		}

		// the default bullets: a particle turret (BattleChar tints its renderer and plays its sound)
		static GameObject Bullet(string name)
		{
			var go = Prefab(name);
			go.AddComponent<ParticleEmitter>();
			go.AddComponent<ParticleRenderer>();
			go.AddComponent<AudioSource>().clip = Clip(name);
			return go;
		}

		// blank art for the public fields left empty: sounds, prefabs (a summon's parts that it moves or tints are children of
		// its own: Transform, Renderer, ParticleSystem, CreatureCountDown, Hyakuman's fireball and target marks), materials,
		// bullets; what GameManager gives the actors on the field (BattleActor's markers and damage numbers) stays empty
		static void Fill(Component c)
		{
			var go = c.gameObject;
			foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.DeclaringType != typeof(BattleActor)))
			{
				object v = f.GetValue(c);
				if (v == null && f.FieldType == typeof(AudioClip))
					f.SetValue(c, Clip(f.Name));
				else if (v == null && f.FieldType == typeof(GameObject) && c is HyakumanBehaviour && f.Name != "explosion")
					f.SetValue(c, Part(go, f.Name));
				else if (v == null && f.FieldType == typeof(GameObject))
				{
					f.SetValue(c, Fx(f.Name, ""));
					if (f.Name == "DeadFxPrefab") // tinted with debriMaterial
						((GameObject)f.GetValue(c)).AddComponent<ParticleRenderer>();
				}
				else if (v == null && f.FieldType == typeof(Transform))
					f.SetValue(c, Child(go, f.Name).transform);
				else if (v == null && f.FieldType == typeof(Renderer))
					f.SetValue(c, Part(go, f.Name).renderer);
				else if (v == null && f.FieldType == typeof(ParticleSystem))
					f.SetValue(c, Child(go, f.Name).AddComponent<ParticleSystem>());
				else if (v == null && f.FieldType == typeof(CreatureCountDown))
				{
					var number = Part(go, f.Name);
					number.AddComponent<MeshFilter>();
					number.renderer.sharedMaterial.mainTexture = new Texture2D(256, 32);
					var countDown = number.AddComponent<CreatureCountDown>();
					countDown.actor = go;
					countDown.NumberDisplayRoot = Child(go, "Count Down Root").transform;
					f.SetValue(c, countDown);
				}
				else if (v is Material[] materials)
					for (int i = 0; i < materials.Length; i++)
						materials[i] = materials[i] ?? new Material((Shader)null) { name = f.Name + " " + i };
				else if (v is GameObject[] prefabs)
					for (int i = 0; i < prefabs.Length; i++)
						prefabs[i] = prefabs[i] ?? Bullet(f.Name + " " + i);
			}
		}

		// a child with a renderer and its own material (the scripts tint it)
		static GameObject Part(GameObject parent, string name)
		{
			var part = Child(parent, name);
			part.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null) { mainTexture = Texture() };
			return part;
		}
	}
}
