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
		void ApplyOverrides()
		{
			foreach (var o in overrides) {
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
			case "click": Click(arg, 0); break;
			case "rclick": Click(arg, 1); break;
			case "type": GUI.PendingType(arg); Engine.Step(); break;
			case "press": Input.Press(arg); Engine.Step(); break;
			case "hold": Input.Hold(arg); Engine.Step(); break;
			case "release": Input.Release(arg); Engine.Step(); break;
			case "point": Point(arg); break;
			case "drag": Drag(arg); break;
			case "screen": Console.Write(Screen()); break;
			case "quit": Ended = true; break;
			default: Console.WriteLine("unknown command: " + cmd + " (wait, click, rclick, type, press, hold, release, point, drag, screen, quit)"); break;
			}
		}

		void Click(string label, int button)
		{
			if (label.Length == 0) {
				Input.Click(button);
				Engine.Step();
				return;
			}
			if (button == 0 && GUI.Controls.Any(c => c.enabled && c.text == label && (c.kind == "Button" || c.kind == "Toggle" || c.kind.EndsWith("Field")))) {
				GUI.PendingClick(label);
				Engine.Step();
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
				Input.Click(button);
				Engine.Step();
				control.SendMessage("OnMouseOver", SendMessageOptions.DontRequireReceiver);
			}
			Engine.Step();
		}

		// an EZ GUI control shown now, by its text, else by its GameObject's name
		static AutoSpriteControlBase FindControl(string label)
		{
			var shown = Engine.AllGameObjects.Where(g => g.activeInHierarchy)
				.SelectMany(g => g.GetComponents<AutoSpriteControlBase>()).Where(c => !c.IsHidden()).ToList();
			return shown.FirstOrDefault(c => c.Text == label) ?? shown.FirstOrDefault(c => c.name == label);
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
		public static string Screen()
		{
			var sb = new StringBuilder();
			sb.AppendLine("scenes: " + string.Join(", ", Engine.LoadedScenes));
			foreach (var c in GUI.Controls)
				sb.AppendLine((c.window != null && c.kind != "Window" ? "  " : "") + c);
			foreach (var g in Engine.AllGameObjects.Where(g => g.activeInHierarchy)) {
				foreach (var c in g.GetComponents<AutoSpriteControlBase>())
					if (!c.IsHidden() && !string.IsNullOrEmpty(c.Text))
						sb.AppendLine(c.GetType().Name + " \"" + c.Text + "\"" + (c.controlIsEnabled ? "" : " (disabled)"));
				foreach (var t in g.GetComponents<SpriteText>())
					if (!t.IsHidden() && !string.IsNullOrEmpty(t.Text))
						sb.AppendLine("Text \"" + t.Text + "\"");
				var gt = g.GetComponent<GUIText>();
				if (gt != null && gt.enabled && !string.IsNullOrEmpty(gt.text))
					sb.AppendLine("GUIText \"" + gt.text + "\"");
			}
			return sb.ToString();
		}
	}
}
