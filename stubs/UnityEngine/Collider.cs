// Part of the Unity stand-in: Collider, the shape test that Physics.Raycast runs on each kind of collider.
namespace UnityEngine
{
	public partial class Collider
	{
		/// <summary>Distance along a unit direction to where the ray enters this collider's shape; false if it misses or starts inside.</summary>
		internal virtual bool RaycastShape(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			return false;
		}

		/// <summary>Ray against a box given in the transform's local space (any position, rotation and scale).</summary>
		internal bool RaycastLocalBox(Bounds box, Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
		{
			Matrix4x4 toLocal = transform.worldToLocalMatrix;
			Vector3 o = toLocal.MultiplyPoint3x4(origin);
			// Not normalized, so that a distance along it is the distance along the world ray.
			Vector3 d = toLocal.MultiplyVector(direction);
			Vector3 min = box.min, max = box.max;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = -1;
			float side = 0f;
			distance = 0f;
			normal = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				if (System.Math.Abs(d[i]) < 1e-12f)
				{
					if (o[i] < min[i] || o[i] > max[i]) return false;
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
				float s = -1f;
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; s = 1f; }
				if (t1 > tmin) { tmin = t1; axis = i; side = s; }
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			if (axis < 0 || tmin < 0f) return false;
			Vector3 n = Vector3.zero;
			n[axis] = side;
			distance = tmin;
			normal = toLocal.transpose.MultiplyVector(n).normalized;
			return true;
		}

		/// <summary>Ray against a world-space sphere.</summary>
		internal static bool RaycastSphere(Vector3 center, float radius, Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
		{
			Vector3 m = origin - center;
			float b = Vector3.Dot(m, direction);
			float c = m.sqrMagnitude - radius * radius;
			float disc = b * b - c;
			distance = 0f;
			normal = Vector3.zero;
			if (c <= 0f || b > 0f || disc < 0f) return false;
			distance = -b - (float)System.Math.Sqrt(disc);
			normal = (origin + direction * distance - center).normalized;
			return true;
		}
	}
}
