// The chapter select: what the save file unlocks is listed, deciding a chapter sets up the story battle,
// and the battle's end comes back to the chosen chapter with what it opened saved.
using System;
using System.Text.RegularExpressions;
using Xunit;

public class ChapterSelectTests
{

	[Fact]
	public void FreshSaveListsOnlyTheFirstScenarioAndChapter()
	{
		using var p = new Player();
		string output = p.Run("wait 25\ntype Reimu\nclick Ok\nwait 15\nclick Scenario\nwait 2\nscreen\nclick 紅魔館の章\nwait 1\nscreen\nclick Back\nwait 1\nclick Back\nwait 2\nscreen");
		// Index 0 is whatever came before the first dump, so screens[1] is the first `screen`: the
		// scenario list, then the chapter list, then the title after two Backs.
		var screens = output.Split("scenes: ");
		Assert.StartsWith("ChapterSelect", screens[1]);
		Assert.Contains("UIButton \"紅魔館の章\"", screens[1]);
		Assert.DoesNotContain("白玉楼の章", screens[1]);
		Assert.Contains("UIButton \"新しい遊び\"", screens[2]);
		Assert.Contains("Text \"紫から聞いた新しいルールを、霊夢と魔理沙が神社で試してみる。\"", screens[2]);
		Assert.DoesNotContain("スペルカードの使い方", screens[2]);
		Assert.StartsWith("TitleMenu", screens[3]);
	}

	// a player named Reimu with six characters: the first chapter chosen, the deck made, its first cutscene skipped
	static Player ToMatching(out string commands)
	{
		var p = new Player();
		p.Save(() => {
			SaveData.SetPlayerName("Reimu");
			foreach (var c in new[] { CharType.Rumia, CharType.Daiyousei, CharType.Cirno, CharType.Koakuma })
				SaveData.UnlockChar(c);
		});
		commands = "wait 1\nclick 紅魔館の章\nwait 1\nclick 新しい遊び\nwait 2\nscreen\n"
			+ "drag \"博麗霊夢\" \"Member 1\"\ndrag \"霧雨魔理沙\" \"Member 2\"\ndrag \"ルーミア\" \"Member 3\"\n"
			+ "drag \"大妖精\" \"Member 4\"\ndrag \"チルノ\" \"Member 5\"\ndrag \"小悪魔\" \"Member 6\"\nclick 決定\nwait 10\nclick Skip\nwait 10\nscreen\n";
		return p;
	}

	[Fact]
	public void DecidedChapterIsFoughtAndItsEndComesBackSaved()
	{
		using var p = ToMatching(out string commands);
		// The ten-second time limit lets the battle end within the waits that follow, so the run
		// comes back to the chapter select on its own.
		string output = p.Run(commands + "click 決定\nwait 10\nscreen\nclick Skip\nwait 30\nclick Skip\nwait 30\nscreen", "ChapterSelect", "GameManager.timeLimit=10");
		var screens = output.Split("scenes: ");
		Assert.StartsWith("DeckSelect", screens[1]);
		Assert.StartsWith("Matching", screens[2]);
		Assert.Contains("Text \"Reimu\"", screens[2]);
		Assert.Contains("Text \"宵闇の妖怪\"", screens[2]);
		// Only the first chapter's deck and enemy are in play here.
		Assert.Equal(1 + 3, Regex.Matches(screens[2], "Text \"大妖精\"").Count); // the player's one and the enemy's three
		Assert.StartsWith("Hakurei", screens[3]);
		Assert.StartsWith("ChapterSelect", screens[4]);
		Assert.Contains("Text \"紫から聞いた新しいルールを、霊夢と魔理沙が神社で試してみる。\"", screens[4]);
		// The ratio is captured so the next run, a restart from the save file, can show it was
		// kept.
		string ratio = Regex.Match(screens[4], "Text \"[0-9.]+%\"").Value;
		Assert.NotEqual("Text \"0.00%\"", ratio);

		// A new Run starts from the save file alone, so seeing the same ratio means it was
		// written.
		output = p.Run("wait 1\nclick 紅魔館の章\nwait 1\nscreen", "ChapterSelect");
		Assert.Contains(ratio, output);
	}

	[Fact]
	public void AbandonedBattleIsNotSavedAndTheListOpensAnew()
	{
		using var p = ToMatching(out string commands);
		string output = p.Run(commands + "click 決定\nuntil scenes: Hakurei\nwait 2\nclick Skip\nwait 2\nclick\nwait 2\nclick\nwait 2\nclick\nuntil Open\nwait 4\n"
			+ "press Menu\nwait 1\nclick タイトルへ戻る\nclick はい\nwait 5\nclick Scenario\nwait 2\nscreen\nclick 紅魔館の章\nwait 1\nscreen", "ChapterSelect");
		var screens = output.Split("scenes: ");
		// The last screen is the chapter list after clicking, so the one before it is the scenario
		// list reached from the title.
		Assert.StartsWith("ChapterSelect", screens[^2]);
		Assert.DoesNotContain("新しい遊び", screens[^2]);	// the scenario list, not the chapter left for the battle
		string ratio = Regex.Match(screens[^1], "Text \"[0-9.]+%\"").Value;
		Assert.NotEqual("Text \"0.00%\"", ratio);		// opened in the battle

		// After a restart the abandoned battle left no trace: the ratio is back to zero.
		Assert.Contains("Text \"0.00%\"", p.Run("wait 1\nclick 紅魔館の章\nwait 1\nscreen", "ChapterSelect"));
	}

	[Fact]
	public void ChapterUnlockedInTheSaveFileIsListedAfterRestart()
	{
		using var p = new Player();
		// Written to the save file before the run, so the list must read it at start.
		p.Save(() => SaveData.UnlockScenario(0, 1));
		string output = p.Run("wait 1\nclick 紅魔館の章\nwait 1\nclick Up\nwait 1\nscreen", "ChapterSelect");
		Assert.Contains("UIButton \"新しい遊び\" (disabled)", output);
		Assert.Contains("Text \"湖の妖精たちを相手に、スペルカードの使い方を覚える。\"", output);
		Assert.DoesNotContain("紅魔館の門番", output);
	}
}
