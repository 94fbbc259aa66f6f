// From the logos to the title menu, the first-run name question, the title buttons and the save file.
using Xunit;

public class TitleTests
{
	const string ToPreLoader = "wait 20\n";

	[Fact]
	public void FirstStartAsksTheNameRefusingTheDefaultThenReachesTheTitleMenu()
	{
		using var p = new Player();
		// Splitting on the screen header puts everything printed before the first screen at index
		// 0, and the three screens at indexes 1 to 3.
		string[] screens = p.Run(ToPreLoader + "screen\ntype 名前\nclick Ok\nscreen\ntype Reimu\nclick Ok\nwait 5\nscreen").Split("scenes: ");
		Assert.Contains("Could not resolve host: game-site.example", screens[0]); // offline: no version window, straight on
		Assert.StartsWith("PreLoader", screens[1]);
		Assert.Contains("Window \"プレイヤー名を入力してください\"", screens[1]);
		// The second screen still shows the name window, so pressing Ok with the default name
		// typed leaves it open.
		Assert.Contains("Window \"プレイヤー名を入力してください\"", screens[2]);
		Assert.StartsWith("TitleMenu, Title BG Hakurei", screens[3]);
		Assert.Contains("UIButton \"Scenario\"", screens[3]);
		Assert.DoesNotContain("Window", screens[3]);
	}

	[Fact]
	public void SecondStartReadsTheSavedNameAndSkipsTheQuestion()
	{
		using var p = new Player();
		// The name saved by this first run is kept by the same Player for the next run.
		p.Run(ToPreLoader + "type Reimu\nclick Ok\nwait 5");
		string output = p.Run(ToPreLoader + "screen\nclick Config\nwait 2\nclick Rename\nscreen");
		// No name window comes between loading and the title menu.
		Assert.Contains("scenes: TitleMenu, Title BG Hakurei\nUIButton \"Scenario\"", output);
		Assert.Contains("TextField \"Reimu\"", output);
	}

	[Fact]
	public void TitleButtonsLeadToTheirScenes()
	{
		using var p = new Player();
		// The second argument starts the run at the title menu, so no waiting prefix is needed.
		string output = p.Run("wait 5\nclick Online\nscreen\nclick キャンセル\nclick Config\nwait 2\nscreen\nclick Return\nwait 5\nclick Scenario\nwait 2\nscreen", "TitleMenu");
		string[] screens = output.Split("scenes: ");
		Assert.Contains("Window \"通信対戦\"", screens[1]);
		Assert.StartsWith("ConfigMenu", screens[2]);
		Assert.Contains("ChapterSelect", screens[3]);
		// Every click found its button.
		Assert.DoesNotContain("nothing to click", output);
		output = p.Run("wait 5\nclick Exit\nscreen", "TitleMenu");
		Assert.DoesNotContain("scenes:", output); // the host ended before the screen
	}
}
