/*
 * Runs the pre-battle sequence as one coroutine chain. Start requests a fade from clear, prepares
 * the test set, shows the chapter title, and then loads the pre-battle event. The event director
 * gets DisplayWhenEventFinished as its callback, and that callback fades to black and loads the
 * Matching scene. isBusy makes a second request during that fade do nothing.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 戦闘開始前の章タイトル表示を管理する。
/// また同時に戦闘前会話イベントも管理する。
/// </summary>
public class PreBattleEventTask : MonoBehaviour
{
	public bool isAbleAnimaton;
	public SpriteText titleText;
	public float displayChapterTime = 3f;
	public BattleConfigTestSet testSet = new BattleConfigTestSet();

	private float fadeTime = 0.5f;
	private bool isBusy;

	IEnumerator Start()
	{
		FadeManager.Fade(Color.clear, fadeTime);		
		if (isAbleAnimaton) {
		}

		testSet.Setup();
		// testSet.Setup has to run before LoadEvent reads testSet's enable, scenario, chapter and
		// index fields.
		yield return StartCoroutine(DisplayChapterName());
		yield return StartCoroutine(LoadEvent());
	}

	private IEnumerator DisplayChapterName()
	{
		BattleConfig bc = BattleConfig.Instance;
		ScenarioData sd = FindObjectOfType(typeof(ScenarioData)) as ScenarioData;
		ChapterData chapterData = null;
		if (sd != null)
		{
			chapterData = sd.GetChapter(bc.SelectedScenario, bc.SelectedChapter);
		}

		yield return new WaitForSeconds(fadeTime);			
		// Scenario and chapter are zero-based, so scenario 0, chapter 2, title "X" logs as "1-3:
		// X". The on-screen text shows only the title, or "(unknown)" when no ScenarioData or
		// chapter is found.
		string title = string.Format("{0}-{1}: {2}", bc.SelectedScenario + 1, bc.SelectedChapter + 1,
			(chapterData != null ? chapterData.title : "(unknown)"));
		print ("begin displaying chapter:" + title);
		titleText.Text = (chapterData != null ? chapterData.title : "(unknown)");
		// The title fades in from clear over half a second, stays for displayChapterTime, and then
		// fades back to clear.
		iTween.ColorFrom(titleText.gameObject, Color.clear, 0.5f);

		yield return new WaitForSeconds(displayChapterTime);
		print ("end displaying chapter");
		iTween.ColorTo(titleText.gameObject, Color.clear, 0.5f);

		yield return new WaitForSeconds(fadeTime);
		yield return null;
	}

	private IEnumerator LoadEvent()
	{
		BattleConfig bc = BattleConfig.Instance;
		
		// 開発用：指定イベントをロードする
		EventID eventId = new EventID(testSet.scenario, testSet.chapter, 0, testSet.index);
		// When the test set is disabled, the configured pre-battle event replaces the one built
		// from testSet.
		if (!testSet.enable)
		{
			// ロードしたチャプターに対応したイベントをロードする
			eventId = bc.GetPreBattleEvent();
		}

		AsyncOperation async = EventDirector.LoadLevel(
			eventId, bc.GetBothTeamMembers(), DisplayWhenEventFinished);
		yield return async;
	}
	
	private void DisplayWhenEventFinished()
	{
		// The event director calls this when the event ends, and the fade-out reuses fadeTime.
		StartCoroutine(GoNextScene("Matching", fadeTime));
	}

	private IEnumerator GoNextScene(string scene, float faoutTime)
	{
		if (isBusy == false)
		{
			isBusy = true;
						
			FadeManager.Fade(Color.black, faoutTime);
			yield return new WaitForSeconds(faoutTime);

			Application.LoadLevel(scene);
			isBusy = false;			
		}
	}
}
