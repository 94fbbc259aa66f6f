// Stand-in for UnityEngine.GUI (Unity 4 immediate-mode GUI), with GUILayout, GUILayoutOption, GUIStyle, GUISkin, GUIText, GUITexture, Font and TextAnchor: controls draw nothing;
// each frame's controls are listed for the host, and the host's pending click, typing and slider value reach the controls of the next frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public partial class Font : Object
	{
	}

	public partial class GUIElement : Behaviour
	{
	}

	public sealed partial class GUIText : GUIElement
	{
		public string text = "";
	}

	public sealed partial class GUITexture : GUIElement
	{
	}

	public partial class GUIStyle
	{
		public string name = "";
		public Font font;
		public int fontSize;
		public float fixedWidth;
		public bool wordWrap, stretchWidth, stretchHeight;
		public static implicit operator GUIStyle(string name) { return new GUIStyle { name = name }; }
	}

	public sealed partial class GUISkin : Object
	{
		public GUIStyle box = "box", label = "label", textField = "textfield";
	}

	public sealed partial class GUILayoutOption
	{
	}

	public partial class GUI
	{
		public delegate void WindowFunction(int id);

		// one drawn control: kind (Window, Label, Button, Toggle, TextField, PasswordField, HorizontalSlider), its text,
		// the title of its window, the text of the label drawn before it, its rect (a GUILayout control gives its window's), whether GUI.enabled was on, and a toggle's (0/1) or slider's value
		public sealed class Control
		{
			public string kind, text, window, label;
			public Rect rect;
			public bool enabled;
			public float value;
			public override string ToString() { return kind + " \"" + (text ?? label) + "\"" + (kind == "Toggle" || kind == "HorizontalSlider" ? " = " + value : "") + (enabled ? "" : " (disabled)"); }
		}

		// the controls of the last complete frame, in drawing order
		public static List<Control> Controls = new List<Control>();
		static List<Control> drawing = new List<Control>();
		static string click, typed, sliderLabel, windowTitle, lastLabel;
		static float sliderValue;
		static Rect windowRect;
		static int fields, lastFields, focus = -1;

		// host: the first enabled button/toggle showing this text in the next frame is clicked; a text field whose text or preceding label is this gets the focus (clicked again, the next field with it)
		public static void PendingClick(string label) { click = label; }
		// host: the focused text field (else the first drawn) of the next frame takes this text in place of its own
		public static void PendingType(string text) { typed = text; }
		// host: the slider drawn after a label showing this text takes this value in the next frame
		public static void PendingSlider(string label, float value) { sliderLabel = label; sliderValue = value; }

		static GUISkin defaultSkin = new GUISkin(), _skin = defaultSkin;
		public static GUISkin skin { get { return _skin; } set { _skin = value ? value : defaultSkin; } }
		public static bool enabled = true;
		public static Color color = Color.white;
		public static int depth;

		internal static void BeginFrame()
		{
			drawing = new List<Control>();
			skin = null;
			enabled = true;
			color = Color.white;
			fields = 0;
			windowTitle = lastLabel = null;
		}

		internal static void EndFrame()
		{
			Controls = drawing;
			lastFields = fields;
			click = typed = sliderLabel = null;
		}

		static Control Add(string kind, string text, Rect rect, float value = 0)
		{
			var c = new Control { kind = kind, text = text, window = windowTitle, label = lastLabel, rect = windowTitle != null && rect.width == 0 ? windowRect : rect, enabled = enabled, value = value };
			drawing.Add(c);
			if (kind == "Label") lastLabel = text;
			return c;
		}

		static bool Clicked(string kind, string text, Rect rect, float value = 0)
		{
			Add(kind, text, rect, value);
			if (click == null || !enabled || click != text) return false;
			click = null;
			return true;
		}

		internal static string Field(string kind, string text, int max, Rect rect, char mask = '\0')
		{
			int n = fields++;
			text = text ?? "";
			// a click on the text or label of several fields ("PASS:") goes to the first; again, to the next one after it
			if (click != null && enabled && (click == text || click == lastLabel) && (n > focus || !LaterField(click))) { focus = n; focusWindow = windowTitle; click = null; }
			if (typed != null && enabled && n == Math.Max(Focused() != null ? focus : 0, 0)) {
				text = max >= 0 && typed.Length > max ? typed.Substring(0, max) : typed;
				typed = null;
				focus = n;
				focusWindow = windowTitle;
			}
			Add(kind, mask != '\0' ? new string(mask, text.Length) : text, rect);
			return text;
		}

		// the focused field as the last frame drew it (null once its window is gone)
		static string focusWindow;
		static Control Focused()
		{
			var f = focus >= 0 ? Controls.Where(c => c.kind.EndsWith("Field")).Skip(focus).FirstOrDefault() : null;
			return f != null && f.window == focusWindow ? f : null;
		}
		static bool LaterField(string label)
		{
			Func<Control, bool> hit = c => c.enabled && (c.text == label || c.label == label);
			var f = Focused();
			return f != null && hit(f) && Controls.Where(c => c.kind.EndsWith("Field")).Skip(focus + 1).Any(hit);
		}

		internal static float Slider(float value, float left, float right, Rect rect)
		{
			if (sliderLabel != null && enabled && sliderLabel == lastLabel) {
				value = Mathf.Clamp(sliderValue, Mathf.Min(left, right), Mathf.Max(left, right));
				sliderLabel = null;
			}
			Add("HorizontalSlider", null, rect, value);
			return value;
		}

		internal static Rect DoWindow(int id, Rect rect, WindowFunction func, string title)
		{
			Add("Window", title, rect);
			string outerTitle = windowTitle, outerLabel = lastLabel;
			var outerRect = windowRect;
			windowTitle = title;
			windowRect = rect;
			lastLabel = null;
			try { func(id); }
			finally {
				windowTitle = outerTitle;
				windowRect = outerRect;
				lastLabel = outerLabel;
			}
			return rect;
		}

		internal static bool Toggle(bool value, string text, Rect rect) { return Clicked("Toggle", text, rect, value ? 1 : 0) != value; }

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { return DoWindow(id, clientRect, func, text); }
		public static void FocusWindow(int windowID) { }
		public static void DrawTexture(Rect position, Texture image) { }
		public static void Label(Rect position, string text) { Add("Label", text, position); }
		public static void Label(Rect position, string text, GUIStyle style) { Add("Label", text, position); }
		public static bool Button(Rect position, string text) { return Clicked("Button", text, position); }
		public static string TextField(Rect position, string text, int maxLength) { return Field("TextField", text, maxLength, position); }
	}

	public static partial class GUILayout
	{
		static readonly Rect none = new Rect();

		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options) { return GUI.DoWindow(id, screenRect, func, text); }
		public static void Label(string text, params GUILayoutOption[] options) { GUI.Label(none, text); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Label(none, text); }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Button(none, text); }
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return GUI.Toggle(value, text, none); }
		public static string TextField(string text, params GUILayoutOption[] options) { return GUI.Field("TextField", text, -1, none); }
		public static string TextField(string text, int maxLength, params GUILayoutOption[] options) { return GUI.Field("TextField", text, maxLength, none); }
		public static string PasswordField(string password, char maskChar, params GUILayoutOption[] options) { return GUI.Field("PasswordField", password, -1, none, maskChar); }
		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return GUI.Slider(value, leftValue, rightValue, none); }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void FlexibleSpace() { }
	}
}
