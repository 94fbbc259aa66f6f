/*
 * Chooses the title background scene and keeps that choice across scene loads in one surviving
 * object. Awake takes the choice from any earlier selector and destroys that selector. If no
 * choice exists, it picks at random among the backgrounds whose scenario and chapter are unlocked.
 * UpdateScenarioUnlock sets the background that matches a given scenario and chapter, creating a
 * selector when none exists.
 */
using UnityEngine;
using System.Linq;

public class TitleBgSelector : MonoBehaviour
{
	static readonly string[] bgScenes = {
		"Title BG Hakurei",
		"Title BG Kouma",
		"Title BG Hakugyoku"
	};
	
	/// <summary>
	/// Each entry pairs an unlock check on scenario s and chapter c with n, an index into bgScenes.
	/// </summary>
	static readonly UnlockFlag[] unlockFlags = {
		new UnlockFlag() { s = 0, c = 0, n = 0 },		// default bg
		new UnlockFlag() { s = 0, c = 6, n = 1 },		// kouma
		new UnlockFlag() { s = 1, c = 6, n = 2 }		// hakugyoku
	};

	private struct UnlockFlag
	{
		public int s, c, n;
	}
	
	public string selected { get; private set; }
	
	void Awake()
	{
		foreach (TitleBgSelector o in FindObjectsOfType(typeof(TitleBgSelector))) {
			if (o != this) {
				// in case following singleton is not initialized correctly
				selected = o.selected;
				Destroy(o);
			}
		}
		DontDestroyOnLoad(gameObject);

		if (string.IsNullOrEmpty(selected)) {
			string[] unlocked = unlockFlags
				.Where(f => SaveData.IsScenarioUnlocked(f.s, f.c))
				.Select(f => bgScenes[f.n])
				.ToArray();
			selected = unlocked[Random.Range(0, unlocked.Length)];
		}
	}

	public static void UpdateScenarioUnlock(int scenario, int chapter)
	{
		TitleBgSelector selector = (TitleBgSelector) FindObjectOfType(typeof(TitleBgSelector));

		if (selector == null) {
			selector = new GameObject("Title BG Selector").AddComponent<TitleBgSelector>();
		}
		
		// Only the first matching entry is used; if no entry matches, the choice stays unchanged.
		foreach (UnlockFlag f in unlockFlags) {
			if (f.s == scenario && f.c == chapter) {
				selector.selected = bgScenes[f.n];
				break;
			}
		}
	}
}
