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

		// blank art
		public static Texture2D Texture()
		{
			return new Texture2D(4, 4);
		}
	}
}
