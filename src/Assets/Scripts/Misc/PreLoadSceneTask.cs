/*
 * A loading-scene coroutine. It shows a random loading picture taken from unlocked characters,
 * fades in, loads the DataLoader scene additively, and fades out. If no player name is saved, it
 * then holds on an IMGUI name prompt whose characters are limited to those in a font descriptor.
 * Once a name is saved it loads TitleMenu.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class PreLoadSceneTask : MonoBehaviour {
	
	[System.Serializable]
	public class CharFlagLookUp
	{
		public CharType charType;
		public int textureNo;
	}
	
	public Renderer panel;
	public CharFlagLookUp[] lookupTable;
	
	public string title = "プレイヤー名を入力してください";
	public string stringToEdit = DEFAULT_NAMEINPUT_VALUE;
	public int MaxInputNum = 6;
	public Font font;
	public TextAsset fontInfo;
	
	private const string DEFAULT_NAMEINPUT_VALUE = "名前";
	private bool requireNameInput;
	private int windowWidth = 256;
	private int coumnHeight = 40;
	private Rect windowRect;
	
	private List<int> fontIDList = new List<int>();
	
	
	IEnumerator  Start()
	{
		// At least one entry must have its character unlocked, or ElementAt(0) on the empty
		// sequence throws.
		var randomTable =
			this.lookupTable
				.Where((lookup) => SaveData.IsCharUnlocked(lookup.charType, 0))
				.Select((lookup) => lookup.textureNo);
		var textureNo = randomTable.ElementAt(Random.Range(0, randomTable.Count()));

		// For example, texture number 3 gives the resource path "Loading/nowloading_03".
		string textureName = "Loading/nowloading_" + textureNo.ToString("00");
		Texture2D texture = Resources.Load(textureName) as Texture2D;
		panel.material.mainTexture = texture;
		// Waits one frame after setting the texture before the fade starts.
		yield return null;
		
		FadeManager.Fade(Color.clear, 0.5f);
		while(FadeManager.isFading)
		{
			yield return null;
		}
		yield return Application.LoadLevelAdditiveAsync("DataLoader");
		FadeManager.Fade(Color.black, 0.5f);
		while (FadeManager.isFading)
		{
			yield return null;
		}
		
		if(string.IsNullOrEmpty(SaveData.GetPlayerName()))
		{
			this.requireNameInput = true;
			if(this.fontInfo != null)
			{
				ParseFont(this.fontInfo);
			}
			
			int netWindowWidth = this.windowWidth;
			// The window is three rows high: the title, the text field at y=h, and the button at
			// y=2h. With the defaults this gives a 256x120 window centered on the screen.
			int netWindowHeight = coumnHeight * 3;
			windowRect = new Rect((Screen.width - netWindowWidth) / 2, (Screen.height - netWindowHeight) / 2, netWindowWidth, netWindowHeight);

			// OnGUI draws the window while this flag is set, and DoMyWindow clears it on a valid
			// OK.
			while (this.requireNameInput)
			{
				yield return null;
			}
		}
		
		Application.LoadLevel("TitleMenu");
	}
	
	private void ParseFont(TextAsset ta)
	{
		string[] lines = ta.text.Split('\n');
		
		// Collects the number after "char id=" at the start of each line; for example, "char id=65
		// x=0" adds 65.
		Regex rex = new Regex(@"^char\s+id=([0-9]+)");
		foreach(var line in lines)
		{
			var m = rex.Match(line);
			if(m.Success)
			{
				var id = 0;
				if(int.TryParse(m.Groups[1].Value, out id))
				{
					this.fontIDList.Add(id);
				}
			}
		}
	}
	
	private string CheckString(string src)
	{
		List<char> result = new List<char>();
		char alter = '?';
		for(int i = 0; i < src.Length; i++)
		{
			char c = src[i];
			// Each UTF-16 character is checked by its code against the font ids and replaced with
			// '?' if absent. With no fontInfo the list is empty, so every character becomes '?'.
			if(this.fontIDList.Contains(c))
			{
				result.Add(c);
			}
			else
			{
				result.Add(alter);
			}
		}
		
		return new string(result.ToArray());
	}

	void OnGUI()
	{
		if(this.requireNameInput)
		{
			GUI.skin.textField.font = this.font;
			GUI.skin.textField.fontSize = 20;
			GUI.Window(0, this.windowRect , DoMyWindow, this.title);
		}
	}
	
	void DoMyWindow(int windowID)
	{
		int w = this.windowWidth;
		int h = this.coumnHeight;
		
		
		int editW = w - 20;
		int editX = (w - editW) / 2;
		int editY = h;
		Rect editRect = new Rect(editX, editY, editW, h - 10);
		
		int btnW = 100;
		int btnX = (w - btnW ) / 2;
		int btnY = h * 2;
		Rect btnRect = new Rect(btnX, btnY, btnW, h - 10);

		// The field is limited to MaxInputNum characters and filtered again on every GUI pass.
		this.stringToEdit = GUI.TextField(editRect, this.stringToEdit, this.MaxInputNum);
		this.stringToEdit = CheckString(this.stringToEdit);
		
		if(GUI.Button(btnRect, "Ok"))
		{
			// A name is accepted only if it is non-empty and differs from the default field text.
			if(string.IsNullOrEmpty(this.stringToEdit) == false && this.stringToEdit.Equals(DEFAULT_NAMEINPUT_VALUE) == false)
			{
				this.requireNameInput = false;
				SaveData.SetPlayerName(this.stringToEdit);
				SaveData.Save();
			}
		}
	}
}
