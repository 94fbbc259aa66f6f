/*
 * Drives a two-level menu in one scroll list: first the unlocked scenarios, then the unlocked
 * chapters of one scenario. entries maps each row to its scenario or chapter number, and scenario
 * says which level is showing. Deciding a chapter fills BattleConfig and fades to deck selection.
 * The static transitScenario outlives the scene load, so coming back reopens that scenario's
 * chapters. isBusy blocks input once a scene change has begun.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

// ChapterSelect シーンの制御
// シナリオ一覧 → 選んだシナリオの解放済みチャプター一覧 → 決定で BattleConfig を設定して編成画面へ
public class ChapterSelectTask : MonoBehaviour
{
	public ChapterScrollList scrollList;
	public ChapterAchivement achivement;
	public SpriteText titleText;
	public SpriteText descriptionText;
	public UIButton backButton;
	public GameObject itemPrefab;	// パネルの無いシナリオ・チャプターの項目 (UIButton付き)
	public GameObject newMark;		// まだ見ていない項目の印
	public float fadeTime = 0.5f;

	// 戦闘から戻るときに開くシナリオ (-1: 無し)
	static int transitScenario = -1;

	ScenarioData scenarioData;
	SoundManager soundManager;
	int scenario = -1;							// 一覧中のシナリオ (-1: シナリオ一覧)
	List<int> entries = new List<int>();		// 一覧の項目ごとのシナリオ番号またはチャプター番号
	bool isBusy;

	// 戦闘から戻るときのために覚えておいたものを捨てる
	public static void ClearTransitMode()
	{
		transitScenario = -1;
	}

	IEnumerator Start()
	{
		SaveData.Load();
		scenarioData = FindObjectOfType(typeof(ScenarioData)) as ScenarioData;
		soundManager = FindObjectOfType(typeof(SoundManager)) as SoundManager;
		scrollList.SetChangeValueDelegate(OnSelect);
		scrollList.SetChangeStateDelegate(OnDecide);
		backButton.AddValueChangedDelegate(OnBackButton);
		yield return null;	// ChapterScrollList と SaveDataTweaker の Start を待つ

		// On the way back from battle, the list reopens at the last chosen chapter, without the
		// opening animation.
		if (transitScenario >= 0) {
			// 戦闘中のイベントで解放されたものを残す
			SaveData.Save();
			ShowList(transitScenario, scenarioData.GetLastSelectedChapter(transitScenario), true);
		} else {
			ShowList(-1, 0, false);
		}
		FadeManager.Fade(Color.clear, fadeTime);
	}

	// s < 0: シナリオ一覧、それ以外: シナリオ s の解放済みチャプター。select の項目を選んだ状態にする
	void ShowList(int s, int select, bool fromPrevious)
	{
		scenario = s;
		scrollList.ClearItem();
		entries.Clear();
		int count = s < 0 ? scenarioData.GetScenarioCount() : scenarioData.GetChapterCount(s);
		for (int i = 0; i < count; i++) {
			// A scenario is listed when its first chapter is unlocked; for example, scenario 3
			// shows only if IsScenarioUnlocked(3, 0) is true.
			if (!(s < 0 ? SaveData.IsScenarioUnlocked(i, 0) : SaveData.IsScenarioUnlocked(s, i)))
				continue;
			GameObject panel = s < 0 ? scenarioData.GetScenario(i).scenarioPanel : scenarioData.GetChapter(s, i).chapterPanel;
			// Entries without their own panel use the plain item prefab.
			GameObject item = (GameObject)Instantiate(panel != null ? panel : itemPrefab);
			item.GetComponent<UIButton>().Text = s < 0 ? scenarioData.GetScenario(i).name : scenarioData.GetChapter(s, i).title;
			bool shown = s < 0 ? SaveData.HasScenarioAlreadyShown(i) : SaveData.HasChapterAlreadyShown(s, i);
			// The row index is entries.Count before the add, so row numbers and entries stay
			// aligned. Only unseen rows get a new mark, and only when a mark prefab is set.
			scrollList.AddItem(item, entries.Count, shown || newMark == null ? null : (GameObject)Instantiate(newMark));
			entries.Add(i);
		}
		// IndexOf gives -1 when select isn't listed, for example a locked chapter, and Max turns
		// that into the first row.
		int index = Mathf.Max(0, entries.IndexOf(select));
		if (fromPrevious) {
			scrollList.SetLastIndex(index);
		} else {
			scrollList.SetIndex(index);
			scrollList.AnimateWideOpen();
		}
	}

	// 選択が移った: 名前、説明、実績を表示する
	bool OnSelect(int index)
	{
		// Turns a row into its number; for example, with chapters 0 and 2 unlocked, row 1 is
		// chapter 2.
		int i = entries[index];
		// Achievements are shown only in the chapter list.
		achivement.gameObject.SetActiveRecursively(scenario >= 0);
		if (scenario < 0) {
			SaveData.RaiseScenarioShownFlag(i);
			titleText.Text = scenarioData.GetScenario(i).name;
			descriptionText.Text = string.Empty;
			return true;
		}
		ChapterData chapter = scenarioData.GetChapter(scenario, i);
		SaveData.RaiseChapterShownFlag(scenario, i);
		scenarioData.SetLastSelectedChapter(scenario, i);
		titleText.Text = chapter.title;
		descriptionText.Text = chapter.description;
		achivement.Scenario = scenario;
		achivement.Chapter = i;
		return true;
	}

	// 選択中の項目を押した: シナリオならチャプター一覧へ、チャプターなら戦闘の設定をして編成画面へ
	bool OnDecide(int index)
	{
		// Ignores a decide once a scene change has started.
		if (isBusy)
			return false;
		if (soundManager)
			soundManager.DecideSE();
		int i = entries[index];
		if (scenario < 0) {
			ShowList(i, scenarioData.GetLastSelectedChapter(i), false);
			return true;
		}
		ChapterData chapter = scenarioData.GetChapter(scenario, i);
		BattleConfig bc = BattleConfig.Instance;
		bc.Mode = BattleConfig.BattleMode.Story;
		bc.SelectedScenario = scenario;
		bc.SelectedChapter = i;
		// The enemy team comes from the chapter's IDs; any team 1 slots past that list stay null.
		bc.SetTeamMembers(1, chapter.team.Select(id => CharDBHolder.GetStatus(id)).ToArray());
		bc.SetTeamName(0, SaveData.GetPlayerName(), true);
		bc.SetTeamName(1, chapter.teamName, true);
		bc.StageName = chapter.sceneName;
		bc.SetOwnerTeam(0);
		scenarioData.SetLastSelectedChapter(scenario, i);
		// Remembered so that the next Start of this scene reopens this scenario.
		transitScenario = scenario;
		StartCoroutine(GoNextScene("DeckSelect"));
		return true;
	}

	// チャプター一覧からはシナリオ一覧へ、シナリオ一覧からはタイトルへ
	void OnBackButton(IUIObject obj)
	{
		if (isBusy)
			return;
		if (soundManager)
			soundManager.CancelSE();
		if (scenario >= 0) {
			// Going back from chapters selects the scenario just left.
			ShowList(-1, scenario, false);
		} else {
			// Leaving for the title forgets the scenario, so the next visit opens at the scenario
			// list.
			ClearTransitMode();
			StartCoroutine(GoNextScene("TitleMenu"));
		}
	}

	IEnumerator GoNextScene(string scene)
	{
		// Set before the fade so that back and decide are ignored during it.
		isBusy = true;
		FadeManager.Fade(Color.black, fadeTime);
		// The wait runs on scaled time while the fade runs on real time; the two match at a time
		// scale of 1.
		yield return new WaitForSeconds(fadeTime);
		Application.LoadLevel(scene);
	}
}
