/*
 * Shows a string through a SpriteText and, when adjustSize is on, squeezes text that is too long
 * into the width the SpriteText was set up with. Start records that width and the transform's
 * scale, then sets the SpriteText's own maxWidth to 0 so that Adjust alone controls the sizing.
 * SetText runs Start itself when needed, so Text can be assigned before Unity calls Start.
 */
using UnityEngine;

public class DeckDisplayText : MonoBehaviour {
	public SpriteText spriteText;
	public bool adjustSize = true;
	
	float maxWidth;
	Vector3 originalScale;
	bool isScaleChanged;
	bool isStarted;
	
	public string Text {
		get {
			if( spriteText == null ) return string.Empty;
			return spriteText.Text;
		}
		
		set {
			SetText( value );
		}
	}
	
	void Start()
	{
		if( isStarted ) return;
		isStarted = true;
		
		if( spriteText == null ) spriteText = GetComponent<SpriteText>();
		if( spriteText != null ) {
			maxWidth = spriteText.maxWidth;
			originalScale = transform.localScale;
			if( adjustSize ) spriteText.maxWidth = 0;
		}
	}
	
	
	void SetText() {
		SetText( string.Empty );
	}
	
	void SetText(string str)
	{
		if( !isStarted ) Start();
		
		if( spriteText == null ) return;
		
		if( adjustSize ) Adjust( str );
		spriteText.Text = str;
	}
	
	/// <summary>
	/// Each call first undoes the previous squeeze by restoring 1.0 spacing and the original scale,
	/// then measures the text. If it is still too wide at 0.7 spacing, only the x scale is shrunk.
	/// </summary>
	void Adjust( string str )
	{
		spriteText.characterSpacing = 1.0f;
		if( isScaleChanged ) {
			transform.localScale = originalScale;
			isScaleChanged = false;
		}
		
		var normalWidth = spriteText.GetWidth( str );
		if( maxWidth > 0 && normalWidth > maxWidth ) {
			// 縮める
			spriteText.characterSpacing = 0.7f;
			var newWidth = spriteText.GetWidth( str );
			
			if( newWidth <= maxWidth ) {
				// 収まる
			} else {
				// 横幅縮小
				transform.localScale = new Vector3( originalScale.x * maxWidth / newWidth, originalScale.y, originalScale.z );
				isScaleChanged = true;
			}
		}
	}
}
