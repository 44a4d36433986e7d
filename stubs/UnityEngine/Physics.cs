// Stand-in for the Unity engine: ray casts against enabled, active box colliders as axis-aligned world boxes.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			return RaycastAll(origin, direction, maxDistance, layerMask).Length > 0;
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			direction.Normalize();
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (BoxCollider box in Object.FindLive<BoxCollider>())
			{
				GameObject go = box.gameObject;
				if (!box.enabled || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				// Box rotation is ignored and only box colliders are tested; Unity tests the
				// rotated box and hits every collider type.
				Vector3 c = box.transform.TransformPoint(box.center), s = box.transform.lossyScale;
				Vector3 half = new Vector3(System.Math.Abs(box.size.x * s.x), System.Math.Abs(box.size.y * s.y), System.Math.Abs(box.size.z * s.z)) / 2;
				float near = 0, far = maxDistance;
				if (Slab(origin.x, direction.x, c.x - half.x, c.x + half.x, ref near, ref far)
					&& Slab(origin.y, direction.y, c.y - half.y, c.y + half.y, ref near, ref far)
					&& Slab(origin.z, direction.z, c.z - half.z, c.z + half.z, ref near, ref far)
					&& !Inside(origin, c, half))
				{
					hits.Add(new RaycastHit { transform = box.transform, distance = near });
				}
			}
			return hits.ToArray();
		}

		// A ray starting inside a box does not hit it, as in Unity.
		static bool Inside(Vector3 p, Vector3 c, Vector3 half)
		{
			return System.Math.Abs(p.x - c.x) < half.x && System.Math.Abs(p.y - c.y) < half.y && System.Math.Abs(p.z - c.z) < half.z;
		}

		static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
		{
			if (System.Math.Abs(d) < 1e-7f) return o >= min && o <= max;
			float t1 = (min - o) / d, t2 = (max - o) / d;
			near = System.Math.Max(near, System.Math.Min(t1, t2));
			far = System.Math.Min(far, System.Math.Max(t1, t2));
			return near <= far;
		}
	}
}
