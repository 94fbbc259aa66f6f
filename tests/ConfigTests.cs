// The config menu's three windows, their OK read back after a restart, a Cancel leaving the save file alone.
using System.IO;
using Xunit;

public class ConfigTests
{
	[Fact]
	public void EachWindowsOkIsReadBackAfterARestart()
	{
		// Both runs below share this player's temporary home folder, so the second run starts the
		// game again on the save file the first one wrote.
		using var p = new Player();
		// Each of the three windows is filled in and closed with OK, and Return then leaves the
		// menu. The output must report "invalid name" for a name that was tried, while the second
		// run expects Marisa as the stored name.
		string output = p.Run("wait 2\ntype Reimu\nclick OK\nclick Rename\ntype 名前\nclick OK\ntype Marisa\nclick OK\n"
			+ "click Volume\ntype BGM: 0.8\ntype SE: 0.25\nclick バトル開始時にカメラを最大限まで引く\nclick バックグラウンドで自動的にポーズする\nclick デフォルトで観戦を許可する\nclick OK\n"
			+ "click Network\nclick NAT Punchthrough\nclick マッチングサーバを変更する\nclick マスターサーバ：\ntype 127.0.0.1\nclick ファシリテータ：\ntype 127.0.0.1:25264\nclick OK\n"
			+ "click Return\nwait 5\nscreen", "ConfigMenu");
		Assert.Contains("invalid name", output);
		Assert.Contains("scenes: TitleMenu", output);
		// The second run reaches the menu from the title. Each window is opened and dumped with
		// screen, then closed with Cancel, so nothing is changed before the next window opens.
		output = p.Run("wait 5\nclick Config\nwait 2\nclick Rename\nscreen\nclick Cancel\nclick Volume\nscreen\nclick Cancel\nclick Network\nscreen", "TitleMenu");
		foreach (var shown in new[] { "TextField \"Marisa\"", "HorizontalSlider \"BGM:\" = 0.8", "HorizontalSlider \"SE:\" = 0.25",
			"Toggle \"バトル開始時にカメラを最大限まで引く\" = 1", "Toggle \"バックグラウンドで自動的にポーズする\" = 0", "Toggle \"デフォルトで観戦を許可する\" = 1",
			"Toggle \"NAT Punchthrough\" = 1", "TextField \"127.0.0.1\"", "TextField \"127.0.0.1:25264\"" })
			Assert.Contains(shown, output);
	}

	[Fact]
	public void CancelLeavesTheSaveFileAsItWas()
	{
		using var p = new Player();
		// The first run stores a name so that there is a save file to compare against.
		p.Run("wait 2\ntype Reimu\nclick OK", "ConfigMenu");
		byte[] saved = File.ReadAllBytes(p.SaveFile);
		string output = p.Run("wait 2\nclick Rename\ntype Marisa\nclick Cancel\n"
			+ "click Volume\ntype BGM: 0.1\nclick デフォルトで観戦を許可する\nclick Cancel\n"
			+ "click Network\nclick NAT Punchthrough\nclick Cancel\nclick Volume\nscreen", "ConfigMenu");
		// These are the values the Volume window shows once both edits made before Cancel have
		// been dropped.
		Assert.Contains("HorizontalSlider \"BGM:\" = 0.5", output);
		Assert.Contains("Toggle \"デフォルトで観戦を許可する\" = 0", output);
		// The whole save file is compared byte for byte, so a write by any of the three Cancels
		// would fail the test.
		Assert.Equal(saved, File.ReadAllBytes(p.SaveFile));
	}
}
