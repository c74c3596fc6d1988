// Part of the Unity stand-in: Collider2D's shape queries (offset, attached body, a ray test that each 2D shape gives).
using System;

namespace UnityEngine
{
	public partial class Collider2D : Behaviour
	{
		public Vector2 offset { get; set; } = Vector2.zero;

		/// <summary>The 2D rigidbody on this GameObject or the nearest one above it.</summary>
		public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

		internal bool IsQueryable => isActiveAndEnabled;

		/// <summary>Tests a 2D ray (normalized direction) against the shape: the distance to the first surface point and the normal there.</summary>
		internal virtual bool RaycastShape(Vector2 origin, Vector2 direction, out float distance, out Vector2 normal)
		{
			distance = 0f;
			normal = Vector2.zero;
			return false;
		}
	}
}
