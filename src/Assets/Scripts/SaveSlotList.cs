/*
 * Builds a scroll list of ten save slots, each with select and delete buttons and a six-member
 * preview. Open stores a one-shot callback and refreshes every preview from SaveData. Selecting a
 * slot passes its index to that callback and closes the list, while deleting clears, redraws and
 * persists that slot. Empty slots move their preview under dummyRoot, so the item shows no
 * members.
 */
using UnityEngine;
using System;

public class SaveSlotList : MonoBehaviour 
{
	/// <summary>
	/// labels needs at least this many entries, because SetupItems indexes it once per item.
	/// </summary>
	private const int ITEM_LEN = 10;
	private SoundManager sman;
	public GameObject scrollItemPrefab;
	public GameObject[] labels;
	public GameObject dummyRoot;

	public AudioClip selected;

	private UIScrollList list;
	private GameObject[] items;
	private GameObject[] bases;

	private SlotMemberGuide[] memberSlots;

	Action<int> noticeMethod;

	// Use this for initialization
	void Start () 
	{
		sman = (SoundManager)FindObjectOfType(typeof(SoundManager));
		list = GetComponentInChildren<UIScrollList>();
		items = new GameObject[ITEM_LEN];
		bases = new GameObject[ITEM_LEN];
		memberSlots = new SlotMemberGuide[ITEM_LEN];
		// Create ScrollItems
		SetupItems();
	}

	private void SetupItems()
	{
		// Setup 10 ScrollItems
		for(int i = 0 ; i < ITEM_LEN ; ++i)
		{
			// Instanciate a new ScrollItem
			items[i] = (GameObject)Instantiate(scrollItemPrefab);
			// Get a parent of SlotMemberGuide
			var member = items[i].GetComponentInChildren<SlotMemberGuide>();
			// The preview's parent is kept in bases so that UpdateItem can reattach the preview
			// after it has been moved under dummyRoot.
			var root = member.transform.parent.gameObject;

			// Retain the parent of SlotMemberGuide
			bases[i] = root;
			// Retain SlotMemberGuide of scrollItem
			memberSlots[i] = member;

			// Select or delete button setup
			var select = root.GetComponentInChildren<SelectSaveSlot>();
			if( select )
			{
				select.Init(i);
				select.SetClickDelegate(OnSelect);
			}

			var delete = root.GetComponentInChildren<DeleteSlot>();
			if(delete)
			{
				delete.Init(i);
				delete.SetClickDelegate(OnRemove);
			}

			// Move label under the item root
			if( labels[i] )
				labels[i].transform.parent = root.transform;

			// Members under Slot
			var members = root.GetComponentsInChildren<DeckMember>();
			foreach (var m in members)
			{
				// A child name ending in a digit from 1 to 6 picks the slot (a name ending in 3
				// gives slot 2); other names are skipped.
				int index = getIndexFromGameObject(m.gameObject);
				if (1 <= index && index <= 6) {
					var slot = index - 1;
					m.Init(slot);
					// Previews are for display only, so dragging is switched off.
					m.IsDraggable = false;
				} 
			}

			list.AddItem(items[i]);
		}
	}

	private void UpdateItems()
	{
		for( int i = 0 ; i < ITEM_LEN ; i++ )
			UpdateItem(i);
	}

	private void UpdateItem(int index)
	{
		// If there is no save data
		if( SaveData.IsEmptySlot(index) )
		{
			memberSlots[index].transform.parent = dummyRoot.transform;
			memberSlots[index].transform.localPosition = new Vector3(0f,0f,0f);
			return;
		}

		// If there are saved data
		memberSlots[index].transform.parent = bases[index].transform;
		memberSlots[index].transform.localPosition = new Vector3(0f,0f,0f);

		// The reattached preview takes on the active state of its item root.
		memberSlots[index].gameObject.SetActiveRecursively(bases[index].active);

		var data = SaveData.DeckData(index).Load();
		for (int i = 0; i < 6; i++)
			memberSlots[index][i].Status = data[i];
	}

	int getIndexFromGameObject(GameObject go)
	{
		// Only the last character is parsed, so an index above 9 cannot be read and a non-digit
		// gives -1.
		string name = go.name.Substring(go.name.Length - 1, 1);
		int ret = 0;
		if (int.TryParse(name, out ret))
			return ret;
		return -1;
	}

	public void Open(Action<int> del)
	{
		noticeMethod = del;
		// Open SaveSlotList
		gameObject.transform.localPosition = new Vector3(0f,0f,0f);
		// Update items
		UpdateItems();
	}

	private void Close()
	{
		// Close SaveSlotList
		gameObject.transform.localPosition = new Vector3(200f,0f,0f);
	}

	void OnSelect(int slot)
	{
		// The callback runs once and is then cleared; a later select without a new Open only plays
		// the selected sound.
		if  ( noticeMethod != null)
		{
			noticeMethod(slot);
			noticeMethod = null;
		}
		else if (sman)
		{
			sman.PlaySE(selected);
		}
		Close();
	}

	void OnRemove(int slot)
	{
		if (sman)
			sman.CancelSE();
		// The slot is cleared, its item redrawn, and the save data then persisted.
		SaveData.CleanSlot(slot);
		UpdateItem(slot);
		SaveData.Save();
	}
}

public class SlotMemberGuide : MonoBehaviour
{
	DeckMember[] members;

	void Awake()
	{
		members = GetComponentsInChildren<DeckMember>();
	}

	/// <summary>
	/// Indexes the child DeckMembers in the order GetComponentsInChildren returned them in Awake;
	/// UpdateItem reads indices 0 to 5.
	/// </summary>
	public DeckMember this[int i]
	{
		get { return members[i]; }
	}
}
