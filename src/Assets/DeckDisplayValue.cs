/*
 * Shows an integer through a SpriteText and can recolor it. SetText runs Start on demand, so Value
 * can be set before Unity calls Start. If no SpriteText is found, the value is still stored but
 * nothing is drawn.
 */
using UnityEngine;

public class DeckDisplayValue : MonoBehaviour {
	public SpriteText spriteText;
	
	int value_;
	bool isStarted;
	
	public int Value {
		get { return value_; }
		set {
			value_ = value;
			SetText( value );
		}
	}
	
	public Color Color {
		set {
			if( spriteText != null ) spriteText.SetColor( value );
		}
	}
	
	void Start()
	{
		if( isStarted ) return;
		isStarted = true;
		
		if( spriteText == null ) spriteText = GetComponent<SpriteText>();
	}
	
	void SetText( int val )
	{
		if( !isStarted ) Start();
		if( spriteText == null) return;
		spriteText.Text = val.ToString();
	}
}
