// Stand-in for Unity's physics as this project uses it: box/sphere colliders, a character
// controller that lands on the solid collider under it, triggers, raycasts. No physics engine is
// rebuilt: shapes are axis-aligned boxes and spheres, written for this project.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
		/// <summary>World-space bounds: min and max corners.</summary>
		internal virtual void Bounds(out Vector3 min, out Vector3 max)
		{
			min = max = transform.position;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override void Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 c = transform.TransformPoint(center), s = Vector3.Scale(transform.lossyScale, size) * 0.5f;
			s = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
			min = c - s; max = c + s;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override void Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 s = transform.lossyScale;
			float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			Vector3 c = transform.TransformPoint(center);
			min = c - Vector3.one * r; max = c + Vector3.one * r;
		}
	}

	public class CharacterController : Collider
	{
		public float radius = 0.3f;
		public float height = 1f;
		public Vector3 center = new Vector3(0, 0.5f, 0);
		[System.NonSerialized] bool grounded;
		public bool isGrounded { get { return grounded; } }

		internal override void Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 c = transform.position + center;
			min = c - new Vector3(radius, height * 0.5f, radius);
			max = c + new Vector3(radius, height * 0.5f, radius);
		}

		/// <summary>Moves by delta; a downward move stops on the top of a solid collider under it.</summary>
		public void Move(Vector3 delta)
		{
			// Unlike Unity's Move, this returns no CollisionFlags, sends no
			// OnControllerColliderHit and blocks nothing sideways or upward: only a downward move
			// onto the top of a solid collider is cut short.
			grounded = false;
			Vector3 min, max;
			Bounds(out min, out max);
			float bottom = min.y;
			if (delta.y < 0)
			{
				foreach (Collider c in Physics.All())
				{
					if (c.isTrigger || c is CharacterController || c.gameObject == gameObject) continue;
					Vector3 cmin, cmax;
					c.Bounds(out cmin, out cmax);
					Vector3 p = transform.position + new Vector3(delta.x, 0, delta.z);
					if (p.x < cmin.x || p.x > cmax.x || p.z < cmin.z || p.z > cmax.z) continue;
					if (bottom >= cmax.y - 0.05f && bottom + delta.y <= cmax.y)
					{
						delta.y = cmax.y - bottom;
						grounded = true;
					}
				}
			}
			transform.position += delta;
		}
	}

	public class ControllerColliderHit
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public bool useGravity = true;
		public float mass = 1;
		public CollisionDetectionMode collisionDetectionMode;
	}

	public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Vector3 point;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static readonly bool[,] ignoredLayers = new bool[32, 32];

		/// <summary>The layer collision matrix of the project settings: pairs of layers whose colliders never touch.</summary>
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			ignoredLayers[layer1, layer2] = ignoredLayers[layer2, layer1] = ignore;
		}

		internal static IEnumerable<Collider> All()
		{
			return Engine.Objects.SelectMany(g => g.components).OfType<Collider>().Where(c => c.Live);
		}

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 amin, amax, bmin, bmax;
			a.Bounds(out amin, out amax); b.Bounds(out bmin, out bmax);
			return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
		}

		/// <summary>Sends OnTriggerEnter to both objects when a trigger first overlaps another collider.</summary>
		internal static void Step()
		{
			List<Collider> all = All().ToList();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			foreach (Collider t in all.Where(c => c.isTrigger))
				foreach (Collider o in all)
				{
					if (o == t || o.gameObject == t.gameObject || now.Contains((o, t))) continue;
					// Only pairs with a CharacterController on one side get OnTriggerEnter here;
					// Unity also fires for pairs where either object has a Rigidbody.
					if (!(o is CharacterController) && t.gameObject.GetComponent<CharacterController>() == null) continue;
					if (ignoredLayers[o.gameObject.layer, t.gameObject.layer]) continue;
					if (!Overlap(t, o)) continue;
					now.Add((t, o));
					if (touching.Contains((t, o))) continue;
					// OnTriggerStay and OnTriggerExit are never sent here, unlike Unity.
					t.gameObject.SendMessage("OnTriggerEnter", o);
					if (o.Live && t.Live) o.gameObject.SendMessage("OnTriggerEnter", t);
				}
			touching.Clear();
			touching.UnionWith(now);
		}

		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit { distance = float.PositiveInfinity };
			foreach (Collider c in All())
			{
				Vector3 min, max;
				c.Bounds(out min, out max);
				float t;
				if (!Slab(ray, min, max, out t) || t > distance || t >= hit.distance) continue;
				hit = new RaycastHit { collider = c, distance = t, point = ray.GetPoint(t) };
			}
			return hit.collider != null;
		}

		static bool Slab(Ray r, Vector3 min, Vector3 max, out float t)
		{
			float near = 0, far = float.PositiveInfinity;
			t = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(r.direction[i]) < 1e-8f)
				{
					if (r.origin[i] < min[i] || r.origin[i] > max[i]) return false;
					continue;
				}
				float a = (min[i] - r.origin[i]) / r.direction[i], b = (max[i] - r.origin[i]) / r.direction[i];
				if (a > b) { float x = a; a = b; b = x; }
				near = Mathf.Max(near, a); far = Mathf.Min(far, b);
				if (near > far) return false;
			}
			// A ray that starts inside a box hits it at distance 0 here; Unity's Raycast does not
			// detect a collider that contains the ray's origin.
			t = near;
			return true;
		}
	}
}
