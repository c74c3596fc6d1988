// Part of the Unity stand-in: CapsuleCollider, a capsule along the local X, Y or Z axis (direction 0, 1, 2).
using System;

namespace UnityEngine
{
	public sealed partial class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public int direction { get; set; } = 1;

		private void WorldSegment(out Vector3 a, out Vector3 b, out float r)
		{
			Vector3 s = transform.lossyScale;
			int axis = Mathf.Clamp(direction, 0, 2);
			float axisScale = Math.Abs(s[axis]);
			float radiusScale = 0f;
			for (int i = 0; i < 3; i++) if (i != axis) radiusScale = Math.Max(radiusScale, Math.Abs(s[i]));
			r = Math.Abs(radius) * radiusScale;
			float half = Math.Max(height * axisScale * 0.5f - r, 0f);
			Vector3 dir = Vector3.zero;
			dir[axis] = 1f;
			Vector3 c = transform.TransformPoint(center);
			Vector3 worldDir = transform.rotation * dir;
			a = c - worldDir * half;
			b = c + worldDir * half;
		}

		internal override Bounds GetWorldBounds()
		{
			Vector3 a, b;
			float r;
			WorldSegment(out a, out b, out r);
			Bounds bounds = new Bounds(a, new Vector3(r, r, r) * 2f);
			bounds.Encapsulate(new Bounds(b, new Vector3(r, r, r) * 2f));
			return bounds;
		}

		internal override bool RaycastShape(Ray ray, out float distance, out Vector3 normal)
		{
			Vector3 a, b;
			float r;
			WorldSegment(out a, out b, out r);
			return RaycastCapsule(a, b, r, ray, out distance, out normal);
		}
	}
}
