/*
 * When another camera exists on wake, this one drops its tag, clears only depth, and mutes its
 * listener; otherwise the component removes itself.
 */
using UnityEngine;

public class DontClearIfExistOtherCamera : MonoBehaviour {
	// Use this for initialization
	void Awake () {
        foreach (Camera c in FindObjectsOfType(typeof(Camera))) {
            if (c != camera) {
                tag = string.Empty;
                camera.clearFlags = CameraClearFlags.Depth;
                GetComponent<AudioListener>().enabled = false;
                return;
            }
        }
        Destroy(this);
	}
}
