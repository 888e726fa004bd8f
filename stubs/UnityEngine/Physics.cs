// Stands in for UnityEngine's physics, kept small: colliders whose overlaps (box bounds, at least
// one side with a Rigidbody, their layers not set to ignore each other as the project's settings
// say) raise OnTriggerEnter/Stay/Exit on a fixed step of scaled time, and Physics.Raycast against
// them. Rigidbodies keep their values; nothing moves by itself.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		// The world box around the eight corners.
		public override Bounds bounds
		{
			get
			{
				Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = transform.TransformPoint(center + Vector3.Scale(size * 0.5f,
						new Vector3((i & 1) == 0 ? -1f : 1f, (i & 2) == 0 ? -1f : 1f, (i & 4) == 0 ? -1f : 1f)));
					min = new Vector3(Math.Min(min.x, corner.x), Math.Min(min.y, corner.y), Math.Min(min.z, corner.z));
					max = new Vector3(Math.Max(max.x, corner.x), Math.Max(max.y, corner.y), Math.Max(max.z, corner.z));
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public bool useGravity { get; set; } = true;
		public float mass { get; set; } = 1f;

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (mode == ForceMode.Impulse) velocity += force / mass;
		}
	}

	public enum ForceMode
	{
		Impulse = 1
	}

	public class PhysicMaterial : Object { }

	public struct RaycastHit
	{
		internal RaycastHit(Vector3 point, float distance, Collider collider)
		{
			this.point = point;
			this.distance = distance;
			this.collider = collider;
		}

		public Vector3 point { get; private set; }
		public float distance { get; private set; }
		public Collider collider { get; private set; }

		// The hit collider's rigidbody's transform if it has one, else its own.
		public Transform transform
		{
			get { return Physics.Body(collider) ?? collider.transform; }
		}
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		static float unsimulated;
		static List<KeyValuePair<Collider, Collider>> touching = new List<KeyValuePair<Collider, Collider>>();
		static readonly HashSet<int> ignoredLayers = new HashSet<int>();

		// The layer collision matrix (the project's physics settings): layers whose objects never touch.
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			if (ignore) { ignoredLayers.Add(layer1 * 32 + layer2); ignoredLayers.Add(layer2 * 32 + layer1); }
			else { ignoredLayers.Remove(layer1 * 32 + layer2); ignoredLayers.Remove(layer2 * 32 + layer1); }
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool hit = false;
			Vector3 dir = direction.normalized;
			foreach (Collider c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				float near = 0f, far = distance;
				if (Slab(origin.x, dir.x, b.min.x, b.max.x, ref near, ref far) && Slab(origin.y, dir.y, b.min.y, b.max.y, ref near, ref far)
					&& Slab(origin.z, dir.z, b.min.z, b.max.z, ref near, ref far))
				{
					hit = true;
					distance = near;
					hitInfo = new RaycastHit(origin + dir * near, near, c);
				}
			}
			return hit;
		}

		// Narrows [near, far] to where the ray is between min and max on one axis.
		static bool Slab(float origin, float dir, float min, float max, ref float near, ref float far)
		{
			if (dir == 0f) return origin >= min && origin <= max;
			float t1 = (min - origin) / dir, t2 = (max - origin) / dir;
			near = Math.Max(near, Math.Min(t1, t2));
			far = Math.Min(far, Math.Max(t1, t2));
			return near <= far;
		}

		static List<Collider> Colliders()
		{
			List<Collider> all = new List<Collider>();
			foreach (GameObject go in Engine.objects)
				if (Engine.Live(go))
					foreach (Component c in go.components)
						if (c is Collider && ((Collider)c).enabled) all.Add((Collider)c);
			return all;
		}

		// Runs as many fixed steps as the frame's scaled time holds (a few at most).
		internal static void Simulate()
		{
			unsimulated += Time.deltaTime;
			for (int steps = 0; unsimulated >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f && steps < 5; steps++)
			{
				unsimulated -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				try { Triggers(); }
				finally { Time.inFixedStep = false; }
			}
			unsimulated = Math.Min(unsimulated, Time.fixedDeltaTime);
		}

		static void Triggers()
		{
			List<Collider> all = Colliders();
			List<Bounds> bounds = all.ConvertAll(c => c.bounds);
			List<bool> body = all.ConvertAll(c => Body(c) != null);
			List<KeyValuePair<Collider, Collider>> now = new List<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
					if (all[i].owner != all[j].owner && !ignoredLayers.Contains(all[i].gameObject.layer * 32 + all[j].gameObject.layer)
						&& (body[i] || body[j]) && bounds[i].Intersects(bounds[j]))
						now.Add(new KeyValuePair<Collider, Collider>(all[i], all[j]));
			foreach (KeyValuePair<Collider, Collider> pair in now)
				Send(pair, Contains(touching, pair) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach (KeyValuePair<Collider, Collider> pair in touching)
				if (!Contains(now, pair) && Present(pair.Key) && Present(pair.Value)) Send(pair, "OnTriggerExit");
			touching = now;
		}

		static void Send(KeyValuePair<Collider, Collider> pair, string message)
		{
			Engine.SendMessage(pair.Key.owner, message, pair.Value, true);
			Engine.SendMessage(pair.Value.owner, message, pair.Key, true);
		}

		static bool Present(Collider c) { return !c.destroyed && c.enabled && Engine.Live(c.owner); }

		// The transform of the collider's rigidbody: its own or its nearest parent's with one.
		internal static Transform Body(Collider c)
		{
			for (Transform t = c.transform; t != null; t = t.parent)
				if (t.GetComponent<Rigidbody>() != null) return t;
			return null;
		}

		static bool Contains(List<KeyValuePair<Collider, Collider>> pairs, KeyValuePair<Collider, Collider> pair)
		{
			foreach (KeyValuePair<Collider, Collider> p in pairs)
				if ((object)p.Key == pair.Key && (object)p.Value == pair.Value || (object)p.Key == pair.Value && (object)p.Value == pair.Key) return true;
			return false;
		}

		internal static void Reset()
		{
			unsimulated = 0f;
			touching.Clear();
		}
	}
}
