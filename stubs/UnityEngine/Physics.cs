// Part of the Unity stand-in: Physics, the 3D physics queries (no simulation). A raycast tests the ray against the shapes
// of the enabled colliders on active GameObjects in the layer mask (triggers included, as Unity's default) and returns
// the nearest hit; a ray that starts inside a shape does not hit that shape, as in Unity.
using System;

namespace UnityEngine
{
	public static partial class Physics
	{
		public const int DefaultRaycastLayers = -5;

		/// <summary>The gravity a game reads; nothing is pulled by it here. Default as Unity's.</summary>
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
		}

		/// <summary>The nearest hit along the ray, within maxDistance, on a collider whose layer is in layerMask.</summary>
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
