using UnityEngine;

/// <summary>
/// Fill the gauge with graphics and a 'reasonable' 0 to 1 value,
/// where left is 0 and right is 1
/// Meter maintains it's scale.
/// </summary>
[RequireComponent(typeof(MeshFilter))]
public class Gauge : MonoBehaviour {
	
	public enum Anchor { Left, Right, Top, Bottom };

	public Anchor anchor;
	
	float value_;
	MeshFilter filter;
	
	public float Value {
		get { return value_; }
		set {
			
			if (value_ == value) return;
			
			value_ = value;
			UpdateMesh();
		}
	}
	/// <summary>
	/// Bypasses the equality check in Value, so the mesh is rebuilt even when value_ is already
	/// zero.
	/// </summary>
	public void ForceZero() {
		value_ = 0.0f;
		UpdateMesh();
	}
	
	/// <summary>
	/// Adjust mesh verts by limits: top/left/bottom/right
	/// Careful to respond to vertices with left/right/top/bottom
	/// as well as uv positions
	/// -0.5f is left and -0.5f is bottom
	/// 0.5f is right and 0.5f is top
	/// </summary>
	void UpdateMesh() {
		
		// Assumes a quad whose vertices 1 and 3 form the right edge, 0 and 2 the left, 0 and 1 the
		// top, and 2 and 3 the bottom.
		var mesh = filter.mesh;
		var verts = mesh.vertices;
		var uv = mesh.uv;
		
		switch (anchor) {
		case Anchor.Left:
			// UVs move with the edge, so the texture is cropped rather than squashed. With value
			// 0.25 the right edge sits at x -0.25 and shows a quarter of the texture.
			verts[1].x = verts[3].x = -0.5f + value_;
			uv[1].x = uv[3].x = value_;
			break;
		case Anchor.Right:
			verts[0].x = verts[2].x = 0.5f - value_;
			uv[0].x = uv[2].x = 1.0f - value_;
			break;
		case Anchor.Top:
			verts[0].y = verts[1].y = 0.5f - value_;
			uv[0].y = uv[1].y = 1.0f - value_;
			break;
		case Anchor.Bottom:
			verts[2].y = verts[3].y = -0.5f + value_;
			uv[2].y = uv[3].y = value_;
			break;
		}

		// The arrays are copies, so they must be written back.
		mesh.vertices = verts;
		mesh.uv = uv;
		filter.mesh = mesh;
	}
	
	void Awake () {
		filter = GetComponent<MeshFilter>();
	}
	
}
