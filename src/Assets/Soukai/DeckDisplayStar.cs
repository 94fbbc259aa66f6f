/*
 * Shows a star rating by swapping the renderer's texture. Value n selects textures[n-1]. A value
 * outside the array, or a null entry, hides the renderer instead.
 */
using UnityEngine;

public class DeckDisplayStar : MonoBehaviour {
	public Texture2D[] textures;
	
	protected bool isVisible;
	
	int value_ = -1;
	public int Value {
		get { return value_; }
		set {
			if( value != value_ ) SetValue(value-1);
			value_ = value;
		}
	}
	
	void Start() {}
	
	void SetValue(int val)
	{
		if( renderer != null ) {
			if( 0 <= val && val < textures.Length && textures[val] != null ) {
				renderer.material.mainTexture = textures[val];
				isVisible = true;
				Hide(false);
			} else {
				isVisible = false;
				Hide(true);
			}
		}
	}
	
	public void Hide( bool tf ) {
		// A star without a valid texture stays hidden even when Hide(false) is called.
		if( !isVisible ) tf = true;
		renderer.enabled = !tf;
	}
}
