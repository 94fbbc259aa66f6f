/*
 * Carries the drag-and-drop data for the deck editor and tells a member slot, which has a slot
 * index, apart from the scroll list, which uses slot -1. Both constructors replace a null status
 * with CharDBHolder.emptyStatus. GetSender reads the data of the dragged object. GetReceiver reads
 * the data of the UIButton on the drop target and returns null when there is no target, no button,
 * or data of another type.
 */
using System;

public class DeckDragDropData {
	public DeckDragDropData(int slot_, CharStatus status_) {
		Type = DeckDragDropDataType.MemberSlot;
		Slot = slot_;
		Status = status_ != null ? status_ : CharDBHolder.emptyStatus;
	}
	
	public DeckDragDropData(CharStatus status_) {
		Type = DeckDragDropDataType.ScrollList;
		Slot = -1;
		Status = status_ != null ? status_ : CharDBHolder.emptyStatus;
	}

	public DeckDragDropData() : this(null) {}
	
	public DeckDragDropDataType Type {
		get;
		private set;
	}
	
	public int Slot {
		get;
		private set;
	}
	
	public CharStatus Status  {
		get;
		set;
	}
	
	public static DeckDragDropData GetSender( EZDragDropParams parms ) 
	{
		var sender = parms.dragObj.Data as DeckDragDropData;
		return sender;
	}
	
	public static DeckDragDropData GetReceiver( EZDragDropParams parms ) 
	{
		if( parms.dragObj.DropTarget == null ) return null;		
		var receiverObj = parms.dragObj.DropTarget.GetComponent<UIButton>() as IEZDragDrop;
		if( receiverObj == null ) return null;
		var receiver = receiverObj.Data as DeckDragDropData;
		return receiver;
	}
}
