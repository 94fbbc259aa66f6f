// Stand-in for EZ GUI's SpriteText: a text label that keeps its text, colour and size (nothing drawn).
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	public float characterSize = 1, characterSpacing = 1, maxWidth;
	bool m_hidden;

	public string Text { get { return text; } set { text = value; } }
	public Color Color { get { return color; } set { color = value; } }

	public void SetColor(Color c) { color = c; }

	public void SetCharacterSize(float size) { characterSize = size; }

	// full-width characters one characterSize wide, others half
	public float GetWidth(string s)
	{
		float w = 0;
		foreach (char c in s) w += c > 0xff ? 1 : 0.5f;
		return w * characterSize * characterSpacing;
	}

	public void UpdateMesh() { }

	public void Hide(bool tf)
	{
		m_hidden = tf;
		if (renderer != null) renderer.enabled = !tf;
	}

	public bool IsHidden() { return m_hidden; }
}
