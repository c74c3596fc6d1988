// Part of the Unity stand-in: stands in for UnityEngine.ParticleSystem; Play starts it, no particles are simulated.
namespace UnityEngine
{
	public partial class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}
	}
}
