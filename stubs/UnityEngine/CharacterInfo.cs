// Part of the Unity stand-in: stands in for UnityEngine.CharacterInfo, a character's metrics in a font.
namespace UnityEngine
{
	public partial struct CharacterInfo
	{
		public int advance { get; set; }
	}
}
