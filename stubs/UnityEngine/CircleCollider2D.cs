// Part of the Unity stand-in: CircleCollider2D, a circle in the XY plane scaled by the larger of the X and Y scales.
using System;

namespace UnityEngine
{
	public sealed partial class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;

		internal override bool RaycastShape(Vector2 origin, Vector2 direction, out float distance, out Vector2 normal)
		{
			Vector3 s = transform.lossyScale;
			float r = Math.Abs(radius) * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
			Vector3 c = transform.TransformPoint(offset);
			Vector3 n3;
			bool hit = Collider.RaycastSphere(new Vector3(c.x, c.y, 0f), r, new Ray(new Vector3(origin.x, origin.y, 0f), new Vector3(direction.x, direction.y, 0f)), out distance, out n3);
			normal = new Vector2(n3.x, n3.y);
			return hit;
		}
	}
}
