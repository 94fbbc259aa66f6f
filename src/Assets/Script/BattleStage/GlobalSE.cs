/*
 * Lists four sound-effect identifiers, numbered zero to three in declaration order.
 */
using UnityEngine;


public enum EventSE
{
	Beep,
	Good,
	Bad,
	Unlock
}
