// Stands in for the engine's native player loop (Unity's core, which has no C# face): the frame
// order, the life-cycle messages, coroutines, Instantiate's copy, destroys and scene loads, and the
// calls the host (player/) and the other stand-ins make to drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Engine
	{
		// Runs after every Update (HOTween advances its tweens here).
		public static event Action Frame;
		// Builds the named scene's objects; set by the host.
		public static Action<string> SceneBuilder;
		// Gives the asset the host registered for a Resources.Load path (prefabs, clips).
		public static Func<string, Object> ResourceFallback;
		public static bool QuitRequested;
		// The scenes in build order, for LoadLevel(int) and loadedLevel; set by the host.
		public static string[] SceneNames = new string[0];
		// Exceptions thrown by game code: Unity logs them and goes on, so does this loop.
		public static readonly List<string> Errors = new List<string>();
		// The texts of the GUI.Button calls of the last frame.
		public static List<string> GuiButtons = new List<string>();

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<string> pressedGuiButtons = new List<string>();
		internal static List<string> drawnGuiButtons = new List<string>();
		internal static string pendingLevel;
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static int frame;

		public static void Step(float dt)
		{
			frame++;
			Time.BeginFrame(dt);
			Input.BeginFrame();
			LoadPendingLevel();
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (Runs(mb) && !mb.started)
				{
					mb.started = true;
					IEnumerator routine = Call(mb, "Start", null) as IEnumerator;
					if (routine != null) StartCoroutine(mb, routine);
				}
			// Unity steps physics and sends FixedUpdate on a fixed timestep, sometimes several
			// times a frame; here physics runs once per frame and no script ever receives
			// FixedUpdate.
			Physics.Simulate();
			Each("Update");
			if (Frame != null) Guard(Frame, "Engine.Frame");
			foreach (Coroutine co in routines.ToArray()) Resume(co);
			routines.RemoveAll(co => co.done);
			Each("LateUpdate");
			drawnGuiButtons = new List<string>();
			// Unity calls OnGUI several times a frame, once per GUI event such as layout and
			// repaint; here each running script gets exactly one OnGUI call per frame.
			Each("OnGUI");
			GuiButtons = drawnGuiButtons;
			pressedGuiButtons.Clear();
			List<KeyValuePair<Object, float>> due = destroyQueue.FindAll(e => e.Value <= Time.time);
			destroyQueue.RemoveAll(e => e.Value <= Time.time);
			foreach (KeyValuePair<Object, float> e in due) DestroyNow(e.Key);
			LoadPendingLevel();
		}

		// toDisabled: trigger messages reach disabled scripts too, as in Unity.
		public static void SendMessage(GameObject go, string message, object arg = null, bool toDisabled = false)
		{
			// Unity's GameObject.SendMessage logs an error by default when no script has the
			// method; here a message without a receiver is dropped with no log.
			if (!Live(go)) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed && (toDisabled || ((MonoBehaviour)c).isEnabled))
					Call((MonoBehaviour)c, message, new object[] { arg });
		}

		public static void PressKey(string name) { Input.pending.Add(name.ToLowerInvariant()); }

		public static void SetMouse(Vector3 position, bool button0Down)
		{
			Input.mousePosition = position;
			Input.button = button0Down;
		}

		public static void PressGuiButton(string text) { pressedGuiButtons.Add(text); }

		public static GameObject[] AllObjects() { return objects.FindAll(go => !go.destroyed && go.inScene).ToArray(); }

		// A prefab asset: outside the scene (no messages, not found by Find) until Instantiate copies
		// it. Parent its children to it before adding their components.
		public static GameObject NewPrefab(string name)
		{
			GameObject go = new GameObject(name);
			go.isAsset = true;
			return go;
		}

		public static void Reset()
		{
			// As a destroy does, live scripts get OnDisable (and drop the handlers they hold).
			foreach (GameObject go in objects.FindAll(Live))
				foreach (Component c in go.components.ToArray()) Disable(c);
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			routines.Clear();
			destroyQueue.Clear();
			pressedGuiButtons.Clear();
			GuiButtons = new List<string>();
			Errors.Clear();
			pendingLevel = null;
			QuitRequested = false;
			Application.loadedLevelName = "";
			Application.loadedLevel = 0;
			Time.Reset();
			Input.Reset();
			Physics.Reset();
		}

		internal static bool Live(GameObject go) { return !go.destroyed && go.inScene && go.activeInHierarchy; }

		static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.isEnabled && mb.awoken && Live(mb.owner); }

		static void Each(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && Runs(mb)) Call(mb, message, null);
		}

		// Unity's lookup: the runtime type, then its base types, public or not; the first match.
		static MethodInfo FindMessage(Type type, string message)
		{
			Dictionary<string, MethodInfo> known;
			if (!messages.TryGetValue(type, out known)) messages[type] = known = new Dictionary<string, MethodInfo>();
			MethodInfo found;
			if (known.TryGetValue(message, out found)) return found;
			for (Type t = type; found == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (m.Name == message) { found = m; break; }
			return known[message] = found;
		}

		static object Call(MonoBehaviour mb, string message, object[] args)
		{
			MethodInfo m = FindMessage(mb.GetType(), message);
			if (m == null) return null;
			int count = m.GetParameters().Length;
			try
			{
				return m.Invoke(mb, count == 0 ? null : args != null && args.Length == count ? args : new object[count]);
			}
			catch (Exception e)
			{
				Report(mb.GetType().Name + "." + message, e);
				return null;
			}
		}

		static void Guard(Action action, string what)
		{
			try { action(); }
			catch (Exception e) { Report(what, e); }
		}

		static void Report(string what, Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			string text = "Exception in " + what + ": " + e;
			Errors.Add(text);
			Console.Error.WriteLine(text);
		}

		// Life cycle.

		internal static Component Attach(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = go;
			go.components.Add(c);
			if (c is MonoBehaviour) behaviours.Add((MonoBehaviour)c);
			return c;
		}

		// Awake on the first activation, then OnEnable.
		internal static void Awaken(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.destroyed) return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake", null);
			}
			if (mb.isEnabled && !mb.destroyed && Live(mb.owner)) Call(mb, "OnEnable", null);
		}

		static void Disable(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			StopCoroutines(mb);
			if (mb.awoken && mb.isEnabled) Call(mb, "OnDisable", null);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !mb.awoken || mb.destroyed || !Live(mb.owner)) return;
			Call(mb, mb.isEnabled ? "OnEnable" : "OnDisable", null);
		}

		internal static void ActivationChanged(GameObject go, bool wasLive)
		{
			bool live = Live(go);
			if (live == wasLive) return;
			List<GameObject> tree = new List<GameObject>();
			Collect(go, tree, true);
			foreach (GameObject g in tree)
				foreach (Component c in g.components.ToArray())
					if (live) Awaken(c); else Disable(c);
		}

		internal static void Collect(GameObject go, List<GameObject> tree, bool activeOnly)
		{
			tree.Add(go);
			foreach (Transform child in go.transform.children)
				if (!activeOnly || child.gameObject.activeFlag) Collect(child.gameObject, tree, activeOnly);
		}

		// Destroy.

		internal static void QueueDestroy(Object obj, float delay)
		{
			if (obj != null) destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		/// <summary>
		/// Unity sends OnDestroy to a destroyed script that had been active; neither this nor Reset
		/// ever calls OnDestroy, so a script only gets the OnDisable from Disable.
		/// </summary>
		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			Component component = obj as Component;
			if (go != null)
			{
				List<GameObject> tree = new List<GameObject>();
				Collect(go, tree, false);
				foreach (GameObject g in tree.FindAll(Live))
					foreach (Component c in g.components.ToArray()) Disable(c);
				go.transform.Detach();
				foreach (GameObject g in tree)
				{
					g.destroyed = true;
					objects.Remove(g);
					foreach (Component c in g.components) Kill(c);
				}
			}
			else if (component != null)
			{
				// Unity refuses to destroy a Transform and logs an error; here the request is
				// ignored without any message.
				if (component is Transform) return;
				if (Live(component.owner)) Disable(component);
				component.owner.components.Remove(component);
				Kill(component);
			}
			else obj.destroyed = true;
		}

		static void Kill(Component c)
		{
			c.destroyed = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			StopCoroutines(mb);
			behaviours.Remove(mb);
		}

		// Scenes: a load runs at the start or the end of a frame, never in the middle of one.
		static void LoadPendingLevel()
		{
			if (pendingLevel == null) return;
			string level = pendingLevel;
			pendingLevel = null;
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.isAsset && !go.persistent) DestroyNow(go);
			Application.loadedLevelName = level;
			Application.loadedLevel = Array.IndexOf(SceneNames, level);
			// Unity also sends OnLevelWasLoaded to scripts after a scene load; this loop sends no
			// such message.
			if (SceneBuilder != null) SceneBuilder(level);
		}

		// Coroutines.

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			if (!Live(mb.owner))
			{
				Debug.Log("Coroutine couldn't be started because the game object '" + mb.owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.owner = mb;
			co.stack.Push(routine);
			routines.Add(co);
			Advance(co);
			return co;
		}

		static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine co in routines)
				if (co.owner == (object)mb) co.done = true;
		}

		static void Resume(Coroutine co)
		{
			if (co.done || co.lastFrame == frame) return;
			if (co.waitFor != null && !co.waitFor.done) return;
			if (co.www != null && !co.www.isDone) return;
			if (Time.time < co.resumeTime) return;
			Advance(co);
		}

		// Runs the routine to its next yield; a yielded IEnumerator runs nested first.
		static void Advance(Coroutine co)
		{
			co.lastFrame = frame;
			while (co.stack.Count > 0)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Report(co.owner.GetType().Name + " coroutine", e);
					break;
				}
				if (!more) { co.stack.Pop(); continue; }
				object yielded = top.Current;
				if (yielded is IEnumerator) { co.stack.Push((IEnumerator)yielded); continue; }
				WaitForSeconds wait = yielded as WaitForSeconds;
				// Only WaitForSeconds, Coroutine and WWW delay resumption; any other yielded value
				// resumes in the next frame's coroutine pass after Update, so yields that Unity
				// resumes at the end of a frame or after physics do not get that timing here.
				co.resumeTime = wait == null ? 0f : Time.time + wait.seconds;
				co.waitFor = yielded as Coroutine;
				co.www = yielded as WWW;
				return;
			}
			co.done = true;
		}

		// Instantiate: copies the whole tree, then the serialized fields, pointing references into
		// the tree at the copies; Awake and OnEnable run once the copy is complete.
		internal static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject;
			if (source == null && original is Component) source = ((Component)original).gameObject;
			if (source == null) return original.Copy();
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CopyTree(source, null, map);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			root.name = source.name + "(Clone)";
			root.transform.position = placed ? position : source.transform.position;
			root.transform.rotation = placed ? rotation : source.transform.rotation;
			root.isAsset = false;
			ActivationChanged(root, false);
			return original is Component ? map[original] : root;
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name);
			if (parent == null) go.isAsset = true; else go.transform.AttachRaw(parent);
			go.activeFlag = source.activeFlag;
			go.layer = source.layer;
			go.tag = source.tag;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components)
				if (!(c is Transform)) map[c] = Attach(go, c.GetType());
			foreach (Transform child in source.transform.children)
				CopyTree(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (Serialized(f, t)) f.SetValue(to, CopyValue(f.GetValue(from), map));
			if (from is Behaviour) ((Behaviour)to).isEnabled = ((Behaviour)from).isEnabled;
		}

		// Unity's rule: public or [SerializeField] fields of serializable types; the engine's own
		// components keep all their state.
		static bool Serialized(FieldInfo f, Type declaring)
		{
			if (f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			if (declaring.Namespace == "UnityEngine") return true;
			return !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && SerializableType(f.FieldType);
		}

		static bool SerializableType(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && SerializableType(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| t.Namespace == "UnityEngine" || PlainSerializable(t);
		}

		static bool PlainSerializable(Type t)
		{
			return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && (t.Namespace == null || !t.Namespace.StartsWith("System"));
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value == null) return null;
			Object obj = value as Object;
			if (obj != null)
			{
				Object copy;
				return map.TryGetValue(obj, out copy) ? copy : obj;
			}
			Type t = value.GetType();
			if (t.IsArray)
			{
				Array array = (Array)value;
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value) copy.Add(CopyValue(item, map));
				return copy;
			}
			if (t.IsClass && t != typeof(string) && PlainSerializable(t))
			{
				object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
				CopyFields(value, copy, map);
				return copy;
			}
			return value;
		}
	}
}
