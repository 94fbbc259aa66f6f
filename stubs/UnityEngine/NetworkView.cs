// Stand-in for UnityEngine.NetworkView, RPCAttribute, RPCMode, NetworkStateSynchronization, NetworkPlayer, NetworkViewID and NetworkMessageInfo
// (Unity 4 legacy networking).
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Method)]
	public sealed partial class RPCAttribute : Attribute { }

	public enum RPCMode { Server = 0, Others = 1, All = 2, OthersBuffered = 5, AllBuffered = 6 }
	public enum NetworkStateSynchronization { Off = 0, ReliableDeltaCompressed = 1, Unreliable = 2 }

	public partial struct NetworkPlayer
	{
		internal int index;
		internal NetworkPlayer(int i) { index = i; }
		public string guid { get { return Network.GuidOf(index); } }
		public static bool operator ==(NetworkPlayer a, NetworkPlayer b) { return a.index == b.index; }
		public static bool operator !=(NetworkPlayer a, NetworkPlayer b) { return a.index != b.index; }
		public override string ToString() { return index.ToString(); }
	}

	// id < 0: a scene view (named by its place in the hierarchy, owned by the server); id > 0: allocated by peer `owner`
	public partial struct NetworkViewID
	{
		internal int id, owner;
		public override string ToString() { return id < 0 ? "SceneID: " + -id : "AllocatedID: " + id; }
	}

	public partial struct NetworkMessageInfo
	{
		public NetworkPlayer sender;
		public NetworkView networkView;
	}

	public sealed partial class NetworkView : Behaviour
	{
		NetworkViewID id;
		bool hasID;
		// state synchronization of an observed Transform: the view's owner sends its place and its direct children's (by name)
		// to the other peers sendRate times a second when it changed (Network.SyncStates)
		public Component observed;
		public NetworkStateSynchronization stateSynchronization = NetworkStateSynchronization.ReliableDeltaCompressed;

		public NetworkViewID viewID
		{
			get
			{
				if (!hasID)
				{
					uint h = 2166136261;
					for (var t = transform; t != null; t = t.parent) foreach (char c in t.name + "/") h = (h ^ c) * 16777619;
					id = new NetworkViewID { id = -1 - (int)(h >> 2) };
					hasID = true;
				}
				return id;
			}
			set { id = value; hasID = true; }
		}
		internal override void EngineCloned()
		{
			hasID = Network.cloneIDs.Count > 0;
			if (hasID) id = Network.cloneIDs.Dequeue();
		}
		public bool isMine { get { return Network.me < 0 || viewID.owner == Network.me; } }

		public void RPC(string name, RPCMode mode, params object[] args)
		{
			int m = (int)mode & 3;
			Network.SendRPC(this, name, m == 0 ? Network.ToServer : m == 1 ? Network.ToOthers : Network.ToAll, ((int)mode & 4) != 0, args);
		}
		public void RPC(string name, NetworkPlayer target, params object[] args) { Network.SendRPC(this, name, target.index, false, args); }

		// runs the [RPC] method `name` of every script on this object
		internal void Call(string name, object[] args, int sender)
		{
			var info = new NetworkMessageInfo { sender = new NetworkPlayer(sender), networkView = this };
			bool any = false;
			foreach (var mb in GetComponents<MonoBehaviour>()) any |= Invoke(mb, name, args, true, info);
			if (!any) Debug.LogError("RPC call failed because the function '" + name + "' does not exist in any script attached to'" + gameObject.name + "'");
		}

		// calls a method by name on any visibility, base classes included; a trailing NetworkMessageInfo parameter is filled in
		internal static bool Invoke(object target, string name, object[] args, bool rpc, NetworkMessageInfo info)
		{
			for (var t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || rpc && !m.IsDefined(typeof(RPCAttribute), true)) continue;
					var ps = m.GetParameters();
					var a = ps.Length == args.Length ? args
						: ps.Length == args.Length + 1 && ps[args.Length].ParameterType == typeof(NetworkMessageInfo) ? args.Concat(new object[] { info }).ToArray() : null;
					if (a == null) continue;
					try { m.Invoke(target, a); }
					catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
					catch (ArgumentException e) { Debug.LogError(name + ": " + e.Message); }
					return true;
				}
			return false;
		}
	}
}
