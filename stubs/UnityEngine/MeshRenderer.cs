// Part of the Unity stand-in: MeshRenderer, a renderer of the MeshFilter's mesh.
using System;

namespace UnityEngine
{
	public partial class MeshRenderer : Renderer
	{
	}
}
