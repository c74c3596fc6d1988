// Part of the Unity stand-in: Physics2D queries. A raycast tests the ray against the shapes of the enabled 2D colliders on
// active GameObjects in the layer mask and returns the nearest hit (an empty hit, false, when none).
using System;

namespace UnityEngine
{
	public static partial class Physics2D
	{
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			RaycastHit2D result = default(RaycastHit2D);
			if (direction == Vector2.zero) return result;
			Vector2 dir = direction.normalized;
			foreach (Collider2D collider in Object.FindObjectsOfType<Collider2D>())
			{
				if (!collider.IsQueryable || (layerMask & (1 << collider.gameObject.layer)) == 0) continue;
				float d;
				Vector2 n;
				if (collider.RaycastShape(origin, dir, out d, out n) && d <= distance && (result.m_Collider == null || d < result.m_Distance))
				{
					result.m_Collider = collider;
					result.m_Distance = d;
					result.m_Point = origin + dir * d;
					result.m_Centroid = result.m_Point;
					result.m_Normal = n;
					result.m_Fraction = float.IsInfinity(distance) ? 0f : d / distance;
				}
			}
			return result;
		}
	}
}
