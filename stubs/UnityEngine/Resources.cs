// Stand-in for UnityEngine.Resources and TextAsset (Unity 4): assets the host registered, else text files under src/Resources/.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed partial class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type)
		{
			Object o;
			if (Engine.resources.TryGetValue(path, out o) && o && type.IsInstanceOfType(o)) return o;
			if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
			var root = Engine.ResourceRoot ?? FindRoot();
			if (root == null) return null;
			// Paths the host did not register are read from disk on each call, trying .txt, then
			// .bytes, then no extension, whereas Unity loads only assets built from its Resources
			// folders.
			foreach (var ext in new[] { ".txt", ".bytes", "" })
			{
				var f = Path.Combine(root, path + ext);
				if (File.Exists(f)) return new TextAsset { bytes = File.ReadAllBytes(f), name = Path.GetFileName(path) };
			}
			return null;
		}
		static string FindRoot()
		{
			for (var d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
			{
				var r = Path.Combine(d.FullName, "src", "Resources");
				if (Directory.Exists(r)) return r;
			}
			return null;
		}
	}

	public partial class TextAsset : Object
	{
		internal TextAsset() { }
		public TextAsset(string text) { bytes = Encoding.UTF8.GetBytes(text); }
		public byte[] bytes { get; internal set; } = new byte[0];
		public string text { get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }
		public override string ToString() { return text; }
	}
}
