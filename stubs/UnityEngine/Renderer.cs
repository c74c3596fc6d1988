// Part of the Unity stand-in: stands in for UnityEngine.Renderer, the base of renderers; nothing is rendered.
namespace UnityEngine
{
	public partial class Renderer : Component
	{
	}
}
