// Part of the Unity stand-in: stands in for UnityEngine.TextGenerationSettings, what a TextGenerator lays text out with.
namespace UnityEngine
{
	public partial struct TextGenerationSettings
	{
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public float lineSpacing;
		public VerticalWrapMode verticalOverflow;
		public HorizontalWrapMode horizontalOverflow;
		public bool updateBounds;
	}
}
