/*
 * On start, spawns optionPrefab at this object's position and makes the clone's CharOption chase
 * this transform.
 */
using UnityEngine;

public class CharOptCreator : MonoBehaviour
{
	public GameObject optionPrefab;
	public GameObject cloned;

	// Use this for initialization
	private void Start()
	{
		if (optionPrefab != null)
		{
			cloned = (GameObject)Instantiate(
				optionPrefab, transform.position, Quaternion.identity);
			cloned.GetComponent<CharOption>().SetChaseTarget(transform);
		}
	}
}
