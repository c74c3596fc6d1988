// Part of the Unity stand-in: the ShadowProjection enum.
namespace UnityEngine
{
	public enum ShadowProjection
	{
		CloseFit = 0,
		StableFit = 1
	}
}
