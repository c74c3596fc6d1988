// Part of the Unity stand-in: Renderer, its materials, bounds and settings. Nothing is drawn. Reading material(s) gives the
// renderer its own copies of the shared materials, as Unity does; a material set through material(s) is the renderer's own.
using System;
using UnityEngine.Rendering;

namespace UnityEngine
{
	public partial class Renderer : Component
	{
		private Material[] m_Materials = new Material[0];
		// Which of the materials are the renderer's own (copied or set through material(s)).
		private bool[] m_Owned = new bool[0];
		private Bounds m_LocalBounds;
		private bool m_LocalBoundsSet;

		public bool enabled { get; set; } = true;
		public bool isVisible => enabled && gameObject.activeInHierarchy;
		public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
		public bool receiveShadows { get; set; } = true;
		public ReflectionProbeUsage reflectionProbeUsage { get; set; } = ReflectionProbeUsage.BlendProbes;
		public LightProbeUsage lightProbeUsage { get; set; } = LightProbeUsage.BlendProbes;
		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set
			{
				if (m_Materials.Length == 0) SetMaterials(new Material[1], false);
				m_Materials[0] = value;
				m_Owned[0] = false;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_Materials.Clone(); }
			set { SetMaterials(value, false); }
		}

		/// <summary>The renderer's own material: reading it makes a copy of the shared one first, as Unity does.</summary>
		public Material material
		{
			get { MakeOwnMaterials(); return sharedMaterial; }
			set
			{
				sharedMaterial = value;
				m_Owned[0] = value != null;
			}
		}

		public Material[] materials
		{
			get { MakeOwnMaterials(); return sharedMaterials; }
			set { SetMaterials(value, true); }
		}

		private void SetMaterials(Material[] value, bool owned)
		{
			m_Materials = value != null ? (Material[])value.Clone() : new Material[0];
			m_Owned = new bool[m_Materials.Length];
			for (int i = 0; i < m_Owned.Length; i++) m_Owned[i] = owned;
		}

		private void MakeOwnMaterials()
		{
			for (int i = 0; i < m_Materials.Length; i++)
			{
				if (m_Owned[i] || m_Materials[i] == null) continue;
				Material copy = new Material(m_Materials[i]);
				copy.name = m_Materials[i].name + " (Instance)";
				m_Materials[i] = copy;
				m_Owned[i] = true;
			}
		}

		/// <summary>The bounds of what is drawn, in the renderer's local space: as a host sets them, else those of the mesh of
		/// the MeshFilter beside it, else an empty box at the origin.</summary>
		public Bounds localBounds
		{
			get
			{
				if (m_LocalBoundsSet) return m_LocalBounds;
				MeshFilter filter = GetComponent<MeshFilter>();
				return filter != null && filter.sharedMesh != null ? filter.sharedMesh.bounds : new Bounds();
			}
			set { m_LocalBounds = value; m_LocalBoundsSet = true; }
		}

		/// <summary>The world space box around localBounds as the transform places it.</summary>
		public Bounds bounds
		{
			get
			{
				Bounds local = localBounds;
				return Collider.TransformBounds(transform.localToWorldMatrix, local.center, local.size);
			}
		}
	}
}
