// The host: starts the game at its first scene (or the scene the first argument names, followed by Type.field=value
// pairs set on each composed component of that type before its Awake) and reads one command a line.
using System;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			var session = new Session(args);
			string line;
			while (!session.Ended && (line = Console.ReadLine()) != null)
				session.Execute(line);
			return 0;
		}
	}
}
