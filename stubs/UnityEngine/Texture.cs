// Part of the Unity stand-in: stands in for more of UnityEngine.Texture (its sampling settings, kept as set).
namespace UnityEngine
{
	public partial class Texture : Object
	{
		public TextureWrapMode wrapMode { get; set; }
		public int anisoLevel { get; set; } = 1;
	}
}
