// Part of the Unity stand-in: BoxCollider, a box shape in the GameObject's local space.
using System;

namespace UnityEngine
{
	public sealed partial class BoxCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 size { get; set; } = Vector3.one;

		internal override Bounds GetWorldBounds() { return TransformBounds(transform.localToWorldMatrix, center, size); }

		internal override bool RaycastShape(Ray ray, out float distance, out Vector3 normal)
		{
			return RaycastLocalBox(transform.localToWorldMatrix, center, size, ray, out distance, out normal);
		}
	}
}
