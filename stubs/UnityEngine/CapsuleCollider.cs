// Part of the Unity stand-in: CapsuleCollider, a capsule shape for Physics.Raycast.
namespace UnityEngine
{
	public partial class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		/// <summary>The axis of the capsule: 0 = X, 1 = Y, 2 = Z.</summary>
		public int direction { get; set; } = 1;

		internal override bool RaycastShape(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
		{
			Vector3 s = transform.lossyScale;
			Vector3 localAxis = Vector3.zero;
			localAxis[direction] = 1f;
			float axisScale = Mathf.Abs(s[direction]);
			float r = radius * Mathf.Max(Mathf.Abs(s[(direction + 1) % 3]), Mathf.Abs(s[(direction + 2) % 3]));
			float half = Mathf.Max(height * axisScale * 0.5f - r, 0f);
			Vector3 c = transform.TransformPoint(center);
			Vector3 axis = transform.TransformDirection(localAxis);
			Vector3 a = c - axis * half, b = c + axis * half;

			distance = 0f;
			normal = Vector3.zero;
			// Starting inside gives no hit.
			float along = Mathf.Clamp(Vector3.Dot(origin - a, axis), 0f, 2f * half);
			if ((origin - (a + axis * along)).sqrMagnitude <= r * r) return false;

			bool found = false;
			float best = float.PositiveInfinity;
			float d;
			Vector3 n;
			if (RaycastSphere(a, r, origin, dir, out d, out n) && d < best) { best = d; normal = n; found = true; }
			if (RaycastSphere(b, r, origin, dir, out d, out n) && d < best) { best = d; normal = n; found = true; }

			// The side: the ray against the infinite cylinder, kept where it lies between the end caps.
			Vector3 m = origin - a;
			Vector3 dp = dir - axis * Vector3.Dot(dir, axis);
			Vector3 mp = m - axis * Vector3.Dot(m, axis);
			float qa = dp.sqrMagnitude, qb = Vector3.Dot(mp, dp), qc = mp.sqrMagnitude - r * r;
			float disc = qb * qb - qa * qc;
			if (qa > 1e-12f && disc >= 0f)
			{
				float t = (-qb - (float)System.Math.Sqrt(disc)) / qa;
				float h = Vector3.Dot(m + dir * t, axis);
				if (t >= 0f && h >= 0f && h <= 2f * half && t < best)
				{
					best = t;
					Vector3 p = origin + dir * t;
					normal = (p - (a + axis * h)).normalized;
					found = true;
				}
			}
			distance = best;
			return found;
		}
	}
}
