/*
 * Debug helper: when overwrite is ticked, it loads the save at scene start and gives an empty
 * player name a default. It then unlocks chapters, characters and achievements according to its
 * toggles, and saves only if something changed.
 */
using UnityEngine;

public class SaveDataTweaker : MonoBehaviour {

	public bool overwrite;
	public bool ChapterFullOpen;
	public bool CharFullOpen;
	public bool AchivementFullOpen;
	public ScenarioData scenarioData;
	
	// Use this for initialization
	void Start () {
		if(overwrite){
			SaveData.Load();
			if(string.IsNullOrEmpty(SaveData.GetPlayerName())){
				SaveData.SetPlayerName("TEST");
			}
			if(ChapterFullOpen){
				OpenFullChapter();
			}
			if(CharFullOpen){
				OpenFullChar();
			}
			if(AchivementFullOpen){
				OpenFullAchivement();
			}
			SaveData.Save ();
		}
	}
	void OpenFullChapter(){
		for(int si=0;si<scenarioData.GetScenarioCount();++si){
			for(int ci=0;ci<scenarioData.GetChapterCount(si);++ci){
				SaveData.UnlockScenario(si,ci);
				SaveData.HasChapterAlreadyShown(si,ci);
			}
			SaveData.HasScenarioAlreadyShown(si);
		}
	}
	/// <summary>
	/// Skips the three Zako types and tries ex values 0 to 2 for every other type, ignoring any
	/// pair for which CharDataList.IndexOf returns a negative index.
	/// </summary>
	void OpenFullChar(){
		foreach(CharType ch in System.Enum.GetValues(typeof(CharType))){
			switch(ch){
				case CharType.ZakoBlue:
				case CharType.ZakoGreen:
				case CharType.ZakoRed:
					continue;
				default:
					break;
			}

			for(int ex=0;ex<3;++ex){

				int index = CharDataList.IndexOf(ch, ex);
				if(index>=0){
					SaveData.UnlockChar(index);
				}
			}
		}
	}
	/// <summary>
	/// EventData.GetAchivementNum gives the achievement count for each chapter. OpenAchivement
	/// drops any index outside SaveData's safe range.
	/// </summary>
	void OpenFullAchivement(){
		for(int si=0;si<scenarioData.GetScenarioCount();++si){
			for(int ci=0;ci<scenarioData.GetChapterCount(si);++ci){
				int achivementNum = EventData.GetAchivementNum(si,ci);
				for(int ai=0;ai<achivementNum;++ai){
					SaveData.OpenAchivement(si,ci,ai);
				}
			}
		}
	}
}
