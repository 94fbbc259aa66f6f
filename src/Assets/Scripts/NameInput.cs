/*
 * Shows a centred name-entry window until the player confirms a name, which is saved through
 * SaveData. Awake loads the list of characters the font can draw. Start opens the window only if
 * no name is saved. Every edit replaces characters the font lacks with '?'. OK accepts only a
 * non-empty name that differs from the initial default. Cancel closes the window without saving.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class NameInput : MonoBehaviour {
	public Font font;
	public TextAsset fontInfo;
	public UIButton mask;
	
	public string title = "プレイヤー名を入力してください";
	public string stringToEdit = "名前";
	public bool isAskingName = true;
	public int MaxInputNum = 6;
	
	private int windowWidth = 256;
	private int coumnHeight = 40;
	private Rect windowRect;
	
	private string defaultString;
	
	private List<int> fontIDList = new List<int>();
	
	void Awake() {
		// Captured before Start overwrites stringToEdit with the saved name, so OK compares
		// against the inspector's initial text.
		defaultString = stringToEdit;
		
		if (null != fontInfo) {
			ParseFont(fontInfo);
		}
		
		int windowWidth = this.windowWidth;
		int windowHeight = this.coumnHeight * 3;
		// For example, a 1280x720 screen places the 256x120 window at (512, 300).
		windowRect = new Rect((Screen.width - windowWidth) / 2,
		                      (Screen.height - windowHeight) / 2,
		                      windowWidth, windowHeight);
	}
	
	void Start() {
		string name = SaveData.GetPlayerName();
		stringToEdit = name;
		Show(null == name || name == string.Empty);
	}
	
	public void Show(bool flag) {
		isAskingName = flag;
		mask.Hide(!flag);
	}
	
	private void ParseFont(TextAsset ta) {
		string[] lines = ta.text.Split('\n');
		// Collects the numeric id from each line that starts with "char id=". If no font info is
		// assigned, the list stays empty and every typed character becomes '?'.
		Regex reg = new Regex(@"^char\s+id=([0-9]+)");
		foreach (string line in lines) {
			Match m = reg.Match(line);
			if (m.Success) {
				int id;
				if (int.TryParse(m.Groups[1].Value, out id)) {
					fontIDList.Add(id);
				}
			}
		}
	}
	
	private string CheckString(string src) {
		List<char> chars = new List<char>();
		char whiteSpace = '?';
		for(int i=0; i<src.Length; i++) {
			char c = src[i];
			if (fontIDList.Contains(c)) {
				chars.Add(c);
			} else {
				chars.Add(whiteSpace);
			}
		}
		return new string(chars.ToArray());
	}
	
	void OnGUI() {
		if (isAskingName) {
			GUI.skin.textField.font = font;
			GUI.skin.textField.fontSize = 20;
			GUI.Window(0, windowRect, DoMyWindow, title);
		}
	}
	
	void DoMyWindow(int windowID) {
		GUILayout.BeginHorizontal();
		// The text field limits input to MaxInputNum characters, and CheckString then filters the
		// result.
		stringToEdit = GUILayout.TextField(stringToEdit, MaxInputNum);
		stringToEdit = CheckString(stringToEdit);
		GUILayout.Label("軍");
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		if (GUILayout.Button("OK")) {
			// 入力チェック
			if (!stringToEdit.Equals(string.Empty) && !stringToEdit.Equals(defaultString)) {
				((SoundManager)FindObjectOfType(typeof(SoundManager))).DecideSE();
				
				isAskingName = false;
				SaveData.SetPlayerName(stringToEdit);
				SaveData.Save();
				mask.Hide(!isAskingName);
			} else {
				print ("invalid name");
			}
		}
		
		if (GUILayout.Button("Cancel")) {
			((SoundManager)FindObjectOfType(typeof(SoundManager))).CancelSE();
			
			isAskingName = false;
			mask.Hide(!isAskingName);
		}
		
		GUILayout.EndHorizontal();
	}
}
