// Stand-in for UnityEngine.Debug and Random (Unity 4): logs go to standard output as they happen; Random is seeded (repeatable runs).
using System;

namespace UnityEngine
{
	public sealed partial class Debug
	{
		public static void Log(object message) { Write(message); }
		public static void Log(object message, Object context) { Write(message); }
		public static void LogWarning(object message) { Write(message); }
		public static void LogWarning(object message, Object context) { Write(message); }
		public static void LogError(object message) { Write(message); }
		public static void LogError(object message, Object context) { Write(message); }
		/// <summary>
		/// Warnings and errors print exactly like plain logs here, with no level or stack trace,
		/// unlike Unity.
		/// </summary>
		static void Write(object m) { Console.WriteLine(m == null ? "Null" : m.ToString()); }
	}

	public sealed partial class Random
	{
		internal static System.Random rng = new System.Random(0);
		public static int seed { set { rng = new System.Random(value); } }
		public static float value { get { return (float)rng.NextDouble(); } }
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
	}
}
