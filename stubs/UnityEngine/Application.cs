// Stand-in for UnityEngine.Application, Time and Screen (Unity 4): scene loading goes to the host's composers, time is simulated.
namespace UnityEngine
{
	public sealed partial class Application
	{
		public static void LoadLevel(string name) { Engine.QueueLoad(name, false, false); }
		public static void LoadLevelAdditive(string name) { Engine.QueueLoad(name, true, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Engine.QueueLoad(name, true, true); }
		public static string loadedLevelName { get { return Engine.levelName; } }
		public static int loadedLevel { get { return Engine.levelIndex; } }
		public static bool isLoadingLevel { get { return Engine.IsLoading; } }
		public static bool isPlaying { get { return true; } }
		/// <summary>
		/// Does nothing in this stub, whereas Unity opens the address in the system browser.
		/// </summary>
		public static void OpenURL(string url) { }
		public static void Quit() { Engine.Broadcast("OnApplicationQuit"); Engine.RequestQuit(); }
	}

	public sealed partial class Time
	{
		internal static bool inFixed;
		public static float time { get { return (float)Engine.time; } }
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : Engine.FrameTime * timeScale; } }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float realtimeSinceStartup { get { return (float)Engine.realtime; } }
		public static float timeSinceLevelLoad { get { return (float)(Engine.time - Engine.levelTime); } }
		public static int frameCount { get { return Engine.frame; } }
	}

	public sealed partial class Screen
	{
		public static int width { get; internal set; } = 1024;
		public static int height { get; internal set; } = 768;
	}
}
