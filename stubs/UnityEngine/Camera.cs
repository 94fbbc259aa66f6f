// Stand-in for UnityEngine.Camera and CameraClearFlags (Unity 4): a pinhole (or orthographic) projection from the camera's transform; it renders nothing.
namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public sealed partial class Camera : Behaviour
	{
		public float fieldOfView = 60, nearClipPlane = 0.3f, orthographicSize = 5;
		public bool orthographic;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Rect rect = new Rect(0, 0, 1, 1);

		// the first enabled camera of an active object tagged "MainCamera"
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType(typeof(Camera)))
					if (c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}

		/// <summary>
		/// pixelRect is read-only here and is always worked out from rect and the screen size; in
		/// Unity it can also be set.
		/// </summary>
		public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
		/// <summary>
		/// aspect has no setter here and always follows pixelRect, so a zero-height view gives 1;
		/// Unity also lets scripts set aspect.
		/// </summary>
		public float aspect { get { var r = pixelRect; return r.height > 0 ? r.width / r.height : 1; } }

		// half extents of the view at distance 1 (perspective) or in world units (orthographic)
		Vector2 half
		{
			get
			{
				float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
				return new Vector2(h * aspect, h);
			}
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			var p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			var h = half;
			float d = orthographic ? 1 : p.z;
			return new Vector3((p.x / (d * h.x) + 1) / 2, (p.y / (d * h.y) + 1) / 2, p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var v = WorldToViewportPoint(position);
			var r = pixelRect;
			return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
		}

		public Ray ViewportPointToRay(Vector3 position)
		{
			var h = half;
			var v = new Vector3((position.x * 2 - 1) * h.x, (position.y * 2 - 1) * h.y, 1);
			var rot = transform.rotation;
			if (orthographic)
				return new Ray(transform.position + rot * new Vector3(v.x, v.y, nearClipPlane), rot * Vector3.forward);
			return new Ray(transform.position + rot * (v * nearClipPlane), rot * v);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			var r = pixelRect;
			return ViewportPointToRay(new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, 0));
		}
	}
}
