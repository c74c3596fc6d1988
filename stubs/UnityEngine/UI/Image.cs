// Part of the Unity stand-in: stands in for UnityEngine.UI.Image, a UI element showing a sprite; it keeps the sprite, nothing is drawn.
namespace UnityEngine.UI
{
	public partial class Image : Graphic
	{
		public Sprite sprite { get; set; }
	}
}
