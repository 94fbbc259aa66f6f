// Stand-in for EZ GUI's UIScrollList, UIListItem, UIListItemContainer and IUIListObject (items kept in order, nothing drawn).
using System.Collections.Generic;
using UnityEngine;

public interface IUIListObject
{
	int Index { get; set; }
}

// the list's items are children of its object; removed items are deactivated, or destroyed
public class UIScrollList : MonoBehaviour
{
	List<IUIListObject> items = new List<IUIListObject>();

	public IUIListObject SelectedItem { get; set; }

	// the object must carry a UIListItem or a UIListItemContainer
	public void AddItem(GameObject go)
	{
		var item = (IUIListObject)go.GetComponent<UIListItem>() ?? go.GetComponent<UIListItemContainer>();
		if (item == null) Debug.LogError("UIScrollList.AddItem: " + go.name + " is no list item");
		else InsertItem(item, items.Count, false);
	}

	public void InsertItem(IUIListObject item, int position, bool doEasing)
	{
		((Component)item).transform.parent = transform;
		items.Insert(position, item);
		if (item is UIListItem) ((UIListItem)item).List = this;
		Renumber();
	}

	public void RemoveItem(IUIListObject item, bool destroy, bool doEasing)
	{
		if (!items.Remove(item)) return;
		if (SelectedItem == item) SelectedItem = null;
		Renumber();
		GameObject go = ((Component)item).gameObject;
		if (destroy) Destroy(go);
		else go.SetActiveRecursively(false);
	}

	public void ClearList(bool destroy)
	{
		while (items.Count > 0) RemoveItem(items[0], destroy, false);
	}

	public void SetSelectedItem(int index) { SelectedItem = items[index]; }

	void Renumber()
	{
		for (int i = 0; i < items.Count; i++) items[i].Index = i;
	}
}

// a button-like list item; a tap selects it in its list
public class UIListItem : UIButton, IUIListObject
{
	public int Index { get; set; }
	public UIScrollList List { get; set; }

	protected override void Respond(POINTER_INFO.INPUT_EVENT evt)
	{
		base.Respond(evt);
		if (evt == POINTER_INFO.INPUT_EVENT.TAP && List != null) List.SelectedItem = this;
	}
}

// a list item made of several controls; controls whose Container it is pass it their input
public class UIListItemContainer : MonoBehaviour, IUIContainer, IUIListObject
{
	protected EZInputDelegate inputDelegate;

	public int Index { get; set; }

	public void AddInputDelegate(EZInputDelegate d) { inputDelegate += d; }

	public virtual void OnInput(POINTER_INFO ptr)
	{
		if (inputDelegate != null) inputDelegate(ref ptr);
	}
}
