// Part of the Unity stand-in: SkinnedMeshRenderer, a renderer of a skinned mesh; it keeps its mesh, bones and skin quality, nothing is skinned or drawn.
using System;

namespace UnityEngine
{
	public partial class SkinnedMeshRenderer : Renderer
	{
		private Transform[] m_Bones = new Transform[0];

		public Mesh sharedMesh { get; set; }

		public Transform[] bones
		{
			get { return (Transform[])m_Bones.Clone(); }
			set { m_Bones = value != null ? (Transform[])value.Clone() : new Transform[0]; }
		}

		public SkinQuality quality { get; set; }
	}
}
