/*
 * Bobs an icon downward and back forever with a ping-pong iTween move started in Start. It shows
 * or hides the icon by switching its material colour between white and clear.
 */
using UnityEngine;

public class EventEnterIcon : MonoBehaviour {

	public float	MoveDelay;
	public float 	MoveTime = 0.2f;

	void Start() {
		iTween.MoveBy(
			gameObject, iTween.Hash(
				"y",			-0.8f,
				"easeType"		,"easeInExpo",
				"loopType"		,"pingPong",
				"time"			, MoveTime,
				"delay"			, MoveDelay,
				"ignoretimescale", true
			));
	}

	public void Clean() {
		Destroy(gameObject);
	}

	public void Show() {
		Hide(false);
	}

	public void Hide(bool tf) {
		renderer.material.color = tf ? Color.clear : Color.white;
	}
}
