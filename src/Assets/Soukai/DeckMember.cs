/*
 * One deck slot in the party editor. Init gives it a fixed slot index, hooks the UIButton's drag
 * and click callbacks, and starts it empty. An empty status hides the slot and turns off dragging;
 * any other status shows it again. Drops and clicks are reported as (from, to, status) through the
 * DeckDragDropDelegate, and a right click calls the clear-slot action with the slot index.
 */
using System;
using UnityEngine;
using System.Collections;

public class DeckMember : MonoBehaviour {
	public DeckDisplay[] deckDisplays = new DeckDisplay[0];
	
	CharStatus status;
	bool isVisible;
	
	UIButton button;
	DeckDragDropData dragDropData;
	DeckDragDropDelegate dragDropDelegate;
	Action<int>	clearSlot;

	bool isDraggable = true;

	public CharStatus Status {
		get {
			return status;
		}
		set {
			if( status != value ) SetStatus( value );
		}
	}

	public bool IsDraggable {
		get {
			return isDraggable;
		}
		set {
			isDraggable = value;
			// The flag is applied only while the slot is visible. A hidden slot stays
			// non-draggable until Hide(false) applies the stored flag again.
			if (button && isVisible) {
				button.isDraggable = isDraggable;
			}
		}
	}
	
	void OnEnable()
	{
		// Pushes the status to the displays one frame after the object is enabled.
		StartCoroutine( updateIcon() );
	}

	public void SetClearSlotDelegate (Action<int> action)
	{
		clearSlot = action;
	}
	
	void OnMouseOver()
	{
		if( Input.GetMouseButtonDown(1) )
		{
			// No null check is made, so SetClearSlotDelegate must be called before the slot can be
			// right-clicked.
			clearSlot.Invoke( dragDropData.Slot );
		}
	}
	
	System.Collections.IEnumerator updateIcon() {
		yield return null;
		if( status != null ) {
			foreach( var display in deckDisplays ) display.Status = status;
		}
	}
	
	public void Init( int slot ) {
		dragDropData = new DeckDragDropData( slot, null );
		button = gameObject.GetComponent<UIButton>();
		button.AddDragDropDelegate( OnDragDrop );
		button.AddValueChangedDelegate( OnValueChanged );
		button.Data = dragDropData;

		// バネ打ち消し
		button.cancelDragEasing = (EZAnimation.EASING_TYPE)(-1);
		button.cancelDragDuration = 0;
		
		isVisible = true;
		SetStatus( CharDBHolder.emptyStatus );
	}

	/// <summary>
	/// Acts only when the visibility actually changes. Hide is broadcast to the children, and
	/// dragging is turned off while hidden.
	/// </summary>
	public void Hide( bool bHide )
	{
		if (!bHide) {
			if (!isVisible) {
				isVisible = true;
				BroadcastMessage( "Hide", false, SendMessageOptions.DontRequireReceiver );
				button.isDraggable = isDraggable;
			}
		} else {
			if (isVisible) {
				isVisible = false;
				BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
				button.Hide(false);
				button.isDraggable = false;
			}
		}
	}

	void SetStatus( CharStatus value )
	{
		// value must be non-null, since IsEmpty is called on it before anything is stored.
		Hide( value.IsEmpty() );
		dragDropData.Status = status = value;
		foreach( var display in deckDisplays ) display.Status = status;
	}
	
	void OnValueChanged( IUIObject obj )
	{
		if( status.IsEmpty() ) return;
		if( dragDropDelegate != null ) {
			// A click reports the slot's own index as both from and to.
			dragDropDelegate( dragDropData.Slot, dragDropData.Slot, status );
		}
	}
	
	public void SetDragDropDelegate( DeckDragDropDelegate del ) {
		dragDropDelegate = del;
	}
	
	protected void SendDragDropMessage( int fromSlot, int toSlot, CharStatus status ) {
		if( dragDropDelegate != null ) dragDropDelegate( fromSlot, toSlot, status );
	}
	
	public void OnDragDrop( EZDragDropParams parms )
	{
		if( parms.evt == EZDragDropEvent.CancelDone ) {
			var sender = DeckDragDropData.GetSender( parms );
			if( !IsValidSender( sender ) ) return;
			var receiver = DeckDragDropData.GetReceiver( parms );
			if( !IsValidReceiver( receiver ) ) return;
				
			// A drop on the list reports (-1, sender slot, emptyStatus), which empties that slot.
			// A drop on another slot reports a move from the sender's slot to the receiver's.
			switch( receiver.Type ) {
				case DeckDragDropDataType.ScrollList:
					// 編成部屋からリストへ
					SendDragDropMessage( -1, sender.Slot, CharDBHolder.emptyStatus );
					break;
					
				case DeckDragDropDataType.MemberSlot:
					// 編成部屋内で交換
					SendDragDropMessage( sender.Slot, receiver.Slot, sender.Status );
					break;
					
				default:
					return;
			}
		}
	}
	
	protected bool IsValidSender( DeckDragDropData sender ) {
		// Only a non-empty member slot can start a drop handled here; data from list items is
		// ignored.
		if( sender == null || sender.Status.IsEmpty() || sender.Type != DeckDragDropDataType.MemberSlot ) return false;
		return true;
	}
	
	protected bool IsValidReceiver( DeckDragDropData receiver ) {
		if( receiver == null ) return false;
		return true;
	}
}
