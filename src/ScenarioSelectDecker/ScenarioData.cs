/*
 * Holds the scenario and chapter tables filled in from the inspector and answers index lookups
 * with fallbacks, so an out-of-range request gets emptyScenario or emptyChapter instead of an
 * exception. It also remembers the last chosen chapter for each scenario in a static array that
 * outlives the component.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScenarioData : MonoBehaviour
{
	[System.Serializable]
	public class Scenario
	{
		public GameObject scenarioPanel;
		public string name = string.Empty;
		public List<ChapterData> chapters = new List<ChapterData>();
	};

	public Scenario[]	scenarios=new Scenario[0];

	public Scenario		emptyScenario=new Scenario();
	public ChapterData	emptyChapter=new ChapterData();

	/// <summary>
	/// Static, so the choice survives scene reloads and is shared by every ScenarioData. It is
	/// recreated, and so reset to zeros, whenever it is shorter than the current scenario count.
	/// </summary>
	private static int[] lastSelectedChapter;


	public int GetLastSelectedChapter(int scenario)
	{
		if (lastSelectedChapter == null
			|| lastSelectedChapter.Length < GetScenarioCount() )
			lastSelectedChapter = new int[GetScenarioCount()];

		if( 0 <= scenario && scenario < GetScenarioCount() )
			return lastSelectedChapter[scenario];
		return 0;
	}
	/// <summary>
	/// Silently ignores a scenario or chapter index that is outside the table.
	/// </summary>
	public void SetLastSelectedChapter(int scenario, int chapter)
	{
		if (lastSelectedChapter == null
			|| lastSelectedChapter.Length < GetScenarioCount())
			lastSelectedChapter = new int[GetScenarioCount()];

		if( 0 <= scenario && scenario < GetScenarioCount()
		&&	0 <= chapter && chapter < GetChapterCount(scenario)	)
		lastSelectedChapter[scenario] = chapter;
	}

	public int GetScenarioCount()
	{
		return scenarios.Length;
	}
	/// <summary>
	/// Unchecked: callers must pass a valid scenario index.
	/// </summary>
	public int GetChapterCount(int scenario)
	{
		return scenarios[scenario].chapters.Count;
	}
	public ChapterData GetChapter(int scenario, int chapter)
    {
		if( 0 <= scenario && scenario < GetScenarioCount() 
		 && 0 <= chapter && chapter < GetChapterCount( scenario) )
		{
        	return scenarios[scenario].chapters[chapter];
		}
		return emptyChapter;
    }

	public Scenario GetScenario(int scenario)
	{
		if( 0 <= scenario && scenario < GetScenarioCount())
		{
			return scenarios[scenario];
		}
		return emptyScenario;
	}
};
