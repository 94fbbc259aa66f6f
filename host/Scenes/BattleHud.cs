// "BattleHud" (GameManager loads it additively): team HP gauges, the timer, the spell card power gauge, the spell card
// names, the orb name, the minimap and the team name plates. Blank art.
using System.Linq;
using UnityEngine;
using static Host.Compose;

namespace Host
{
	public static partial class BattleScenes
	{
		[Scene("BattleHud")]
		static void Hud()
		{
			var root = new GameObject("Battle HUD");
			// Every part below is moved onto this layer at the end of Hud.
			root.layer = LayerMask.NameToLayer("GUI");
			var hud = root.AddComponent<BattleHUD>();
			hud.top = Child(root, "Top");
			hud.btm = Child(root, "Bottom");
			// Index i picks the first or second of each pair: team gauges 1 and 2, and power spot
			// marks 1 and 2.
			for (int i = 0; i < 2; i++) {
				hud.gaugeBack[i] = Quad(hud.top, "Team HP Back " + (i + 1));
				hud.gauge[i] = Quad(hud.top, "Team HP " + (i + 1));
				// i*2+1 gives 1 and 3, and i*2+4 gives 4 and 6, which are the numbers Stage gives
				// the outposts; the homebases are 2 and 5.
				hud.subgauge1[i] = Quad(hud.top, "Outpost HP " + (i * 2 + 1));
				hud.subgauge2[i] = Quad(hud.top, "Outpost HP " + (i * 2 + 4));
				hud.powerspot[i] = Quad(hud.top, "Power Spot " + (i + 1));
				// The gauge and its back get the same 400×24 scale, so the back shows exactly
				// behind the full gauge.
				hud.gauge[i].transform.localScale = hud.gaugeBack[i].transform.localScale = new Vector3(400, 24, 1);
				hud.subgauge1[i].transform.localScale = hud.subgauge2[i].transform.localScale = new Vector3(160, 8, 1);
				hud.powerspot[i].transform.localScale = new Vector3(100, 8, 1);
				hud.powerspot[i].renderer.sharedMaterial.mainTexture.name = "Power Spot " + (i + 1);	// the side that holds the spot
			}
			hud.timer = Number(hud.top, "Timer");
			// This starts from the same 250 that Stage sets as GameManager.timeLimit.
			hud.timer.initialValue = 250;
			hud.gaugeFragmentsFx = Fx("Gauge Fragments Fx", true);
			hud.gaugeFragmentsFx.renderer.sharedMaterial.mainTexture.name = "";
			hud.powerspotFx = Child(hud.top, "Power Spot Fx").AddComponent<LineRenderer>();
			hud.powerspotOpenFx = Child(hud.top, "Power Spot Open Fx").AddComponent<ParticleSystem>();
			hud.fragmentsSE = Clip("Fragments");

			var power = Child(hud.btm, "Power Gauge");
			var pg = hud.powerGauge = power.AddComponent<PowerGauge>();
			pg.cursor = Quad(power, "Cost Cursor");
			pg.powerExtendFx = Fx("Power Extend Fx", true);
			pg.powerExtendFx.renderer.sharedMaterial.mainTexture.name = "";
			pg.brokenSE = Clip("Orb Broken");
			// There are twelve orb slots. Each slot has a light with a sparkle and a broken orb
			// with a break particle that does not loop.
			for (int i = 0; i < 12; i++) {
				pg.lights[i] = Quad(power, "Light " + (i + 1));
				pg.lights[i].renderer.sharedMaterial.mainTexture = new Texture2D(32, 32) { name = "Power" };
				// x = -216 + 36 × i runs from -216 at i = 0 to 180 at i = 11, leaving 4 units
				// between the 32-wide lights.
				pg.lights[i].transform.localPosition = new Vector3(-216 + 36 * i, -333, 0);
				pg.lights[i].transform.localScale = new Vector3(32, 32, 1);
				pg.particles[i] = Child(pg.lights[i], "Sparkle").AddComponent<ParticleSystem>();
				pg.brokenOrbs[i] = Quad(power, "Broken Orb " + (i + 1));
				pg.brokenOrbs[i].renderer.sharedMaterial.mainTexture = new Texture2D(32, 32) { name = "Broken Orb" };
				pg.brokenParticles[i] = Child(pg.brokenOrbs[i], "Break").AddComponent<ParticleSystem>();
				pg.brokenParticles[i].loop = false;
			}

			var speca = Child(hud.btm, "Speca Display");
			var sd = speca.AddComponent<SpecaDisplay>();
			// There are two spell card slots, each with a name, a button, a border and its own
			// gauge.
			for (int i = 0; i < 2; i++) {
				sd.baseObj[i] = Child(speca, "Speca " + (i + 1));
				sd.text[i] = Child(sd.baseObj[i], "Name").AddComponent<SpriteText>();
				sd.button[i] = Quad(sd.baseObj[i], "Button");
				sd.border[i] = Quad(sd.baseObj[i], "Border");
				sd.specaGauge[i] = Gauge(sd.baseObj[i], "Speca Gauge " + (i + 1));
			}

			var onmyo = Child(hud.btm, "Onmyo Display");
			hud.onmyoDisplay = onmyo.AddComponent<OnmyoDisplay>();
			hud.onmyoDisplay.text = Child(onmyo, "Name").AddComponent<SpriteText>();

			Quad(root, "Minimap Display");
			Child(hud.top, "Nameplate 1P").AddComponent<SpriteText>();
			Child(hud.top, "Nameplate 2P").AddComponent<SpriteText>();
			// The Fx prefabs are not under root and keep their own layer. Every object under root,
			// including root itself and any inactive part, is put on the "GUI" layer.
			foreach (var t in root.GetComponentsInChildren<Transform>(true))
				t.gameObject.layer = root.layer;
		}
	}
}
