// Part of the Unity stand-in: stands in for UnityEngine.MeshFilter, which holds the mesh a renderer draws.
namespace UnityEngine
{
	public sealed partial class MeshFilter : Component
	{
		private Mesh m_Mesh;
		private bool m_OwnsMesh;

		public Mesh sharedMesh
		{
			get { return m_Mesh; }
			set { m_Mesh = value; m_OwnsMesh = false; }
		}

		/// <summary>The filter's own mesh: reading it makes a copy of the shared one first (or a new empty mesh), as Unity does.</summary>
		public Mesh mesh
		{
			get
			{
				if (m_Mesh == null) { m_Mesh = new Mesh(); m_OwnsMesh = true; }
				else if (!m_OwnsMesh)
				{
					Mesh copy = Instantiate(m_Mesh);
					copy.name = m_Mesh.name + " Instance";
					m_Mesh = copy;
					m_OwnsMesh = true;
				}
				return m_Mesh;
			}
			set { m_Mesh = value; m_OwnsMesh = value != null; }
		}
	}
}
