// Part of the Unity stand-in: the BlendWeights enum.
namespace UnityEngine
{
	public enum BlendWeights
	{
		OneBone = 1,
		TwoBones = 2,
		FourBones = 4
	}
}
