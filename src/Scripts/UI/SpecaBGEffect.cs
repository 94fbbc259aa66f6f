/*
 * Recolors every listed particle system, keeping each system's own start-color alpha.
 */
using UnityEngine;

public class SpecaBGEffect : MonoBehaviour {
	public ParticleSystem[] particles;

	public void SetColor(Color color)
	{
		foreach (var particle in particles) {
			color.a = particle.startColor.a;
			particle.startColor = color;
		}
	}
}
