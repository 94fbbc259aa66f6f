// Stand-in for EZ GUI / SpriteManager 2 sprites: SpriteRoot, SPRITE_FRAME, CSpriteFrame, TextureAnim (state only, nothing drawn).
using UnityEngine;

public abstract class SpriteRoot : MonoBehaviour
{
	public float width, height;
	public Color color = Color.white;
	public Rect uvRect = new Rect(0, 0, 1, 1);
	public SPRITE_FRAME frameInfo = new SPRITE_FRAME(0);
	protected bool m_hidden;

	public virtual void Hide(bool tf)
	{
		m_hidden = tf;
		if (renderer != null) renderer.enabled = !tf;
	}

	public bool IsHidden() { return m_hidden; }

	public void SetTexture(Texture2D tex)
	{
		if (renderer != null) renderer.material.mainTexture = tex;
	}

	public void SetUVs(Rect uv) { uvRect = uv; }

	public void SetFrameInfo(SPRITE_FRAME f)
	{
		frameInfo = f;
		uvRect = f.uvs;
	}

	// size of the shown texture region, in pixels
	public void CalcSize()
	{
		Texture tex = renderer != null ? renderer.material.mainTexture : null;
		if (tex == null) return;
		width = tex.width * uvRect.width;
		height = tex.height * uvRect.height;
	}

	public void CopyAll(SpriteRoot s)
	{
		width = s.width;
		height = s.height;
		color = s.color;
		uvRect = s.uvRect;
		frameInfo = s.frameInfo;
	}
}

public struct SPRITE_FRAME
{
	public Rect uvs;

	public SPRITE_FRAME(float dummy) { uvs = new Rect(0, 0, 1, 1); }
}

public class CSpriteFrame
{
	public Rect uvs = new Rect(0, 0, 1, 1);

	public void Copy(SPRITE_FRAME f) { uvs = f.uvs; }
}

// a named state (UIButton: Normal/Over/Active/Disabled; UIStateToggleBtn: its toggle states) and its frames
public class TextureAnim
{
	public string name = "";
	public CSpriteFrame[] spriteFrames = new CSpriteFrame[0];
}
