/*
 * Bobs the object vertically around its starting local position on a sine wave. Because it
 * advances with BattleTime.deltaTime, it stops in place while battle time is paused.
 */
using System;
using UnityEngine;

public class AutoUpDown : MonoBehaviour {
	public float speed = 1.0f;
	public float range = 1.0f;
	public bool randomStart = false;
	
	private Vector3 iniPos;
	private float deltaTime;

	void Awake() {
		iniPos = transform.localPosition;

		if (randomStart) {
			// A random phase between 0 and 2π desynchronises several bobbing objects. For example,
			// with speed 1 and range 1, a phase of π/2 starts the object at +1.
			deltaTime = UnityEngine.Random.Range(0, Mathf.PI * 2);
		} else {
			deltaTime = BattleTime.time;
		}
	}

	void Update() {
		transform.localPosition = iniPos + new Vector3(0, Mathf.Sin(deltaTime * speed) * range, 0);
		deltaTime += BattleTime.deltaTime;
	}
}
