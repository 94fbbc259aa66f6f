/*
 * At start, turns on scene fog with the inspector's colour, density and start and end distances,
 * then destroys this component, leaving the render settings in place.
 */
using UnityEngine;

public class FogEnabler : MonoBehaviour
{
	public Color fogColor = Color.grey;
	public FogMode fogMode = FogMode.ExponentialSquared;
	public float density = 0.01f;
	public float startDistance = 200f;
	public float endDistance = 500f;

	void Start()
	{
		RenderSettings.fog = true;
		RenderSettings.fogColor = fogColor;
		RenderSettings.fogDensity = density;
		RenderSettings.fogStartDistance = startDistance;
		RenderSettings.fogEndDistance = endDistance;
		Destroy(this);
	}
}
