/*
 * Waits until no particle system under this object is still alive, then destroys the object.
 * Checks once per frame. If there are no particle systems, the object is destroyed on the first
 * frame.
 */
using UnityEngine;

/// <summary>
/// アタッチされたオブジェクトの下にある全てのパーティクルが
/// パーティクル残留でない状態になったころに自動で自身を削除します。
/// </summary>
public class AutoDestroyParticle : MonoBehaviour {

	private System.Collections.IEnumerator Start() {
		ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>();

		while(true) {
			bool isAlive = false;
			foreach (var p in particles) {
				isAlive |= p.IsAlive();
			}
			if (isAlive) {
				yield return null;
			} else {
				break;
			}
		}
		
		Destroy(gameObject);
	}
	
}
