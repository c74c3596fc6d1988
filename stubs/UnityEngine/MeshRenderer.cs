// Part of the Unity stand-in: MeshRenderer, a renderer of the MeshFilter's mesh; it keeps its settings, nothing is drawn.
using System;

namespace UnityEngine
{
	public partial class MeshRenderer : Renderer
	{
	}
}
