// Part of the Unity stand-in: RaycastHit, what a 3D raycast found.
using System;

namespace UnityEngine
{
	public partial struct RaycastHit
	{
		internal Vector3 m_Point;
		internal Vector3 m_Normal;
		internal float m_Distance;
		internal Collider m_Collider;
		internal int m_TriangleIndex;
		internal Vector3 m_BarycentricCoordinate;
		internal Vector2 m_TextureCoord;
		internal Vector2 m_TextureCoord2;

		/// <summary>
		/// This constructor gives every hit triangle index -1 and zero texture coordinates, which
		/// Unity returns only for colliders that are not mesh colliders.
		/// </summary>
		internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
		{
			m_Collider = collider;
			m_Point = point;
			m_Normal = normal;
			m_Distance = distance;
			m_TriangleIndex = -1;
			m_BarycentricCoordinate = Vector3.zero;
			m_TextureCoord = Vector2.zero;
			m_TextureCoord2 = Vector2.zero;
		}

		public Vector3 point { get { return m_Point; } set { m_Point = value; } }
		public Vector3 normal { get { return m_Normal; } set { m_Normal = value; } }
		public float distance { get { return m_Distance; } set { m_Distance = value; } }
		public Collider collider => m_Collider;
		public Rigidbody rigidbody => m_Collider != null ? m_Collider.attachedRigidbody : null;
		public Transform transform
		{
			get
			{
				Rigidbody body = rigidbody;
				if (body != null) return body.transform;
				return m_Collider != null ? m_Collider.transform : null;
			}
		}
		public int triangleIndex => m_TriangleIndex;
		public Vector3 barycentricCoordinate { get { return m_BarycentricCoordinate; } set { m_BarycentricCoordinate = value; } }
		public Vector2 textureCoord => m_TextureCoord;
		public Vector2 textureCoord2 => m_TextureCoord2;
		/// <summary>No lightmaps are baked: always (0, 0).</summary>
		public Vector2 lightmapCoord => Vector2.zero;
	}
}
