/*
 * Shows a character's icon on this object. Small, Large and Detail put the matching texture on the
 * renderer's material. SmallEZGUI sets the texture on the UIButton with full UVs and resizes it.
 * An empty status hides the renderer.
 */
using UnityEngine;

public class DeckDisplayIcon : MonoBehaviour {
	public enum IconType
	{
		Small,
		Large,
		Detail,
		SmallEZGUI
	}
	
	/// <summary>
	/// A UV rect spanning 0 to 1 on both axes, so the whole icon texture is shown.
	/// </summary>
	private static readonly Rect UV_IDENT = new Rect(0f, 0f, 1f, 1f);
	
	public IconType iconType;
	
	private CharStatus status;
	public CharStatus Status
	{
		get { return this.status; }
		set { this.ChangeStatus(value); }
	}
	
	public void Start()
	{
		// For SmallEZGUI, Start assigns a default status first, then overwrites the sprite frames
		// of every button state with one default frame.
		if(this.iconType == IconType.SmallEZGUI)
		{
			this.Status = CharDBHolder.GetStatus(CharType.Reimu, 0);
			
			UIButton button = this.GetComponent<UIButton>();
			SPRITE_FRAME sf = new SPRITE_FRAME(0.0f);
			button.SetFrameInfo(sf);
			foreach(var state in button.States)
			{
				foreach(CSpriteFrame frame in state.spriteFrames)
				{
					frame.Copy(sf);
				}
			}
			button.CopyAll(button);
		}
	}
	
	public void ChangeStatus(CharStatus status)
	{
		this.status = status;
		// Without a renderer the status is stored but nothing is drawn; Hide also needs the
		// renderer.
		if(base.renderer == null)
		{
			return;
		}

		if(status.IsEmpty())
		{
			Hide(true);
			return;
		}
		
		switch(this.iconType)
		{
		case IconType.Small:
			base.renderer.material.mainTexture = status.GetSmallIcon();
			break;
		case IconType.Large:
			base.renderer.material.mainTexture = status.GetLargeIcon();
			break;
		case IconType.Detail:
			base.renderer.material.mainTexture = status.GetDetailTexture();
			break;
		case IconType.SmallEZGUI:
			UIButton button = this.GetComponent<UIButton>();

			var texture = status.GetSmallIcon();
			button.SetTexture(texture);
			button.SetUVs(UV_IDENT);
			button.CalcSize();
			break;
		}
		
		Hide(false);
	}
	
	public void Hide(bool tf)
	{
		base.renderer.enabled = !tf;
	}
}
