// Part of the Unity stand-in: MeshFilter, the mesh a renderer draws. Reading mesh makes the filter's own copy of the shared mesh (or a new empty mesh), as Unity does.
using System;

namespace UnityEngine
{
	public sealed partial class MeshFilter : Component
	{
		private Mesh m_Mesh;
		private bool m_OwnsMesh;

		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; m_OwnsMesh = false; } }

		public Mesh mesh
		{
			get
			{
				if (m_Mesh == null) { m_Mesh = new Mesh(); m_OwnsMesh = true; }
				else if (!m_OwnsMesh)
				{
					m_Mesh = new Mesh(m_Mesh);
					m_OwnsMesh = true;
				}
				return m_Mesh;
			}
			set { m_Mesh = value; m_OwnsMesh = value != null; }
		}
	}
}
