using UnityEngine;
using System.Collections;

// ChapterSelect シーンの制御
public class ChapterSelectTask : MonoBehaviour
{
	// 戦闘から戻るときのために覚えておいたものを捨てる
	public static void ClearTransitMode()
	{
	}
}
