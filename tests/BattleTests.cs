// The battle: matching, the stage and its HUD, player control, the fight, spell cards, the enemy AI, battle
// cutscenes and the end. Started on its own, a stage fights the host's test teams in chapter 6 of the first story;
// a story past the last (scenario 6, chapter 1: no events, the test chapter's difficulty) raises no cutscenes.
using System.Linq;
using Xunit;

public class BattleTests
{
	/// <summary>
	/// Both settings are zero-based: scenario 6, chapter 1. This is the story past the last, so no
	/// cutscene window covers the screens checked.
	/// </summary>
	static readonly string[] NoCutscenes = { "BattleConfig.SelectedScenario=5", "BattleConfig.SelectedChapter=0" };


	/// <summary>
	/// For example, Repeat("wait 4\nscreen\n", 28) gives 28 waits of 4 s, which is 112 s, and 28
	/// screens.
	/// </summary>
	static string Repeat(string commands, int times) { return string.Concat(Enumerable.Repeat(commands, times)); }

	[Fact]
	public void MatchingShowsBothTeamsAndWithNoSavedOrbSetGoesOnToTheStage()
	{
		using var p = new Player();
		// In these tests s[n] is the n-th "screen" command, and s[28] is read after 28 of them.
		// The 12 s wait lets matching hand over to the stage.
		var s = Player.Screens(p.Run("wait 1\nscreen\nwait 12\nscreen", "Matching"));
		Assert.Contains("Text \"紅美鈴\"", s[1]);		// the player's first leader
		Assert.Contains("Text \"ルーミア\"", s[1]);		// and the other team
		Assert.DoesNotContain("決定", s[1]);			// nothing to choose from
		Assert.StartsWith("BattleTest, BattleHud", s[2]);
		// 250 is the stage's full length, as in the 125 s of 250 below.
		Assert.Contains("Number \"Top/Timer\" 250", s[2]);
		Assert.Contains("Text \"太歳「捲土重来」\"", s[2]);	// the chosen orb on the HUD
	}

	[Fact]
	public void TheOrbPickedFromTheDropdownGoesIntoTheBattle()
	{
		using var p = new Player();
		p.Save(() => { // two saved orb sets
			SaveData.SetOnmyoSaveData(0, new OnmyoDama.Settings { YIN = 1, YAN = 1 });
			SaveData.SetOnmyoSaveData(1, new OnmyoDama.Settings { YIN = 2, YAN = 2 });
		});
		var s = Player.Screens(p.Run("wait 1\nscreen\nclick Dropdown 1\nscreen\nclick 太陰「叡智」\nscreen\nwait 12\nscreen\n"
			+ "wait 3\npress Onmyo Dama\nwait 1\nscreen\nwait 8\npress Onmyo Dama\nwait 1\nscreen", ["Matching", .. NoCutscenes]));
		Assert.Contains("Text \"歳殺「勇武」\"\nText \"太歳「捲土重来」\"\nUIButton \"▼\"", s[1]);	// the last orb used
		Assert.Contains("Text \"歳刑「堅牢」\"", s[2]);			// the list opened
		Assert.Contains("Text \"太陰「叡智」\"\nText \"朱雀「炎帝」\"\nUIButton \"▼\"", s[3]);
		Assert.DoesNotContain("歳刑「堅牢」", s[3]);				// and closed
		Assert.StartsWith("BattleTest, BattleHud", s[4]);
		Assert.Contains("Text \"朱雀「炎帝」\"", s[4]);			// the orb's effect on the HUD
		Assert.Contains("Text \"20秒間、味方パーティ全員の攻撃力が50上がる。\"", s[5]);	// its cut-in
		Assert.DoesNotContain("朱雀「炎帝」", s[6]);				// the orb is used once
	}

	[Fact]
	public void ThePlayerPicksAPartyFiresItsLaserAndLeavesByThePauseMenu()
	{
		using var p = new Player();
		var s = Player.Screens(p.Run("wait 7\nscreen\npress Select Group 3\nwait 0.5\nscreen\nhold Action Skill\nwait 1\nscreen\nwait 2\nrelease Action Skill\nwait 0.2\nscreen\n"
			+ "press Menu\nwait 1\nscreen\nclick タイトルへ戻る\nclick はい\nwait 2\nscreen", ["BattleTest", .. NoCutscenes]));
		Assert.Contains("Text \"難題「姫君の哄笑」\"", s[1]);		// party 2 leads at first
		Assert.Contains("Text \"結界「博麗大結界」\"", s[2]);		// party 3: Reimu and Udonge
		Assert.Contains("Image \"LaserCharge\"", s[3]);
		Assert.Contains("Image \"LaserShoot\"", s[4]);
		Assert.Contains("Window \"メニュー\"", s[5]);
		Assert.StartsWith("TitleMenu", s[6]);
	}

	[Fact]
	public void PartiesFightTakeDamageRetreatAndComeBack()
	{
		using var p = new Player();
		// A screen every 4 s covers 112 s of the 250 s stage, long enough for a party to fall and
		// return.
		var s = Player.Screens(p.Run(Repeat("wait 4\nscreen\n", 28), ["BattleTest", .. NoCutscenes]));
		Assert.Contains("Number \"Top/Timer\" 250", s[1]);
		Assert.Contains(s, x => x.Contains("Number \"Damage Indicator(Clone)/Damage\""));
		// a beaten party shows the seconds to its return, and comes back with full health
		int dead = System.Array.FindIndex(s, x => x.Contains("HP/Repop Time\""));
		Assert.True(dead > 0, "no party retreated");
		// Takes the party from the path's first segment. A line Number "X/HP/Repop Time" 5 gives
		// X.
		string party = s[dead].Split('\n').First(l => l.Contains("HP/Repop Time\"")).Split('"')[1].Split('/')[0];
		Assert.Contains(s.Skip(dead), x => x.Contains("Gauge \"" + party + "/HP\" 1.00"));
		// After 112 s the timer should read about 138. Any reading that starts with 2, such as
		// 250, means it never ran.
		Assert.DoesNotContain("Number \"Top/Timer\" 2", s[28]);	// the timer followed
	}

	[Fact]
	public void ASpellCardDebuffsTheEnemiesAndSpendsThePower()
	{
		using var p = new Player();
		// Kaguya's card (cost 5) weakens every enemy party on the field
		var s = Player.Screens(p.Run("wait 60\nscreen\npress Spell Card\nwait 1\nscreen\nwait 4\nscreen", ["BattleTest", .. NoCutscenes]));
		// Six orbs are on hand before the card of cost 5 is used.
		Assert.Contains("Image \"Power\" ×6", s[1]);
		Assert.DoesNotContain("Downer Effect", s[1]);
		Assert.Contains("Image \"難題「姫君の哄笑」\"", s[2]);	// the cut-in
		// A bare Power line with no "×n" count means one orb is left: 6 − 5.
		Assert.Contains("Image \"Power\"\n", s[3]);
		Assert.Contains("Image \"Downer Effect\"", s[3]);
		// The timer line seen during the cut-in must be unchanged 4 s later.
		string timer = s[2].Split('\n').First(l => l.Contains("Top/Timer"));
		Assert.Contains(timer, s[3]);			// the battle stood still through the card

	}

	[Fact]
	public void TheEnemyCastsItsOwnSpellCards()
	{
		using var p = new Player();
		// The enemy's choice of card is not fixed, so any one of its four cards seen in 95 s
		// passes.
		string output = p.Run(Repeat("wait 1\nscreen\n", 95), ["BattleTest", .. NoCutscenes]);
		string[] enemyCards = { "氷符「アイシクルフォール」", "自然「妖精の息吹」", "夜符「ナイトバード」", "迷符「道に迷う」" };
		Assert.Contains(enemyCards, c => output.Contains("Image \"" + c + "\""));
	}

	[Fact]
	public void ABattleCutsceneFiresAndItsBuffReachesTheParty()
	{
		using var p = new Player();
		// chapter 6: Meirin and Sakuya together raise a cutscene at the start that strengthens Meirin
		string output = p.Run("wait 3\nscreen\nclick Skip\nwait 3\nscreen\nclick\nwait 2\nclick\nwait 2\nscreen", "BattleTest");
		var s = Player.Screens(output);
		Assert.Contains("begin EventPlot_0005_05", output);
		Assert.StartsWith("BattleTest, BattleHud, event", s[1]);
		Assert.Contains("Text \"紅美鈴の攻撃力が上昇した！\"", s[2]);
		Assert.Contains("Image \"Upper Effect\" ×2", s[3]);
	}

	[Fact]
	public void ACutsceneTimedForTheSecondHalfOfTheStageFiresInPlay()
	{
		using var p = new Player();
		// chapter 3 of the second story: EventPlot_0102_08 opens at 125 s of the stage's 250 if the enemy's second party stands
		string output = p.Run(Repeat("wait 5\nclick Skip\nclick\nclick\nclick\n", 40), "BattleTest", "BattleConfig.SelectedScenario=1", "BattleConfig.SelectedChapter=2");
		Assert.Contains("begin EventPlot_0102_08", output);
	}

	[Fact]
	public void TimeUpWithoutDamageIsADrawAndReturnsToTheChapterList()
	{
		using var p = new Player();
		// With a limit of 8 s, the wait of 14 s lands after time up. The 12 s more give the return
		// to the chapter list.
		var s = Player.Screens(p.Run("wait 14\nscreen\nwait 12\nscreen", ["BattleTest", .. NoCutscenes, "GameManager.timeLimit=8"]));
		Assert.Contains("Number \"Top/Timer\" 0", s[1]);
		Assert.Contains("Image \"Draw\"", s[1]);
		Assert.StartsWith("ChapterSelect", s[2]);
	}

	[Fact]
	public void TimeUpAfterDamagingAnEnemyOutpostIsWonByHP()
	{
		using var p = new Player();
		// In these tests, point 16 11 aims the selected party at Outpost 4.
		string attack = "press Select Group {0}\npoint 16 11\npress Move\nwait 0.5\n";
		// Sending all three parties takes 7 + 1.5 s. "until" then waits for the timer to read 0
		// within the 50 s limit.
		var s = Player.Screens(p.Run("wait 7\n" + string.Format(attack, 1) + string.Format(attack, 2) + string.Format(attack, 3) + "wait 40\nuntil Top/Timer\" 0\nscreen",
			["BattleTest", .. NoCutscenes, "GameManager.timeLimit=50"]));
		// "0." matches any gauge below full, including 0.00. Outpost 1 stays at 1.00, so only the
		// enemy was hurt.
		Assert.Contains("Gauge \"Outpost 4 HP/HP Gauge\" 0.", s[1]);
		Assert.Contains("Gauge \"Outpost 1 HP/HP Gauge\" 1.00", s[1]);
		Assert.Contains("Image \"Win\"", s[1]);
	}

	[Fact]
	public void AnOutpostFallsWithItsCutinAndLeavesTheField()
	{
		using var p = new Player();
		// chapter 3 of the first story: outposts of 125. The three parties sent at Outpost 4 again and again (the chapter's
		// cutscenes clicked through), a screen every half second or second to catch the cut-in
		string attack = "press Select Group {0}\npoint 16 11\npress Move\nwait 0.5\nscreen\n";
		// Each round takes 1.5 + 2 s. Thirty rounds plus the first 7 s come to 112 s, inside the
		// 200 s limit.
		string round = string.Format(attack, 1) + string.Format(attack, 2) + string.Format(attack, 3) + "click Skip\nclick\nclick\nwait 1\nscreen\nwait 1\nscreen\n";
		var s = Player.Screens(p.Run("wait 7\n" + Repeat(round, 30), "BattleTest", "BattleConfig.SelectedChapter=2", "GameManager.timeLimit=200"));
		int fell = System.Array.FindIndex(s, x => x.Contains("Image \"Outpost Destroyed\""));
		Assert.True(fell > 0, "no outpost fell");
		// The gauge reads below full on the screen just before the fall.
		Assert.Contains("Gauge \"Outpost 4 HP/HP Gauge\" 0.", s[fell - 1]);
		// Reads n from an "Image \"Power\" ×n" line.
		System.Func<string, int> orbs = x => int.Parse(System.Text.RegularExpressions.Regex.Match(x, "Image \"Power\" ×(\\d+)").Groups[1].Value);
		// The check is at least two, not exactly two, since the team may gain power by other means
		// in the same second.
		Assert.True(orbs(s[fell]) >= orbs(s[fell - 1]) + 2, "the fall gives the team two orbs of power");
		Assert.DoesNotContain("Outpost 4 HP", s.Last());		// its gauge is gone
		Assert.Contains("Gauge \"Outpost 1 HP/HP Gauge\"", s.Last());
	}

	[Fact]
	public void TheEnemyTakingTheHomebaseLosesTheStoryBattleBackToTheChapterList()
	{
		using var p = new Player();
		// chapter 2 of the first story (a homebase of 200): the parties wait behind Outpost 1 without fighting back
		string wait = "press Select Group {0}\npoint -24 16\npress Move\npress Switch Auto Attack\nwait 0.5\n";
		string output = p.Run("wait 7\n" + string.Format(wait, 1) + string.Format(wait, 2) + string.Format(wait, 3)
			+ Repeat("wait 8\nclick Skip\nclick\nclick\nscreen\n", 16), "BattleTest", "BattleConfig.SelectedChapter=1", "GameManager.timeLimit=200");
		var s = Player.Screens(output);
		int lost = System.Array.FindIndex(s, x => x.Contains("Image \"Lose\""));
		Assert.True(lost > 0, "the battle was not lost");
		Assert.DoesNotContain("Number \"Top/Timer\" 0\n", s[lost]);	// before the time was up
		Assert.DoesNotContain("Image \"Win\"", output);
		Assert.DoesNotContain("アンロックされました", output);	// EventData has no lose cutscene for any chapter; nothing unlocks
		Assert.StartsWith("ChapterSelect", s.Last());
	}

	[Fact]
	public void AHomebaseFallingWinsWithTheCutsceneAndUnlocksTheNextChapter()
	{
		using var p = new Player();
		// chapter 2 of the first story: a homebase of 200, so the 200 lost by its outpost beat the team
		string attack = "press Select Group {0}\npoint 16 11\npress Move\nwait 0.5\n";
		string output = p.Run("wait 7\n" + string.Format(attack, 1) + string.Format(attack, 2) + string.Format(attack, 3)
			+ Repeat("wait 5\nclick Skip\nclick\nclick\nscreen\n", 16), "BattleTest", "BattleConfig.SelectedChapter=1");
		var s = Player.Screens(output);
		int win = System.Array.FindIndex(s, x => x.Contains("Image \"Win\""));
		Assert.True(win > 0, "the battle was not won");
		Assert.Contains("begin EventPlot_0001_02", output);	// the win cutscene
		Assert.Contains(s.Skip(win), x => x.Contains("Text \"Chapter1-3がアンロックされました。\""));
		Assert.StartsWith("ChapterSelect", s.Last());
	}

	[Fact]
	public void FromTheChapterListThroughABattleBackWithTheUnlockSaved()
	{
		using var p = new Player();
		p.Save(() => SaveData.SetOnmyoSaveData(0, new OnmyoDama.Settings { YIN = 2, YAN = 2 }));
		string deck = "drag 博麗霊夢 Member 1\ndrag 霧雨魔理沙 Member 2\ndrag チルノ Member 3\ndrag 大妖精 Member 4\ndrag ルーミア Member 5\ndrag 小悪魔 Member 6\n";
		string attack = "press Select Group {0}\npoint 16 11\npress Move\nwait 0.5\n";
		// The six drags fill Member 1 to 6 of the deck. The "until" steps wait for the named text
		// or scene rather than a fixed time.
		string output = p.Run("wait 3\nclick 紅魔館の章\nwait 2\nclick 新しい遊び\nwait 3\n" + deck + "click 決定\nuntil Skip\nwait 2\nclick Skip\nwait 3\nclick\nwait 3\nclick\n"
			+ "until scenes: Matching\nscreen\nuntil scenes: Hakurei\nwait 2\nclick Skip\nwait 2\nclick\nwait 2\nclick\nwait 2\nclick\nuntil Open\nwait 4\n"
			+ string.Format(attack, 1) + string.Format(attack, 2) + string.Format(attack, 3) + Repeat("wait 5\nclick Skip\nclick\nclick\nscreen\n", 26)
			+ "click 新しい遊び\nwait 3\nscreen", "ChapterSelect", "SaveDataTweaker.overwrite=True", "SaveDataTweaker.CharFullOpen=True");
		var s = Player.Screens(output);
		Assert.Contains(s, x => x.StartsWith("Matching") && x.Contains("Text \"宵闇の妖怪\""));	// the chapter's opponents
		Assert.Contains(s, x => x.StartsWith("Matching") && x.Contains("Text \"太陰「叡智」\""));	// and the saved orb set
		Assert.Contains(s, x => x.StartsWith("Hakurei") && x.Contains("Text \"朱雀「炎帝」\""));	// its orb in the battle
		Assert.Contains("Image \"Win\"", output);
		Assert.Contains("begin EventPlot_0000_04", output);		// the chapter's win cutscene
		// The last screen is taken after "新しい遊び" opens the deck screen, so the chapter list is the
		// one before it.
		Assert.StartsWith("ChapterSelect", s[s.Length - 2]);
		Assert.Contains("UIButton \"博麗霊夢\"\nText \"22\"\nUIButton \"霧雨魔理沙\"", s.Last());	// the deck played, back on the deck screen
		// A second run on the same player starts from what the first one saved.
		Assert.Contains("スペルカードの使い方", p.Run("wait 2\nclick 紅魔館の章\nwait 2\nscreen", "ChapterSelect"));	// unlocked and saved
	}
}
