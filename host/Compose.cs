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

		// blank art
		public static Texture2D Texture()
		{
			return new Texture2D(4, 4);
		}
	}
}
