// Part of the Unity stand-in: the ColorSpace enum.
namespace UnityEngine
{
	public enum ColorSpace
	{
		Uninitialized = -1,
		Gamma = 0,
		Linear = 1
	}
}
