/*
 * Keeps the list of selectable characters in the deck editor and its sort controls. Each character
 * gets one instantiated item that stays in itemList. RemoveItem only hides an entry, and
 * RestoreItem puts it back at its place in itemList's current order. Every sort button changes
 * sortType or sortDirectionAsc and then calls Sort, which sorts itemList and rebuilds the
 * UIScrollList from its visible entries. variableSortType is the stat chosen on the toggle button;
 * it also sets which stat each item shows, and drag results are forwarded to the delegate given
 * through SetDragDropDelegate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class DeckScrolllist : MonoBehaviour {
	private enum SortBy {
		Id,
		Name,
		Cost,
		Hp,
		Attack,
		Defense,
		Intellect,
		Range,
		Speed
	};
	
	/// <summary>
	/// When hide is set, the entry has been taken out of the UIScrollList but its object stays
	/// here, so it can be reinserted without being instantiated again.
	/// </summary>
	private class ListItem {
		public CharStatus status;
		public GameObject go;
		public bool hide;
		
		public ListItem(CharStatus status_, GameObject go_) {
			status = status_;
			go = go_;
			hide = false;
		}
	}
	
	// ソート用
	private class ItemComparer : IComparer<ListItem> {
		int orderScale;
		SortBy type;
		System.Reflection.FieldInfo fi;
		
		private ItemComparer() {
		}
		
		/// <summary>
		/// Id and Name flip the requested direction, while numeric sorts look up the CharStatus
		/// field by reflection. Compare returns y compared with x, so with asc true a numeric sort
		/// puts larger values first, while Id and Name put smaller ids and earlier ruby first.
		/// </summary>
		public ItemComparer(bool order_, SortBy type_) {
			bool order = order_;
			type = type_;
			fi = null;
			
			var statusType = typeof(CharStatus);
			switch (type) {
				case SortBy.Name:	order = !order;	break;
			case SortBy.Cost:	fi = statusType.GetField("cost");	break;
			case SortBy.Hp:	fi = statusType.GetField("hp");	break;
			case SortBy.Attack:	fi = statusType.GetField("attack");	break;
			case SortBy.Defense:	fi = statusType.GetField("defense");	break;
			case SortBy.Intellect:	fi = statusType.GetField("intellect");	break;
			case SortBy.Range:	fi = statusType.GetField("range");	break;
			case SortBy.Speed:	fi = statusType.GetField("speed");	break;
				default:	order = !order;	break;
			}
			
			orderScale = order ? 1 : -1;
		}
		
		public int Compare(ListItem x, ListItem y) {
			if( x == y ) return 0;
			
			int ret = 0;
			switch( type ) {
			case SortBy.Id :
					ret = y.status.charID.model - x.status.charID.model;
					break;
			case SortBy.Name :
				ret = y.status.ruby.CompareTo(x.status.ruby);
				break;
				
			default :
				// The reflected field is unboxed as float, so each named field must be declared
				// float for this cast to succeed.
				ret = ((float)fi.GetValue(y.status)).CompareTo((float)fi.GetValue(x.status));
					break;
			}
			
			if( ret != 0 ) return ret * orderScale;
			
				// Ties are ascending by model*100+status whatever the direction. For example,
				// model 3 status 2 (302) comes before model 3 status 5 (305).
				return (x.status.charID.model * 100 + x.status.charID.status) - (y.status.charID.model * 100 + y.status.charID.status);
			}
	}
	
	/// <summary>
	/// This becomes the active sort key only when sortType is set to it. It also chooses which stat
	/// each item displays.
	/// </summary>
	SortBy variableSortType = SortBy.Attack;
	List<ListItem> itemList = new List<ListItem>();
	
	// 設定項目
	public UIButton sortByCostButton;
	public UIStateToggleBtn sortByValueButton;
	public UIButton sortByNameButton;
	public UIButton sortAscButton;
	public UIButton sortDescButton;
	public UIButton sortResetButton;
	public UIButton listBase;
	public AudioClip sortButtonSE;
	public GameObject scrollItemPrefab;
	
	UIScrollList scrollList;
	DeckDragDropDelegate del;
	
	/// <summary>
	/// The default is Id, the enum's first value.
	/// </summary>
	SortBy sortType;
	bool sortDirectionAsc = true;
	
	public void Start()
	{
		scrollList = gameObject.GetComponent<UIScrollList>();
		// The list background carries ScrollList-typed data, so DeckMember treats a member dropped
		// here as a request to empty that slot.
		listBase.Data = new DeckDragDropData(null);
		
		RegisterButtonInvoke( sortByCostButton, "OnSortByCost" );
		sortByValueButton.AddValueChangedDelegate( OnSortByValueToggle );
		sortByValueButton.SetInputDelegate( OnInputValueToggle );
		// Takes the toggle's current state name; a name that matches no SortBy falls back to
		// Attack.
		variableSortType = FindVariableState( sortByValueButton.StateName );
		ChangeValueType();
		
		RegisterButtonInvoke( sortByNameButton, "OnSortByName" );
		
		RegisterButtonInvoke( sortAscButton, "OnAscButton" );
		RegisterButtonInvoke( sortDescButton, "OnDescButton" );
		RegisterButtonInvoke( sortResetButton, "OnResetButton" );
	}
	
	public void SetDragDropDelegate( DeckDragDropDelegate del_ ) {
		del = del_;
	}
	
	/// <summary>
	/// The button calls the handler by its name string, so the private handlers named in Start must
	/// keep those names.
	/// </summary>
	private void RegisterButtonInvoke( UIButton button, string methodName ) {
		button.scriptWithMethodToInvoke = this;
		button.methodToInvoke = methodName;
	}
	
	private void OnAscButton() {
		SoundManager.PlaySEIfExists(sortButtonSE);
		if( !sortDirectionAsc ) {
			sortDirectionAsc = true;
			Sort();
		}
	}
	
	private void OnDescButton() {
		SoundManager.PlaySEIfExists(sortButtonSE);
		if( sortDirectionAsc ) {
			sortDirectionAsc = false;
			Sort();
		}
	}
	
	private void OnResetButton() {
		SoundManager.PlaySEIfExists(sortButtonSE);
		// Sorts again only if the direction or the key actually changes back to ascending Id.
		if( !sortDirectionAsc || sortType != SortBy.Id ) {
			sortDirectionAsc = true;
			sortType = SortBy.Id;
			Sort();
		}
	}
	
	/// <summary>
	/// Pressing the active key again flips the direction. Choosing a new key keeps the current
	/// direction.
	/// </summary>
	private void OnSortByCost() {
		if( sortType != SortBy.Cost ) {
			sortType = SortBy.Cost;
		} else {
			sortDirectionAsc = !sortDirectionAsc;
		}
		
		SoundManager.PlaySEIfExists(sortButtonSE);
		Sort();
	}
	
	/// <summary>
	/// Moving the toggle to another stat changes the displayed stat and also makes it the active
	/// sort.
	/// </summary>
	private void OnSortByValueToggle( IUIObject obj ) {
		if( object.ReferenceEquals( obj, sortByValueButton ) ) {
			variableSortType = FindVariableState(sortByValueButton.StateName);
			ChangeValueType();
			SoundManager.PlaySEIfExists(sortButtonSE);
				sortType = variableSortType;
				Sort();
		}
	}
	
	/// <summary>
	/// When another key is active, a tap makes the stat now shown the sort key and changes evt away
	/// from TAP. When that stat is already the key, the tap passes through unchanged.
	/// </summary>
	private void OnInputValueToggle( ref POINTER_INFO ptr ) {
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			if( sortType != variableSortType ) {
				SoundManager.PlaySEIfExists(sortButtonSE);
				sortType = variableSortType;
				Sort();
				ptr.evt =POINTER_INFO.INPUT_EVENT.NO_CHANGE; // なんでもいいので、同じ値以外を設定
			}
		}
	}
	
	private SortBy FindVariableState( string name ) {
		SortBy[] sortOrders = (SortBy[])System.Enum.GetValues(typeof(SortBy));
		foreach( SortBy order in sortOrders ) if( order.ToString() == name ) return order;
		return SortBy.Attack;
	}
	
	private void OnSortByName() {
		if( sortType != SortBy.Name ) {
			sortType = SortBy.Name;
		} else {
			sortDirectionAsc = !sortDirectionAsc;
		}
		
		SoundManager.PlaySEIfExists(sortButtonSE);
		Sort();
	}
	
	/// <summary>
	/// Saves the selection, clears the scroll list, sorts itemList, re-adds only visible items,
	/// then restores the selection.
	/// </summary>
	public void Sort()
	{
		var selected = scrollList.SelectedItem;
		scrollList.ClearList(false);
		
		itemList.Sort( new ItemComparer(sortDirectionAsc, sortType) );
		
		foreach( var item in itemList ) {
			if( !item.hide ) {
				item.go.SetActiveRecursively(true);
				scrollList.AddItem( item.go );
			}
		}
		
		scrollList.SelectedItem = selected;
	}

	/// <summary>
	/// A status that is already listed, by reference, is restored rather than added twice.
	/// </summary>
	public void AddItem( CharStatus status ) {
		if( RestoreItemIfExist(status) ) return;
		
		var go = (GameObject)Instantiate(scrollItemPrefab);
		
		// setup
		var item = go.GetComponent<DeckScrolllistItem>();
		if( item != null ) {
			item.Init();
			item.Status = status;
			item.SetDragDropDelegate( OnDragDrop );
		}
		
		itemList.Add( new ListItem(status, go) );
		scrollList.AddItem( go );
	}
	
	protected bool RestoreItemIfExist( CharStatus status ) {
		var item = itemList.Find( p => p.status == status );
		if( item == null ) return false;
		if( item.hide ) RestoreItem( status );
		return true;
	}
	
	/// <summary>
	/// index counts the visible items before the match, so the item goes back at its place in
	/// itemList's order. Example: in [A visible, B hidden, C], restoring C inserts it at 1. The
	/// value type is sent again because ChangeValueType skips hidden items.
	/// </summary>
	public void RestoreItem( CharStatus status ) {
		int index = 0;
		foreach( var item in itemList ) {
			if( item.status == status ) {
				item.hide = false;
				item.go.SetActiveRecursively(true);
				
				var uiItem = item.go.GetComponent<UIListItem>();
				scrollList.InsertItem( uiItem, index, true );
				ChangeValueType(item.go);
				break;
			} else if( !item.hide ) {
				++index;
			}
		}
	}
	
	public void RemoveItem( CharStatus status ) {
		var item = itemList.Find( p => p.status == status );
		if( item != null && !item.hide ) {
			item.hide = true;
			
			var uiItem = item.go.GetComponent<UIListItem>();
			scrollList.RemoveItem( uiItem, false, true );
		}
	}

	public void SetSelectedItem ( CharStatus status)
	{
		{
			// Positions among the visible itemList entries match scroll list indices, because Sort
			// and RestoreItem keep both in the same order.
			var index = Enumerable.ToList(itemList.Where(x => x.hide == false)).FindIndex(x => x.status == status);
			if (0 <= index) {
				scrollList.SetSelectedItem(index);
			} else {
				scrollList.SelectedItem = null;
			}
		}
	}

	public void ChangeValueType() {
		var type = SortTypeToDisplayType( variableSortType );
		foreach( var item	in itemList ) {
			if( !item.hide ) {
				item.go.SendMessage( "ChangeVariableValueType", type );
			}
		}
	}
	
	void ChangeValueType(GameObject go) {
		var type = SortTypeToDisplayType(variableSortType);
		go.SendMessage( "ChangeVariableValueType", type );
	}
	
	/// <summary>
	/// Id, Name and Cost have no display type of their own and show Attack.
	/// </summary>
	private DeckDisplay.DisplayType SortTypeToDisplayType( SortBy inType ) {
		var type = DeckDisplay.DisplayType.Attack;
		switch( inType ) {
			case SortBy.Hp:				type = DeckDisplay.DisplayType.Hp;			break;
			case SortBy.Attack:			type = DeckDisplay.DisplayType.Attack;		break;
			case SortBy.Defense:		type = DeckDisplay.DisplayType.Defense;		break;
			case SortBy.Intellect:		type = DeckDisplay.DisplayType.Intellect;	break;
			case SortBy.Range:			type = DeckDisplay.DisplayType.Range;		break;
			case SortBy.Speed:			type = DeckDisplay.DisplayType.Speed;		break;
			
			default:	break;
		}
		return type;
	}
	
	/// <summary>
	/// Returns false when no delegate has been set.
	/// </summary>
	public bool OnDragDrop( int fromSlot, int toSlot, CharStatus status ) {
		if( del != null ) return del( fromSlot, toSlot, status );
		return false;
	}
}
