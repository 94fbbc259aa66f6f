/*
 * Fits a 4:3 viewport centred in any other screen shape, then removes itself so it runs only once.
 */
using UnityEngine;

public class ClipViewport : MonoBehaviour {
	
	// Use this for initialization
	void Awake() {
		float sw = Screen.width;
		float sh = Screen.height;
		float aspect = sh/sw;
		if (aspect != (3.0f/4.0f)) { 
			// For 1280x720, rh is 960, so the width is 0.75 and the offset is 0.125.
			float rh = sh/(3.0f/4.0f);
			float rd = rh/sw;
			float offs = (1.0f - rd)/2.0f;
			camera.rect = new Rect(offs, 0, rh/sw,1.0f); 
		}
		Destroy(this);
	}
}
