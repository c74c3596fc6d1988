// Part of the Unity stand-in: stands in for UnityEngine.ParticleSystemRenderer, the renderer a ParticleSystem comes with; nothing is drawn.
namespace UnityEngine
{
	public sealed partial class ParticleSystemRenderer : Renderer
	{
	}
}
