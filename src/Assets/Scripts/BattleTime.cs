/*
 * Provides a pausable battle clock and a global freeze. Freeze scans every component, stops the
 * eligible ones, and records them. Unfreeze restarts what was recorded and clears the record.
 * isPaused is simply whether a record exists, so deltaTime and fixedDeltaTime read zero until
 * Unfreeze. time only advances when something calls Update each frame, and Start resets it.
 * Objects created while frozen must be added with AppendFreezeTarget.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public static class BattleTime {
	/// <summary>
	/// Components on these layers keep running during a freeze.
	/// </summary>
	private static int layerFilter = 0
		| 1 << LayerMask.NameToLayer("GUI") // 3d GUI
		| 1 << LayerMask.NameToLayer("Event") // 会話ウィンドウ
		| 1 << LayerMask.NameToLayer("Minimap") // ミニマップ系
		| 1 << LayerMask.NameToLayer("Water") // 水関連
		;

	private static Component[] freezedComponents = null;
	
	/// <summary>
	/// Returns true only when it actually stopped something, so the recorded array holds exactly
	/// the components that Unfreeze must restart. Cameras, terrain and the listed managers are
	/// never stopped.
	/// </summary>
	private static bool CheckAndFreezeTarget(Component c) {
		if ((1 << c.gameObject.layer & layerFilter) != 0) {
			return false;
		}
		if (c.camera != null) { return false; }
		
		if (c is Terrain) { return false; }
		if (c is GameManager) { return false; }
		if (c is NetworkManager) { return false; }
		if (c is HideWhenCloseup) { return false; }
		
		if (c is MonoBehaviour && ((MonoBehaviour)c).enabled) {
			((MonoBehaviour)c).enabled = false;
			return true;
		}
		if (c is Animation && ((Animation)c).isPlaying) {
			((Animation)c).enabled = false;
			return true;
		}
		if (c is ParticleSystem && ((ParticleSystem)c).isPlaying) {
			((ParticleSystem)c).playbackSpeed = 0;
			return true;
		}
		if (c is ParticleEmitter && ((ParticleEmitter)c).enabled) {
			((ParticleEmitter)c).enabled = false;
			return true;
		}
		if (c is TrailRenderer && ((TrailRenderer)c).enabled) {
			((TrailRenderer)c).time *= 99;
			return true;
		}
		if (c is AudioSource && ((AudioSource)c).isPlaying) {
			((AudioSource)c).Pause();
			return true;
		}
		return false;
	}
	
	private static void UnfreezeAll() {
		if (freezedComponents == null) { return; }
		
		foreach (var c in freezedComponents) {
			// Components destroyed during the pause compare equal to null and are skipped.
			if (c == null) { continue; }
			
			if (c is MonoBehaviour) {
				((MonoBehaviour)c).enabled = true;
			} else if (c is Animation) {
				((Animation)c).enabled = true;
			} else if (c is ParticleSystem) {
				((ParticleSystem)c).playbackSpeed = 1.0f;
			} else if (c is ParticleEmitter) {
				((ParticleEmitter)c).enabled = true;
			} else if (c is TrailRenderer) {
				((TrailRenderer)c).time /= 99;
			} else if (c is AudioSource) {
				((AudioSource)c).Play();
			}
		}
	}
	
	public static bool isPaused {
		get { return (freezedComponents != null); }
	}
	
	public static float time { get; private set; }
	
	public static float deltaTime {
		get { return isPaused ? 0.0f : Time.deltaTime; }
	}
	
	public static float fixedDeltaTime {
		get { return isPaused ? 0.0f : Time.fixedDeltaTime; }
	}
	
	public static void Start() {
		time = 0;
	}
	
	public static void Update() {
		time += deltaTime;
	}
	
	public static void Freeze() {
		freezedComponents = UnityEngine.Object.FindObjectsOfType(typeof(Component))
			.Cast<Component>()
			.Where(c => CheckAndFreezeTarget(c))
			.ToArray();
	}
	
	public static void Unfreeze() {
		if (!isPaused) { return; }
		
		UnfreezeAll();
		
		freezedComponents = null;
	}
	
	/// <summary>
	/// Freeze時に新たに作成されたゲームオブジェクトを停止状態に加える。
	/// アクティブなゲームオブジェクトの生成時以外には使わない。
	/// </summary>
	public static void AppendFreezeTarget(GameObject rootObject) {
		if (!isPaused) { return; }

		// GetComponentsInChildren also returns the root's own components, so they pass the filter
		// twice. A MonoBehaviour disabled on the first pass fails the enabled test on the second.
		Component[] comps = rootObject.GetComponents<Component>().Concat(rootObject.GetComponentsInChildren<Component>())
			.Where(c => CheckAndFreezeTarget(c))
			.ToArray();
		freezedComponents = freezedComponents.Concat(comps).ToArray();
	}

	/// <summary>
	/// Counts down by BattleTime.deltaTime after each frame. With 60 frames per second, a delay of
	/// 1/60 finishes after one frame, and the countdown does not advance while paused.
	/// </summary>
	public static IEnumerator WaitForSeconds(float delay) {
		while (delay > 0.0f) {
			yield return null;
			delay -= deltaTime;
		}
	}
}
