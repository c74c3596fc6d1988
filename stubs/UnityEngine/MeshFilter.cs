// Part of the Unity stand-in: MeshFilter, the mesh a renderer draws. Reading mesh makes the filter's own copy of the shared mesh.
using System;

namespace UnityEngine
{
	public sealed partial class MeshFilter : Component
	{
		private Mesh m_SharedMesh;
		private Mesh m_Mesh;

		public Mesh sharedMesh { get { return m_SharedMesh; } set { m_SharedMesh = value; m_Mesh = null; } }

		public Mesh mesh
		{
			get
			{
				if (m_Mesh == null && m_SharedMesh != null)
				{
					m_Mesh = new Mesh(m_SharedMesh);
					m_SharedMesh = m_Mesh;
				}
				return m_Mesh;
			}
			set { m_Mesh = value; m_SharedMesh = value; }
		}
	}
}
