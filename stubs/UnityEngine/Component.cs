// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (Unity 4).
using System;
using System.Collections;
using System.Linq;

namespace UnityEngine
{
	public partial class Component : Object
	{
		internal GameObject go;
		internal bool awoken; // Awake done (MonoBehaviour)

		// called by the frame loop once a frame for every built-in component of an active object
		internal virtual void EngineUpdate() { }

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		internal override string NameGet() { return go.name; }
		internal override void NameSet(string v) { go.name = v; }

		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public Component GetComponent(Type t) { return go.GetComponent(t); }
		public T[] GetComponents<T>() where T : Component { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component { return go.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string m) { go.SendMessage(m); }
		public void SendMessage(string m, object v) { go.SendMessage(m, v); }
		public void SendMessage(string m, object v, SendMessageOptions o) { go.SendMessage(m, v, o); }
		public void SendMessage(string m, SendMessageOptions o) { go.SendMessage(m, o); }
		public void BroadcastMessage(string m) { go.BroadcastMessage(m); }
		public void BroadcastMessage(string m, object v) { go.BroadcastMessage(m, v); }
		public void BroadcastMessage(string m, object v, SendMessageOptions o) { go.BroadcastMessage(m, v, o); }
		public void BroadcastMessage(string m, SendMessageOptions o) { go.BroadcastMessage(m, o); }
	}

	public partial class Behaviour : Component
	{
		bool on = true;
		public bool enabled
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				if (this is MonoBehaviour && awoken && go && go.activeInHierarchy) Engine.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public partial class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool started;

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var r = Engine.Invoke(this, methodName, value == null ? Engine.NoArgs : new[] { value }, true) as IEnumerator;
			return r == null ? null : Engine.StartRoutine(this, r, methodName);
		}
		public void StopCoroutine(string methodName) { foreach (var c in Engine.routines.Where(c => c.owner == this && c.method == methodName)) c.done = true; }
		public void StopAllCoroutines() { Engine.StopRoutines(this); }

		public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Pending { mb = this, method = methodName, at = Engine.time + time, repeat = -1 }); }
	}
}
