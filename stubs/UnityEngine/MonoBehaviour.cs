// Stands in for UnityEngine.MonoBehaviour and its coroutines (Coroutine, YieldInstruction,
// WaitForSeconds); the engine's frame loop (Engine.cs) calls the messages and resumes coroutines.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// A running routine: a stack of enumerators (a yielded IEnumerator runs nested), resumed once a
	// frame after Update unless it waits for scaled time, another coroutine or a WWW.
	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
		internal bool done;
		internal float resumeTime;
		internal Coroutine waitFor;
		internal WWW www;
		internal int lastFrame;
	}
}
