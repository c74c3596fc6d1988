// Part of the Unity stand-in: stands in for UnityEngine.MeshRenderer, which draws its object's MeshFilter mesh; it keeps its settings, nothing is drawn.
namespace UnityEngine
{
	public partial class MeshRenderer : Renderer
	{
	}
}
