/*
 * Pulses the renderer's tint alpha around baseAlpha, keeping the tint colour read from the
 * material.
 */
using UnityEngine;

public class CursorBehaviour : MonoBehaviour {
	const string COLOR_NAME = "_TintColor";
	internal Color baseColor = new Color(0.3f, 0.3f, 1.0f, 1.0f);
	public float baseAlpha = 0.35f;
	public float range = 0.15f;
	public float speed = 3.0f;
	private float delta = 0;
	
	void Start() {
		baseColor = renderer.material.GetColor(COLOR_NAME);
	}
	
	void Update() {
		// With the defaults, alpha swings between 0.2 and 0.5, once every 2π/3 ≈ 2.1 seconds.
		baseColor.a = baseAlpha + Mathf.Sin(delta * speed) * range;
		renderer.material.SetColor(COLOR_NAME, baseColor);
		delta += BattleTime.deltaTime;
	}
	
	void ResetCursorAnim() {
		// Restarting at zero puts the pulse back at baseAlpha, rising.
		delta = 0;
	}
}
