/*
 * Shows a texture on this object's renderer, scaled to the texture's pixel size times CameraScale.
 * It also dims a panel and moves it along z according to its priority. Resize runs in Start and
 * whenever Texture is set, and it recomputes the vertical offset that UpdatePosition reuses.
 */
using UnityEngine;

public class EventCastPanel : MonoBehaviour {
	/// <summary>
	/// Priority 0 gets full white in the material's _SubColor; any other priority gets grey, so
	/// that panel appears dimmed.
	/// </summary>
	private static Color ActiveColor	 = new Color(1f, 1f, 1f, 1f);
	private static Color NonactiveColor  = new Color(0.75f, 0.75f, 0.75f, 1f);

	public Texture2D texture;
	float width;
	float height;
	float offsetY;

	protected int priority;

	public Texture2D	Texture {
		set {
			texture = value;
			Resize();
		}
	}

	public float	Width {
		get {return width;}
	}

	public float	Height {
		get {return height;}
	}

	public int	Priority {
		get {return priority;}
		set {
			// Only an actual change repositions and recolours the panel. Since priority starts at
			// 0, setting 0 first does nothing.
			if (priority != value) {
				priority = value;
				UpdatePosition();
				renderer.material.SetColor("_SubColor", (priority == 0) ? ActiveColor : NonactiveColor);
			}
		}
	}

	void Start() {
		if (texture != null) {
			Resize();
		}
	}

	public void ColorTo(Color col, float time) {
		if (time <= 0f) {
			renderer.material.color = col;
		}
		else {
			iTween.ColorTo(
				gameObject,
				iTween.Hash(
					"color", col,
					"time", time,
					"ignoretimescale", true
				)
			);
		}
	}

	public void Resize() {
		renderer.material.mainTexture = texture;
		width = texture.width;
		height = texture.height;
		// For a screen-high texture (768) the offset is just the letterbox height, 70 * scale.
		// Each pixel of height beyond the screen raises the panel by another half pixel.
		offsetY = ((height - EventDirector.ScreenHeight) * 0.5f + EventDirector.LetterBoxHeight) * EventDirector.CameraScale;
		UpdatePosition();

		float w = width  * EventDirector.CameraScale;
		float h = height * EventDirector.CameraScale;
		transform.localScale = new Vector3(w, h, 1f);
	}

	private void UpdatePosition() {
		// Each priority step moves the panel 0.1 along z, giving panels with different priorities
		// distinct depths.
		transform.localPosition = new Vector3(0f, offsetY, priority * 0.1f);
	}
}
