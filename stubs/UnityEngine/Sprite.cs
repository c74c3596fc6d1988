// Part of the Unity stand-in: stands in for UnityEngine.Sprite, a placeholder that holds its name (no texture data).
namespace UnityEngine
{
	public sealed partial class Sprite : Object
	{
	}
}
