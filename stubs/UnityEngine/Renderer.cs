// Part of the Unity stand-in: Renderer, its materials and world bounds. Nothing is drawn. Reading material(s) gives the
// renderer its own copies of the shared materials, as Unity does.
using System;

namespace UnityEngine
{
	public partial class Renderer : Component
	{
		private Material[] m_SharedMaterials = new Material[0];
		private bool m_OwnMaterials;

		public bool enabled { get; set; } = true;
		public bool isVisible => enabled && gameObject.activeInHierarchy;

		public Material sharedMaterial
		{
			get { return m_SharedMaterials.Length > 0 ? m_SharedMaterials[0] : null; }
			set
			{
				if (m_SharedMaterials.Length == 0) m_SharedMaterials = new Material[1];
				m_SharedMaterials[0] = value;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_SharedMaterials.Clone(); }
			set { m_SharedMaterials = value != null ? (Material[])value.Clone() : new Material[0]; m_OwnMaterials = false; }
		}

		public Material material
		{
			get { MakeOwnMaterials(); return sharedMaterial; }
			set { sharedMaterial = value; }
		}

		public Material[] materials
		{
			get { MakeOwnMaterials(); return sharedMaterials; }
			set { m_SharedMaterials = value != null ? (Material[])value.Clone() : new Material[0]; m_OwnMaterials = true; }
		}

		private void MakeOwnMaterials()
		{
			if (m_OwnMaterials) return;
			m_OwnMaterials = true;
			for (int i = 0; i < m_SharedMaterials.Length; i++)
			{
				if (m_SharedMaterials[i] == null) continue;
				Material copy = new Material(m_SharedMaterials[i]);
				copy.name = m_SharedMaterials[i].name + " (Instance)";
				m_SharedMaterials[i] = copy;
			}
		}

		/// <summary>The world bounds of what is drawn: the mesh of the MeshFilter beside it, else a point at the position.</summary>
		public Bounds bounds
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				if (filter != null && filter.sharedMesh != null)
				{
					Bounds local = filter.sharedMesh.bounds;
					return Collider.TransformBounds(transform.localToWorldMatrix, local.center, local.size);
				}
				return new Bounds(transform.position, Vector3.zero);
			}
		}
	}
}
