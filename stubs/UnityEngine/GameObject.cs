// Stands in for UnityEngine.GameObject: a named object in the scene holding a Transform and
// components, with lookups by type and type name, activation and the shortcut properties.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeFlag = true, persistent, isAsset;
		readonly Transform ownTransform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			ownTransform = new Transform();
			ownTransform.owner = this;
			components.Add(ownTransform);
			Engine.objects.Add(this);
		}

		public Transform transform { get { return ownTransform; } }
		public GameObject gameObject { get { return this; } }
		public int layer { get; set; }
		public string tag { get; set; } = "Untagged";
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }

		public bool activeSelf { get { return activeFlag; } }

		public bool activeInHierarchy
		{
			get { return activeFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		// In the scene (not a prefab asset the host built with Engine.NewPrefab).
		internal bool inScene { get { return !transform.root.gameObject.isAsset; } }

		/// <summary>
		/// A name containing "/" is compared whole against each object's name here, whereas Unity's
		/// GameObject.Find reads it as a path down the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.objects)
				if (Engine.Live(go) && go.name == name) return go;
			return null;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(require.m_Type0) == null) AddComponent(require.m_Type0);
			Component c = Engine.Attach(this, type);
			if (inScene && activeInHierarchy) Engine.Awaken(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				for (Type t = c.GetType(); t != null; t = t.BaseType)
					if (t.Name == type) return c;
			return null;
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			List<GameObject> tree = new List<GameObject>();
			if (activeInHierarchy) Engine.Collect(this, tree, true);
			foreach (GameObject go in tree)
				foreach (Component c in go.components)
					if (c is T) found.Add((T)c);
			return found.ToArray();
		}

		public void SetActive(bool value)
		{
			if (activeFlag == value) return;
			bool wasActive = inScene && activeInHierarchy;
			activeFlag = value;
			Engine.ActivationChanged(this, wasActive);
		}
	}
}
