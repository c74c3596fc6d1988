// Part of the Unity stand-in: Mesh, holding its vertices (and the bounds they span), triangles, uvs, normals, colours and skinning data; CombineMeshes joins meshes as Unity does.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed partial class Mesh : Object
	{
		private Vector3[] m_Vertices = new Vector3[0];
		private int[] m_Triangles = new int[0];
		private Vector2[] m_UV = new Vector2[0];
		private Vector2[] m_UV2 = new Vector2[0];
		private Vector3[] m_Normals = new Vector3[0];
		private Color[] m_Colors = new Color[0];
		private Matrix4x4[] m_Bindposes = new Matrix4x4[0];
		private BoneWeight[] m_BoneWeights = new BoneWeight[0];

		public Mesh() { }

		internal Mesh(Mesh source)
		{
			m_Vertices = (Vector3[])source.m_Vertices.Clone();
			m_Triangles = (int[])source.m_Triangles.Clone();
			m_UV = (Vector2[])source.m_UV.Clone();
			m_UV2 = (Vector2[])source.m_UV2.Clone();
			m_Normals = (Vector3[])source.m_Normals.Clone();
			m_Colors = (Color[])source.m_Colors.Clone();
			m_Bindposes = (Matrix4x4[])source.m_Bindposes.Clone();
			m_BoneWeights = (BoneWeight[])source.m_BoneWeights.Clone();
			bounds = source.bounds;
			name = source.name + " Instance";
		}

		public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0]; RecalculateBounds(); } }
		/// <summary>
		/// Indices are stored unchecked. Unity rejects a triangle array whose indices reach past
		/// the vertex count, reporting an error, and recalculates the bounds on assignment. Here
		/// the bounds change only when vertices are set.
		/// </summary>
		public int[] triangles { get { return (int[])m_Triangles.Clone(); } set { m_Triangles = value != null ? (int[])value.Clone() : new int[0]; } }
		public Vector2[] uv { get { return (Vector2[])m_UV.Clone(); } set { m_UV = value != null ? (Vector2[])value.Clone() : new Vector2[0]; } }
		public Vector2[] uv2 { get { return (Vector2[])m_UV2.Clone(); } set { m_UV2 = value != null ? (Vector2[])value.Clone() : new Vector2[0]; } }
		public int vertexCount => m_Vertices.Length;
		public Vector3[] normals { get { return (Vector3[])m_Normals.Clone(); } set { m_Normals = value != null ? (Vector3[])value.Clone() : new Vector3[0]; } }
		public Color[] colors { get { return (Color[])m_Colors.Clone(); } set { m_Colors = value != null ? (Color[])value.Clone() : new Color[0]; } }
		public Matrix4x4[] bindposes { get { return (Matrix4x4[])m_Bindposes.Clone(); } set { m_Bindposes = value != null ? (Matrix4x4[])value.Clone() : new Matrix4x4[0]; } }
		public BoneWeight[] boneWeights { get { return (BoneWeight[])m_BoneWeights.Clone(); } set { m_BoneWeights = value != null ? (BoneWeight[])value.Clone() : new BoneWeight[0]; } }

		public Bounds bounds { get; set; }

		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0) { bounds = new Bounds(); return; }
			Bounds b = new Bounds(m_Vertices[0], Vector3.zero);
			for (int i = 1; i < m_Vertices.Length; i++) b.Encapsulate(m_Vertices[i]);
			bounds = b;
		}

		/// <summary>Joins the meshes into this one (one sub-mesh, each placed by its matrix): vertices, triangles, uvs, normals,
		/// colours and bone weights follow one another; the bind poses too, each mesh's bone indices moved past the bind poses before it.</summary>
		public void CombineMeshes(CombineInstance[] combine)
		{
			List<Vector3> vertices = new List<Vector3>();
			List<int> triangles = new List<int>();
			List<Vector2> uv = new List<Vector2>();
			List<Vector3> normals = new List<Vector3>();
			List<Color> colors = new List<Color>();
			List<Matrix4x4> bindposes = new List<Matrix4x4>();
			List<BoneWeight> weights = new List<BoneWeight>();
			bool anyUV = false, anyNormals = false, anyColors = false, anyWeights = false;
			// Each CombineInstance contributes all of its mesh's triangles, so subMeshIndex plays
			// no part, unlike Unity, which takes only the sub-mesh it names.
			foreach (CombineInstance c in combine)
			{
				Mesh m = c.mesh;
				if (m == null) continue;
				int offset = vertices.Count;
				int boneOffset = bindposes.Count;
				int n = m.m_Vertices.Length;
				for (int i = 0; i < n; i++)
				{
					vertices.Add(c.transform.MultiplyPoint3x4(m.m_Vertices[i]));
					uv.Add(i < m.m_UV.Length ? m.m_UV[i] : Vector2.zero);
					normals.Add(i < m.m_Normals.Length ? c.transform.MultiplyVector(m.m_Normals[i]).normalized : Vector3.zero);
					colors.Add(i < m.m_Colors.Length ? m.m_Colors[i] : Color.white);
					BoneWeight w = i < m.m_BoneWeights.Length ? m.m_BoneWeights[i] : new BoneWeight();
					w.boneIndex0 += boneOffset; w.boneIndex1 += boneOffset; w.boneIndex2 += boneOffset; w.boneIndex3 += boneOffset;
					weights.Add(w);
				}
				anyUV |= m.m_UV.Length > 0; anyNormals |= m.m_Normals.Length > 0; anyColors |= m.m_Colors.Length > 0; anyWeights |= m.m_BoneWeights.Length > 0;
				foreach (int t in m.m_Triangles) triangles.Add(t + offset);
				bindposes.AddRange(m.m_Bindposes);
			}
			// m_UV2 is not rebuilt, so this mesh keeps its earlier uv2 array, whereas Unity
			// combines that channel along with the others.
			m_Vertices = vertices.ToArray();
			m_Triangles = triangles.ToArray();
			m_UV = anyUV ? uv.ToArray() : new Vector2[0];
			m_Normals = anyNormals ? normals.ToArray() : new Vector3[0];
			m_Colors = anyColors ? colors.ToArray() : new Color[0];
			m_BoneWeights = anyWeights ? weights.ToArray() : new BoneWeight[0];
			m_Bindposes = bindposes.ToArray();
			RecalculateBounds();
		}
	}
}
