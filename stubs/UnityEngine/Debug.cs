// Stands in for UnityEngine.Debug: the log goes to standard error; lines drawn in the editor show
// nowhere headless.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }

		public static void DrawLine(Vector3 start, Vector3 end) { }
	}
}
