// Part of the Unity stand-in: stands in for UnityEngine.Font. No glyphs are rasterized: every character (but control
// characters, which take no room) advances half the font size, rounded, whatever the font and style.
namespace UnityEngine
{
	public partial class Font : Object
	{
		public Font() { }

		public Font(string name)
		{
			this.name = name;
		}

		/// <summary>The plain measure this stand-in lays text out with.</summary>
		internal static int Advance(char ch, int size)
		{
			return char.IsControl(ch) ? 0 : Mathf.RoundToInt(size * 0.5f);
		}

		public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style)
		{
			info = new CharacterInfo();
			info.advance = Advance(ch, size);
			return true;
		}

		/// <summary>Every character is always at hand, so there is nothing to request.</summary>
		public void RequestCharactersInTexture(string characters, int size = 0, FontStyle style = FontStyle.Normal)
		{
		}
	}
}
