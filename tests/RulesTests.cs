// The rules that the game's own classes carry, played in-process on the static Unity stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Area = SpecaBehaviour.AreaType;
using Form = SpecaBehaviour.AreaType.Form;
using Filter = SpecaBehaviour.FilterType;

/// <summary>
/// xUnit runs tests in the same collection one at a time, so these tests never run alongside the
/// spell card test, which shares the same collection and engine.
/// </summary>
[Collection("engine")]
public class RulesTests
{
	/// <summary>
	/// Every test here calls this first, so each one starts on a fresh engine that loads its
	/// resources from src/Resources.
	/// </summary>
	static void Reset()
	{
		Engine.Reset();
		Engine.ResourceRoot = Path.Combine(Player.Root(), "src", "Resources");
	}

	// an actor left inactive (no Awake): only its team, health and place matter here
	static T Actor<T>(string name, int team, float hp, Vector3 at) where T : BattleActor
	{
		var go = new GameObject(name);
		go.SetActive(false);
		go.transform.position = at;
		// The component is added while the object is inactive, and its fields are set afterwards.
		var a = go.AddComponent<T>();
		a.teamID = team;
		a.SetHP(hp);
		if (a is PartyBehaviour)
			typeof(PartyBehaviour).GetProperty("leader").SetValue(a, new GameObject(name + " leader") { transform = { position = at } });
		return a;
	}

	static SpecaBehaviour Speca(Filter filter, Area area)
	{
		// Only the filter and area are set; these are all that FilterSpecaTargets and IsInArea
		// read in these tests.
		var s = new GameObject("speca").AddComponent<SpecaBehaviour>();
		s.filter = filter;
		s.area = area;
		return s;
	}

	[Fact]
	public void SpecaFilterAdmitsTeamKindAndLife()
	{
		Reset();
		var caster = Actor<PartyBehaviour>("a", 0, 500, Vector3.zero);
		var cloaked = Actor<PartyBehaviour>("j", 1, 500, Vector3.zero);
		cloaked.isCloaked = true;
		// Actor a is the caster, so Self yields only "a".
		var actors = new BattleActor[] {
			caster, Actor<PartyBehaviour>("b", 0, 500, Vector3.zero), Actor<PartyBehaviour>("c", 0, 0, Vector3.zero),
			Actor<AliceDollBombBehaviour>("d", 0, 100, Vector3.zero), Actor<OutpostBehaviour>("e", 0, 100, Vector3.zero),
			Actor<PartyBehaviour>("f", 1, 500, Vector3.zero), Actor<PartyBehaviour>("g", 1, 0, Vector3.zero),
			Actor<AliceDollBombBehaviour>("h", 1, 100, Vector3.zero), Actor<OutpostBehaviour>("i", 1, 100, Vector3.zero), cloaked, Actor<OutpostBehaviour>("k", 0, 0, Vector3.zero),
		};
		// a b c: own parties (c dead), d own summon, e k own outposts (k fallen); f g: enemy parties (g dead), h summon, i outpost, j cloaked
		var expected = new Dictionary<Filter, string> {
			{ Filter.None, "" }, { Filter.All, "abdefhi" }, { Filter.Self, "a" },
			{ Filter.AllyParty, "ab" }, { Filter.AllyPartyAndSummon, "abd" }, { Filter.AllyOutpost, "e" },
			{ Filter.EnemyParty, "f" }, { Filter.EnemyPartyAndSummon, "fh" }, { Filter.EnemyOutpost, "i" },
			{ Filter.DeadAlly, "c" }, { Filter.DeadEnemy, "g" },
		};
		// The counts must match, so a filter added to the enum fails the test until its expected
		// targets are listed.
		Assert.Equal(Enum.GetValues(typeof(Filter)).Length, expected.Count);
		// With Form.All every actor stands inside the area, so only the filter decides. Names are
		// sorted and joined so that each result reads as one string, e.g. "abd".
		var actual = expected.Keys.ToDictionary(f => f, f => string.Concat(SpecaBehaviour.FilterSpecaTargets(
			Speca(f, new Area { form = Form.All }), caster, actors, Vector3.right, 1f).Select(a => a.name).OrderBy(n => n)));
		Assert.Equal(expected, actual);
	}

	[Fact]
	public void SpecaAreaHoldsWhatItsFormDraws()
	{
		Reset();
		var at = new Vector3(10, 0, 5);
		var casters = new[] { Actor<PartyBehaviour>("own", 0, 500, at), Actor<PartyBehaviour>("enemy", 1, 500, at) };
		// caster at (10, 5) aiming along +x; z runs across the aim
		var square = new Area { form = Form.Square, offset = 8, width_radius = 4, height_angle = 16 };     // x 10..26 from centre 18, z 3..7
		var circle = new Area { form = Form.Circle, offset = 6, width_radius = 4, height_angle = 90, freeRange = 4 }; // aimed 12 away: centre x 20
		var torus = new Area { form = Form.Torus, offset = 3, width_radius = 6, height_angle = 360 };     // around the caster, 3..6
		var cross = new Area { form = Form.Cross, width_radius = 16, height_angle = 3 };                  // bars 16 long, 3 thick
		// Square: (25, 6) lies inside, (18, 8) is past z 7, and (3, 5) lies behind the caster.
		// Torus: distances 4.5, 1 and 8 from the caster give in, out, out. Cross: (10, 12) lies on
		// the bar across the aim and (17, 5) on the bar along it.
		var cases = new (Area area, int team, float x, float z, bool inside)[] {
			(square, 0, 25, 6, true), (square, 0, 18, 8, false), (square, 0, 3, 5, false),
			(circle, 0, 23, 6, true), (circle, 0, 20, 8, false), (circle, 0, 16, 5, false),
			(torus, 0, 14.5f, 5, true), (torus, 0, 11, 5, false), (torus, 0, 18, 5, false),
			(cross, 0, 10, 12, true), (cross, 0, 17, 5, true), (cross, 0, 15, 10, false),
			(new Area { form = Form.AllySide }, 0, -5, 3, true), (new Area { form = Form.AllySide }, 0, 5, 3, false),
			(new Area { form = Form.EnemySide }, 0, 5, -20, true), (new Area { form = Form.EnemySide }, 0, 5, 30, false),
			(new Area { form = Form.AllySide }, 1, 5, 3, true), (new Area { form = Form.EnemySide }, 1, 5, 3, false),
			(new Area { form = Form.All }, 0, -25, 20, true), (new Area { form = Form.BattleField }, 0, -25, 20, true),
			(new Area { form = Form.None }, 0, -25, 20, true),
		};
		// Every form must appear in at least one case.
		Assert.Equal(Enum.GetValues(typeof(Form)).Length, cases.Select(c => c.area.form).Distinct().Count());
		// Each mismatch is collected as one readable line, so a failure shows every wrong case at
		// once.
		var wrong = cases.Where(c => SpecaBehaviour.IsInArea(c.area, casters[c.team], new Vector3(c.x, 0, c.z), Vector3.right, 12f) != c.inside)
			.Select(c => $"{c.area.form} team {c.team} ({c.x}, {c.z}) should be {(c.inside ? "in" : "out")}");
		Assert.Empty(wrong);
		// the targets are the admitted actors that stand inside
		var near = Actor<PartyBehaviour>("near", 1, 500, new Vector3(23, 0, 6));
		var far = Actor<PartyBehaviour>("far", 1, 500, new Vector3(20, 0, 8));
		Assert.Equal(new BattleActor[] { near }, SpecaBehaviour.FilterSpecaTargets(Speca(Filter.EnemyParty, circle), casters[0],
			new BattleActor[] { casters[0], near, far }, Vector3.right, 12f));
	}

	[Fact]
	public void BattleConfigCarriesTeamsAndTheDeckRaisesTheChaptersEvents()
	{
		Reset();
		// Composing the data loader scene fills CharDBHolder, which GetStatus below reads.
		Engine.Compose(Host.DataLoaderScene.Compose);
		var bc = BattleConfig.Instance;
		CharStatus reimu = CharDBHolder.GetStatus(CharType.Reimu), marisa = CharDBHolder.GetStatus(CharType.Marisa),
			cirno = CharDBHolder.GetStatus(CharType.Cirno), meirin = CharDBHolder.GetStatus(CharType.Meirin);
		// Five members make three parties of two. The sixth place is empty, so teams[0][2] pairs
		// meirin with null.
		bc.SetTeamMembers(0, new[] { reimu, marisa, cirno, meirin, meirin });
		// The empty status counts as nobody. Team 1 gets (cirno, null), (marisa, reimu) and (null,
		// null).
		bc.SetTeamMembers(1, new[] { cirno, CharDBHolder.emptyStatus, marisa, reimu });
		var teams = bc.GetTeams();
		Assert.Equal(new[] { 3, 3 }, teams.Select(t => t.Length));
		Assert.All(teams.SelectMany(t => t), p => Assert.Equal(2, p.Length));
		Assert.Equal(new[] { reimu, marisa }, teams[0][0]);
		Assert.Equal(new CharStatus[] { meirin, null }, teams[0][2]);
		Assert.Equal(new CharStatus[] { cirno, null }, teams[1][0]);
		Assert.Equal(new CharStatus[] { null, null }, teams[1][2]);
		var members = bc.GetTeamMembers(1);
		Assert.Equal(6, members.Length);
		// GetTeamMembers always returns six entries. Empty places are marked by a model below zero
		// instead of null.
		Assert.Equal(new[] { false, true, false, false, true, true }, members.Select(m => m.charID.model < 0)); // never null
		Assert.Equal(new[] { cirno, marisa, reimu }, members.Where(m => !CharDBHolder.IsEmpty(m)));

		// chapter 1-1: its battle events need Reimu and Marisa in one party
		bc.Mode = BattleConfig.BattleMode.Story;
		bc.SelectedScenario = 0;
		bc.SelectedChapter = 0;
		bc.SetupEventTriggers();
		Assert.Equal(new[] { 0, 1, 2, 3 }, bc.Triggers.Select(t => t.id.index));
		Assert.All(bc.Triggers, t => Assert.Equal(1, t.id.category));
		var pre = bc.GetPreBattleEvent();
		Assert.Equal((0, 0, 0, 10), (pre.scenario, pre.chapter, pre.category, pre.index));
		// Reimu and Marisa now sit in different parties, so the chapter's triggers are no longer
		// set up.
		bc.SetTeamMembers(0, new[] { reimu, cirno, marisa, meirin });
		bc.SetupEventTriggers();
		Assert.Empty(bc.Triggers);
		// an empty slot stands in for nobody
		bc.SetTeamMembers(0, new[] { reimu });
		bc.SetupEventTriggers();
		Assert.Empty(bc.Triggers);
	}

	[Fact]
	public void LocalTimeWaitsInItsOwnScaledTime()
	{
		Reset();
		// Counts the engine steps until the wait's enumerator ends, capped at 1000. The first
		// MoveNext starts the wait before any step is taken.
		int Frames(LocalTime clock, float seconds)
		{
			var wait = clock.WaitForSeconds(seconds);
			int n = 0;
			for (wait.MoveNext(); n < 1000; ) {
				Engine.Step();
				n++;
				if (!wait.MoveNext())
					break;
			}
			return n;
		}
		// a skip at ten times: 3 s pass in 0.3 s, 9 frames
		Assert.InRange(Frames(new LocalTime { timeScale = 10 }, 3f), 9, 10);
		// the battle's events run with the game paused: the clock goes on in real time
		Time.timeScale = 0;
		float gameTime = Time.time;
		Assert.InRange(Frames(new LocalTime(), 1f), 30, 31);
		// Time.time stays put while the local clock ran, so the game time was frozen throughout.
		Assert.Equal(gameTime, Time.time);
	}
}
