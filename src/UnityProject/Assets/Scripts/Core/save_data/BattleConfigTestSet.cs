/*
 * Holds a serializable battle preset and, when enabled, writes it into the shared BattleConfig
 * instance as a story-mode battle. It sets the scenario, the chapter, both six-slot teams resolved
 * to statuses and each team's onmyo dama, then owner team 0, and finally the event triggers.
 */
using System;
using UnityEngine;

[Serializable]
public class BattleConfigTestSet
{
	public bool enable;
	public int scenario;// シナリオ１
	public int chapter; //0,1,2章
	public int index; // 会話シーンインデックス
	public bool[] useOnmyoDama = new bool[2];
	public PermanentCharID[] friendSlot = new PermanentCharID[6];
	public PermanentCharID[] enemySlot = new PermanentCharID[6];

    public BattleConfigTestSet()
    {
    }

	public void Setup()
	{
		if (!enable)
			return;

		BattleConfig bc = BattleConfig.Instance;
		bc.Mode = BattleConfig.BattleMode.Story;
		bc.SelectedScenario = scenario;
		bc.SelectedChapter = chapter;
		bc.SetTeamMembers(0, Array.ConvertAll(friendSlot, id => CharDBHolder.GetStatus(id)));
		bc.SetTeamMembers(1, Array.ConvertAll(enemySlot, id => CharDBHolder.GetStatus(id)));
		// Each flag picks that team's dama: true uses the last saved setting and false clears it
		// with null.
		for (int i = 0; i < useOnmyoDama.Length; i++)
			bc.SetOnmyoDama(i, useOnmyoDama[i] ? SaveData.GetLastOnmyoSetting() : null);
		bc.SetOwnerTeam(0);
		bc.SetupEventTriggers();
	}
}
