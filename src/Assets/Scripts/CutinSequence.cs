/*
 * Base for cut-in steps; subclasses supply the Action coroutine.
 */
using UnityEngine;
using System.Collections;

public abstract class CutinSequence : MonoBehaviour {
    public bool isSelfDestructive;
    public abstract IEnumerator Action();
}
