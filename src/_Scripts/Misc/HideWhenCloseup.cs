/*
 * Each frame, shows the target and its children while the camera's isBirdViewMode flag is set, and
 * hides them otherwise.
 */
using UnityEngine;

public class HideWhenCloseup : MonoBehaviour
{
	public GameObject hideTarget;
	public SmoothFollowCamera gameCamera;
	
	void Start() 
	{
		if(hideTarget == null || gameCamera == null)
			Destroy(this); //not neccessary to have
	}
	
	void Update()
	{
		if(gameCamera.isBirdViewMode)
		{
			// Checking the active flag first skips the recursive toggle on frames where the state
			// already matches.
			if(!hideTarget.active)
				hideTarget.SetActiveRecursively(true);
		}
		else
		{
			if(hideTarget.active)
				hideTarget.SetActiveRecursively(false);
		}
	}
}
