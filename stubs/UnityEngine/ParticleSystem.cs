// Part of the Unity stand-in: stands in for UnityEngine.ParticleSystem; Play starts it, no particles are simulated. It comes with its ParticleSystemRenderer, as in Unity.
namespace UnityEngine
{
	[RequireComponent(typeof(ParticleSystemRenderer))]
	public partial class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}
	}
}
