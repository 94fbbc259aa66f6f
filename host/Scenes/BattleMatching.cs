// "Matching" (MatchingTask): both teams' panels (name, orb with its dropdown list, six members, three parties with
// their skills), the versus panel, the Decide button with its countdown. Blank art.
using System.Linq;
using UnityEngine;
using static Host.Compose;

namespace Host
{
	public static partial class BattleScenes
	{
		[Scene("Matching")]
		static void Matching()
		{
			// The matching screen, when started on its own, gets the save data and the test teams
			// as the stage does.
			Compose.Data();
			DefaultTeams();
			var go = new GameObject("Matching");
			go.AddComponent<NetworkView>();
			var task = go.AddComponent<MatchingTask>();
			// One "Skill Panel" prefab, kept outside the scene, is shared by all six parties'
			// skill displays.
			var skillPanel = Compose.Prefab("Skill Panel");
			Renderer(skillPanel);
			for (int t = 0; t < 2; t++) {
				var panel = Quad(go, "Team " + (t + 1));
				var team = task.teams[t] = new MatchingTask.Team();
				team.teamPanel = panel;
				team.name = Text(panel, "Team Name");
				team.onmyoFlash = Quad(panel, "Onmyo Flash");
				team.selectedOnmyo = OnmyoButton(panel, "Onmyo " + (t + 1));
				team.onmyoListRoot = Child(panel, "Onmyo List " + (t + 1));
				team.dropdownButton = Quad(panel, "Dropdown " + (t + 1)).AddComponent<UIButton>();
				team.dropdownButton.Text = "▼";
				for (int p = 0; p < 3; p++) {
					var party = team.parties[p] = Child(panel, "Party " + (p + 1));
					// The parties stack downward at y = 0, -10 and -20 inside their team panel.
					party.transform.localPosition = new Vector3(0, -10 * p, 0);
					for (int m = 0; m < 2; m++) {
						var icon = Quad(party, "Member " + (p * 2 + m + 1));
						// Members are indexed p*2+m. For example, the second member (m = 1) of the
						// second party (p = 1) is index 3, named "Member 4".
						team.members[p * 2 + m] = new MatchingTask.Member {
							icon = icon.AddComponent<DeckDisplayIcon>(),
							name = Text(icon, "Name"),
						};
					}
					var skills = team.skills[p] = Child(party, "Skills").AddComponent<DisplaySpecialIcons>();
					// Each party's skill display gets three locator children named "1", "2" and
					// "3".
					skills.Locators = new[] { Child(skills.gameObject, "1").transform, Child(skills.gameObject, "2").transform, Child(skills.gameObject, "3").transform };
					// One array of eight blank textures is shared by the passive, active and
					// composition slots.
					skills.PassiveTexs = skills.ActiveTexs = skills.CompositionTexs = new Texture[] { Compose.Texture(), Compose.Texture(), Compose.Texture(), Compose.Texture(), Compose.Texture(), Compose.Texture(), Compose.Texture(), Compose.Texture() };
					skills.PanelPrefab = skillPanel;
				}
			}
			task.VsPanel = Quad(go, "VS");
			task.CirclePanel = Quad(go, "Circle");
			task.DecideButton = Quad(go, "Decide").AddComponent<UIButton>();
			task.DecideButton.Text = "決定";
			task.CountDown = Number(go, "CountDown");
			task.hoverSE = Clip("Hover");
			task.selectSE = Clip("Select");
			task.decideSE = Clip("Decide");
			task.testSetting = new BattleConfigTestSet();
			var cam = new GameObject("Camera");
			// The screen's only camera is orthographic.
			cam.AddComponent<Camera>().orthographic = true;
		}

		// an orb button: the yin and yan names below it
		static UIButton OnmyoButton(GameObject parent, string name)
		{
			var go = Quad(parent, name);
			var button = go.AddComponent<UIButton>();
			Child(go, "yin name").AddComponent<SpriteText>();
			Child(go, "yan name").AddComponent<SpriteText>();
			return button;
		}

		static DeckDisplayText Text(GameObject parent, string name)
		{
			var go = Child(parent, name);
			var t = go.AddComponent<DeckDisplayText>();
			// The SpriteText sits on the same object as the DeckDisplayText that refers to it.
			t.spriteText = go.AddComponent<SpriteText>();
			return t;
		}
	}
}
