/*
 * Positions, shakes, tints and moves one character panel during a story event, keeping its
 * texture, size and priority in the attached EventCastPanel. Named Alignment slots become local
 * coordinates through CalcXPosition and CalcYPosition, which use EventDirector's fixed 1024x768
 * screen size and its CameraScale. Those positions are therefore only right once the director has
 * set that scale. Every placement and move uses the same depth from CalcDepth. Tweens use
 * ignoretimescale, so they keep running when the time scale is changed.
 */
using System;
using UnityEngine;

public class EventCast : MonoBehaviour {
	public enum Alignment {
		Zero = 0,
		Center,
		Right,
		Left,
		Mid_Right,
		Mid_Left,
		Outside_Right,
		Outside_Left,
		Bottom,
		Mid_Bottom,
	}

	/// <summary>
	/// Must be assigned, because Width, Height, Priority, Init and ColorTo all forward to it.
	/// </summary>
	public EventCastPanel	Panel;

	public float	Width {
		get {return Panel.Width;}
	}

	public float	Height {
		get {return Panel.Height;}
	}

	public int	Priority {
		get {return Panel.Priority;}
		set {Panel.Priority = value;}
	}

	/// <summary>
	/// A null texture leaves the panel's current texture and size as they are; otherwise setting
	/// Texture makes the panel resize to the new image.
	/// </summary>
	public void Init(Texture2D texture) {
		if (texture != null) {
			Panel.Texture = texture;
		}
	}

	public void Clean() {
		UnityEngine.Object.Destroy(gameObject);
	}

	public void Shake(float x, float y, float time) {
		Vector3 amount = new Vector3(x, y, 0f);
		iTween.ShakePosition(
			gameObject, iTween.Hash(
			"amount", amount,
			"time", time,
			"ignoretimescale", true
		));
	}

	public void ColorTo(Color col, float time) {
		Panel.ColorTo(col, time);
	}

	/// <summary>
	/// With only an X alignment, y is 0, the vertical centre; alignments the X switch does not
	/// handle, such as Zero or Bottom, also give x = 0.
	/// </summary>
	public void SetPosition(Alignment x) {
		SetPosition(CalcXPosition(x), 0f);
	}

	public void SetPosition(Alignment x, Alignment y) {
		SetPosition(CalcXPosition(x), CalcYPosition(y));
	}

	public void SetPosition(float x) {
		SetPosition(x, 0f);
	}

	public void SetPosition(float x, float y) {
		transform.localPosition = new Vector3(x, y, CalcDepth());
	}

	/// <summary>
	/// By default the move takes one second with easeOutBack, which overshoots slightly before
	/// settling.
	/// </summary>
	public void MoveTo(Alignment x, float time = 1f, iTween.EaseType et = iTween.EaseType.easeOutBack) {
		MoveTo(CalcXPosition(x), 0f, time, et);
	}

	public void MoveTo(Alignment x, Alignment y, float time, iTween.EaseType et) {
		MoveTo(CalcXPosition(x), CalcYPosition(y), time, et);
	}

	public void MoveTo(float x, float time, iTween.EaseType et) {
		MoveTo(x, 0f, time, et);
	}

	public void MoveTo(float x, float y, float time, iTween.EaseType et) {
		Vector3 pos = new Vector3(x, y, CalcDepth());
		iTween.MoveTo(
			gameObject, iTween.Hash(
			"position", pos,
			"time", time,
			"ignoretimescale", true,
			"easetype", et
		));
	}

	/// <summary>
	/// Left through Right map to five evenly spaced slots. The Outside values sit half a screen
	/// plus half a panel width from centre, just past the edge. For example, at scale 1 a 300-wide
	/// panel gets Outside_Right = (1024 + 300) * 0.5 = 662.
	/// </summary>
	protected float CalcXPosition(Alignment x) {
		float rst = 0f;

		switch (x) {
		case Alignment.Left:			rst = CalcXPosition(-2);	break ;
		case Alignment.Mid_Left:		rst = CalcXPosition(-1);	break ;
		case Alignment.Center:			rst = CalcXPosition( 0);	break ;
		case Alignment.Mid_Right:		rst = CalcXPosition( 1);	break ;
		case Alignment.Right:			rst = CalcXPosition( 2);	break ;
		case Alignment.Outside_Right:	rst = (EventDirector.ScreenWidth + Width) * EventDirector.CameraScale * 0.5f;	break ;
		case Alignment.Outside_Left:	rst = (EventDirector.ScreenWidth + Width) * EventDirector.CameraScale * -0.5f;	break ;
		}

		return rst;
	}

	/// <summary>
	/// Only Bottom and Mid_Bottom move the panel vertically. Bottom puts its centre half a screen
	/// plus half a panel height below centre, and Mid_Bottom goes half that distance.
	/// </summary>
	protected float CalcYPosition(Alignment y) {
		float rst = 0f;

		switch (y) {
		case Alignment.Bottom:			rst = (EventDirector.ScreenHeight + Height) * EventDirector.CameraScale * -0.5f;	break ;
		case Alignment.Mid_Bottom:		rst = (EventDirector.ScreenHeight + Height) * EventDirector.CameraScale * -0.25f;	break ;
		}

		return rst;
	}

	/// <summary>
	/// Each slot step is one sixth of the screen width: at scale 1, Right (2) gives 2 * 1024 * 0.5
	/// / 3 ≈ 341.3.
	/// </summary>
	protected float CalcXPosition(int pos) {
		return pos * EventDirector.ScreenWidth * 0.5f / 3f * EventDirector.CameraScale;
	}

	/// <summary>
	/// Same stepping for height: one step is 768 / 6 = 128 at scale 1.
	/// </summary>
	protected float CalcYPosition(int pos) {
		return pos * EventDirector.ScreenHeight * 0.5f / 3f * EventDirector.CameraScale;
	}

	protected float CalcDepth() {
		return 5f;
	}
}
