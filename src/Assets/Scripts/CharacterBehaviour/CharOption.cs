/*
 * Moves this object toward a chase target each frame while facing it, and records the
 * PartyBehaviour found three levels above the target.
 */
using UnityEngine;

public class CharOption : MonoBehaviour
{
	public bool      isInstruments;
	public Transform visualRoot;
	public float     quickness = 1.0f;

	private Transform chaseTarget;
	public  PartyBehaviour parent { get; private set; }

	public void SetChaseTarget(Transform target)
	{
		chaseTarget = target;
		// The party is looked up only when the great-grandparent exists; otherwise parent keeps
		// its previous value.
		if (target.parent != null
		    && target.parent.parent != null
		    && target.parent.parent.parent != null)
		{
			parent = target.parent.parent.parent.GetComponent<PartyBehaviour>();
		}
	}

	private void Update()
	{
		if (chaseTarget != null)
		{
			transform.LookAt(chaseTarget);

			var dir  = chaseTarget.position - transform.position;
			float l  = dir.magnitude, speed = 0.0f;
			if (l > 0.0f)
			{
				// Speed grows with distance, capped at 5. At l = 2 and quickness 1, speed is 2
				// units per second.
				speed               = Mathf.Min(5.0f, l * quickness);
				transform.position += (dir / l * speed) * Time.deltaTime;
			}
		}
	}
}
