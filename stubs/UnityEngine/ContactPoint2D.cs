// Part of the Unity stand-in: ContactPoint2D, a contact of a 2D collision (a host builds them for a Collision2D).
using System;

namespace UnityEngine
{
	public partial struct ContactPoint2D
	{
		public ContactPoint2D(Vector2 point, Vector2 normal, Collider2D collider, Collider2D otherCollider)
		{
			this.point = point;
			this.normal = normal;
			this.collider = collider;
			this.otherCollider = otherCollider;
		}

		public Vector2 point { get; }
		public Vector2 normal { get; }
		public Collider2D collider { get; }
		public Collider2D otherCollider { get; }
	}
}
