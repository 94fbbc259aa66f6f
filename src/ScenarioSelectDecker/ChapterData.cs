/*
 * Serializable record for one chapter: its panel, title, description, team name, scene name and a
 * six-entry team.
 */
using UnityEngine;

[System.Serializable]
public class ChapterData
{
	public GameObject	chapterPanel;
	public string		title = string.Empty;
	public string		description = string.Empty;
	public string		teamName = string.Empty;
	public string		sceneName = string.Empty;
	public PermanentCharID[]	team = new PermanentCharID[6];
};
