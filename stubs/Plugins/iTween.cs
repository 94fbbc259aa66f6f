// Stand-in for iTween: each tween is an iTween component on its target that runs in Update and removes itself when done.
// Hash keys are case-insensitive. To-tweens read their start values when they start (after delay); From-tweens jump
// to the given values at once. Colour tweens (and fades) also tween every child, each on its own component.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// Only some of iTween's curves are here. iTween also has values such as easeInSine,
	/// easeInOutQuad, spring and punch, and an easetype string naming one of them makes Enum.Parse
	/// throw in this stub.
	/// </summary>
	public enum EaseType { linear, easeInQuad, easeOutQuad, easeInQuart, easeOutQuart, easeInExpo, easeOutExpo, easeInOutExpo,
		easeInBack, easeOutBack, easeInOutBack, easeOutBounce, easeInOutBounce }
	public enum LoopType { none, loop, pingPong }
	public enum NamedValueColor { _Color, _TintColor }

	public float time = 1;
	Hashtable args;
	string kind, method;	// kind: move, scale, rotate, color, value, shake; method: to, add
	float[] from, to, last, origin;
	float wait, run, clock;
	bool started, done, real, local, back;
	EaseType ease;
	LoopType loop;

	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move", "to", false); }
	public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, "move", "to", true); }
	public static void MoveAdd(GameObject target, Hashtable args) { Launch(target, args, "move", "add", false); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, "move", "add", false); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale", "to", false); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, "scale", "to", true); }
	public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, args, "rotate", "add", false); }
	public static void RotateFrom(GameObject target, Hashtable args) { Launch(target, args, "rotate", "to", true); }
	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, args, "color", "to", false); }
	public static void ColorFrom(GameObject target, Hashtable args) { Launch(target, args, "color", "to", true); }
	public static void ColorTo(GameObject target, Color color, float time) { ColorTo(target, Hash("color", color, "time", time)); }
	public static void ColorFrom(GameObject target, Color color, float time) { ColorFrom(target, Hash("color", color, "time", time)); }
	public static void FadeTo(GameObject target, Hashtable args) { ColorTo(target, Alpha(args)); }
	public static void FadeFrom(GameObject target, Hashtable args) { ColorFrom(target, Alpha(args)); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value", "to", false); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, "shake", "to", false); }

	static Hashtable Alpha(Hashtable args)
	{
		args["a"] = args["alpha"] ?? args["amount"];
		return args;
	}

	static void Launch(GameObject target, Hashtable args, string kind, string method, bool isFrom)
	{
		if (kind == "color" && !Equals(args["includechildren"], false))
			for (int i = 0; i < target.transform.childCount; i++) Launch(target.transform.GetChild(i).gameObject, args, kind, method, isFrom);
		var t = target.AddComponent<iTween>();
		t.args = args;
		t.kind = kind;
		t.method = method;
		if (args.Contains("time")) t.time = F(args["time"]);
		t.wait = F(args["delay"]);
		t.real = Equals(args["ignoretimescale"], true);
		t.local = Equals(args["islocal"], true);
		t.ease = Parse(args["easetype"], EaseType.easeOutExpo);
		t.loop = Parse(args["looptype"], LoopType.none);
		t.clock = Time.realtimeSinceStartup;
		if (isFrom) {
			t.to = t.Get();
			t.from = t.Target(t.to);
			t.Turn();
			t.Set(t.from);
		}
	}

	void Update()
	{
		if (done) return;
		float dt = real ? Time.realtimeSinceStartup - clock : Time.deltaTime;
		clock = Time.realtimeSinceStartup;
		if (!started) {
			if ((wait -= dt) > 0) return;
			dt = -wait;
			Begin();
			if (done) return;
		}
		run += dt;
		float p = time > 0 ? Mathf.Clamp01(run / time) : 1;
		Apply(back ? 1 - p : p);
		if (p < 1) return;
		if (loop == LoopType.none) {
			done = true;
			Destroy(this);
		} else {
			run = 0;
			if (loop == LoopType.pingPong) back = !back;
			else if (method == "add") last = null;
		}
		Send("oncomplete", null);
	}

	// start after the delay: a running tween of the same sort on this object gives way, unless this one is its twin
	void Begin()
	{
		started = true;
		foreach (iTween t in GetComponents<iTween>()) {
			if (t == this || !t.started || t.done || t.kind != kind || t.method != method || kind == "value") continue;
			bool twin = t.args.Count == args.Count;
			foreach (DictionaryEntry e in args) twin &= Equals(t.args[e.Key], e.Value);
			var loser = twin ? this : t;
			loser.done = true;
			Destroy(loser);
		}
		if (from != null) return;
		if (kind == "value") {
			from = P(args["from"]);
			to = P(args["to"]);
		} else if (method == "add" || kind == "shake") {
			from = new float[3];
			to = Target(from);
			origin = Get();
		} else {
			from = Get();
			to = Target(from);
			Turn();
		}
	}

	void Apply(float p)
	{
		float e = kind == "shake" ? p : Ease(ease, p);
		var v = new float[from.Length];
		for (int i = 0; i < v.Length; i++) v[i] = from[i] + (to[i] - from[i]) * e;
		if (method == "add") {
			var d = V(v) - (last != null ? V(last) : Vector3.zero);
			last = v;
			// Steps always go along the object's own axes (its rotation times the step) and add to
			// its local rotation. A space key is ignored here, whereas iTween reads it to pick
			// world or local space.
			if (kind == "move") transform.position += transform.rotation * d;
			else transform.localRotation = transform.localRotation * Quaternion.Euler(d);
		} else if (kind == "shake") {
			for (int i = 0; i < 3; i++) v[i] = origin[i] + (p < 1 ? UnityEngine.Random.Range(-to[i], to[i]) * (1 - p) : 0);
			Set(v);
		} else if (kind == "value") {
			object like = args["to"];
			Send("onupdate", like is Vector3 ? V(v) : like is Color ? C(v) : like is Rect ? new Rect(v[0], v[1], v[2], v[3])
				: like is Vector2 ? new Vector2(v[0], v[1]) : (object)v[0]);
			return;
		} else Set(v);
		Send("onupdate", null);
	}

	void Send(string key, object value)
	{
		var name = args[key] as string;
		if (name == null) return;
		var target = args[key + "target"] as GameObject ?? gameObject;
		target.SendMessage(name, value, SendMessageOptions.DontRequireReceiver);
	}

	float[] Get()
	{
		var tr = transform;
		switch (kind) {
		case "scale": return P(tr.localScale);
		case "rotate": return P(local ? tr.localEulerAngles : tr.eulerAngles);
		// Only a renderer's material colour is tweened here. Without a renderer the start is white
		// and Set does nothing, whereas iTween also tweens the colour of a GUITexture, GUIText or
		// Light.
		case "color": return P(renderer == null ? Color.white : ColorName() == "_Color" ? renderer.material.color : renderer.material.GetColor(ColorName()));
		default: return P(local ? tr.localPosition : tr.position);
		}
	}

	void Set(float[] v)
	{
		var tr = transform;
		switch (kind) {
		case "scale": tr.localScale = V(v); break;
		case "rotate": if (local) tr.localEulerAngles = V(v); else tr.eulerAngles = V(v); break;
		case "color":
			if (renderer == null) break;
			if (ColorName() == "_Color") renderer.material.color = C(v);
			else renderer.material.SetColor(ColorName(), C(v));
			break;
		default: if (local) tr.localPosition = V(v); else tr.position = V(v); break;
		}
	}

	string ColorName() { return args["namedcolorvalue"] == null ? "_Color" : args["namedcolorvalue"].ToString(); }

	// the end values: the whole value under its key, or single components (x, y, z / r, g, b, a) over the start values
	float[] Target(float[] start)
	{
		string key = method == "add" || kind == "shake" ? "amount" : kind == "move" ? "position" : kind == "scale" ? "scale" : kind == "rotate" ? "rotation" : "color";
		var r = args[key] != null ? P(args[key]) : (float[])start.Clone();
		string parts = kind == "color" ? "rgba" : "xyz";
		for (int i = 0; i < parts.Length; i++)
			if (args[parts.Substring(i, 1)] != null) r[i] = F(args[parts.Substring(i, 1)]);
		return r;
	}

	// rotations take the short way round
	void Turn()
	{
		if (kind == "rotate")
			for (int i = 0; i < 3; i++) to[i] = from[i] + ((to[i] - from[i]) % 360 + 540) % 360 - 180;
	}

	static float F(object o) { return o == null ? 0 : Convert.ToSingle(o); }
	static Vector3 V(float[] v) { return new Vector3(v[0], v[1], v[2]); }
	static Color C(float[] v) { return new Color(v[0], v[1], v[2], v[3]); }

	static float[] P(object o)
	{
		if (o is Vector3) { var v = (Vector3)o; return new[] { v.x, v.y, v.z }; }
		if (o is Color) { var c = (Color)o; return new[] { c.r, c.g, c.b, c.a }; }
		if (o is Rect) { var r = (Rect)o; return new[] { r.x, r.y, r.width, r.height }; }
		if (o is Vector2) { var v = (Vector2)o; return new[] { v.x, v.y }; }
		return new[] { F(o) };
	}

	static T Parse<T>(object o, T otherwise) where T : struct
	{
		return o == null ? otherwise : o is T ? (T)o : (T)Enum.Parse(typeof(T), o.ToString(), true);
	}

	// Penner's curves: easeOut is easeIn turned round, easeInOut is easeIn on each half
	static float Ease(EaseType type, float p)
	{
		string n = type.ToString();
		if (n == "linear") return p;
		if (n.StartsWith("easeInOut")) {
			string k = n.Substring(9);
			return p < 0.5f ? In(k, 2 * p, 2.5949095f) / 2 : 1 - In(k, 2 - 2 * p, 2.5949095f) / 2;
		}
		return n.StartsWith("easeIn") ? In(n.Substring(6), p, 1.70158f) : 1 - In(n.Substring(7), 1 - p, 1.70158f);
	}

	static float In(string k, float p, float s)
	{
		switch (k) {
		case "Quad": return p * p;
		case "Quart": return p * p * p * p;
		case "Expo": return p <= 0 ? 0 : (float)Math.Pow(2, 10 * (p - 1));
		case "Back": return p * p * ((s + 1) * p - s);
		default: return 1 - Bounce(1 - p);
		}
	}

	static float Bounce(float p)
	{
		if (p < 1 / 2.75f) return 7.5625f * p * p;
		if (p < 2 / 2.75f) { p -= 1.5f / 2.75f; return 7.5625f * p * p + 0.75f; }
		if (p < 2.5f / 2.75f) { p -= 2.25f / 2.75f; return 7.5625f * p * p + 0.9375f; }
		p -= 2.625f / 2.75f;
		return 7.5625f * p * p + 0.984375f;
	}
}
