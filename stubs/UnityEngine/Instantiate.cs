// Not a Unity type: Object.Instantiate's deep clone (part of the host-facing Engine).
// A GameObject is cloned with its children and all their components. Fields are copied as Unity serializes them:
// for the game's scripts, public or [SerializeField] fields of serializable types (others keep their initial values);
// for built-in and plug-in components, every field not [NonSerialized] (delegates excepted). References to objects of
// the original hierarchy point to their clones, other UnityEngine.Object references are shared, arrays and lists are
// copied element by element, [Serializable] classes are copied deeply. Object.EngineCloned() is then called on each
// cloned component (and on a MemberwiseClone of any other Object) for owners that must fix their state up.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static partial class Engine
	{
		internal static Object Clone(Object original, Action<Transform> place)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) { var o = original.CloneShallow(); o.name = original.name + "(Clone)"; return o; }
			var map = new Dictionary<Object, Object>();
			var made = new List<Component>();
			Compose(() =>
			{
				foreach (var t in src.transform.Descendants())
				{
					var g = t.go;
					var c = new GameObject(g.name) { layer = g.layer, tag = g.tag };
					c.self = g.self;
					map[g] = c; map[t] = c.transform;
					if (t != src.transform) c.transform.Attach((Transform)map[t.parent]);
					c.transform.localPosition = t.localPosition; c.transform.localRotation = t.localRotation; c.transform.localScale = t.localScale;
					foreach (var k in g.comps)
						if (!(k is Transform) && !k.destroyed)
						{
							var n = (Component)Activator.CreateInstance(k.GetType(), true);
							n.go = c; c.comps.Add(n); map[k] = n; made.Add(n);
						}
				}
				foreach (var p in map.ToList()) if (p.Key is Component && !(p.Key is Transform)) CopyFields(p.Key, p.Value, typeof(Component), map, 0);
				var root = ((GameObject)map[src]).transform;
				root.go.name = src.name + "(Clone)";
				if (src.transform.parent != null) { root.localPosition = src.transform.position; root.localRotation = src.transform.rotation; root.localScale = src.transform.lossyScale; }
				if (place != null) place(root);
				foreach (var n in made) n.EngineCloned();
				foreach (var n in made) Added(n);
			});
			return map[original];
		}

		const BindingFlags Fields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static bool Builtin(Type t) { var n = t.Assembly.GetName().Name; return n == "UnityEngine" || n == "Assembly-CSharp-firstpass"; }

		static void CopyFields(object from, object to, Type stop, Dictionary<Object, Object> map, int depth)
		{
			for (var t = from.GetType(); t != null && t != stop && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
				foreach (var f in t.GetFields(Fields))
				{
					if (f.IsNotSerialized || f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					bool all = Builtin(t);
					if (!all && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || !Ser(f.FieldType, false))) continue;
					f.SetValue(to, Copy(f.GetValue(from), map, depth, all));
				}
		}

		// can Unity serialize a field of this type
		static bool Ser(Type t, bool inner)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || !t.IsArray && (t.Assembly == typeof(Object).Assembly || typeof(Object).IsAssignableFrom(t))) return true;
			if (t.IsArray) return !inner && t.GetArrayRank() == 1 && Ser(t.GetElementType(), true);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return !inner && Ser(t.GetGenericArguments()[0], true);
			return t.Assembly != typeof(object).Assembly && !t.IsAbstract && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false);
		}

		static object Copy(object v, Dictionary<Object, Object> map, int depth, bool all)
		{
			// Null stays null here, even in a [Serializable] class field, which Unity's serializer
			// fills with a new instance.
			if (v == null) return null;
			var o = v as Object;
			if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			var t = v.GetType();
			var a = v as Array;
			if (a == null && (t.IsPrimitive || t.IsEnum || v is string || t.Assembly == typeof(Object).Assembly)) return v;
			if (depth > 7) return null;
			if (a != null && t.GetArrayRank() == 1)
			{
				var r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), map, depth + 1, all), i);
				return r;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var l = (IList)Activator.CreateInstance(t);
				foreach (var e in (IList)v) l.Add(Copy(e, map, depth + 1, all));
				return l;
			}
			if (t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate))
			{
				// The clone takes the value's runtime type; Unity's serializer goes by the field's
				// declared type, so a subclass instance would come back as its base class.
				var n = t.IsValueType || t.GetConstructor(Type.EmptyTypes) == null ? RuntimeHelpers.GetUninitializedObject(t) : Activator.CreateInstance(t, true);
				CopyFields(v, n, null, map, depth + 1);
				return n;
			}
			return all && !(v is Delegate) ? v : null;
		}
	}
}
