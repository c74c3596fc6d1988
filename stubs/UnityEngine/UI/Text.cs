// Part of the Unity stand-in: stands in for UnityEngine.UI.Text, a UI text element: it keeps its text and font settings (Unity's defaults); nothing is drawn.
namespace UnityEngine.UI
{
	public partial class Text : Graphic
	{
		public virtual string text { get; set; } = "";
		public Font font { get; set; }
		public FontStyle fontStyle { get; set; } = FontStyle.Normal;
		public int fontSize { get; set; } = 14;
		public float lineSpacing { get; set; } = 1f;
		public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;
		public HorizontalWrapMode horizontalOverflow { get; set; } = HorizontalWrapMode.Wrap;
	}
}
