// Part of the Unity stand-in: Collider's shape queries. Each shape (box, sphere, capsule, mesh) gives its world bounds and
// tests a ray against itself (a ray that starts inside a shape does not hit it, as in Unity); Physics.Raycast and
// Collider.Raycast use these tests. There is no physics simulation.
using System;

namespace UnityEngine
{
	public partial class Collider : Component
	{
		private PhysicMaterial m_SharedMaterial;
		private PhysicMaterial m_Material;

		/// <summary>The rigidbody on this GameObject or the nearest one above it.</summary>
		public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

		/// <summary>The world-space bounds of the shape.</summary>
		public Bounds bounds => GetWorldBounds();

		public PhysicMaterial sharedMaterial { get { return m_SharedMaterial; } set { m_SharedMaterial = value; m_Material = null; } }

		/// <summary>The collider's own copy of its shared material, made on first use.</summary>
		public PhysicMaterial material
		{
			get
			{
				if (m_Material == null)
				{
					m_Material = m_SharedMaterial != null ? new PhysicMaterial(m_SharedMaterial) : new PhysicMaterial();
					m_Material.name = (m_SharedMaterial != null ? m_SharedMaterial.name : "Default") + " (Instance)";
				}
				return m_Material;
			}
			set { m_Material = value; m_SharedMaterial = value; }
		}

		public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			return RaycastHitInfo(ray, out hitInfo) && hitInfo.distance <= maxDistance;
		}

		/// <summary>The hit of a ray on this shape, if any.</summary>
		internal virtual bool RaycastHitInfo(Ray ray, out RaycastHit hit)
		{
			float distance;
			Vector3 normal;
			hit = default(RaycastHit);
			if (!RaycastShape(ray, out distance, out normal)) return false;
			hit = new RaycastHit(this, ray.GetPoint(distance), normal, distance);
			return true;
		}

		internal virtual Bounds GetWorldBounds() { return new Bounds(transform.position, Vector3.zero); }

		/// <summary>Tests a ray (normalized direction) against the shape: the distance along it to where it enters the shape and the normal there; false if it misses or starts inside.</summary>
		internal virtual bool RaycastShape(Ray ray, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			return false;
		}

		internal bool IsQueryable => enabled && !m_Destroyed && gameObject != null && gameObject.activeInHierarchy;

		#region Shape helpers

		/// <summary>A ray against an axis-aligned box in the local space of a matrix; the normal comes back in world space.</summary>
		internal static bool RaycastLocalBox(Matrix4x4 localToWorld, Vector3 center, Vector3 size, Ray ray, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			Matrix4x4 worldToLocal = localToWorld.inverse;
			Vector3 o = worldToLocal.MultiplyPoint3x4(ray.origin);
			Vector3 d = worldToLocal.MultiplyVector(ray.direction);
			Vector3 mn = center - size * 0.5f, mx = center + size * 0.5f;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = -1;
			float sign = 0f;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-12f)
				{
					if (o[i] < mn[i] || o[i] > mx[i]) return false;
					continue;
				}
				float t1 = (mn[i] - o[i]) / d[i], t2 = (mx[i] - o[i]) / d[i];
				float s = -1f;
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; s = 1f; }
				if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			if (tmax < 0f || tmin < 0f) return false;
			Vector3 localNormal = Vector3.zero;
			if (axis >= 0) localNormal[axis] = sign;
			Vector3 hitWorld = localToWorld.MultiplyPoint3x4(o + d * tmin);
			distance = Vector3.Distance(ray.origin, hitWorld);
			normal = worldToLocal.transpose.MultiplyVector(localNormal).normalized;
			return true;
		}

		/// <summary>A ray against a sphere in world space; a ray that starts inside (or on) it does not hit it.</summary>
		internal static bool RaycastSphere(Vector3 c, float r, Ray ray, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			Vector3 m = ray.origin - c;
			float b = Vector3.Dot(m, ray.direction);
			float cc = Vector3.Dot(m, m) - r * r;
			if (cc <= 0f || b > 0f) return false;
			float disc = b * b - cc;
			if (disc < 0f) return false;
			float t = -b - (float)Math.Sqrt(disc);
			if (t < 0f) return false;
			distance = t;
			normal = (ray.GetPoint(t) - c).normalized;
			return true;
		}

		/// <summary>A ray against a capsule (the segment a-b swept by radius r) in world space; a ray that starts inside it does not hit it.</summary>
		internal static bool RaycastCapsule(Vector3 a, Vector3 b, float r, Ray ray, out float distance, out Vector3 normal)
		{
			distance = float.PositiveInfinity;
			normal = Vector3.zero;
			Vector3 ab = b - a;
			float k = ab.sqrMagnitude > 0f ? Mathf.Clamp01(Vector3.Dot(ray.origin - a, ab) / ab.sqrMagnitude) : 0f;
			if ((ray.origin - (a + ab * k)).sqrMagnitude <= r * r) return false;
			float t;
			Vector3 n;
			if (RaycastSphere(a, r, ray, out t, out n) && t < distance) { distance = t; normal = n; }
			if (RaycastSphere(b, r, ray, out t, out n) && t < distance) { distance = t; normal = n; }
			Vector3 axis = b - a;
			float len = axis.magnitude;
			if (len > 1e-6f)
			{
				Vector3 u = axis / len;
				Vector3 m = ray.origin - a;
				Vector3 dp = ray.direction - u * Vector3.Dot(ray.direction, u);
				Vector3 mp = m - u * Vector3.Dot(m, u);
				float qa = Vector3.Dot(dp, dp), qb = 2f * Vector3.Dot(dp, mp), qc = Vector3.Dot(mp, mp) - r * r;
				if (qa > 1e-12f)
				{
					float disc = qb * qb - 4f * qa * qc;
					if (disc >= 0f)
					{
						float tc = (-qb - (float)Math.Sqrt(disc)) / (2f * qa);
						float along = Vector3.Dot(ray.GetPoint(tc) - a, u);
						if (tc >= 0f && along >= 0f && along <= len && tc < distance)
						{
							distance = tc;
							normal = (ray.GetPoint(tc) - (a + u * along)).normalized;
						}
					}
				}
			}
			return !float.IsPositiveInfinity(distance);
		}

		internal static Bounds TransformBounds(Matrix4x4 m, Vector3 center, Vector3 size)
		{
			Vector3 c = m.MultiplyPoint3x4(center);
			Vector3 e = size * 0.5f;
			Vector3 x = m.MultiplyVector(new Vector3(e.x, 0f, 0f)), y = m.MultiplyVector(new Vector3(0f, e.y, 0f)), z = m.MultiplyVector(new Vector3(0f, 0f, e.z));
			Vector3 ext = new Vector3(Math.Abs(x.x) + Math.Abs(y.x) + Math.Abs(z.x), Math.Abs(x.y) + Math.Abs(y.y) + Math.Abs(z.y), Math.Abs(x.z) + Math.Abs(y.z) + Math.Abs(z.z));
			return new Bounds(c, ext * 2f);
		}

		internal float MaxScale
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			}
		}

		#endregion
	}
}
