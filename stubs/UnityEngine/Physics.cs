// Stands in for the engine's physics: box colliders, rigidbody motion, triggers and raycasts against collider bounds.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public abstract class Collider : Behaviour {
		public bool isTrigger;
		public abstract Bounds bounds { get; }
	}

	public class BoxCollider : Collider {
		public Vector3 center, size = Vector3.one;
		public override Bounds bounds {
			get {
				Vector3 s = transform.localScale;
				Vector3 scaled = Vector3.Scale(size, s);
				return new Bounds(transform.position + Vector3.Scale(center, s), new Vector3(Math.Abs(scaled.x), Math.Abs(scaled.y), Math.Abs(scaled.z)));
			}
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
	}

	public struct RaycastHit {
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform => collider.transform;
	}

	public static class Physics {
		static IEnumerable<Collider> Colliders() => Engine.Live().SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled);

		static bool Inside(Vector3 p, Bounds b) {
			for (int i = 0; i < 3; i++)
				if (p[i] < b.min[i] || p[i] > b.max[i]) return false;
			return true;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) {
			RaycastHit[] hits = RaycastAll(origin, direction, float.PositiveInfinity);
			hitInfo = hits.OrderBy(h => h.distance).FirstOrDefault();
			return hits.Length > 0;
		}

		// triggers are hit too; a ray that starts inside a collider does not hit it
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance) {
			direction = direction.normalized;
			var hits = new List<RaycastHit>();
			foreach (Collider c in Colliders()) {
				Bounds b = c.bounds;
				if (Inside(origin, b)) continue;
				float near = 0, far = maxDistance;
				for (int i = 0; i < 3 && near <= far; i++) {
					if (Math.Abs(direction[i]) < 1e-7f) {
						if (origin[i] < b.min[i] || origin[i] > b.max[i]) near = float.PositiveInfinity;
						continue;
					}
					float t1 = (b.min[i] - origin[i]) / direction[i], t2 = (b.max[i] - origin[i]) / direction[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far)
					hits.Add(new RaycastHit { collider = c, distance = near, point = origin + direction * near });
			}
			return hits.ToArray();
		}

		// one physics step: bodies move by their velocity, then overlapping pairs with a trigger and a body get OnTriggerStay
		internal static void Step() {
			foreach (Rigidbody body in Engine.Live().SelectMany(g => g.components.OfType<Rigidbody>()).ToList())
				body.transform.position += body.velocity * Time.fixedDeltaTime;
			var all = Colliders().Select(c => (collider: c, moving: c.GetComponent<Rigidbody>() != null)).OrderBy(p => !p.moving).ToList();
			int moving = all.Count(p => p.moving);
			for (int i = 0; i < moving; i++) {
				for (int j = i + 1; j < all.Count; j++) {
					Collider a = all[i].collider, b = all[j].collider;
					if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger) || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
					Bounds ba = a.bounds, bb = b.bounds;
					bool overlap = true;
					for (int k = 0; k < 3; k++)
						overlap &= ba.min[k] <= bb.max[k] && bb.min[k] <= ba.max[k];
					if (!overlap) continue;
					Engine.Message(a.gameObject, "OnTriggerStay", b);
					Engine.Message(b.gameObject, "OnTriggerStay", a);
				}
			}
		}
	}
}
