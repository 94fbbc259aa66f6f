// Stand-in for UnityEngine.Collider family, Rigidbody, RaycastHit and Physics.Raycast (Unity 4): rays meet box, sphere and capsule colliders; nothing moves by physics.
namespace UnityEngine
{
	public partial class Collider : Component
	{
		public bool enabled = true;

		// world-space entry distance along a unit ray, or -1; a ray starting inside misses, as in Unity
		internal virtual float Intersect(Ray ray) { return -1; }

		internal Vector3 ToWorld(Vector3 p) { return transform.position + transform.rotation * Vector3.Scale(p, transform.lossyScale); }

		internal static float Sphere(Ray ray, Vector3 c, float r)
		{
			var m = ray.origin - c;
			float b = Vector3.Dot(m, ray.direction), q = m.sqrMagnitude - r * r, disc = b * b - q;
			return q <= 0 || disc < 0 ? -1 : -b - Mathf.Sqrt(disc);
		}
	}

	public sealed partial class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;

		internal override float Intersect(Ray ray)
		{
			var s = transform.lossyScale;
			var inv = Quaternion.Inverse(transform.rotation);
			Vector3 o = inv * (ray.origin - transform.position), d = inv * ray.direction;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				float lo = (center[i] - size[i] / 2) * s[i], hi = (center[i] + size[i] / 2) * s[i];
				if (lo > hi) { var t = lo; lo = hi; hi = t; }
				if (d[i] == 0) {
					if (o[i] < lo || o[i] > hi) return -1;
					continue;
				}
				float t1 = (lo - o[i]) / d[i], t2 = (hi - o[i]) / d[i];
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
			}
			return near <= far && near > 0 ? near : -1;
		}
	}

	public sealed partial class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal override float Intersect(Ray ray)
		{
			var s = transform.lossyScale;
			return Sphere(ray, ToWorld(center), radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
		}
	}

	public sealed partial class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2;
		public int direction = 1;

		internal override float Intersect(Ray ray)
		{
			var s = transform.lossyScale;
			float r = radius * Mathf.Max(Mathf.Abs(s[(direction + 1) % 3]), Mathf.Abs(s[(direction + 2) % 3]));
			var axis = Vector3.zero;
			axis[direction] = Mathf.Max(0, height / 2 - r / Mathf.Max(Mathf.Abs(s[direction]), 1e-6f));
			Vector3 a = ToWorld(center - axis), b = ToWorld(center + axis), u = b - a;
			float len = u.magnitude, best = -1;
			if (len > 1e-6f) {
				u /= len;
				Vector3 m = ray.origin - a, dp = ray.direction - Vector3.Dot(ray.direction, u) * u, mp = m - Vector3.Dot(m, u) * u;
				float qa = dp.sqrMagnitude, qb = Vector3.Dot(mp, dp), qc = mp.sqrMagnitude - r * r, disc = qb * qb - qa * qc;
				if (qa > 0 && qc > 0 && disc >= 0) {
					float t = (-qb - Mathf.Sqrt(disc)) / qa, h = Vector3.Dot(m + t * ray.direction, u);
					if (t > 0 && h >= 0 && h <= len) best = t;
				}
			}
			foreach (var c in new[] { a, b }) {
				float t = Sphere(ray, c, r);
				if (t > 0 && (best < 0 || t < best)) best = t;
			}
			return best;
		}
	}

	public partial class Rigidbody : Component
	{
	}

	public partial struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static partial class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			// A miss leaves distance at positive infinity here, while Unity hands back a zeroed
			// hit whose distance is 0.
			hitInfo = new RaycastHit { distance = float.PositiveInfinity };
			foreach (Collider c in Object.FindObjectsOfType(typeof(Collider))) {
				if (!c.enabled || !c.gameObject.activeInHierarchy || (1 << c.gameObject.layer & layerMask) == 0) continue;
				// A collider type other than box, sphere or capsule keeps the base Intersect,
				// which gives -1, so it is never hit here, unlike a MeshCollider in Unity.
				float t = c.Intersect(ray);
				if (t >= 0 && t <= distance && t < hitInfo.distance) hitInfo = new RaycastHit { distance = t, point = ray.GetPoint(t), collider = c };
			}
			return hitInfo.collider != null;
		}
	}
}
