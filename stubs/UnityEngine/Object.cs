// Stands in for UnityEngine.Object: the base of every engine object, with Unity's rule that a
// destroyed object compares equal to null, Destroy at the end of the frame, and Instantiate.
namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t) { Engine.QueueDestroy(obj, t); }

		/// <summary>
		/// Given a child object or a component on one, this stub keeps the child's whole root
		/// hierarchy; Unity accepts only root objects (or components on them) and warns otherwise.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component) go = ((Component)target).gameObject;
			if (go != null) go.transform.root.gameObject.persistent = true;
		}

		public static Object Instantiate(Object original) { return Engine.Clone(original, false, Vector3.zero, Quaternion.identity); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Clone(original, true, position, rotation);
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object obj) { return obj != null; }

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object)) return false;
			return this == (Object)other;
		}

		public override int GetHashCode() { return base.GetHashCode(); }

		internal Object Copy() { Object copy = (Object)MemberwiseClone(); copy.name = name + "(Clone)"; return copy; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
	}

	public class MissingReferenceException : System.Exception
	{
		public MissingReferenceException(string message) : base(message) { }
	}
}
