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
	}
}
