/*
 * Builds a hit effect with its own collider. Awake adds a 1.0-by-0.3 capsule when no collider
 * exists, then spawns effectPrefab as a child and keeps its legacy particle emitter. Start walks
 * up the transform chain to find the owning BattleActor. Each particle collision emits a burst
 * aimed away from the other object, plays the emitter's audio if enabled, and triggers the actor's
 * hit colour. The colour and layer are assigned by team through SetTeamID.
 */
using UnityEngine;

/// <summary>
/// 攻撃ヒットしたときのエフェクト(コリジョン付き)
/// </summary>
public class HitEffectBehaviour : MonoBehaviour {

	public enum ColliderDirection {
		X_Axis, Y_Axis, Z_Axis
	}

	public GameObject effectPrefab;
	public GameObject pItemPrefab;
	public ColliderDirection direction;

	ParticleEmitter hitEffect;

	public BattleActor actor { get; private set; }

	public void PItems() {
		Instantiate(pItemPrefab, transform.position, Quaternion.identity);
	}

	/// <summary>
	/// このエフェクトのチームIDを設定する
	/// </summary>
	/// <param name="id"> チームID </param>
	void SetTeamID(int id) {
		// コリジョンのマスク
		gameObject.layer = BattleActor.GetTeamLayer(id);

		// 攻撃ヒット時に表示するパーティクルのテクスチャ
		hitEffect.renderer.material.SetColor("_TintColor", BattleActor.GetTeamColor(1 - id));
	}

	/// <summary>
	/// キャラクターオブジェクトを返します
	/// </summary>
	BattleActor FindParentActor(Transform t) {
		// The search stops at the root and returns null when no ancestor has a BattleActor.
		if (t == null)	return null;

		BattleActor actor = t.GetComponent<BattleActor>();
		if(actor != null)	return actor;

		return FindParentActor(t.parent);
	}

	/******************** MonoBehaviour *******************/
	void OnEnable() {
		// colliderを有効化
		collider.enabled = true;
	}

	void OnDisable() {
		// colliderを無効化
		collider.enabled = false;
	}

	void Awake() {
		// colliderを設定する
		if (collider == null) {
			CapsuleCollider col = gameObject.AddComponent<CapsuleCollider>();
			col.height = 1.0f;
			col.radius = 0.3f;
			// The enum order X, Y, Z matches CapsuleCollider.direction values 0, 1 and 2.
			col.direction = (int)direction;
			col.center = Vector3.zero;
		}

		// ヒットエフェクトを生成
		GameObject child = Instantiate(effectPrefab) as GameObject;
		child.transform.parent = transform;
		child.transform.localPosition = Vector3.zero;
		child.transform.rotation = Quaternion.identity;
		// OnParticleCollision uses this emitter, so the child must exist before any collision.
		hitEffect = child.particleEmitter;
	}

	void Start() {
		actor = FindParentActor(transform);
	}

	void OnParticleCollision(GameObject other) {
		// エフェクト発射
		hitEffect.worldVelocity = (transform.position - other.transform.position).normalized * 2f;
		hitEffect.Emit();

		// サウンド再生
		if(hitEffect.audio != null && hitEffect.audio.enabled)	hitEffect.audio.Play();

		// ヒットカラーエフェクト
		actor.HitColorEffect();
	}
}
