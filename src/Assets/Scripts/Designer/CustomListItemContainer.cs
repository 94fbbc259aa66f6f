/*
 * Forwards each pointer input to the input delegate when one is set.
 */
using UnityEngine;

public class CustomListItemContainer : UIListItemContainer
{
    public override void OnInput(POINTER_INFO ptr)
    {
        if (inputDelegate != null)
            inputDelegate(ref ptr);
    }
}
