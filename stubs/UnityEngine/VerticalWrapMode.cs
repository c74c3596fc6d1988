// Part of the Unity stand-in: stands in for UnityEngine.VerticalWrapMode, whether text is cut at its rectangle's height.
namespace UnityEngine
{
	public enum VerticalWrapMode
	{
		Truncate = 0,
		Overflow = 1
	}
}
