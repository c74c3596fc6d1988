// Part of the Unity stand-in: MeshCollider, the triangles of its shared mesh (a mesh without triangles is tested as the box of its bounds; convex only changes a flag).
using System;

namespace UnityEngine
{
	public sealed partial class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
		public bool convex { get; set; }

		internal override Bounds GetWorldBounds()
		{
			if (sharedMesh == null) return base.GetWorldBounds();
			Bounds local = sharedMesh.bounds;
			return TransformBounds(transform.localToWorldMatrix, local.center, local.size);
		}

		internal override bool RaycastShape(Ray ray, out float distance, out Vector3 normal)
		{
			if (sharedMesh != null && sharedMesh.triangles.Length == 0)
			{
				Bounds local = sharedMesh.bounds;
				return RaycastLocalBox(transform.localToWorldMatrix, local.center, local.size, ray, out distance, out normal);
			}
			int triangle;
			Vector3 barycentric;
			return RaycastMesh(ray, out distance, out normal, out triangle, out barycentric);
		}

		internal override bool RaycastHitInfo(Ray ray, out RaycastHit hit)
		{
			float distance;
			Vector3 normal, barycentric;
			int triangle;
			hit = default(RaycastHit);
			if (sharedMesh != null && sharedMesh.triangles.Length == 0) return base.RaycastHitInfo(ray, out hit);
			if (!RaycastMesh(ray, out distance, out normal, out triangle, out barycentric)) return false;
			hit = new RaycastHit(this, ray.GetPoint(distance), normal, distance);
			hit.m_TriangleIndex = triangle;
			hit.m_BarycentricCoordinate = barycentric;
			int[] tris = sharedMesh.triangles;
			// Texture coordinates are filled whatever convex is set to, while Unity gives them
			// only for a non-convex MeshCollider.
			hit.m_TextureCoord = Interpolate(sharedMesh.uv, tris, triangle, barycentric);
			hit.m_TextureCoord2 = Interpolate(sharedMesh.uv2, tris, triangle, barycentric);
			return true;
		}

		private static Vector2 Interpolate(Vector2[] uv, int[] tris, int triangle, Vector3 b)
		{
			if (uv == null || uv.Length == 0) return Vector2.zero;
			int i = triangle * 3;
			return uv[tris[i]] * b.x + uv[tris[i + 1]] * b.y + uv[tris[i + 2]] * b.z;
		}

		/// <summary>Möller-Trumbore against every triangle, both faces; the nearest hit wins.</summary>
		internal bool RaycastMesh(Ray ray, out float distance, out Vector3 normal, out int triangle, out Vector3 barycentric)
		{
			distance = float.PositiveInfinity;
			normal = Vector3.zero;
			triangle = -1;
			barycentric = Vector3.zero;
			if (sharedMesh == null) return false;
			Vector3[] v = sharedMesh.vertices;
			int[] tris = sharedMesh.triangles;
			Matrix4x4 m = transform.localToWorldMatrix;
			for (int i = 0; i + 2 < tris.Length; i += 3)
			{
				Vector3 p0 = m.MultiplyPoint3x4(v[tris[i]]), p1 = m.MultiplyPoint3x4(v[tris[i + 1]]), p2 = m.MultiplyPoint3x4(v[tris[i + 2]]);
				Vector3 e1 = p1 - p0, e2 = p2 - p0;
				Vector3 pv = Vector3.Cross(ray.direction, e2);
				float det = Vector3.Dot(e1, pv);
				// Only a near-zero determinant is skipped, not a negative one, so back faces are
				// hit. Unity raycasts miss back faces while Physics.queriesHitBackfaces keeps its
				// default of false.
				if (Math.Abs(det) < 1e-12f) continue;
				float inv = 1f / det;
				Vector3 tv = ray.origin - p0;
				float u = Vector3.Dot(tv, pv) * inv;
				if (u < 0f || u > 1f) continue;
				Vector3 qv = Vector3.Cross(tv, e1);
				float w = Vector3.Dot(ray.direction, qv) * inv;
				if (w < 0f || u + w > 1f) continue;
				float t = Vector3.Dot(e2, qv) * inv;
				if (t < 0f || t >= distance) continue;
				distance = t;
				triangle = i / 3;
				barycentric = new Vector3(1f - u - w, u, w);
				normal = Vector3.Cross(e1, e2).normalized;
			}
			return triangle >= 0;
		}
	}
}
