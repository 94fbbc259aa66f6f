/*
 * Moves a character around a rectangle. It picks a random point or, about one time in five,
 * another roaming character to follow; walks there; waits one to five seconds; and then picks
 * again. Update walks while the squared distance is above 2, about 1.41 units. Otherwise it levels
 * its tilt and counts down the wait, cross-fading to the move or wait animation to match.
 */
using UnityEngine;
using System.Linq;

public class RoamingBehaviour : MonoBehaviour
{
	private const float ROTATION_PER_SEC = 1080f;
	private const float ANIMATION_FADE_LENGTH = 0.1f;
	public float speed = 3f;

	public Vector2 areaMin = new Vector2(1f, 1f);
	public Vector2 areaMax = new Vector2(1f, 1f);
	public Vector2 heightMinMax = new Vector2(0f, 1f);

	private float waitIntervalTimer;
	private Transform followTarget;
	private Vector3 destination;
	Animation charAnim;

	void UpdateDestination()
	{
		waitIntervalTimer = Random.Range(1f, 5f);

		if (Random.Range(0, 100) < 20) {
			RoamingBehaviour[] others = FindObjectsOfType(typeof(RoamingBehaviour))
				.Cast<RoamingBehaviour>().Where(o => o != this).ToArray();
			// When no other roaming character exists, the random-point branch below is used
			// instead.
			if (others.Length > 0) {
				followTarget = others[Random.Range(0, others.Length)].transform;
				return;
			}
		}

		destination = new Vector3(Random.Range(areaMin.x, areaMax.x),
			Random.Range(heightMinMax.x, heightMinMax.y),
			Random.Range(areaMin.y, areaMax.y));

		// 近すぎる目的地は少し遠ざける
		float dx = destination.x - transform.position.x;
		if (Mathf.Abs(dx) < 1f) {
			destination.x = transform.position.x + Mathf.Sign(dx) * 2f;
		}

		float dz = destination.z - transform.position.z;
		if (Mathf.Abs(dz) < 1f) {
			destination.z = transform.position.z + Mathf.Sign(dz) * 2f;
		}
	}

	void Start()
	{
		charAnim = GetComponentInChildren<Animation>();
		UpdateDestination();
		transform.position = destination;		
	}
	
	void Update()
	{
		if (followTarget != null) {
			destination = followTarget.position;
		}

		Vector3 walkVec = destination - transform.position;
		if (walkVec.sqrMagnitude > 2f) {
			walkVec.Normalize();
			transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(walkVec), ROTATION_PER_SEC);
			transform.position += walkVec * speed * Time.deltaTime;
			charAnim.CrossFade("move", ANIMATION_FADE_LENGTH);
		} else if (waitIntervalTimer > 0f) {
			Vector3 rdir = transform.rotation.eulerAngles;
			rdir.x = 0f;
			transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(rdir), ROTATION_PER_SEC);
			waitIntervalTimer -= Time.deltaTime;
			charAnim.CrossFade("wait", ANIMATION_FADE_LENGTH);
			// Waiting ends any following, so the next pick starts fresh.
			followTarget = null;
		} else {
			UpdateDestination();
		}
	}
}
