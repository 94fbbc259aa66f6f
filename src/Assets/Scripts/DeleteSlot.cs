/*
 * Passes its save slot index to a registered callback when clicked; if that slot has no save data,
 * it only logs.
 */
using UnityEngine;
using System;

public class DeleteSlot : MonoBehaviour 
{	
	private int slot;
	Action<int> noticeMethod;

	// Use this for initialization
	void Start () 
	{
	}

	public void Init(int slot)
	{
		this.slot = slot;
	}

	public void SetClickDelegate(Action<int> del)
	{
		noticeMethod = del;
	}

	public void OnClick()
	{
		if (SaveData.IsEmptySlot(slot))
		{
			Debug.Log("Slot:" + slot + " is empty");
			return;
		}
		Debug.Log("Delete:" + slot);

		if (noticeMethod != null)
			noticeMethod(slot);
	}
}
