// One run of the game: registers the composers, starts the first scene, steps frames and carries out the commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Host
{
	public class Session
	{
		public const string FirstScene = "TitleLogo";
		public bool Ended { get; private set; }
		readonly List<KeyValuePair<string, string>> overrides = new List<KeyValuePair<string, string>>();

		public Session(string[] args)
		{
			Engine.Reset();
			Engine.Quit += () => Ended = true;
			string scene = FirstScene;
			foreach (var arg in args) {
				int eq = arg.IndexOf('=');
				if (eq < 0)
					scene = arg;
				else
					overrides.Add(new KeyValuePair<string, string>(arg.Substring(0, eq), arg.Substring(eq + 1)));
			}
			RegisterScenes();
			Engine.Start(scene);
			Engine.Step();
		}

		void RegisterScenes()
		{
			foreach (var m in typeof(Session).Assembly.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)))
				foreach (SceneAttribute a in m.GetCustomAttributes(typeof(SceneAttribute), false)) {
					var compose = m;
					Engine.RegisterScene(a.name, () => { compose.Invoke(null, null); ApplyOverrides(); });
				}
		}

		// the inspector: Type.field=value on every component of that type not yet awake
		void ApplyOverrides(IEnumerable<KeyValuePair<string, string>> list = null)
		{
			foreach (var o in list ?? overrides) {
				int dot = o.Key.LastIndexOf('.');
				string typeName = o.Key.Substring(0, dot), fieldName = o.Key.Substring(dot + 1);
				foreach (var c in Engine.AllGameObjects.SelectMany(g => g.GetComponents<Component>()).Where(c => c.GetType().Name == typeName)) {
					var f = c.GetType().GetField(fieldName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
					if (f == null) { Debug.LogError("No field " + o.Key); continue; }
					f.SetValue(c, Parse(o.Value, f.FieldType));
				}
			}
		}

		static object Parse(string value, Type type)
		{
			if (type.IsEnum) return Enum.Parse(type, value);
			if (type == typeof(string)) return value;
			return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}

		public void Execute(string line)
		{
			line = line.Trim();
			if (line.Length == 0 || Ended) return;
			int sp = line.IndexOf(' ');
			string cmd = sp < 0 ? line : line.Substring(0, sp), arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
			switch (cmd) {
			case "wait": Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture)); break;
			case "until": Until(arg); break;
			case "click": Click(arg, 0); break;
			case "rclick": Click(arg, 1); break;
			case "type": Type(arg); break;
			case "press": Input.Press(arg); Engine.Step(); break;
			case "hold": Input.Hold(arg); Engine.Step(); break;
			case "release": Input.Release(arg); Engine.Step(); break;
			case "point": Point(arg); break;
			case "drag": Drag(arg); break;
			case "screen": Console.Write(Screen()); break;
			case "set": Set(arg); break;
			case "quit": Ended = true; break;
			default: Console.WriteLine("unknown command: " + cmd + " (wait, until, click, rclick, type, press, hold, release, point, drag, screen, set, quit)"); break;
			}
		}

		// steps frames until the screen shows TEXT (at most 120 s of game time) and says so; no faster than 4 times real time,
		// so that two runs playing each other keep in step
		static void Until(string text)
		{
			var clock = System.Diagnostics.Stopwatch.StartNew();
			for (int i = 0; i <= 120 * 30; i++) {
				if (i > 0) Engine.Step();
				int ahead = (int)(i * 1000 / 30 / 4 - clock.ElapsedMilliseconds);
				if (ahead > 0) System.Threading.Thread.Sleep(ahead);
				if (Screen().Contains(text) || Engine.QuitRequested) {
					Console.WriteLine("until \"" + text + "\": seen after " + (i / 30f).ToString("0.0", CultureInfo.InvariantCulture) + " s");
					return;
				}
			}
			Console.WriteLine("until \"" + text + "\": not seen in 120 s");
		}

		// "LABEL VALUE" with a slider drawn after LABEL sets the slider; anything else goes to the text field
		static void Type(string text)
		{
			int sp = text.LastIndexOf(' ');
			float value;
			if (sp > 0 && float.TryParse(text.Substring(sp + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out value)
				&& GUI.Controls.Any(c => c.kind == "HorizontalSlider" && c.label == text.Substring(0, sp)))
				GUI.PendingSlider(text.Substring(0, sp), value);
			else
				GUI.PendingType(text);
			Engine.Step();
			Engine.Step(); // the frame after draws what the script made of it
		}

		// the inspector at run time: Type.field=value on every component of that type in the scene now
		void Set(string arg)
		{
			int eq = arg.IndexOf('=');
			if (eq < 0 || arg.LastIndexOf('.', eq) < 0) { Console.WriteLine("set: Type.field=value"); return; }
			ApplyOverrides(new[] { new KeyValuePair<string, string>(arg.Substring(0, eq), arg.Substring(eq + 1)) });
		}

		void Click(string label, int button)
		{
			if (label.Length == 0) {
				Input.Click(button);
				Engine.Step();
				return;
			}
			if (button == 0 && GUI.Controls.Any(c => c.enabled && (c.text == label && (c.kind == "Button" || c.kind == "Toggle") || c.kind.EndsWith("Field") && (c.text == label || c.label == label)))) {
				GUI.PendingClick(label);
				Engine.Step();
				Engine.Step(); // the frame after the click draws its outcome
				return;
			}
			var control = FindControl(label);
			if (control == null) {
				Console.WriteLine("nothing to click shows \"" + label + "\"");
				return;
			}
			if (button == 0) {
				control.OnInput(new POINTER_INFO { evt = POINTER_INFO.INPUT_EVENT.PRESS });
				control.OnInput(new POINTER_INFO { evt = POINTER_INFO.INPUT_EVENT.TAP });
			} else {
				// EZ GUI leaves other buttons to the scripts: they read the mouse while it is over the control
				Input.mouseOver = control.gameObject;
				Input.Click(button);
				Engine.Step();
				Input.mouseOver = null;
			}
			Engine.Step();
		}

		// an EZ GUI control shown now, by its text, else by its GameObject's name
		static AutoSpriteControlBase FindControl(string label)
		{
			var shown = InView().SelectMany(g => g.GetComponents<AutoSpriteControlBase>()).Where(c => !c.IsHidden()).ToList();
			return shown.FirstOrDefault(c => c.Text == label) ?? shown.FirstOrDefault(c => c.name == label)
				// else a button whose own labels (child SpriteTexts) show it, as the orb list items do
				?? shown.LastOrDefault(c => c.GetComponentsInChildren<SpriteText>().Any(t => t.Text == label && !t.IsHidden()));
		}

		void Point(string arg)
		{
			var xz = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
			var cam = Camera.main;
			if (cam == null) { Console.WriteLine("no main camera"); return; }
			Input.mousePosition = cam.WorldToScreenPoint(new Vector3(xz[0], 0, xz[1]));
			Engine.Step();
		}

		void Drag(string arg)
		{
			// FROM and TO are labels; a label with spaces is written in quotes
			var parts = arg.StartsWith("\"") ? arg.Split('"', StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).Where(s => s.Length > 0).ToArray() : arg.Split(' ', 2);
			var from = parts.Length == 2 ? FindControl(parts[0]) : null;
			var to = parts.Length == 2 ? FindControl(parts[1]) : null;
			if (from == null || to == null) { Console.WriteLine("drag: no control \"" + (from == null ? parts[0] : parts[parts.Length - 1]) + "\""); return; }
			from.DragAndDrop(to.gameObject);
			Engine.Step();
		}

		// what a player would see now
		// the active objects in view, in creation order, but the items of a scroll list (with what they hold) in list order
		// at the list's place
		static List<GameObject> InView()
		{
			var all = Engine.AllGameObjects.Where(g => g.activeInHierarchy && Compose.InView(g)).ToList();
			var at = new Dictionary<GameObject, int>();
			for (int i = 0; i < all.Count; i++) at[all[i]] = i;
			return all.Select((g, i) => {
				for (var t = g.transform; t.parent != null; t = t.parent) {
					var item = t.GetComponent<UIListItem>() as IUIListObject ?? t.GetComponent<UIListItemContainer>();
					if (item != null && t.parent.GetComponent<UIScrollList>() != null && at.ContainsKey(t.parent.gameObject))
						return new { g, key = Tuple.Create(at[t.parent.gameObject], item.Index, i) };
				}
				return new { g, key = Tuple.Create(i, -1, i) };
			}).OrderBy(x => x.key).Select(x => x.g).ToList();
		}

		public static string Screen()
		{
			var sb = new StringBuilder();
			sb.AppendLine("scenes: " + string.Join(", ", Engine.LoadedScenes));
			foreach (var c in GUI.Controls)
				sb.AppendLine((c.window != null && c.kind != "Window" ? "  " : "") + c);
			foreach (var g in InView()) {
				foreach (var c in g.GetComponents<AutoSpriteControlBase>())
					if (!c.IsHidden() && !string.IsNullOrEmpty(c.Text))
						sb.AppendLine(c.GetType().Name + " \"" + c.Text + "\"" + (c.controlIsEnabled ? "" : " (disabled)"));
				foreach (var t in g.GetComponents<SpriteText>())	// (a text faded out by its material's colour is not seen)
					if (!t.IsHidden() && !string.IsNullOrEmpty(t.Text) && !(t.renderer != null && t.renderer.sharedMaterial != null && t.renderer.sharedMaterial.color.a <= 0))
						sb.AppendLine("Text \"" + t.Text + "\"");
				var gt = g.GetComponent<GUIText>();
				if (gt != null && gt.enabled && !string.IsNullOrEmpty(gt.text))
					sb.AppendLine("GUIText \"" + gt.text + "\"");
				// the game's own number and gauge meshes (HUD timer, HP, damage) and pictures given a name (win/lose panel)
				var r = g.GetComponent<Renderer>();
				if (r == null || !r.enabled) continue;
				var nd = g.GetComponent<NumberDisplay>();
				if (nd != null && g.layer != LayerMask.NameToLayer("Minimap"))
					sb.AppendLine("Number " + Path(g) + " " + nd.Value);
				var gauge = g.GetComponent<Gauge>();
				if (gauge != null && gauge.Value > 0)
					sb.AppendLine("Gauge " + Path(g) + " " + gauge.Value.ToString("0.00", CultureInfo.InvariantCulture));
				var tex = r.sharedMaterial != null ? r.sharedMaterial.mainTexture : null;
				if (tex != null && !string.IsNullOrEmpty(tex.name) && tex != Texture2D.whiteTexture)
					sb.AppendLine("Image \"" + tex.name + "\"");
			}
			// the same picture shown side by side (a row of orbs): one line with its count
			var lines = sb.ToString().Split('\n').ToList();
			for (int i = 1; i < lines.Count; i++) {
				var parts = lines[i - 1].Split(" ×");
				if (!lines[i].StartsWith("Image ") || parts[0] != lines[i]) continue;
				lines[i - 1] = lines[i] + " ×" + (parts.Length > 1 ? int.Parse(parts[1]) + 1 : 2);
				lines.RemoveAt(i--);
			}
			return string.Join("\n", lines);
		}

		// "parent/name" in quotes: which gauge or number it is
		static string Path(GameObject g)
		{
			return "\"" + (g.transform.parent != null ? g.transform.parent.name + "/" : "") + g.name + "\"";
		}
	}
}
