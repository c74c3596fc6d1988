// Part of the Unity stand-in: ContactPoint, a contact of a 3D collision (a host builds them for a Collision).
using System;

namespace UnityEngine
{
	public partial struct ContactPoint
	{
		public ContactPoint(Vector3 point, Vector3 normal, Collider thisCollider, Collider otherCollider)
		{
			this.point = point;
			this.normal = normal;
			this.thisCollider = thisCollider;
			this.otherCollider = otherCollider;
		}

		public Vector3 point { get; }
		public Vector3 normal { get; }
		public Collider thisCollider { get; }
		public Collider otherCollider { get; }
	}
}
