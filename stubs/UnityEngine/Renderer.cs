// Part of the Unity stand-in: stands in for UnityEngine.Renderer, which keeps its materials and settings; nothing is drawn.
using UnityEngine.Rendering;

namespace UnityEngine
{
	public partial class Renderer : Component
	{
		private Material[] m_Materials = new Material[0];
		private bool m_OwnsMaterial;

		public bool enabled { get; set; } = true;
		public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
		public bool receiveShadows { get; set; } = true;
		public ReflectionProbeUsage reflectionProbeUsage { get; set; } = ReflectionProbeUsage.BlendProbes;
		public LightProbeUsage lightProbeUsage { get; set; } = LightProbeUsage.BlendProbes;
		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }

		/// <summary>The bounds of what is drawn, in the renderer's local space; plain state a host sets.</summary>
		public Bounds localBounds { get; set; }

		/// <summary>The world space box around localBounds as the transform places it.</summary>
		public Bounds bounds
		{
			get
			{
				Bounds local = localBounds;
				Bounds world = new Bounds(transform.TransformPoint(local.min), Vector3.zero);
				for (int i = 1; i < 8; i++)
				{
					Vector3 corner = new Vector3((i & 1) != 0 ? local.max.x : local.min.x, (i & 2) != 0 ? local.max.y : local.min.y, (i & 4) != 0 ? local.max.z : local.min.z);
					world.Encapsulate(transform.TransformPoint(corner));
				}
				return world;
			}
		}

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { m_Materials = new Material[] { value }; m_OwnsMaterial = false; }
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_Materials.Clone(); }
			set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; m_OwnsMaterial = false; }
		}

		/// <summary>The renderer's own material: reading it makes a copy of the shared one first, as Unity does.</summary>
		public Material material
		{
			get
			{
				Material shared = sharedMaterial;
				if (shared != null && !m_OwnsMaterial)
				{
					Material copy = new Material(shared);
					copy.name = shared.name + " (Instance)";
					m_Materials[0] = copy;
					m_OwnsMaterial = true;
				}
				return sharedMaterial;
			}
			set
			{
				sharedMaterial = value;
				m_OwnsMaterial = value != null;
			}
		}
	}
}
