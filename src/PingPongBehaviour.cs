/*
 * Bobs the object up from its start local position by |sin(delta × speed)| × range in battle time;
 * defaults rise 0.5 and repeat every π/4 ≈ 0.79 seconds.
 */
using UnityEngine;

public class PingPongBehaviour : MonoBehaviour
{
	Vector3 iniPos;
	float delta;
	public float range = 0.5f;
	public float speed = 4;

	void Start()
	{
		this.iniPos = this.transform.localPosition;
		this.delta = 0;
	}

	void Update()
	{
		this.transform.localPosition = this.iniPos + Vector3.up * Mathf.Abs(Mathf.Sin(this.delta * this.speed) * this.range);
		this.delta += BattleTime.deltaTime;
	}

	void ResetCursorAnim()
	{
		delta = 0;
	}
}
