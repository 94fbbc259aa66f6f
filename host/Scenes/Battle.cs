// The battle's scenes: the stage (GameManager, both teams' parties, outposts and homebases, the power spot, the main
// camera, the prefabs and Resources the battle instantiates) under every stage name, and "BattleHud". Blank art.
using System;
using System.Linq;
using UnityEngine;
using static Host.Compose;

namespace Host
{
	public static partial class BattleScenes
	{
		// the stage names: "BattleTest", the story stages (ChapterData.sceneName) and the online stages
		[Scene("BattleTest")]
		[Scene("Hakurei")]
		[Scene("FoggyLake")]
		[Scene("Koumakan")]
		[Scene("Koumakan Hall")]
		[Scene("Alice House")]
		[Scene("Hakugyoku Stair")]
		[Scene("Hakugyoku Ro")]
		[Scene("Bamboo")]
		static void Stage()
		{
			// Compose.Data has to come first. DefaultTeams, CutinPictures and Outpost all look up
			// the CharDBHolder or BattleConfig it composes when the stage is started on its own.
			// If a CharDBHolder already exists it does nothing.
			Compose.Data();
			DefaultTeams();
			RegisterResources();
			CutinPictures();

			var gmObject = new GameObject("GameManager");
			gmObject.AddComponent<NetworkView>();
			var gman = gmObject.AddComponent<GameManager>();
			// 250 is also the value the "BattleHud" scene gives hud.timer.initialValue, so the
			// limit and the count shown start out equal.
			gman.timeLimit = 250;
			gman.fieldSize = new Vector2(28, 22);
			// SoundManager is one of the objects DataLoaderScene.Compose keeps across level loads;
			// FindObjectOfType returns null if no such object exists.
			gman.soundManager = (SoundManager)UnityEngine.Object.FindObjectOfType(typeof(SoundManager));
			// Every public AudioClip field of GameManager gets a blank clip named after the field.
			// A field whose name contains "BGM" gets a 30-second clip; every other field gets 0.5
			// seconds.
			foreach (var f in typeof(GameManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
				f.SetValue(gman, Clip(f.Name, f.Name.Contains("BGM") ? 30 : 0.5f));
			gman.playerController = PlayerControllerPrefab();
			gman.enemyController = Compose.Prefab("Enemy Controller");
			gman.enemyController.AddComponent<EnemyController>();
			gman.spectatorController = Compose.Prefab("Spectator Controller");
			gman.spectatorController.AddComponent<SpectatorController>();
			gman.partyHP = PartyHPPrefab();
			gman.outpostHP = Compose.Prefab("Outpost HP");
			// The gauge is a child of the prefab, so each copy Instantiate makes carries its own
			// gauge.
			gman.outpostHP.AddComponent<OutpostHP>().gauge = Gauge(gman.outpostHP, "HP Gauge");
			gman.retreatCutin = RetreatCutin("Retreat Cutin");
			gman.eliminateCutin = RetreatCutin("Eliminate Cutin");
			gman.outpostDestroyedCutin = Compose.Prefab("Outpost Destroyed Cutin");
			// A chained assignment yields the value assigned, so `fallen` is the panel Quad itself
			// and the next line can reach its renderer.
			var fallen = gman.outpostDestroyedCutin.AddComponent<OutpostDestroyedCutinBehaviour>().panel = Quad(gman.outpostDestroyedCutin, "Panel");
			fallen.renderer.sharedMaterial.mainTexture.name = "Outpost Destroyed";	// the panel's picture, shown through the cut-in
			gman.onmyoCutin = OnmyoCutin();
			gman.notifyPanel = NotifyPanel();
			gman.minimapMarkerPrefab = MinimapMarker();
			gman.shadowBlob = Compose.Prefab("Shadow Blob");
			gman.shadowBlob.AddComponent<Projector>();

			// Both team objects sit at the GameManager's origin, so the positions given to their
			// outposts below are effectively positions on the field.
			gman.team1 = Child(gmObject, "Team 1");
			gman.team2 = Child(gmObject, "Team 2");
			var damage = DamageIndicatorPrefab();
			// t = 0 fills Team 1 on the negative x side (side -1); t = 1 fills Team 2 on the
			// positive side.
			for (int t = 0; t < 2; t++) {
				var team = t == 0 ? gman.team1 : gman.team2;
				float side = t == 0 ? -1 : 1;
				var homes = new OutpostBehaviour[3];
				for (int i = 0; i < 3; i++) {
					// The numbers run across both teams: team 0 gets 1 to 3 and team 1 gets 4 to
					// 6. For example, t = 1, i = 1 gives 5, "Homebase 5".
					int n = t * 3 + i + 1;
					// i = 1 is the homebase on the centre line at x = ±24. i = 0 and i = 2 are
					// outposts at x = ±17, z = 12 and -12. For example, Team 2 with i = 0 is
					// placed at (17, 0, 12).
					var pos = i == 1 ? new Vector3(24 * side, 0, 0) : new Vector3(17 * side, 0, i == 0 ? 12 : -12);
					// A homebase starts with 1000 hp and an outpost with 300. All six share the
					// one damage indicator prefab made above.
					homes[i] = Outpost((i == 1 ? "Homebase " : "Outpost ") + n, team, t, pos, i == 1 ? 1000 : 300, damage);
				}
				// Party i gets homes[i] as its home, so the middle party goes with the homebase
				// and the other two with the outposts at z = 12 and -12. The parties are numbered
				// 1 to 6 the same way as the outposts.
				for (int i = 0; i < 3; i++)
					Party("Party " + (t * 3 + i + 1), team, t, i, homes[i], damage);
			}

			var spot = new GameObject("Power Spot");
			var ps = spot.AddComponent<PowerSpot>();
			ps.gauge = Quad(spot, "Gauge").renderer;
			ps.ring = Quad(spot, "Ring").renderer;
			// Child returns the "Fire" object under each torch Quad, so the four particle systems
			// sit one level below their torches.
			ps.fires = Enumerable.Range(0, 4).Select(i => Child(Quad(spot, "Torch " + i), "Fire").AddComponent<ParticleSystem>()).ToArray();
			ps.lightnings = Enumerable.Range(0, 2).Select(i => Child(spot, "Lightning " + i).AddComponent<LineRenderer>()).ToArray();
			ps.SEOpen = Clip("PowerSpot Open");
			ps.SEFire = Clip("PowerSpot Fire");
			// The two lightning lines start inactive; `active` is the GameObject's own on/off
			// flag.
			foreach (var l in ps.lightnings)
				l.gameObject.active = false;

			var cam = new GameObject("Main Camera");
			// Unity's Camera.main finds a camera by this tag.
			cam.tag = "MainCamera";
			// The camera sits at (0, 20, -15) and looks along (0, -20, 15), the exact direction to
			// the origin, so the field's centre is in the middle of the view.
			cam.transform.position = new Vector3(0, 20, -15);
			cam.transform.rotation = Quaternion.LookRotation(new Vector3(0, -20, 15));
			cam.AddComponent<Camera>();
			cam.AddComponent<AudioListener>();
			cam.AddComponent<SmoothFollowCamera>();
			// The line material is built with a null shader; like the other materials here, it
			// only has to exist.
			cam.AddComponent<SpecaAreaRenderer>().lineMaterial = new Material((Shader)null);
		}

		// a stage started on its own (the host's scene argument) fights the test teams of BattleConfigTestSet: chapter 6 of the
		// first story, whose cutscenes these members raise (Meirin and Sakuya at the start, Sakuya attacking the second party)
		static void DefaultTeams()
		{
			var config = BattleConfig.Instance;
			// If any slot of team 0 already holds a character, for example one set by an earlier
			// scene, the configured teams are kept. The test teams apply only when every slot of
			// team 0 is empty.
			if (config.GetTeamMembers(0).Any(s => !CharDBHolder.IsEmpty(s)))
				return;
			TestSet().Setup();
			config.SetTeamName(0, SaveData.GetPlayerName(), false);
			config.SetTeamName(1, "Test", false);
			// SetupEventTriggers runs later, from this object's Awake, and not here.
			new GameObject("Test Setup").AddComponent<TestSetup>();
		}

		// the cutscenes follow the chapter as the Type.field=value arguments leave it (they apply before Awake)
		class TestSetup : MonoBehaviour
		{
			void Awake()
			{
				// Awake runs once, and the object then removes itself, since it has no further
				// role.
				BattleConfig.Instance.SetupEventTriggers();
				Destroy(gameObject);
			}
		}

		internal static BattleConfigTestSet TestSet()
		{
			// The second argument is the ex number, as in a chapter's "CharType:ex" team entry in
			// the data files, where a missing ex reads as 0.
			Func<CharType, int, PermanentCharID> id = (c, ex) => new PermanentCharID(c, ex);
			return new BattleConfigTestSet {
				enable = true, scenario = 0, chapter = 5,
				useOnmyoDama = new[] { true, true },
				friendSlot = new[] { id(CharType.Meirin, 0), id(CharType.Sakuya, 0), id(CharType.Kaguya, 1), id(CharType.Marisa, 0), id(CharType.Reimu, 0), id(CharType.Udonge, 0) },
				enemySlot = new[] { id(CharType.Cirno, 0), id(CharType.Daiyousei, 0), id(CharType.Rumia, 0), id(CharType.Daiyousei, 0), id(CharType.Cirno, 1), id(CharType.Rumia, 0) },
			};
		}

		static OutpostBehaviour Outpost(string name, GameObject team, int teamID, Vector3 pos, float hp, GameObject damage)
		{
			var go = Child(team, name);
			// Child put the outpost at the team's origin; this sets its world position over that.
			go.transform.position = pos;
			go.AddComponent<NetworkView>();
			go.AddComponent<Animation>();
			var stone = Quad(go, "Kanameishi");
			var c = go.AddComponent<OutpostChar>();
			c.kanameishi = stone.renderer;
			// This needs the CharDBHolder composed through Compose.Data. Without it,
			// FindObjectOfType returns null and reading .database throws.
			var db = ((CharDBHolder)UnityEngine.Object.FindObjectOfType(typeof(CharDBHolder))).database;
			// hp comes from the caller (1000 for a homebase, 300 for an outpost). The other stats
			// are the same for every outpost, and the bullets are the database's two default
			// bullets.
			c.baseStatus = new CharStatus { hp = hp, attack = 40, defense = 2, intellect = 50, range = 6, speed = 0, cost = 40, bulletType = new[] { db.defaultBullet1, db.defaultBullet2 } };
			var o = go.AddComponent<OutpostBehaviour>();
			o.teamID = teamID;
			o.damageIndicator = damage;
			o.kanameishi = stone.transform;
			// The iron wall is its own child holding the barrier Quad and a "Break" particle
			// system.
			var wall = Child(go, "Iron Wall");
			o.ironwall = wall.AddComponent<IronWallBehaviour>();
			Quad(wall, "Barrier");
			o.ironwall.breakParticle = Child(wall, "Break").AddComponent<ParticleSystem>();
			o.ironwall.SEBarrier = Clip("Barrier");
			o.ironwall.SEBarrierBreak = Clip("Barrier Break");
			o.protectEffect = Quad(go, "Protect Effect");
			o.barrierEffect = Quad(go, "Barrier Effect");
			o.SEDestroyed = Clip("Outpost Destroyed");
			o.SEBarriered = Clip("Outpost Barriered");
			Quad(go, "Light");
			// "Detailed Smoke" and "Explosion" use the legacy ParticleEmitter, not ParticleSystem.
			Child(go, "Detailed Smoke").AddComponent<ParticleEmitter>();
			Child(go, "Explosion").AddComponent<ParticleEmitter>();
			return o;
		}

		static void Party(string name, GameObject team, int teamID, int partyID, OutpostBehaviour home, GameObject damage)
		{
			var go = Child(team, name);
			go.AddComponent<NetworkView>().observed = go.transform; // online, the owner sends where the party's Leader and Fellow are
			var p = go.AddComponent<PartyBehaviour>();
			p.teamID = teamID;
			p.partyID = partyID;
			p.home = home;
			p.damageIndicator = damage;
			// In Unity a yaw of 90 turns forward from +z to +x. Team 0, on the negative x side,
			// therefore faces the centre, and team 1 at -90 faces -x, also toward the centre.
			p.startRotation = new Vector3(0, teamID == 0 ? 90 : -90, 0);
			// the buff and debuff glows show while they are on; the healing and dash particles only while emitting
			p.healEffect = Fx("Heal Effect", false);
			p.upperEffect = Fx("Upper Effect", false);
			p.downerEffect = Fx("Downer Effect", false);
			p.dashEffect = Fx("Dash Effect", false);
			// Fx names each particle texture after its effect. This blanks the name only for the
			// heal and dash effects, while the upper and downer glows keep theirs.
			p.healEffect.renderer.sharedMaterial.mainTexture.name = p.dashEffect.renderer.sharedMaterial.mainTexture.name = "";
		}

		static GameObject PlayerControllerPrefab()
		{
			var go = Compose.Prefab("Player Controller");
			go.AddComponent<PlayerController>();
			var pc = go.GetComponent<PlayerController>();
			pc.cursor = Quad(go, "Cursor");
			pc.marker = Quad(go, "Marker");
			// The marker and the range circle below both carry CursorBehaviour.
			pc.marker.AddComponent<CursorBehaviour>();
			// "Range" is an empty holder. The circle Quad is its child, so moving or scaling the
			// holder carries the circle with it.
			pc.range = Child(go, "Range");
			Quad(pc.range, "Range Circle").AddComponent<CursorBehaviour>();
			pc.moveTarget = Quad(go, "Move Target");
			// "Lock Target" is likewise an empty holder, with the "Lock Mark" Quad beneath it.
			pc.lockTarget = Child(go, "Lock Target");
			Quad(pc.lockTarget, "Lock Mark");
			return go;
		}

		static GameObject PartyHPPrefab()
		{
			var go = Compose.Prefab("Party HP");
			var hp = go.AddComponent<PartyHP>();
			hp.partyNo = Number(go, "Party No");
			hp.number = Number(go, "Repop Time");
			hp.specaTargetArrow = Child(go, "Speca Target");
			hp.specaTargetArrowRenderer = Quad(hp.specaTargetArrow, "Arrow").renderer;
			// Two icons and two borders, one for each of a party's two members.
			hp.icon = new[] { Quad(go, "Icon 1").renderer, Quad(go, "Icon 2").renderer };
			hp.border = new[] { Quad(go, "Border 1").renderer, Quad(go, "Border 2").renderer };
			hp.hpGauge = Gauge(go, "HP");
			// The script is given both the Gauge component and the object that holds it, and the
			// two refer to the same Quad.
			hp.hpGaugeObj = hp.hpGauge.gameObject;
			hp.exGauge = Gauge(go, "EX HP");
			hp.hpOverlap = Gauge(go, "HP Overlap");
			// The melee, dash and laser gauges are handed over as their MeshFilter; the Gauge
			// component is still added on the same Quad.
			hp.meleeGauge = Gauge(go, "Melee").GetComponent<MeshFilter>();
			hp.meleeGaugeObj = hp.meleeGauge.gameObject;
			hp.dashGauge = Gauge(go, "Dash").GetComponent<MeshFilter>();
			hp.dashGaugeObj = hp.dashGauge.gameObject;
			hp.laserGauge = Gauge(go, "Laser").GetComponent<MeshFilter>();
			hp.laserGaugeObj = hp.laserGauge.gameObject;
			return go;
		}

		/// <summary>
		/// This is used for both the retreat and the eliminate cut-ins, and each call makes a
		/// separate prefab with its own panel and member Quads.
		/// </summary>
		static GameObject RetreatCutin(string name)
		{
			var go = Compose.Prefab(name);
			var c = go.AddComponent<RetreatCutinBehaviour>();
			c.panel = Quad(go, "Panel");
			c.member1 = Quad(go, "Member 1");
			c.member1name = Quad(go, "Member 1 Name");
			c.member2 = Quad(go, "Member 2");
			c.member2name = Quad(go, "Member 2 Name");
			return go;
		}

		static GameObject OnmyoCutin()
		{
			var go = Compose.Prefab("Onmyo Cutin");
			go.AddComponent<AudioSource>().clip = Clip("Onmyo Cutin");
			var c = go.AddComponent<OnmyoCutinEffect>();
			// cutinRoot holds the fade and white Quads and the panel. The panel holds the name and
			// description texts.
			c.cutinRoot = Child(go, "Cutin");
			c.fadeRoot = Quad(c.cutinRoot, "Fade");
			c.whiteRoot = Quad(c.cutinRoot, "White");
			c.panelRoot = Child(c.cutinRoot, "Panel");
			c.nameText = Child(c.panelRoot, "Name").AddComponent<SpriteText>();
			c.descriptionText = Child(c.panelRoot, "Description").AddComponent<SpriteText>();
			c.teamColoredParticle = new[] { Child(c.cutinRoot, "Particle").AddComponent<ParticleSystem>() };
			return go;
		}

		// the panel shows a picture named for the moment: "Open", "Win", "Lose", "Draw"
		static GameObject NotifyPanel()
		{
			var go = Compose.Prefab("Notify Panel");
			Renderer(go);
			// Each entry is a new 512×128 texture, and only its name tells it apart from the
			// others.
			go.AddComponent<NotifyPanelBehaviour>().textures = new[] { "Open", "Win", "Lose", "Draw" }
				.Select(n => new Texture2D(512, 128) { name = n }).ToArray();
			return go;
		}

		static GameObject MinimapMarker()
		{
			var go = Compose.Prefab("Minimap Marker");
			Renderer(go);
			Number(go, "Party No");
			Quad(go, "DamageAlert");
			var skull = Quad(go, "Skull Mark");
			// The skull mark's Animation gets a one-second clip named "skull" as its default clip.
			skull.AddComponent<Animation>().clip = new AnimationClip { name = "skull", length = 1 };
			Child(go, "Repop Fx").AddComponent<ParticleSystem>().loop = false;
			// GetComponentsInChildren(true) includes the root and any inactive parts, so every
			// part of the marker is put on the "Minimap" layer.
			foreach (var t in go.GetComponentsInChildren<Transform>(true))
				t.gameObject.layer = LayerMask.NameToLayer("Minimap");
			return go;
		}

		static GameObject DamageIndicatorPrefab()
		{
			var go = Compose.Prefab("Damage Indicator");
			go.AddComponent<DamageIndicator>().number = Number(go, "Damage");
			return go;
		}

		// each spell card's cut-in: a picture named for the card, shown while SpecaBehaviour.Action plays it
		static void CutinPictures()
		{
			// This needs the CharDBHolder, so it runs after Compose.Data.
			var db = ((CharDBHolder)UnityEngine.Object.FindObjectOfType(typeof(CharDBHolder))).database;
			// Statuses without a spell card are skipped, and Distinct handles a prefab reached
			// through several statuses only once. A prefab that already has a "Cutin" child is
			// passed over. Spell card prefabs survive level loads, so loading a second stage
			// neither registers their effects again nor adds a second cut-in; a null effectPrefabs
			// array is treated as empty.
			foreach (var speca in db.data.Where(b => b.charStatus != null).SelectMany(b => b.charStatus).Select(s => s.speca).Where(s => s != null).Distinct())
				if (speca.transform.Find("Cutin") == null) {
					// the traps and summons go to Network.Instantiate, which finds a prefab by its name
					foreach (var fx in speca.GetComponent<SpecaBehaviour>().effectPrefabs ?? new GameObject[0])
						Engine.RegisterResource(fx.name, fx);
					var cutin = Quad(speca, "Cutin");
					// A new 512×128 texture replaces the blank 4×4 one that Quad gave the cut-in.
					cutin.renderer.sharedMaterial.mainTexture = new Texture2D(512, 128) { name = speca.GetComponent<SpecaBehaviour>().specaName };
				}
		}

		// the Resources the battle loads by path
		static void RegisterResources()
		{
			// An effect is one-shot when its name contains "Speca Fx", starts with "Missing
			// Power", or is "Kamikakushi Fx". For example, "Heal Speca Fx" and "Missing Power
			// Disappear Fx" remove themselves, while "Bind Fx" loops. Every one is registered
			// under "Speca/".
			foreach (var n in new[] { "PowerUp Speca Fx", "PowerDown Speca Fx", "Heal Speca Fx", "Bind Fx", "Retriet Fx", "DoT Fx",
				"Night Bird Fx", "Shoukyoku Turret", "Kirenu Slash Fx", "DanmakuKekkai Fx", "Kamikakushi Fx", "Missing Power Fx",
				"Missing Power Disappear Fx", "Phoenix Fx", "Counter Ready Fx" })
				Engine.RegisterResource("Speca/" + n, Fx(n, n.Contains("Speca Fx") || n.StartsWith("Missing Power") || n == "Kamikakushi Fx")); // the others are a buff's own, kept while it lasts
			// The load by path works only because the loop above has just registered this path.
			var shoukyoku = (GameObject)Resources.Load("Speca/Shoukyoku Turret"); // a "Turret" for each enemy in range
			// Fx already gives the turret effect one "Sub" with a "Turret". Adding "Sub 1" to "Sub
			// 11" brings the total to 12 turrets, none of them looping.
			for (int i = 1; i < 12; i++)
				Child(Child(shoukyoku, "Sub " + i), "Turret").AddComponent<ParticleSystem>().loop = false;
			// This effect loops and also carries SpecaFxAsonde; it is registered by hand because
			// it needs that extra component.
			var asonde = Fx("Asonde Hosi- Fx", false);
			asonde.AddComponent<SpecaFxAsonde>();
			Engine.RegisterResource("Speca/Asonde Hosi- Fx", asonde);
			// The four orb effects are one-shot and registered under "Onmyo/", for example
			// "Onmyo/Onmyo Heal Fx".
			foreach (var n in new[] { "PowerUp", "Strike", "PowerDown", "Heal" })
				Engine.RegisterResource("Onmyo/Onmyo " + n + " Fx", Fx("Onmyo " + n + " Fx", true));
			// The melee and laser-shot effects are one-shot and registered by bare name.
			// LaserCharge, next, loops.
			foreach (var n in new[] { "MeleeEffect", "MeleeEffect 2", "LaserShoot" })
				Engine.RegisterResource(n, Fx(n, true));
			Engine.RegisterResource("LaserCharge", Fx("LaserCharge", false));
			// These two loop, and their particle texture's name is blanked before registration.
			foreach (var n in new[] { "ScatteringBullet", "BlazingStar" }) {
				var fx = Fx(n, false);
				fx.renderer.sharedMaterial.mainTexture.name = "";
				Engine.RegisterResource(n, fx);
			}
			var sight = Compose.Prefab("LaserSight");
			// A line renderer with two vertices draws one segment from the laser's start to its
			// end.
			Child(sight, "Sight").AddComponent<LineRenderer>().SetVertexCount(2);
			Engine.RegisterResource("LaserSight", sight);
		}

		// an effect: a sound, particles and a trail on it, a child and a grandchild "Turret" with their own
		// (the scripts read .audio.clip of the effect and of its children); a one-shot one removes itself
		internal static GameObject Fx(string name, bool oneShot)
		{
			var go = Compose.Prefab(name);
			go.AddComponent<AudioSource>().clip = Clip(name);
			var ps = go.AddComponent<ParticleSystem>();
			// The root and the grandchild "Turret" share the same looping setting.
			ps.loop = !oneShot;
			// The chained assignment gives both the duration and the particle lifetime 1 second.
			ps.duration = ps.startLifetime = 1;
			go.AddComponent<ParticleEmitter>();
			// This is the texture named after the effect, the name that callers blank with
			// mainTexture.name = "".
			go.AddComponent<ParticleRenderer>().sharedMaterial = new Material((Shader)null) { mainTexture = new Texture2D(64, 64) { name = name } };
			go.AddComponent<TrailRenderer>().enabled = false;
			var sub = Child(go, "Sub");
			sub.AddComponent<AudioSource>().clip = Clip(name);
			var turret = Child(sub, "Turret");
			ps = turret.AddComponent<ParticleSystem>();
			ps.loop = !oneShot;
			ps.duration = ps.startLifetime = 1;
			turret.AddComponent<AudioSource>().clip = Clip(name);
			// Only one-shot effects get AutoDestroyParticle; looping ones stay until something
			// else removes them.
			if (oneShot)
				go.AddComponent<AutoDestroyParticle>();
			return go;
		}

		// a flat square with its own blank texture
		internal static GameObject Quad(GameObject parent, string name)
		{
			var go = Child(parent, name);
			Renderer(go);
			// Each Quad gets a new mesh of its own from QuadMesh.
			go.AddComponent<MeshFilter>().sharedMesh = QuadMesh();
			return go;
		}

		internal static MeshRenderer Renderer(GameObject go)
		{
			var r = go.AddComponent<MeshRenderer>();
			// Each renderer gets its own material and texture, so renaming one Quad's texture, as
			// the stage and the HUD do, leaves every other Quad unchanged.
			r.sharedMaterial = new Material((Shader)null) { mainTexture = Compose.Texture() };
			return r;
		}

		internal static Mesh QuadMesh()
		{
			// A unit square centred on the origin in the XY plane, spanning -0.5 to 0.5. The UVs
			// map its corners onto the whole texture, and the two triangles (0, 1, 2) and (3, 2,
			// 1) share the diagonal from vertex 1 to vertex 2.
			return new Mesh {
				vertices = new[] { new Vector3(-0.5f, 0.5f, 0), new Vector3(0.5f, 0.5f, 0), new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, -0.5f, 0) },
				uv = new[] { new Vector2(0, 1), new Vector2(1, 1), new Vector2(0, 0), new Vector2(1, 0) },
				triangles = new[] { 0, 1, 2, 3, 2, 1 },
			};
		}

		internal static Gauge Gauge(GameObject parent, string name)
		{
			return Quad(parent, name).AddComponent<Gauge>();
		}

		// digits drawn from a number strip texture
		internal static NumberDisplay Number(GameObject parent, string name)
		{
			var go = Child(parent, name);
			// Unlike Quad, the MeshFilter is left without a mesh.
			go.AddComponent<MeshFilter>();
			go.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null) { mainTexture = new Texture2D(256, 32) };
			return go.AddComponent<NumberDisplay>();
		}
	}
}
