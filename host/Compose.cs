// What every composer shares: prefabs (objects kept out of the scene, as Unity's assets are) and blank art.
using UnityEngine;

namespace Host
{
	public static class Compose
	{
		// a GameObject kept outside the scene: no messages, not found by Find, survives level loads; Instantiate makes a live copy
		public static GameObject Prefab(string name)
		{
			return Engine.Prefab(new GameObject(name));
		}

		// a scene started on its own (the host's scene argument) gets the save file and the DataLoader objects it would have found
		public static void Data()
		{
			if (Object.FindObjectOfType(typeof(CharDBHolder)) == null) {
				SaveData.Load();
				DataLoaderScene.Compose();
			}
		}

		// parts a scene's scripts move out of view instead of hiding (a page slid aside): `screen` and `click` pass over
		// root and what it holds while shown() is false
		static readonly System.Collections.Generic.List<System.Tuple<GameObject, System.Func<bool>>> moved = new System.Collections.Generic.List<System.Tuple<GameObject, System.Func<bool>>>();
		public static void ShownWhile(GameObject root, System.Func<bool> shown)
		{
			moved.RemoveAll(m => m.Item1 == null);
			moved.Add(System.Tuple.Create(root, shown));
		}
		public static bool InView(GameObject g)
		{
			foreach (var m in moved)
				if (m.Item1 != null && !m.Item2())
					for (var t = g.transform; t != null; t = t.parent)
						if (t == m.Item1.transform) return false;
			return true;
		}

		// blank art
		public static Texture2D Texture()
		{
			return new Texture2D(4, 4);
		}

		// a blank sound of that length
		public static AudioClip Clip(string name, float length = 0.5f)
		{
			return new AudioClip { name = name, length = length };
		}

		// a child of parent, at its parent's place
		public static GameObject Child(GameObject parent, string name)
		{
			var go = new GameObject(name);
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
			return go;
		}

		// an EZ GUI button showing text, with a renderer and a collider, under parent if given
		public static UIButton Button(string name, string text, GameObject parent)
		{
			var go = parent != null ? Child(parent, name) : new GameObject(name);
			go.AddComponent<MeshRenderer>();
			go.AddComponent<BoxCollider>();
			var button = go.AddComponent<UIButton>();
			button.Text = text;
			return button;
		}
	}
}
