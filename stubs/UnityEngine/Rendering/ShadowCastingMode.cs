// Part of the Unity stand-in: UnityEngine.Rendering.ShadowCastingMode (the nodes name the namespace in a using).
namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode
	{
		Off,
		On,
		TwoSided,
		ShadowsOnly
	}
}
