// The cutscenes: the "event" scene played from the developer scene "EventTest" and from "PreBattleEvent".
using System;
using System.Linq;
using System.Text;
using Xunit;

public class EventTests
{

	[Fact]
	public void LinesAreTypedAndAClickFinishesThenAdvancesThem()
	{
		using var p = new Player();
		// EventPlot_0000_04: ten lines, then unlocks chapter 1-2 with a system message
		string output = p.Run("click Event Start\nwait 2.4\nscreen\nclick\nscreen\nwait 3\nscreen\nclick\nwait 1.5\nscreen\n"
			+ string.Concat(Enumerable.Repeat("click\nwait 3\n", 8)) + "screen\nclick\nwait 2\nscreen\n"
			+ "click Event Start\nwait 1\nclick Skip\nwait 5\nscreen", "EventTest", "EventTestTask.eventNo=4");
		var s = Player.Screens(output);
		Assert.Contains("Text \"おめでとう\"", s[1]);			// typed so far
		Assert.Contains("Text \"おめでとう。これでわたしたちの勝ちね。\"", s[2]);	// a click finishes the line
		Assert.Contains("Text \"おめでとう。これでわたしたちの勝ちね。\"", s[3]);	// it waits for the next click
		Assert.Contains("Text \"楽勝だな！\"", s[4]);			// which goes on
		Assert.Contains("Text \"Chapter1-2がアンロックされました。\"", s[5]);
		Assert.DoesNotContain("Text \"", s[6]);
		Assert.Contains("end EventPlot_0000_04\nFinish!!", output);
		// played again, the chapter is unlocked already: no message stops the skip
		Assert.DoesNotContain("Text \"", s[7]);
		Assert.Equal(2, output.Split("Finish!!").Length - 1);
	}

	[Fact]
	public void SkipRunsFastButStopsForSystemMessages()
	{
		using var p = new Player();
		string output = p.Run("click Event Start\nwait 1\nscreen\nclick Skip\nwait 2\nscreen\nwait 5\nscreen\nclick\nwait 2\nscreen", "EventTest", "EventTestTask.chapterNo=4");
		var s = Player.Screens(output);
		Assert.Contains("UIButton \"Skip\"", s[1]);
		Assert.Contains("Event Skip!", output);
		Assert.Contains("Text \"味方のパワーゲージが3上昇した！\"", s[2]);
		Assert.DoesNotContain("UIButton \"Skip\"", s[2]);
		Assert.Contains("Text \"味方のパワーゲージが3上昇した！\"", s[3]);
		Assert.DoesNotContain("Finish!!", string.Concat(s.Take(3)));	// the message waits for a click
		Assert.Contains("There is no GameManager!", output);		// AddSpecaPower outside a battle
		Assert.Contains("end EventPlot_0004_00\nFinish!!", output);
		Assert.StartsWith("EventTest\n", s[4]);				// the cutscene cleaned its scene up
	}

	[Fact]
	public void EveryCutscenePlaysToItsEndSkipped()
	{
		var names = typeof(EventPlot).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(EventPlot))).Select(t => t.Name).OrderBy(n => n).ToList();
		Assert.True(names.Count > 200);
		var commands = new StringBuilder();
		foreach (var n in names) {
			commands.AppendLine("set EventTestTask.scenarioNo=" + int.Parse(n.Substring(10, 2)));
			commands.AppendLine("set EventTestTask.chapterNo=" + int.Parse(n.Substring(12, 2)));
			commands.AppendLine("set EventTestTask.eventNo=" + int.Parse(n.Substring(15, 2)));
			commands.AppendLine("click Event Start\nwait 1\nclick Skip");
			commands.Append(string.Concat(Enumerable.Repeat("wait 0.5\nclick\n", 40)));	// past its system messages
		}
		using var p = new Player();
		string output = p.Run(commands.ToString(), "EventTest");
		var unfinished = names.Where(n => !output.Contains("end " + n + "\nFinish!!")).ToList();
		Assert.True(unfinished.Count == 0, "not played to the end: " + string.Join(", ", unfinished));
		Assert.Equal(names.Count, output.Split("Finish!!").Length - 1);
		Assert.DoesNotContain("Exception", output);
		Assert.DoesNotContain("already running", output);
	}

	[Fact]
	public void EachOrbPartAnnouncedInTheFourthStoryIsGrantedOnItsOwnIndex()
	{
		using var p = new Player();
		// EventPlot_0305_07 gives 朱雀「炎帝」, then EventPlot_0306_07 gives 青竜「蒼帝」 beside it
		var play = "click Event Start\nwait 1\nclick Skip\n" + string.Concat(Enumerable.Repeat("wait 0.5\nscreen\nclick\n", 12));
		string output = p.Run(play + "set EventTestTask.chapterNo=6\n" + play, "EventTest", "EventTestTask.scenarioNo=3", "EventTestTask.chapterNo=5", "EventTestTask.eventNo=7");
		Assert.Contains("end EventPlot_0306_07\nFinish!!", output);
		Assert.Contains("Text \"陰陽玉_陽　朱雀「炎帝」が使用可能になりました。\"", output);
		Assert.Contains("Text \"陰陽玉_陽　青竜「蒼帝」が使用可能になりました。\"", output);
	}

	[Fact]
	public void ACutsceneWithNoClassIsReportedAndEnds()
	{
		using var p = new Player();
		// chapter 1-8 has a pre-battle event but no cutscene class
		string output = p.Run("click Event Start\nwait 2\nset EventTestTask.chapterNo=4\nset EventTestTask.eventNo=0\nclick Event Start\nwait 1\nclick Skip\nwait 3\nclick\nwait 2", "EventTest", "EventTestTask.chapterNo=7", "EventTestTask.eventNo=10");
		Assert.Contains("'EventPlot_0007_10' is not found.\nLoading complete\nFinish!!", output);
		Assert.DoesNotContain("already running", output);
		Assert.Contains("end EventPlot_0004_00\nFinish!!", output);	// and the next one plays
	}

	[Fact]
	public void AfterTheDeckScreenThePreBattleCutscenePlaysThenMatchingAndABattleCutsceneGivesPower()
	{
		using var p = new Player();
		var deck = string.Concat(new[] { "博麗霊夢", "霧雨魔理沙", "ルーミア", "大妖精", "チルノ", "小悪魔" }.Select((n, i) => "drag \"" + n + "\" \"Member " + (i + 1) + "\"\n"));
		string output = p.Run("wait 1\nclick 紅魔館の章\nwait 1\nclick スペルカードの使い方\nwait 1\nclick スペルカードの使い方\nwait 3\n" + deck
			+ "click 決定\nwait 2\nscreen\nwait 5\nscreen\nclick\nclick\nwait 2\nscreen\nclick Skip\nwait 8\nscreen\n"
			+ "click 決定\nuntil UIButton \"Skip\"\nclick Skip\nwait 3\nclick\nwait 2\nscreen",
			"ChapterSelect", "SaveDataTweaker.overwrite=True", "SaveDataTweaker.ChapterFullOpen=True", "SaveDataTweaker.CharFullOpen=True");
		var s = Player.Screens(output);
		Assert.StartsWith("PreBattleEvent\n", s[1]);
		Assert.Contains("Text \"スペルカードの使い方\"", s[1]);			// the chapter title
		Assert.StartsWith("PreBattleEvent, event", s[2]);
		Assert.DoesNotContain("Text \"スペルカードの使い方\"", s[2]);
		Assert.Contains("Text \"それじゃ、\"", s[2]);			// EventPlot_0001_10 typing its first line
		Assert.Contains("Text \"おう。\"", s[3]);			// a click shows it whole, the next goes on
		Assert.Contains("end EventPlot_0001_10", output);
		Assert.StartsWith("Matching", s[4]);
		// the battle's first cutscene gives the player's team 12 power
		Assert.Contains("end EventPlot_0001_00", output);
		Assert.Contains("Image \"Power\" ×12", s[5]);
		Assert.StartsWith("FoggyLake, BattleHud\n", s[5]);
		Assert.DoesNotContain("There is no", output);
	}
}
