// Stand-in for UnityEngine.Object (Unity 4): base of every engine object; fake null, Instantiate, Destroy, Find.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public partial class Object
	{
		static int lastID;
		int id = --lastID;
		string objName;
		internal bool destroyed;

		internal virtual string NameGet() { return objName; }
		internal virtual void NameSet(string v) { objName = v; }
		/// <summary>
		/// A destroyed object's name can still be read here, while Unity throws a
		/// MissingReferenceException.
		/// </summary>
		public string name { get { return NameGet(); } set { NameSet(value); } }
		public override string ToString() { return destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

		// Unity's fake null: a destroyed object equals null
		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) { return (object)a == null ? IsNull(b) : (object)b == null ? a.destroyed : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o == null ? destroyed : ReferenceEquals(this, o); }
		public override int GetHashCode() { return id; }

		public static Object Instantiate(Object original) { return Engine.Clone(original, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Clone(original, t => { t.position = position; t.rotation = rotation; });
		}
		// called on a fresh copy (MemberwiseClone) of a non-GameObject, non-Component object by Instantiate
		internal virtual void EngineCloned() { }
		internal Object CloneShallow() { var o = (Object)MemberwiseClone(); o.id = --lastID; o.destroyed = false; o.EngineCloned(); return o; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Engine.QueueDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (go) go.transform.root.gameObject.keep = true;
		}

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		// the array's element type is the asked type, as in Unity (scripts cast the result to T[])
		public static Object[] FindObjectsOfType(Type type)
		{
			var l = new List<Object>();
			foreach (var go in Engine.objects)
				if (!go.destroyed && go.activeInHierarchy)
				{
					if (type.IsInstanceOfType(go)) l.Add(go);
					foreach (var c in go.comps) if (!c.destroyed && type.IsInstanceOfType(c)) l.Add(c);
				}
			var a = Array.CreateInstance(type.IsSubclassOf(typeof(Object)) || type == typeof(Object) ? type : typeof(Object), l.Count);
			for (int i = 0; i < l.Count; i++) a.SetValue(l[i], i);
			return (Object[])a;
		}
	}
}
