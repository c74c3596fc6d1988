// Part of the Unity stand-in: BoxCollider2D, a rectangle in the GameObject's local XY plane.
using System;

namespace UnityEngine
{
	public sealed partial class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;

		internal override bool RaycastShape(Vector2 origin, Vector2 direction, out float distance, out Vector2 normal)
		{
			Vector3 n3;
			bool hit = Collider.RaycastLocalBox(transform.localToWorldMatrix, offset, new Vector3(size.x, size.y, 1e6f),
				new Ray(new Vector3(origin.x, origin.y, transform.position.z), new Vector3(direction.x, direction.y, 0f)), out distance, out n3);
			normal = new Vector2(n3.x, n3.y).normalized;
			return hit;
		}
	}
}
