// Marks a static method of the host as the composer of the scene of that name (see Session.RegisterScenes).
using System;

namespace Host
{
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class SceneAttribute : Attribute
	{
		public readonly string name;
		public SceneAttribute(string name) { this.name = name; }
	}
}
