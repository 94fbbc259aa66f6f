/*
 * Hooks its UIButton in Start and passes its slot index to the registered callback on click,
 * ignoring slots with no save data.
 */
using UnityEngine;
using System;

public class SelectSaveSlot : MonoBehaviour 
{	
	private UIButton button;
	private int slot;

	Action<int> noticeMethod;

	// Use this for initialization
	void Start () 
	{
		button = gameObject.GetComponent<UIButton>();
		// Start must run before clicks arrive, because the button is looked up and hooked only
		// here.
		button.SetValueChangedDelegate(OnClick);
	}

	public void Init(int slot)
	{
		this.slot = slot;
	}

	public void SetClickDelegate(Action<int> del)
	{
		noticeMethod = del;
	}

	public void OnClick(IUIObject obj)
	{
		if (SaveData.IsEmptySlot(slot))
		{
			Debug.Log("Slot:" + slot + " is empty");
			return;
		}
		Debug.Log("Select:" + slot);

		if (noticeMethod != null)
			noticeMethod(slot);
	}
}
