// Part of the Unity stand-in: SkinnedMeshRenderer, a renderer of a skinned mesh.
using System;

namespace UnityEngine
{
	public partial class SkinnedMeshRenderer : Renderer
	{
	}
}
