/*
 * Declares drag-and-drop source kinds and a bool-returning slot-move callback type.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public enum DeckDragDropDataType
{
    Unknown,
    ScrollList,
    MemberSlot,
}
public delegate bool DeckDragDropDelegate(int FromSlot, int ToSlot, CharStatus Id);
