// Part of the Unity stand-in: SphereCollider, a sphere scaled by the largest axis of the GameObject's scale.
using System;

namespace UnityEngine
{
	public sealed partial class SphereCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public float radius { get; set; } = 0.5f;

		private float WorldRadius => Math.Abs(radius) * MaxScale;

		internal override Bounds GetWorldBounds()
		{
			float r = WorldRadius;
			return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f);
		}

		internal override bool RaycastShape(Ray ray, out float distance, out Vector3 normal)
		{
			return RaycastSphere(transform.TransformPoint(center), WorldRadius, ray, out distance, out normal);
		}
	}
}
