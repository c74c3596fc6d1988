// Part of the Unity stand-in: Mesh, its vertex, triangle and UV data and the bounds they span.
using System;

namespace UnityEngine
{
	public sealed partial class Mesh : Object
	{
		private Vector3[] m_Vertices = new Vector3[0];
		private int[] m_Triangles = new int[0];
		private Vector2[] m_UV = new Vector2[0];
		private Vector2[] m_UV2 = new Vector2[0];

		public Mesh() { }

		internal Mesh(Mesh source)
		{
			m_Vertices = (Vector3[])source.m_Vertices.Clone();
			m_Triangles = (int[])source.m_Triangles.Clone();
			m_UV = (Vector2[])source.m_UV.Clone();
			m_UV2 = (Vector2[])source.m_UV2.Clone();
			name = source.name + " Instance";
		}

		public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0]; RecalculateBounds(); } }
		public int[] triangles { get { return (int[])m_Triangles.Clone(); } set { m_Triangles = value != null ? (int[])value.Clone() : new int[0]; } }
		public Vector2[] uv { get { return (Vector2[])m_UV.Clone(); } set { m_UV = value != null ? (Vector2[])value.Clone() : new Vector2[0]; } }
		public Vector2[] uv2 { get { return (Vector2[])m_UV2.Clone(); } set { m_UV2 = value != null ? (Vector2[])value.Clone() : new Vector2[0]; } }
		public int vertexCount => m_Vertices.Length;
		public Bounds bounds { get; set; }

		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0) { bounds = new Bounds(); return; }
			Bounds b = new Bounds(m_Vertices[0], Vector3.zero);
			for (int i = 1; i < m_Vertices.Length; i++) b.Encapsulate(m_Vertices[i]);
			bounds = b;
		}
	}
}
