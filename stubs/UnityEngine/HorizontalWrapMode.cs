// Part of the Unity stand-in: stands in for UnityEngine.HorizontalWrapMode, whether text wraps at its rectangle's width.
namespace UnityEngine
{
	public enum HorizontalWrapMode
	{
		Wrap = 0,
		Overflow = 1
	}
}
