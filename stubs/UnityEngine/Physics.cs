// Stands in for the Unity engine: box colliders, the overlaps that send trigger messages, and ray casts.
// There is no collision response: solid colliders do not push each other, and no body falls or turns.
namespace UnityEngine {
	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;

		Vector3 min => transform.position + center - size * 0.5f;
		Vector3 max => transform.position + center + size * 0.5f;

		internal bool Overlaps(BoxCollider other) {
			for (int axis = 0; axis < 3; axis++)
				if (min[axis] >= other.max[axis] || other.min[axis] >= max[axis])
					return false;
			return true;
		}

		/// <summary>
		/// The distance along the ray at which it enters the box, or -1 when it misses.
		/// </summary>
		internal float Entry(Ray ray) {
			float near = 0, far = float.MaxValue;
			for (int axis = 0; axis < 3; axis++) {
				float origin = ray.origin[axis], direction = ray.direction[axis];
				if (direction == 0) {
					if (origin < min[axis] || origin > max[axis])
						return -1;
					continue;
				}
				float t1 = (min[axis] - origin) / direction, t2 = (max[axis] - origin) / direction;
				near = System.Math.Max(near, System.Math.Min(t1, t2));
				far = System.Math.Min(far, System.Math.Max(t1, t2));
			}
			return near <= far ? near : -1;
		}
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit {
		public Collider collider;
		public float distance;
	}

	public static class Physics {
		/// <summary>
		/// The nearest enabled box collider, triggers included, of an active object on a layer of the mask.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			hitInfo = new RaycastHit { distance = maxDistance };
			foreach (GameObject go in Engine.Active())
				if ((layerMask & (1 << go.layer)) != 0)
					foreach (BoxCollider c in go.GetComponents<BoxCollider>()) {
						float distance = c.Entry(ray);
						if (c.enabled && distance >= 0 && distance <= hitInfo.distance)
							hitInfo = new RaycastHit { collider = c, distance = distance };
					}
			return hitInfo.collider != null;
		}
	}
}
