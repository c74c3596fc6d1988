// Part of the Unity stand-in: the ParticleSystemSimulationSpace enum.
namespace UnityEngine
{
	public enum ParticleSystemSimulationSpace
	{
		Local = 0,
		World = 1,
		Custom = 2
	}
}
