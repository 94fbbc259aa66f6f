/*
 * Binds one scroll list entry to a CharStatus. Init must run before Status is set, because it
 * creates the drag data, registers the UIListItem callbacks and shows the empty status. A tap or
 * the start of a drag reports the character with both slots -1. A drag released onto a member slot
 * reports -1 and that slot.
 */
using UnityEngine;

public class DeckScrolllistItem : MonoBehaviour {
	public DeckDisplay[] deckDisplays = new DeckDisplay[0];
	public DeckDisplay variableValue;

	CharStatus status;
	UIListItem listItem;
	DeckDragDropData dragDropData;
	DeckDragDropDelegate dragDropDelegate;

	public CharStatus Status {
		get {
			return status;
		}
		set {
			// The comparison is by reference; assigning the same status again does not refresh the
			// displays.
			if( status != value ) SetStatus( value );
		}
	}

	public void Init() {
		dragDropData = new DeckDragDropData( null );
		listItem = gameObject.GetComponent<UIListItem>();
		listItem.AddDragDropDelegate( OnDragDrop );		
		listItem.AddValueChangedDelegate( OnValueChanged );
		listItem.Data = dragDropData;
		
		SetStatus( CharDBHolder.emptyStatus );
	}
	
	void SetStatus( CharStatus value )
	{
		dragDropData.Status = status = value;
		foreach( var display in deckDisplays ) display.Status = status;
		variableValue.Status = status;
	}
	
	/// <summary>
	/// Resets the collider's height to 4 every frame and keeps its x and z.
	/// </summary>
	void LateUpdate() {
		var boxCollider = (BoxCollider)collider;
		boxCollider.size = new Vector3( boxCollider.size.x, 4, boxCollider.size.z );
	}
	
	public void ChangeVariableValueType( DeckDisplay.DisplayType type ) {
		variableValue.Type = type;
	}
	
	public void SetDragDropDelegate( DeckDragDropDelegate del ) {
		dragDropDelegate = del;
	}
	
	protected void SendDragDropMessage( int fromSlot, int toSlot, CharStatus status ) {
		if( dragDropDelegate != null ) dragDropDelegate( fromSlot, toSlot, status );
	}
	
	void OnValueChanged( IUIObject obj )
	{
		// The delegate is called without a null check, so SetDragDropDelegate must be called
		// before the item can be tapped.
		dragDropDelegate( -1, -1, status );
	}
	
	void OnDragDrop( EZDragDropParams parms ) {
		switch( parms.evt ) {
			case EZDragDropEvent.Begin:
				var sender = DeckDragDropData.GetSender( parms );
				if( !IsValidSender( sender ) ) return;
				SendDragDropMessage( -1, -1, sender.Status );
				break;
				
			case EZDragDropEvent.CancelDone:
				sender = DeckDragDropData.GetSender( parms );
				if( !IsValidSender( sender ) ) return;
				var receiver = DeckDragDropData.GetReceiver( parms );
				if( !IsValidReceiver( receiver ) ) return;
				SendDragDropMessage( -1, receiver.Slot, sender.Status );
				break;
		}
	}
	
	protected bool IsValidSender( DeckDragDropData sender ) {
		if( sender == null || sender.Status == null ) return false;
		return true;
	}
	
	protected bool IsValidReceiver( DeckDragDropData receiver ) {
		// Only member slots accept a drop from the list; drops back onto the list are ignored.
		if( receiver == null || receiver.Type != DeckDragDropDataType.MemberSlot ) return false;
		return true;
	}
}
