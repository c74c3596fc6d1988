// Part of the Unity stand-in: RaycastHit2D, what a 2D raycast found (converts to false when nothing was hit).
using System;

namespace UnityEngine
{
	public partial struct RaycastHit2D
	{
		internal Vector2 m_Centroid;
		internal Vector2 m_Point;
		internal Vector2 m_Normal;
		internal float m_Distance;
		internal float m_Fraction;
		internal Collider2D m_Collider;

		public Vector2 centroid { get { return m_Centroid; } set { m_Centroid = value; } }
		public Vector2 point { get { return m_Point; } set { m_Point = value; } }
		public Vector2 normal { get { return m_Normal; } set { m_Normal = value; } }
		public float distance { get { return m_Distance; } set { m_Distance = value; } }
		/// <summary>The fraction of the ray's length (its distance parameter) at which the hit lies.</summary>
		public float fraction { get { return m_Fraction; } set { m_Fraction = value; } }
		public Collider2D collider => m_Collider;
		public Rigidbody2D rigidbody => m_Collider != null ? m_Collider.attachedRigidbody : null;
		public Transform transform
		{
			get
			{
				Rigidbody2D body = rigidbody;
				if (body != null) return body.transform;
				return m_Collider != null ? m_Collider.transform : null;
			}
		}

		public static implicit operator bool(RaycastHit2D hit) { return hit.m_Collider != null; }
	}
}
