// Stand-in for UnityEngine.GameObject (Unity 4).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed partial class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool keep, asset, self = true; // DontDestroyOnLoad (on a root), prefab (no messages), activeSelf
		Transform tf;
		string tagName = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			tf = new Transform();
			tf.go = this;
			comps.Add(tf);
			Engine.objects.Add(this);
			foreach (var t in components) AddComponent(t);
		}

		public Transform transform { get { return tf; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any int is stored as the layer here, unlike Unity, which logs an error for a layer
		/// outside 0 to 31.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is kept as the tag, and null becomes Untagged, unlike Unity, which rejects a
		/// tag not defined in its tag manager.
		/// </summary>
		public string tag { get { return tagName; } set { tagName = value ?? "Untagged"; } }

		public bool activeInHierarchy { get { return self && (tf.parent == null || tf.parent.go.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		// a script's (de)activation of a prefab asset leaves the asset as composed: its copies still come out as the asset
		// was made (OnmyoSelectMenu hides its item prefabs, then instantiates them and hides a new copy itself)
		public void SetActive(bool value)
		{
			if (self == value || asset && !Engine.IsComposing) return;
			var was = Engine.ActiveMap(this);
			self = value;
			Engine.ActivationChanged(this, was);
		}
		public void SetActiveRecursively(bool state)
		{
			if (asset && !Engine.IsComposing) return;
			var was = Engine.ActiveMap(this);
			foreach (var t in tf.Descendants()) t.go.self = state;
			Engine.ActivationChanged(this, was);
		}

		// components
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className)
		{
			var t = Engine.FindType(className);
			if (t == null) { Debug.LogError("Can't add component because class '" + className + "' doesn't exist!"); return null; }
			return AddComponent(t);
		}
		public Component AddComponent(Type t)
		{
			if (t == typeof(Transform)) return tf;
			foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var q in new[] { r.m_Type0, r.m_Type1, r.m_Type2 }) if (q != null && GetComponent(q) == null) AddComponent(q);
			var c = (Component)Activator.CreateInstance(t, true);
			c.go = this;
			comps.Add(c);
			Engine.Added(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type t) { return comps.FirstOrDefault(c => !c.destroyed && t.IsInstanceOfType(c)); }
		public T[] GetComponents<T>() where T : Component { return (T[])GetComponents(typeof(T)); }
		public Component[] GetComponents(Type t) { return Typed(t, comps.Where(c => !c.destroyed && t.IsInstanceOfType(c))); }
		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }
		public Component GetComponentInChildren(Type t) { return GetComponentsInChildren(t).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component { return (T[])GetComponentsInChildren(typeof(T), includeInactive); }
		public Component[] GetComponentsInChildren(Type t, bool includeInactive = false)
		{
			return Typed(t, tf.Descendants().Where(x => includeInactive || x.go.activeInHierarchy).SelectMany(x => x.go.comps).Where(c => !c.destroyed && t.IsInstanceOfType(c)));
		}
		static Component[] Typed(Type t, IEnumerable<Component> src)
		{
			var l = src.ToList();
			var a = Array.CreateInstance(typeof(Component).IsAssignableFrom(t) ? t : typeof(Component), l.Count);
			for (int i = 0; i < l.Count; i++) a.SetValue(l[i], i);
			return (Component[])a;
		}

		// messages
		public void SendMessage(string m) { Send(m, null, false, SendMessageOptions.RequireReceiver, false); }
		public void SendMessage(string m, object v) { Send(m, v, true, SendMessageOptions.RequireReceiver, false); }
		public void SendMessage(string m, object v, SendMessageOptions o) { Send(m, v, true, o, false); }
		public void SendMessage(string m, SendMessageOptions o) { Send(m, null, false, o, false); }
		public void BroadcastMessage(string m) { Send(m, null, false, SendMessageOptions.RequireReceiver, true); }
		public void BroadcastMessage(string m, object v) { Send(m, v, true, SendMessageOptions.RequireReceiver, true); }
		public void BroadcastMessage(string m, object v, SendMessageOptions o) { Send(m, v, true, o, true); }
		public void BroadcastMessage(string m, SendMessageOptions o) { Send(m, null, false, o, true); }
		void Send(string m, object v, bool hasArg, SendMessageOptions o, bool broadcast)
		{
			IEnumerable<Transform> ts = broadcast ? tf.Descendants().ToList() : new[] { tf };
			bool got = false;
			foreach (var t in ts)
				if (t.go.activeInHierarchy)
					foreach (var c in t.go.comps.OfType<MonoBehaviour>().ToList())
						if (!c.destroyed) got |= Engine.Message(c, m, v, hasArg);
			if (!got && o == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + m + " has no receiver!");
		}

		// lookups over the live scene
		public static GameObject Find(string name)
		{
			if (name.Contains('/'))
			{
				var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (var r in Engine.objects.Where(g => g.tf.parent == null && g.name == parts[0] && g.activeInHierarchy && !g.destroyed))
				{
					var t = parts.Length > 1 ? r.tf.Find(parts[1]) : r.tf;
					if (t && t.go.activeInHierarchy) return t.go;
				}
				return null;
			}
			return Engine.objects.FirstOrDefault(g => !g.destroyed && g.name == name && g.activeInHierarchy);
		}
	}
}
