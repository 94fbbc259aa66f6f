/*
 * An IMGUI window for network settings: the NAT punchthrough flag and the master server and
 * facilitator addresses. Show toggles the window and its mask, and reloads every field from
 * SaveData, so unsaved edits are dropped on each show or hide. OK writes the fields back, turning
 * the USE_DEFAULT marker into an empty string, then saves. Cancel reloads the fields.
 */
using UnityEngine;


public class NetworkSetting : MonoBehaviour {
	public Font font;
	public UIButton mask;
	
	public string title = string.Empty;
	
	private bool isVisible = false;
	private Rect windowRect;
	private int windowWidth = 300;
	private int coumnHeight = 40;
	private SoundManager soundManager;
	
	private bool useNat;
	private bool addressChangeAgreement;
	private string masterServerAddr = string.Empty;
	private string natFacilitatorAddr = string.Empty;
	
	public void Show(bool visible)
	{
		this.isVisible = visible;
		// The mask button is hidden whenever the window is hidden.
		this.mask.Hide(!visible);
		ResetItems();
	}
	
	private void ResetItems()
	{
		this.useNat = SaveData.GetUseNatSetting();
		
		// The address fields start locked each time the window is shown or reset.
		this.addressChangeAgreement = false;
		
		this.masterServerAddr = SaveData.GetMasterServerAddr();
		if(string.IsNullOrEmpty(this.masterServerAddr))
		{
			// An empty saved address shows the USE_DEFAULT text in the field; OK turns it back
			// into an empty string.
			this.masterServerAddr = USE_DEFAULT;
		}
		
		this.natFacilitatorAddr = SaveData.GetNatFacilitatorAddr();
		if(string.IsNullOrEmpty(this.natFacilitatorAddr))
		{
			this.natFacilitatorAddr = USE_DEFAULT;
		}
	}
	
	void Start()
	{
		int w = windowWidth;
		// The window is seven rows high (300x280), centered on the screen size read at Start.
		int h = coumnHeight * 7;
		this.windowRect = new Rect((Screen.width - w) / 2, (Screen.height - h) / 2, w, h);
		this.soundManager = FindObjectOfType(typeof(SoundManager)) as SoundManager;
		ResetItems();
		Show(false);
	}
	
	void OnGUI()
	{
		if(!isVisible)	{ return; }
		GUI.Window(0, this.windowRect, DoMyWindow, this.title);
	}
	
	private const string USE_DEFAULT = "(規定値)";
	
	void DoMyWindow(int windowID)
	{
		GUI.skin.label.fixedWidth = 0;
		GUI.skin.label.wordWrap = true;
		GUI.skin.label.stretchWidth = true;
		GUI.skin.label.stretchHeight = true;
		
		GUI.skin.textField.font = font;
		GUI.skin.textField.fontSize = 14;
		
		GUILayout.BeginVertical("box");

		this.useNat = GUILayout.Toggle(this.useNat, "NAT Punchthrough");
		
		GUILayout.Label("NAT越しにサーバを建てられるようにします。ポート開放しても接続できない場合などにONにして下さい。");
		
		GUILayout.EndHorizontal();
		
		GUILayout.BeginVertical("box");
		
		this.addressChangeAgreement = GUILayout.Toggle(this.addressChangeAgreement, "マッチングサーバを変更する");
		
		// With GUI.enabled false, the two address fields are greyed out and take no input until
		// the toggle is on. It is set back to true afterwards so the label and the OK and Cancel
		// buttons stay active.
		GUI.enabled = this.addressChangeAgreement;
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("マスターサーバ：");
		this.masterServerAddr = GUILayout.TextField(this.masterServerAddr, GUILayout.Width(170));
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("ファシリテータ：");
		this.natFacilitatorAddr = GUILayout.TextField(this.natFacilitatorAddr, GUILayout.Width(170));
		GUILayout.EndHorizontal();
		
		GUI.enabled = true;
		
		GUILayout.Label("マッチングサーバのアドレスを上書き設定します。明確な理由がない限り変更しないで下さい。");
		
		GUILayout.EndHorizontal();
		
		GUILayout.FlexibleSpace();
		
		GUILayout.BeginHorizontal();
		if(GUILayout.Button("OK"))
		{
			SaveData.SetUseNatSetting(this.useNat);
			
			// Only an exact match with the marker counts, so typing the marker text also stores an
			// empty address.
			if(this.masterServerAddr == USE_DEFAULT)
			{
				this.masterServerAddr = string.Empty;
			}
			SaveData.SetMasterServerAddr(this.masterServerAddr);
			
			if(this.natFacilitatorAddr == USE_DEFAULT)
			{
				this.natFacilitatorAddr = string.Empty;
			}
			SaveData.SetNatFacilitatorAddr(this.natFacilitatorAddr);
			
			SaveData.Save();
			// Both OK and Cancel use the SoundManager found in Start.
			this.soundManager.DecideSE();
			Show(false);
		}
		if(GUILayout.Button("Cancel"))
		{
			ResetItems();
			this.soundManager.CancelSE();
			Show(false);
		}
		GUILayout.EndHorizontal();
	}
}
