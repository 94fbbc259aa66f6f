/*
 * Holds the character currently picked in the deck screen and pushes it to every linked display
 * slot and to the special-skill icons whenever it changes.
 */
using UnityEngine;

public class DeckCurrentMember : MonoBehaviour {
	
	public DeckDisplay[] deckDisplays = new DeckDisplay[0];
	public DisplaySpecialIcons specialIcons;
	
	private CharStatus status;
	public CharStatus Status
	{
		get { return this.status; }
		set 
		{
			// Assigning the same status skips the refresh; Init calls SetID directly, so it always
			// refreshes.
			if(this.status != value)
			{
				this.SetID(value);
			}
		}
	}
	
	public void Init()
	{
		this.SetID(CharDBHolder.emptyStatus);
	}
	
	private void SetID(CharStatus value)
	{
		this.status = value;
		foreach(DeckDisplay itr in this.deckDisplays)
		{
			itr.Status = this.status;
		}
		
		this.specialIcons.Set(this.status.GetSpecialSkill());
	}
}
