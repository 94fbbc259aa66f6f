/*
 * Sets the rotation each frame to speed times Time.time degrees about the axis, in local or world
 * space. This replaces any rotation set elsewhere rather than adding to it.
 */
using UnityEngine;

public class AutoRotator : MonoBehaviour {
	public float speed = 1.0f;
	public Vector3 axis = Vector3.up;
	public bool isLocal = false;
	
	void LateUpdate() {
		if (isLocal) {
			transform.localRotation = Quaternion.AngleAxis(speed * Time.time, axis);
		} else {
			transform.rotation = Quaternion.AngleAxis(speed * Time.time, axis);
		}
	}
}
