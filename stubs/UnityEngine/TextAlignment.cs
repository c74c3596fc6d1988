// Part of the Unity stand-in: stands in for UnityEngine.TextAlignment, how a TextMesh aligns its lines.
namespace UnityEngine
{
	public enum TextAlignment
	{
		Left = 0,
		Center = 1,
		Right = 2
	}
}
