/*
 * A serializable saved deck. Each entry in member holds an index into CharDataList, or -1 for an
 * empty slot. IsEmpty marks a deck with nothing saved. IsDirty is set by Save and by Clean and
 * stays set until DoneSave. Load turns the indices back into statuses, filling slots with the
 * empty status where needed.
 */
using System;
using UnityEngine;

[System.Serializable()]
public class DeckSaveData {
	
	public DateTime dateTime;
	public int[] member = new int[GameConfig.NUM_MAX_DECKMEMBER];
	
	private bool isEmpty = true;
	public bool IsEmpty {
		get { return this.isEmpty; }
		private set { this.isEmpty = value; }
	}
	
	public bool IsDirty { get; private set; }
	public void DoneSave() { this.IsDirty = false; }
	
	[System.Runtime.Serialization.OnDeserialized]
	void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
	{
		// After deserialization, the deck counts as non-empty as soon as any of the first six
		// slots holds an index of 0 or more.
		for(int i = 0; i < 6; i++)
		{
			if(this.member[i] >= 0)
			{
				this.isEmpty = false;
				return;
			}
		}
	}
	
	public DeckSaveData ()
	{
		this.cleanImpl();
	}
	
	public void Clean()
	{
		// Cleaning a deck that is already empty does not mark it dirty.
		if(!this.IsEmpty)
		{
			cleanImpl();
			this.IsDirty = true;
		}
	}
	
	public void Save(DeckMember[] memberSlot)
	{
		for(int i = 0; i < GameConfig.NUM_MAX_DECKMEMBER; i++)
		{
			// memberSlot needs at least NUM_MAX_DECKMEMBER entries.
			var member = memberSlot[i].Status;
			if(!member.IsEmpty())
			{
				this.member[i] = CharDataList.IndexOf(member.charID);
			}
			else
			{
				this.member[i] = -1;
			}
		}
		this.dateTime = DateTime.Now;
		IsEmpty = false;
		this.IsDirty = true;
	}
	
	public CharStatus[] Load()
	{
		CharStatus[] result = new CharStatus[GameConfig.NUM_MAX_DECKMEMBER];
		for(int i = 0; i < GameConfig.NUM_MAX_DECKMEMBER; i++)
		{
			result[i] = CharDBHolder.emptyStatus;
		}
		
		// An empty deck returns all empty statuses without reading member.
		if(this.IsEmpty)
		{
			return result;
		}
		
		for(int i = 0; i < GameConfig.NUM_MAX_DECKMEMBER; i++)
		{
			var index = this.member[i];
			// A slot whose index fails SaveData.IsCharUnlocked keeps the empty status.
			if(SaveData.IsCharUnlocked(index))
			{
				result[i] = CharDBHolder.GetStatus(CharDataList.data[index]);
			}
		}
		
		return result;
	}
	
	private void cleanImpl()
	{
		this.IsEmpty = true;
		for(int i = 0;  i < GameConfig.NUM_MAX_DECKMEMBER; i++)
		{
			this.member[i] = -1;
		}
	}
}
