/*
 * Keeps the player's lasting progress and options in one serializable SaveFile and exposes it
 * through the static SaveData facade. SaveData holds a single SaveFile that starts as a freshly
 * initialized one, is replaced once by Load, and is written back by Save only when something
 * changed. SaveFile tracks changes with its own isDirty flag plus the dirty flags of the flag
 * dictionaries and deck slots, and it clears them all after a write. The file is a BinaryFormatter
 * stream of the whole SaveFile passed through a DES CryptoStream. On load, a missing or unreadable
 * file yields a default save, and a version mismatch marks the data to be rewritten.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Security.Cryptography;
using System.IO;


/// <summary>
/// BinaryFormatter writes every field not marked NonSerialized, private ones included. Fields
/// tagged OptionalField may be absent from files written by older versions; such fields keep the
/// values that OnDeserializing assigns.
/// </summary>
[Serializable]
public class SaveFile
{
	/// <summary>
	/// Size of charUnlock; UnlockChar refuses any index at or above it.
	/// </summary>
	private const int MAX_CHAR_NUMBER = 256;
	private const int DECK_SAVESLOT_SIZE = 10;
	/// <summary>
	/// hasScenarioShown holds flags only for scenarios 0 to 15.
	/// </summary>
	private const int SCENARIO_BIT_LENGTH = 16;
	private const int ONMYO_PARTS_LENGTH = 32;
	/// <summary>
	/// Count of user onmyo slots. onmyoSaveData has one more element: index 0 holds the last used
	/// setting, so user slot n lives at element n+1.
	/// </summary>
	public const int ONMYO_SLOT_SIZE = 10;

	/// <summary>
	/// After a load this is compared with currentSaveDataVersion; Init stamps it with the current
	/// value.
	/// </summary>
	public int version;

	public string playerName;

#region BattleResultRecord
	public int winCount;
	public int loseCount;
	public int drawCount;
#endregion


	/// <summary>
	/// One bit per flat character index. Init creates it, so it is null on a SaveFile built with
	/// the parameterless constructor until Init runs.
	/// </summary>
	private System.Collections.BitArray charUnlock;

	public float volumeBGM;
	public float volumeSE;

	private System.Collections.BitArray hasScenarioShown;
	/// <summary>
	/// Keyed by scenario, with the chapter number as the bit index, the same scheme chapterFlags
	/// uses.
	/// </summary>
	private DictionaryBit32<short> hasChapterShown;
	/// <summary>
	/// Keyed by EventFlagKey(scenario, chapter), with the achievement index as the bit index.
	/// </summary>
	private DictionaryBit32<short> eventFlags = new DictionaryBit32<short>();
	private DictionaryBit32<short> chapterFlags = new DictionaryBit32<short>(); //unlocked chapter
	/// <summary>
	/// Init and OnDeserializing fill every element, so IsDirty and DoneSave can walk all the slots
	/// without null checks.
	/// </summary>
	private DeckSaveData[] partyData = new DeckSaveData[DECK_SAVESLOT_SIZE];
	public string lastConnectedIP = string.Empty;
	[OptionalField(VersionAdded=2)]
	private bool useNAT;
	[OptionalField(VersionAdded=2)]
	private string masterServerAddr = string.Empty;
	[OptionalField(VersionAdded=2)]
	private string natFacilitatorAddr = string.Empty;
	[OptionalField(VersionAdded=2)]
	private bool startWithBirdview = false;
	[OptionalField(VersionAdded=3)]
	private bool allowSpectateByDefault = false;
	[OptionalField(VersionAdded=2)]
	private bool pauseWhenLostFocus = true;

	[OptionalField(VersionAdded=4)]
	private System.Collections.BitArray hasOnmyoPartsYIN = new System.Collections.BitArray(ONMYO_PARTS_LENGTH);
	[OptionalField(VersionAdded=4)]
	private System.Collections.BitArray hasOnmyoPartsYAN = new System.Collections.BitArray(ONMYO_PARTS_LENGTH);
	[OptionalField(VersionAdded=4)]
	private OnmyoDama.Settings[] onmyoSaveData = new OnmyoDama.Settings[ONMYO_SLOT_SIZE+1];


	/// <summary>
	/// Load stamps every loaded file with this value and marks the file dirty when its stored
	/// version differs.
	/// </summary>
	[NonSerialized]
	static readonly int currentSaveDataVersion = 4;
	/// <summary>
	/// Raised by the setters and mutators and cleared only by DoneSave. Because it is
	/// NonSerialized, a freshly loaded file starts clean.
	/// </summary>
	[NonSerialized]
	private bool isDirty;



	/// <summary>
	/// GetFilename appends this name after the application data folder and a UTG subfolder.
	/// </summary>
	[NonSerialized]
	private static readonly string filename = "/thbsave.dat";
	/// <summary>
	/// These two strings are read as ASCII bytes to form the DES key and IV in both Save and Load,
	/// so the two methods must use the same strings.
	/// </summary>
	[NonSerialized]
	private static readonly string keycode64 = "KEY-HERE";
	[NonSerialized]
	private static readonly string ivcode64 = "IV--HERE";

	/// <summary>
	/// Each setter ORs in whether the value changed, so setting a field back to its old value does
	/// not cancel a pending save.
	/// </summary>
	public string PlayerName {
		get { return playerName; }
		set
		{
			isDirty |= (playerName != value);
			playerName = value;
		}
	}
	public float VolumeBGM{
		get{return volumeBGM;}
		set{
			// The float comparison is exact, so any different value marks the file dirty, however
			// small the change.
			isDirty |= !(volumeBGM == value);
			volumeBGM = value;
		}
	}
	public float VolumeSE{
		get{return volumeSE;}
		set{
			isDirty |= !(volumeSE == value);
			volumeSE = value;
		}
	}
	public string LastConnectedIP{
		get{return lastConnectedIP;}
		set{
			isDirty |= (lastConnectedIP != value);
			lastConnectedIP = value;
		}
	}
	public bool UseNAT{
		get{return useNAT;}
		set{
			isDirty |= !useNAT.Equals(value);
			useNAT = value;
		}
	}

	public string MasterServerAddr{
		get{return masterServerAddr;}
		set{
			isDirty |= (masterServerAddr != value);
			masterServerAddr = value;
		}
	}

	public string NatFacilitatorAddr {
		get{return natFacilitatorAddr;}
		set{
			isDirty |= (natFacilitatorAddr != value);
			natFacilitatorAddr = value;
		}
	}

	public bool StartWithBirdview {
		get { return startWithBirdview; }
		set
		{
			isDirty |= !startWithBirdview.Equals(value);
			startWithBirdview = value;
		}
	}
	public bool PauseWhenLostFocus {
		get{ return pauseWhenLostFocus; }
		set{
			isDirty |= !pauseWhenLostFocus.Equals(value);
			pauseWhenLostFocus = value;
		}
	}
	public bool AllowSpectateByDefault {
		get { return allowSpectateByDefault; }
		set
		{
			isDirty |= !allowSpectateByDefault.Equals(value);
			allowSpectateByDefault = value;
		}
	}
#region DirtyFlag
	/// <summary>
	/// Checks the main flag and the two flag dictionaries first, then scans the deck slots. A dirty
	/// slot is stored into isDirty, so later reads return true without rescanning until DoneSave.
	/// </summary>
	public bool IsDirty
	{
		get
		{
			if( isDirty ||
				eventFlags.IsDirty ||
				chapterFlags.IsDirty )
				return true;

			for( int i=0 ; i<DECK_SAVESLOT_SIZE ; ++i)
			{
				if(partyData[i].IsDirty)
				{
					isDirty=true;
					break;
				}
			}

			return isDirty;
		}
	}
	
	/// <summary>
	/// Save calls this after the file has been written. It resets every dirty flag, including each
	/// deck slot's flag through DeckSaveData.DoneSave.
	/// </summary>
	void DoneSave(){
		isDirty=false;
		eventFlags.IsDirty=false;
		chapterFlags.IsDirty=false;
		hasChapterShown.IsDirty=false;
		for(int i=0;i<DECK_SAVESLOT_SIZE;++i){
			partyData[i].DoneSave();
		}
	}
#endregion

	/// <summary>
	/// Runs before the stored values are applied, on an object whose constructor and field
	/// initializers never ran. It sets defaults so that any field missing from an older file ends
	/// with these values instead of null or zero.
	/// </summary>
	[OnDeserializing]	//serializableの新規フィールド追加によりnull
	void OnDeserializing( StreamingContext context )
	{
		partyData = new DeckSaveData[DECK_SAVESLOT_SIZE];
		for(int i=0;i<DECK_SAVESLOT_SIZE;++i){
			partyData[i]=new DeckSaveData();
		}

		volumeBGM = 0.5f;
		volumeSE = 0.5f;

		useNAT = false;
		lastConnectedIP = string.Empty;
		masterServerAddr = string.Empty;
		natFacilitatorAddr = string.Empty;
		startWithBirdview = false;
		pauseWhenLostFocus = true;
		allowSpectateByDefault = false;
		// chapterFlags and hasChapterShown are still null here. ClearScenarioUnlockFlags therefore
		// creates hasScenarioShown and hasChapterShown, skips chapterFlags, and any stored values
		// then overwrite them.
		ClearScenarioUnlockFlags();
		ClearOnmyoParts();
		// Element 0 gets an empty Settings with both indices 0, and the user slots stay null. When
		// the file has stored onmyo data, that array replaces this one.
		onmyoSaveData = new OnmyoDama.Settings[ONMYO_SLOT_SIZE+1];
		for(int i=0;i<onmyoSaveData.Length;++i){
			onmyoSaveData[i]=null;
		}
		onmyoSaveData[0]=new OnmyoDama.Settings();
	}

	/// <summary>
	/// Leaves charUnlock, hasScenarioShown, hasChapterShown and the deck slots unset, so Init must
	/// run before the object is used.
	/// </summary>
	public SaveFile()
	{
	}
	public SaveFile(bool init)
	{
		if(init){
			Init();
		}
	}
	/// <summary>
	/// Resets to a new-game state: the current version, two starting characters, scenario 0 chapter
	/// 0 open and shown, empty decks, default options and no onmyo parts. The win, lose and draw
	/// counts are not changed.
	/// </summary>
	public void Init()
	{
		version = currentSaveDataVersion;

		playerName = string.Empty;
		charUnlock = new System.Collections.BitArray(MAX_CHAR_NUMBER);
		charUnlock.Set(0, true); // 魔理沙
		charUnlock.Set(2, true); // レミリア
		// Creates event flag entries ahead of time for scenario 0, chapters 0 to 7, which are keys
		// 0 to 7.
		for( int i=0 ; i<8 ; ++i )
			eventFlags.Reserve( EventFlagKey(0, i) );
		chapterFlags[0,0] = true;
		for( int i=0 ; i<DECK_SAVESLOT_SIZE ; ++i )
			partyData[i] = new DeckSaveData();

		volumeBGM = 0.5f;
		volumeSE = 0.5f;

		useNAT = false;
		lastConnectedIP = string.Empty;
		masterServerAddr = string.Empty;
		natFacilitatorAddr = string.Empty;
		startWithBirdview = false;
		pauseWhenLostFocus = true;
		allowSpectateByDefault = false;

		ClearScenarioUnlockFlags();
		ClearOnmyoParts();
		for(int i=0;i<onmyoSaveData.Length;++i){
			onmyoSaveData[i]=null;
		}
		onmyoSaveData[0]=new OnmyoDama.Settings();
	}

	/// <summary>
	/// Asks for the application data folder without checking that it exists, turns backslashes into
	/// forward slashes, and appends UTG and the file name. Save creates the directory when it is
	/// missing.
	/// </summary>
	private static string GetFilename()
	{
		string documentPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify);
		return documentPath.Replace("\\", "/") + "/UTG" + filename;
	}

	/// <summary>
	/// FileMode.Create truncates any earlier file. Disposing the CryptoStream flushes the final
	/// padded block before the file closes. DoneSave runs only after both streams are disposed, so
	/// an exception during the write leaves the data dirty for a later attempt.
	/// </summary>
	public void Save()
	{
		string path = GetFilename();

		string dir = System.IO.Path.GetDirectoryName(path);
		if(!System.IO.Directory.Exists(dir)){
			System.IO.Directory.CreateDirectory(dir);
		}
		
		// enc for file save
		var des = new DESCryptoServiceProvider();
		using (FileStream fs = File.Open(path, FileMode.Create))
		using (CryptoStream cs = new CryptoStream(fs, des.CreateEncryptor(
			Encoding.ASCII.GetBytes(keycode64), Encoding.ASCII.GetBytes(ivcode64)), CryptoStreamMode.Write))
		{

			BinaryFormatter bf = new BinaryFormatter();
			bf.Serialize(cs, this);
		}
		DoneSave();
	}

	/// <summary>
	/// Never returns null. A missing file, a decryption failure, a deserialization failure, or a
	/// stream whose object is not a SaveFile each yield a freshly initialized SaveFile. Exceptions
	/// of other types, such as I/O errors, are not caught here.
	/// </summary>
	public static SaveFile Load()
	{
		SaveFile file = null;
		string path = GetFilename ();

		if (File.Exists (path) == false)
			return new SaveFile (true);

		try
		{
			var des = new DESCryptoServiceProvider();
			using (FileStream fs = File.Open(path, FileMode.Open))
			using (CryptoStream cs = new CryptoStream(fs, des.CreateDecryptor(
				Encoding.ASCII.GetBytes(keycode64), Encoding.ASCII.GetBytes(ivcode64)), CryptoStreamMode.Read))
			{
				BinaryFormatter bf = new BinaryFormatter();
				try
				{
					file = bf.Deserialize(cs) as SaveFile;
				}
				catch (SerializationException)
				{
					file=new SaveFile(true);
				}
			}
		}
		catch (CryptographicException)
		{
			file=new SaveFile(true);
		}
		if(file!=null){
			// Check Version
			if( file.version != currentSaveDataVersion ){
				Debug.LogWarning("SaveData Version Mismatch! - app ver:"+currentSaveDataVersion+" != dat ver:"+file.version );
				file.isDirty = true;	// re-save data when next exit
				file.version = currentSaveDataVersion;
			}
		}else{
			file=new SaveFile(true);
		}
		return file;
	}

	/// <summary>
	/// Returns the index of the first empty deck slot, or -1 when all DECK_SAVESLOT_SIZE slots are
	/// in use; SaveData.IsSlotFull relies on that -1.
	/// </summary>
	public int GetEmptySlot()
	{
		return Array.FindIndex(partyData, x => x.IsEmpty);
	}
	public bool IsEmptySlot(int index)
	{
		return partyData[index].IsEmpty;
	}
	public DeckSaveData GetDeckData(int index)
	{
		return partyData[index];
	}
	/// <summary>
	/// The slot is emptied through DeckSaveData, and the IsDirty getter picks up that slot's dirty
	/// flag.
	/// </summary>
	public void CleanSlot(int index)
	{
		partyData[index].Clean();
	}

	/// <summary>
	/// An out-of-range index reads as locked instead of throwing.
	/// </summary>
	public bool IsCharUnlocked(int index)
	{
		return (0 <= index && index < charUnlock.Count) ? charUnlock.Get(index) : false;
	}
	public void UnlockChar(int index)
	{
		if (index >= charUnlock.Count)
		{
			Debug.LogError("CharUnlock flags is run out.");
			return;
		}
		// Returns before touching isDirty when the character is already unlocked, so repeated
		// unlocks do not force a save.
		if (IsCharUnlocked(index))
			return;

		charUnlock.Set(index, true);
		isDirty=true;
	}

#region EventFlag
	/// <summary>
	/// Packs scenario and chapter into one short, so scenario 2, chapter 5 gives 205. Distinct
	/// pairs give distinct keys only while chapter stays below 100. SaveData.IsAchivementSafeRange
	/// keeps both values at 98 or less, so the largest key is 9898.
	/// </summary>
	short EventFlagKey( int scenario, int chapter)
	{
		return (short)(scenario*100 + chapter);
	}

	public bool IsEventFlagOpen(int scenario, int chapter, int index)
	{
		return eventFlags[ EventFlagKey(scenario, chapter), index];
	}
	/// <summary>
	/// Does not set isDirty itself; the IsDirty getter checks eventFlags.IsDirty instead.
	/// </summary>
	public void OpenEventFlag(int scenario, int chapter, int index)
	{
		eventFlags[ EventFlagKey(scenario, chapter), index] = true;
	}

	/// <summary>
	/// Reads the per-chapter unlock flag. Init and ClearScenarioUnlockFlags set scenario 0 chapter
	/// 0.
	/// </summary>
	public bool IsScenarioUnlocked(int scenario, int chapter)
	{
		return chapterFlags[ (short) scenario, chapter ];
	}
	/// <summary>
	/// Precondition: scenario must lie within hasScenarioShown's 16 bits, that is 0 to 15.
	/// </summary>
	public bool HasScenarioAlreadyShown(int scenario)
	{
		return hasScenarioShown.Get(scenario);
	}
	public void RaiseSenarioShownFlag(int scenario)
	{
		hasScenarioShown.Set(scenario, true);
		isDirty=true;
	}
	public bool HasChapterAlreadyShown(int scenario, int chapter)
	{
		return hasChapterShown[ (short) scenario, chapter ] ;
	}
	public void RaiseChapterShownFlag(int scenario, int chapter)
	{
		hasChapterShown[ (short) scenario, chapter ] = true;
		isDirty=true;
	}
	/// <summary>
	/// Opens the chapter, then notifies TitleBgSelector only if the chapter has not been shown.
	/// Chapter 0 is marked shown first, so unlocking (3, 0) never notifies, while unlocking an
	/// unseen (3, 2) does. The unlock itself reaches a save through chapterFlags.IsDirty, not
	/// isDirty.
	/// </summary>
	public void UnlockScenario(int scenario, int chapter)
	{
		chapterFlags[ (short)scenario, chapter] = true;
		if( chapter == 0 )
			RaiseChapterShownFlag( scenario, chapter );
		if( HasChapterAlreadyShown(scenario, chapter) == false)
			TitleBgSelector.UpdateScenarioUnlock(scenario, chapter );
	}
	/// <summary>
	/// Clears both the unlock flag and the shown flag, so a later UnlockScenario on a chapter other
	/// than 0 notifies TitleBgSelector again.
	/// </summary>
	public void LockScenario(int scenario, int chapter)
	{
		chapterFlags[ (short)scenario, chapter] = false;
		hasChapterShown[ (short)scenario, chapter] = false;
	}
	/// <summary>
	/// Afterwards only scenario 0 chapter 0 is unlocked and shown. Each collection is created when
	/// null and cleared otherwise, except chapterFlags, which is only cleared when it already
	/// exists.
	/// </summary>
	public void ClearScenarioUnlockFlags()
	{
		if( chapterFlags!=null ){
			chapterFlags.Clear();
			chapterFlags[0,0] = true;	// シナリオ１だけ最初からあける
		}
		if(hasScenarioShown==null){
			hasScenarioShown = new BitArray( SCENARIO_BIT_LENGTH );
		}else{
			hasScenarioShown.SetAll(false);
		}
		hasScenarioShown.Set(0, true);	// シナリオ１だけ最初からあける
		if(hasChapterShown==null){
			hasChapterShown=new DictionaryBit32<short>();
		}else{
			hasChapterShown.Clear();
		}
		hasChapterShown[0,0]=true;
	}
#endregion
	/// <summary>
	/// Valid indices are 0 to 31, the ONMYO_PARTS_LENGTH bits.
	/// </summary>
	public bool HasOnmyoPartsYIN(int index)
	{
		return hasOnmyoPartsYIN.Get(index);
	}
	public bool HasOnmyoPartsYAN(int index)
	{
		return hasOnmyoPartsYAN.Get(index);
	}
	public void ObtainOnmyoPartsYIN(int index)
	{
		hasOnmyoPartsYIN.Set(index, true);
		isDirty=true;
	}
	public void ObtainOnmyoPartsYAN(int index)
	{
		hasOnmyoPartsYAN.Set(index, true);
		isDirty=true;
	}
	/// <summary>
	/// Creates the bit arrays when they are null, as happens when OnDeserializing calls this, then
	/// clears every bit.
	/// </summary>
	public void ClearOnmyoParts()
	{
		if(hasOnmyoPartsYIN==null){
			hasOnmyoPartsYIN=new BitArray(ONMYO_PARTS_LENGTH);
		}
		hasOnmyoPartsYIN.SetAll(false);
		if(hasOnmyoPartsYAN==null){
			hasOnmyoPartsYAN=new BitArray(ONMYO_PARTS_LENGTH);
		}
		hasOnmyoPartsYAN.SetAll(false);
	}
	/// <summary>
	/// Returns a copy, so callers can edit it without changing the stored setting; the result is
	/// null when nothing is stored.
	/// </summary>
	public OnmyoDama.Settings GetLastOnmyoSetting()
	{
		return (onmyoSaveData[0] != null)? onmyoSaveData[0].Clone() : null;
	}
	/// <summary>
	/// Stores the passed object itself, not a copy. A null argument is accepted, and
	/// GetLastOnmyoSetting then returns null.
	/// </summary>
	public void SetLastOnmyoSetting(OnmyoDama.Settings data)
	{
		onmyoSaveData[0]=data;
		isDirty=true;
	}
	/// <summary>
	/// User slot n, for n from 0 to ONMYO_SLOT_SIZE-1, maps to element n+1, and any other index
	/// gives null. Unlike GetLastOnmyoSetting, this returns the stored object, not a clone.
	/// </summary>
	public OnmyoDama.Settings GetOnmyoSaveData(int index)
	{
		return ( 0<=index && index < onmyoSaveData.Length-1 )? onmyoSaveData[index+1] : null;
	}
	/// <summary>
	/// Stores a clone, so later edits to data do not reach the save. An out-of-range index is
	/// ignored without marking the file dirty.
	/// </summary>
	public void SetOnmyoSaveData(int index, OnmyoDama.Settings data)
	{
		if ( 0<=index && index < onmyoSaveData.Length-1 ){
			onmyoSaveData[index+1]=(data!=null)? data.Clone() : null;
			isDirty=true;
		}
	}
};

/// <summary>
/// Static facade over the one SaveFile that the whole game shares.
/// </summary>
public class SaveData
{
	static private SaveFile saveFile;
	static bool isLoaded;

	/// <summary>
	/// Starts from an initialized default save, so any read made before Load returns new-game
	/// values.
	/// </summary>
	static SaveData()
	{
		saveFile = new SaveFile(true);
	}

	static public void Init()
	{
		saveFile.Init();
	}

	/// <summary>
	/// Limits indices to the characters in CharDataList.data, on top of the SaveFile's own bound.
	/// </summary>
	static public bool IsCharUnlocked(int index)
	{
		return (0 <= index && index < CharDataList.data.Length)? saveFile.IsCharUnlocked(index) : false;	// only valid index
	}
	static public void UnlockChar(int index)
	{
		if (0 <= index && index < CharDataList.data.Length)	// only valid index
			saveFile.UnlockChar(index);
	}
	/// <summary>
	/// CharDataList.IndexOf turns ch and ex into a flat index. A negative result fails the range
	/// check, so it reads as locked and unlocking it does nothing.
	/// </summary>
	static public bool IsCharUnlocked(CharType ch, int ex = 0)
	{
		return IsCharUnlocked(CharDataList.IndexOf(ch, ex));
	}
	static public void UnlockChar(CharType ch, int ex = 0)
	{
		UnlockChar(CharDataList.IndexOf(ch, ex));
	}

	static public bool IsScenarioUnlocked(int scenario, int chapter)
	{
		return saveFile.IsScenarioUnlocked(scenario, chapter);
	}
	static public bool HasScenarioAlreadyShown(int scenario)
	{
		return saveFile.HasScenarioAlreadyShown(scenario);
	}
	static public void RaiseScenarioShownFlag(int scenario)
	{
		saveFile.RaiseSenarioShownFlag(scenario);
	}
	static public bool HasChapterAlreadyShown(int scenario, int chapter)
	{
		return saveFile.HasChapterAlreadyShown(scenario, chapter);
	}
	static public void RaiseChapterShownFlag(int scenario, int chapter)
	{
		saveFile.RaiseChapterShownFlag(scenario, chapter);
	}
	static public void UnlockScenario(int scenario, int chapter)
	{
		saveFile.UnlockScenario(scenario, chapter);
	}
	/// <summary>
	/// Limits scenario and chapter to 0 to 98, which keeps EventFlagKey unique and within a short,
	/// and limits index to 0 to 31.
	/// </summary>
	static bool IsAchivementSafeRange(int scenario, int chapter, int index)
	{
		if (scenario < 0 || scenario >= 99) return false;
		if (chapter < 0 || chapter >= 99) return false;
		if (index < 0 || index >= 32) return false;
		return true;
	}
	/// <summary>
	/// Out-of-range arguments are ignored silently, and IsAchivementOpened reports them as not
	/// opened.
	/// </summary>
	static public void OpenAchivement(int scenario, int chapter, int index)
	{
		if( IsAchivementSafeRange(scenario, chapter, index) )
			saveFile.OpenEventFlag(scenario, chapter, index);
	}
	static public bool IsAchivementOpened(int scenario, int chapter, int index)
	{
		if ( IsAchivementSafeRange(scenario, chapter, index) )
			return saveFile.IsEventFlagOpen(scenario, chapter, index);
		return false;
	}


	static public string GetPlayerName()
	{
		return saveFile.PlayerName;
	}
	static public void SetPlayerName(string name)
	{
		saveFile.PlayerName = name;
	}
	static public float GetVolumeBGM(){
		return saveFile.VolumeBGM;
	}
	static public void SetVolumeBGM(float vol){
		saveFile.VolumeBGM = vol;
	}
	static public float GetVolumeSE(){
		return saveFile.VolumeSE;
	}
	static public void SetVolumeSE(float vol){
		saveFile.VolumeSE = vol;
	}
	
	/// <summary>
	/// A null stored value comes back as an empty string; the other address getters below do the
	/// same.
	/// </summary>
	static public string GetLastConnectedIP()
	{
		return (saveFile.LastConnectedIP != null)? saveFile.LastConnectedIP : string.Empty; 
	}
	static public void SetLastConnectedIP(string ip)
	{
		saveFile.LastConnectedIP = ip;
	}
	static public bool GetUseNatSetting()
	{
		return saveFile.UseNAT;	
	}
	static public void SetUseNatSetting(bool useNat)
	{
		saveFile.UseNAT = useNat;
	}
	static public string GetMasterServerAddr()
	{
		return (saveFile.MasterServerAddr != null)? saveFile.MasterServerAddr : string.Empty;
	}
	static public void SetMasterServerAddr(string ipAddr)
	{
		saveFile.MasterServerAddr = ipAddr;
	}
	static public string GetNatFacilitatorAddr()
	{
		return (saveFile.NatFacilitatorAddr != null)? saveFile.NatFacilitatorAddr : string.Empty;
	}
	static public void SetNatFacilitatorAddr(string ipAddr)
	{
		saveFile.NatFacilitatorAddr = ipAddr;
	}
	static public bool StartWithBirdview
	{
		get{return saveFile.StartWithBirdview; }
		set{saveFile.StartWithBirdview=value;}
	}
	static public bool PauseWhenLostFocus
	{
		get{return saveFile.PauseWhenLostFocus; }
		set{saveFile.PauseWhenLostFocus=value;}
	}
	static public bool AllowSpectateByDefault
	{
		get { return saveFile.AllowSpectateByDefault; }
		set { saveFile.AllowSpectateByDefault=value; }
	}

	/// <summary>
	/// Writes only when something changed and returns whether a write happened; SaveFile.Save is
	/// the write that runs without that check.
	/// </summary>
	static public bool Save()
	{
		if( saveFile.IsDirty )
		{
			saveFile.Save();
			return true;
		}
		return false;
	}
	/// <summary>
	/// Later calls do nothing until ForceReload clears isLoaded. Swapping in the loaded file
	/// discards any changes made to the default save before the first Load.
	/// </summary>
	static public void Load()
	{
		if(isLoaded)return;		//ロード済みなら再ロードしない
		SaveFile tmpFile=SaveFile.Load();
		if(tmpFile!=null){
			saveFile = tmpFile;
		}
		isLoaded = true;
	}
	static public void ForceReload()
	{
		isLoaded=false;
		Load();
	}

	static public DeckSaveData DeckData(int index)
	{
		return saveFile.GetDeckData(index);
	}

	static public int GetEmptySlot()
	{
		return saveFile.GetEmptySlot();
	}
	/// <summary>
	/// True when GetEmptySlot finds no empty deck slot and returns -1.
	/// </summary>
	static public bool IsSlotFull()
	{
		return (GetEmptySlot() < 0);
	}
	static public bool IsEmptySlot(int index)
	{
		return saveFile.IsEmptySlot(index);
	}
	static public void CleanSlot(int index)
	{
		saveFile.CleanSlot(index);
	}

	static public void ClearScenarioUnlockFlags()
	{
		saveFile.ClearScenarioUnlockFlags();
	}

	static public bool HasOnmyoPartsYIN(int index)
	{
		return saveFile.HasOnmyoPartsYIN(index);
	}
	static public void ObtainOnmyoPartsYIN(int index)
	{
		saveFile.ObtainOnmyoPartsYIN(index);
	}
	static public bool HasOnmyoPartsYAN(int index)
	{
		return saveFile.HasOnmyoPartsYAN(index);
	}
	static public void ObtainOnmyoPartsYAN(int index)
	{
		saveFile.ObtainOnmyoPartsYAN(index);
	}
	public static OnmyoDama.Settings GetLastOnmyoSetting()
	{
		return saveFile.GetLastOnmyoSetting();
	}
	static public void SetLastOnmyoSetting(OnmyoDama.Settings data)
	{
		saveFile.SetLastOnmyoSetting(data);
	}
	public static OnmyoDama.Settings GetOnmyoSaveData(int index)
	{
		return saveFile.GetOnmyoSaveData(index);
	}
	static public void SetOnmyoSaveData(int index, OnmyoDama.Settings data)
	{
		saveFile.SetOnmyoSaveData(index, data);
	}

	/// <summary>
	/// Round trip of one event flag: sets bit 31 for scenario 0 chapter 1, then logs bits 0, 30 and
	/// 31 before and after a save and reload. It calls SaveFile.Save directly, so the real save
	/// file is overwritten with a fresh default save.
	/// </summary>
	static public void Test()
	{
		int test = 31;
		SaveFile p = new SaveFile();
		p.Init();
		p.OpenEventFlag(0,1, test);

		Debug.Log( "flag:/"+p.IsEventFlagOpen(0,1, 0)+","+p.IsEventFlagOpen(0,1, test-1)+","+p.IsEventFlagOpen(0,1, test) );

		p.Save();

		SaveFile p2 = SaveFile.Load();

		Debug.Log( "flag:/"+p2.IsEventFlagOpen(0,1, 0)+","+p2.IsEventFlagOpen(0,1, test-1)+","+p2.IsEventFlagOpen(0,1, test) );
	}
}
