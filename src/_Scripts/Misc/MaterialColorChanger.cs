/*
 * Sets one named color property on this renderer's material at start, then removes the component.
 */
using UnityEngine;

public class MaterialColorChanger : MonoBehaviour 
{
	public string colorName = "_Color";
	public Color colorValue = Color.white;
	
	void Start () {
		renderer.material.SetColor(colorName, colorValue);
		Destroy(this);
	}
}
