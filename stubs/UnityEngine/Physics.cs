// Part of the Unity stand-in: Physics queries. A raycast tests the ray against the shapes of the enabled colliders on
// active GameObjects in the layer mask (triggers included, as Unity's default) and returns the nearest hit.
using System;

namespace UnityEngine
{
	public static partial class Physics
	{
		public const int DefaultRaycastLayers = -5;

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			bool found = false;
			if (ray.direction == Vector3.zero) return false;
			foreach (Collider collider in Object.FindObjectsOfType<Collider>())
			{
				if (!collider.IsQueryable || (layerMask & (1 << collider.gameObject.layer)) == 0) continue;
				RaycastHit hit;
				if (collider.RaycastHitInfo(ray, out hit) && hit.distance <= maxDistance && (!found || hit.distance < hitInfo.distance))
				{
					hitInfo = hit;
					found = true;
				}
			}
			return found;
		}
	}
}
