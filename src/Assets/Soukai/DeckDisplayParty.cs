/*
 * Shows the combined stats of a two-character party. Set hides the whole object when both statuses
 * are empty. Otherwise it builds a PartySpec from the pair, writes each configured item's stat
 * into its DeckDisplayValue, and passes the party's skill list to specialIcons.
 */
using System;
using UnityEngine;

public class DeckDisplayParty : MonoBehaviour {
	public enum DisplayType {
		Cost,
		Hp,
		Attack,
		Defense,
		Intellect,
		Range,
		Speed
	};
	
	[Serializable]
	public class DisplayItem {
		public DisplayType displayType;
		public GameObject gameObject;
	}
	
	public DisplaySpecialIcons specialIcons;
	public DisplayItem[] items = new DisplayItem[0];
	
	// Display Cost, Status
	public void Set( CharStatus status1, CharStatus status2 ) {
		if( status1.IsEmpty() && status2.IsEmpty() ) {
			// Both statuses must be non-null, since IsEmpty is called on each.
			if( gameObject.active ) gameObject.SetActiveRecursively(false);
			return;
		}
		if( !gameObject.active ) gameObject.SetActiveRecursively(true);
		
		var party = new PartySpec( status1, status2 );
		
		foreach( var item in items ) {
			var go = item.gameObject;
			if( go == null ) continue;
			
			float value = 0;
			switch( item.displayType ) {
				case DisplayType.Cost:		value = party.cost;		break;
				case DisplayType.Hp:		value = party.hp;		break;
				case DisplayType.Attack:	value = party.attack;	break;
				case DisplayType.Defense:	value = party.defense;	break;
				case DisplayType.Intellect:	value = party.intellect;break;
				case DisplayType.Range:		value = party.range;	break;
				case DisplayType.Speed:		value = party.speed;	break;
			}
			
			DeckDisplayValue ddv = go.GetComponent<DeckDisplayValue>();
			// The float is truncated toward zero, so a combined 12.9 shows as 12.
			if( ddv	!= null ) ddv.Value = (int)value;
		}
		
		specialIcons.Set( party.skillList );
	}
}
