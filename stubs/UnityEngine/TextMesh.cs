// Part of the Unity stand-in: stands in for UnityEngine.TextMesh, 3D text: it keeps its text and font settings (Unity's defaults); nothing is drawn.
namespace UnityEngine
{
	public sealed partial class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Font font { get; set; }
		public FontStyle fontStyle { get; set; } = FontStyle.Normal;
		public int fontSize { get; set; }
		public float lineSpacing { get; set; } = 1f;
		public TextAlignment alignment { get; set; } = TextAlignment.Left;
	}
}
