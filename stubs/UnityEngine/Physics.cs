// Part of the Unity stand-in: Physics, the 3D physics queries (no simulation; a raycast tests the enabled colliders' shapes).

namespace UnityEngine
{
	public static partial class Physics
	{
		/// <summary>The gravity a game reads; nothing is pulled by it here. Default as Unity's.</summary>
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		/// <summary>The nearest hit along the ray, within maxDistance, on a collider whose layer is in layerMask.
		/// A ray that starts inside a shape does not hit that shape, as in Unity.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			if (dir.sqrMagnitude == 0f) return false;

			bool found = false;
			float nearest = maxDistance;
			foreach (Object o in Engine.FindObjects(typeof(Collider), false, false))
			{
				Collider collider = (Collider)o;
				if (!collider.enabled || ((1 << collider.gameObject.layer) & layerMask) == 0) continue;

				float distance;
				Vector3 normal;
				if (collider.RaycastShape(origin, dir, out distance, out normal) && distance <= nearest)
				{
					found = true;
					nearest = distance;
					hitInfo = new RaycastHit(origin + dir * distance, normal, distance, collider);
				}
			}
			return found;
		}
	}
}
