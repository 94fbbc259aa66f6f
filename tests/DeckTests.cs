// Deck building, save slots, character detail and orb select, played from the "DeckSelect" scene.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

public class DeckTests
{
	// every character unlocked (the developer switches of SaveDataTweaker)
	static readonly string[] AllCharacters = { "DeckSelect", "SaveDataTweaker.overwrite=True", "SaveDataTweaker.CharFullOpen=True" };
	/// <summary>
	/// Drags six characters into the six member slots. Three tests use it to get a full deck that
	/// the cost check accepts.
	/// </summary>
	const string CheapSix = "drag 博麗霊夢 Member 1\ndrag 霧雨魔理沙 Member 2\ndrag チルノ Member 3\ndrag 大妖精 Member 4\ndrag ルーミア Member 5\ndrag 小悪魔 Member 6\n";

	[Fact]
	public void DeckBuiltByDraggingGoesToTheBattle()
	{
		using var p = new Player();
		// Splitting on "scenes: " leaves the text before the first screen in screens[0], so
		// screens[1] is the list after the cost sort. Member 6 is removed by right-click and
		// Member 5 by dragging it back to the list. Both are then dragged back in before 決定.
		var screens = p.Run("wait 1\nclick コスト順\nscreen\n" + CheapSix + "rclick Member 6\ndrag \"Member 5\" \"Character List\"\nscreen\n"
			+ "drag ルーミア Member 5\ndrag 小悪魔 Member 6\nclick 決定\nwait 2\nscreen\nwait 6\nclick Skip\nwait 5\nscreen", AllCharacters).Split("scenes: ");
		// The cost sort must put レミリア ★★★ ahead of 大妖精 in the character list.
		Assert.True(screens[1].IndexOf("UIListItem \"レミリア ★★★\"") < screens[1].IndexOf("UIListItem \"大妖精\""));
		// 22 + 22 + 15 + 12 without the last two; the third party is gone, both are back in the list
		Assert.Contains("Text \"コスト\"\nText \"71\"\nText \"/\"\nText \"140\"", screens[2]);
		// Members pair up into parties, so party 2 holds チルノ and 大妖精: 15 + 12 = 27.
		Assert.Contains("Text \"パーティ 2\"\nText \"コスト\"\nText \"27\"", screens[2]);
		// Both members of party 3 were removed, so the party is no longer shown at all.
		Assert.DoesNotContain("パーティ 3", screens[2]);
		Assert.Contains("UIListItem \"小悪魔\"", screens[2]);
		Assert.Contains("UIListItem \"ルーミア\"", screens[2]);
		Assert.StartsWith("PreBattleEvent", screens[3]);
		Assert.StartsWith("Matching", screens[screens.Length - 1]);
		Assert.Contains("Text \"博麗霊夢\"\nText \"霧雨魔理沙\"\nText \"チルノ\"\nText \"大妖精\"\nText \"ルーミア\"\nText \"小悪魔\"", screens[screens.Length - 1]);
	}

	[Fact]
	public void AlertsStopOkAndSave()
	{
		using var p = new Player();
		// The {0} placeholder takes the slot number. Each save is confirmed by clicking the alert
		// that names its slot, and the loop does this for slots 1 to 10.
		var save = "click 保存\nclick 登録枠 {0} に保存しました\n";
		var saves = "";
		for (int i = 1; i <= 10; i++)
			saves += string.Format(save, i);
		// 決定 with one member raises the first alert. The six starred characters pass the member
		// count but raise the cost alert. CheapSix then replaces them, ten saves fill every slot,
		// and an eleventh 保存 meets the full-slots alert.
		var screens = p.Run("wait 1\ndrag 博麗霊夢 Member 1\nclick 決定\nwait 1\nscreen\nclick メンバーが6人そろっていません\n"
			+ "drag \"レミリア ★★★\" \"Member 1\"\ndrag \"十六夜咲夜 ★★★\" \"Member 2\"\ndrag \"八雲紫 ★★\" \"Member 3\"\n"
			+ "drag \"伊吹萃香 ★★\" \"Member 4\"\ndrag \"フランドール ★★\" \"Member 5\"\ndrag \"西行寺幽々子 ★★\" \"Member 6\"\n"
			+ "click 決定\nwait 1\nscreen\nclick コストが上限を超えています\n" + CheapSix + saves + "click 保存\nwait 1\nscreen\nclick 戻る\nwait 1\nscreen", AllCharacters).Split("scenes: ");
		Assert.Contains("UIButton \"メンバーが6人そろっていません\"", screens[1]);
		Assert.StartsWith("DeckSelect", screens[2]);
		Assert.Contains("UIButton \"コストが上限を超えています\"", screens[2]);
		// Clicking an alert's button dismisses it, so the member alert is gone by the second
		// screen.
		Assert.DoesNotContain("メンバーが6人", screens[2]);
		Assert.Contains("UIButton \"登録枠がいっぱいです\"", screens[3]);
		Assert.DoesNotContain("に保存しました", screens[3]);
		Assert.StartsWith("ChapterSelect", screens[4]);
	}

	[Fact]
	public void SavedDeckIsLoadedAndDeletedAcrossRestarts()
	{
		using var p = new Player();
		// The save is made with every character unlocked. The later runs start at DeckSelect
		// without those switches and read slot 1 back from the save file.
		Assert.Contains("UIButton \"登録枠 1 に保存しました\"", p.Run("wait 1\n" + CheapSix + "click 保存\nwait 1\nscreen", AllCharacters));
		// Selecting slot 1 applies the deck. The load window is then opened again and slot 1 is
		// deleted before Cancel; the run that follows checks the deletion.
		var screens = p.Run("wait 1\nclick 読込\nscreen\nclick 選択 1\nwait 1\nscreen\nclick 読込\nclick 削除 1\nclick キャンセル\nwait 1", "DeckSelect").Split("scenes: ");
		Assert.Contains("UIButton \"選択 1\"\nUIButton \"削除 1\"\nUIButton \"博麗霊夢\"\nUIButton \"霧雨魔理沙\"", screens[1]);
		Assert.DoesNotContain("UIButton \"陰陽玉\"\nUIButton \"博麗霊夢\"", screens[1]);
		// After loading, each member button is followed by its cost, e.g. 22 for 博麗霊夢.
		Assert.Contains("UIButton \"陰陽玉\"\nUIButton \"博麗霊夢\"\nText \"22\"\nUIButton \"霧雨魔理沙\"", screens[2]);
		Assert.Contains("UIButton \"ルーミア\"\nText \"14\"\nUIButton \"小悪魔\"", screens[2]);
		Assert.DoesNotContain("選択 1", screens[2]);
		string after = p.Run("wait 1\nclick 読込\nscreen", "DeckSelect");
		// Slot 1 keeps its buttons but lists no members, since 登録枠 2 comes straight after them.
		Assert.Contains("UIButton \"選択 1\"\nUIButton \"削除 1\"\nText \"登録枠 2\"", after);
	}

	[Fact]
	public void DoubleClickOpensTheDetailPage()
	{
		using var p = new Player();
		// Two clicks with a one-second wait between them leave the detail page closed. Two clicks
		// in a row open it, and 閉じる closes it again.
		var screens = p.Run("wait 1\nclick 霧雨魔理沙\nwait 1\nclick 霧雨魔理沙\nwait 1\nscreen\nclick 霧雨魔理沙\nclick 霧雨魔理沙\nwait 1\nscreen\nclick 閉じる\nwait 1\nscreen", "DeckSelect").Split("scenes: ");
		Assert.DoesNotContain("閉じる", screens[1]);
		Assert.Contains("UIButton \"閉じる\"\nText \"霧雨魔理沙\"\nText \"普通の魔法使い。攻撃一辺倒の突撃型。\"\nText \"コスト\"\nText \"22\"\nText \"体力\"\nText \"460\"", screens[2]);
		Assert.Contains("Text \"スペルカード\"\nText \"恋符「マスタースパーク」\"\nText \"消費\"\nText \"5\"", screens[2]);
		Assert.Contains("Text \"範囲 Square 4 x 20 (10 先)\"", screens[2]);
		Assert.Contains("Image \"ActiveScatteringBullet\"\nImage \"ActiveDash\"", screens[2]);
		Assert.DoesNotContain("普通の魔法使い", screens[3]);
	}

	[Fact]
	public void OrbSetIsSavedLoadedAndDeleted()
	{
		using var p = new Player();
		// The parts go into the save file before the run starts. Indexes 0 to 2 of both kinds are
		// obtained, so some parts are listed and others are not.
		p.Save(() => { // the parts a story battle gives
			for (int i = 0; i < 3; i++) {
				SaveData.ObtainOnmyoPartsYIN(i);
				SaveData.ObtainOnmyoPartsYAN(i);
			}
		});
		var screens = p.Run("wait 1\nclick 陰陽玉\nwait 2\nscreen\nclick 歳刑「堅牢」\nclick 大将軍「三宝荒神」\nclick セーブ\nscreen\nclick 戻る\nwait 2\nscreen", "DeckSelect").Split("scenes: ");
		Assert.Contains("UIButton \"太陰「叡智」\"", screens[1]);
		Assert.DoesNotContain("黄幡「機先」", screens[1]);
		Assert.Contains("Label \"登録枠 1 に保存しました\"", screens[2]);
		Assert.Contains("Text \"陰\"\nText \"味方パーティの防御力が20上がる。\"\nText \"陽\"\nText \"敵パーティ全員に最大体力の20%のダメージを与える。\"", screens[2]);
		Assert.StartsWith("DeckSelect", screens[3]);

		// This run starts in the orb select scene itself. Going back after the delete asks for
		// confirmation in the 確認 window, and はい returns to DeckSelect.
		screens = p.Run("wait 1\nclick ロード\nscreen\nclick 登録枠 1\nwait 1\nscreen\nclick ロード\nclick 削除 1\nclick 閉じる\nclick 戻る\nwait 1\nscreen\nclick はい\nwait 1\nscreen", "OnmyoSelect").Split("scenes: ");
		Assert.Contains("UIButton \"登録枠 1\"\nText \"歳刑「堅牢」\"\nText \"大将軍「三宝荒神」\"\nUIButton \"削除 1\"", screens[1]);
		Assert.Contains("Text \"味方パーティの防御力が20上がる。\"", screens[2]);
		Assert.Contains("Window \"確認\"", screens[3]);
		Assert.StartsWith("DeckSelect", screens[4]);
		// The third run finds no slot 1, yet the pair that was last chosen is still shown.
		string later = p.Run("wait 1\nclick ロード\nscreen", "OnmyoSelect");
		Assert.DoesNotContain("登録枠 1", later);
		Assert.Contains("Text \"陰\"\nText \"味方パーティの防御力が20上がる。\"\nText \"陽\"\nText \"敵パーティ全員に", later);	// the pair left with, chosen again
	}

	[Fact]
	public void EachValueSortListsTheCharactersInThatOrderBothWays()
	{
		using var p = new Player();
		// the value toggle's first click sorts by its Attack, the next ones go on: Defense, Intellect, Range, then Speed; 昇順 puts the highest first
		var screens = Player.Screens(p.Run("wait 1\nclick 能力順\nclick 能力順\nclick 能力順\nclick 能力順\nscreen\nclick 降順\nscreen\nclick 能力順\nscreen\nclick 昇順\nscreen", AllCharacters));
		var stats = new Dictionary<string, JsonElement>();
		// Maps each list label to its stats. Index 0 is the plain name; index i adds a space and i
		// + 1 stars, so status[2] is keyed "NAME ★★★".
		foreach (var c in JsonDocument.Parse(File.ReadAllText(Path.Combine(Player.Root(), "src", "Resources", "Data", "characters.txt"))).RootElement.EnumerateArray())
			for (int i = 0; i < c.GetProperty("status").GetArrayLength(); i++)
				stats[c.GetProperty("name").GetString() + (i > 0 ? " " + new string('★', i + 1) : "")] = c.GetProperty("status")[i];
		// Reads the list items of screen n in the order shown and maps each to its stat value. A
		// label missing from the map throws KeyNotFoundException.
		Func<int, string, double[]> listed = (n, stat) => Regex.Matches(screens[n], "UIListItem \"(.*?)\"").Select(m => stats[m.Groups[1].Value].GetProperty(stat).GetDouble()).ToArray();
		// Only the values are compared, so characters with equal values may appear in either
		// order.
		Assert.Equal(listed(1, "range").OrderByDescending(v => v), listed(1, "range"));
		Assert.Equal(listed(2, "range").OrderBy(v => v), listed(2, "range"));
		Assert.Equal(listed(3, "speed").OrderBy(v => v), listed(3, "speed"));
		Assert.Equal(listed(4, "speed").OrderByDescending(v => v), listed(4, "speed"));
	}
}
