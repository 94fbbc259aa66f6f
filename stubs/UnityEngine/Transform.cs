// Stand-in for UnityEngine.Transform (Unity 4): the hierarchy and the local/world TRS of a GameObject.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Transform : Component, IEnumerable
	{
		Transform up_;
		internal readonly List<Transform> children = new List<Transform>();
		/// <summary>
		/// These are public fields here but properties in Unity, so an assignment such as
		/// transform.localPosition.x = 1 compiles against this stub and changes the transform,
		/// while Unity rejects it at compile time.
		/// </summary>
		public Vector3 localPosition = Vector3.zero, localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		internal Transform() { }
		internal void Attach(Transform p) { up_ = p; p.children.Add(this); }

		public Transform parent
		{
			get { return up_; }
			set
			{
				if (value == up_) return;
				for (var p = value; p != null; p = p.up_) if (p == this) return;
				var was = Engine.ActiveMap(go);
				Vector3 pos = position, sc = lossyScale; Quaternion rot = rotation;
				if (up_ != null) up_.children.Remove(this);
				up_ = value;
				if (value != null) value.children.Add(this);
				if (value != null && value.go.asset) Engine.Prefab(go);
				position = pos; rotation = rot;
				var ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(Div(sc.x, ps.x), Div(sc.y, ps.y), Div(sc.z, ps.z));
				Engine.ActivationChanged(go, was);
			}
		}
		static float Div(float a, float b) { return b == 0f ? a : a / b; }
		public Transform root { get { var t = this; while (t.up_ != null) t = t.up_; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
		public Transform FindChild(string name) { return Find(name); }
		public Transform Find(string name)
		{
			var t = this;
			foreach (var part in name.Split('/'))
			{
				Transform hit = null;
				foreach (var c in t.children) if (c.go.name == part && !c.destroyed) { hit = c; break; }
				if (hit == null) return null;
				t = hit;
			}
			return t;
		}
		internal IEnumerable<Transform> Descendants()
		{
			yield return this;
			foreach (var c in children.ToArray()) foreach (var d in c.Descendants()) yield return d;
		}

		// world space, from the chain of local TRS
		public Vector3 position
		{
			get { return up_ == null ? localPosition : up_.TransformPoint(localPosition); }
			set { localPosition = up_ == null ? value : up_.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return up_ == null ? localRotation : up_.rotation * localRotation; }
			set { localRotation = up_ == null ? value : Quaternion.Inverse(up_.rotation) * value; }
		}
		public Vector3 lossyScale { get { return up_ == null ? localScale : Vector3.Scale(up_.lossyScale, localScale); } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			for (var t = this; t != null; t = t.up_) p = t.localRotation * Vector3.Scale(t.localScale, p) + t.localPosition;
			return p;
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (up_ != null) p = up_.InverseTransformPoint(p);
			p = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(Div(p.x, localScale.x), Div(p.y, localScale.y), Div(p.z, localScale.z));
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			var d = worldPosition - position;
			if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d, worldUp);
		}
		public void Translate(Vector3 translation, Space relativeTo = Space.Self) { position += relativeTo == Space.Self ? TransformDirection(translation) : translation; }
		public void Translate(float x, float y, float z, Space relativeTo = Space.Self) { Translate(new Vector3(x, y, z), relativeTo); }
	}
}
