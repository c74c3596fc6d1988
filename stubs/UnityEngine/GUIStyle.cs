// Part of the Unity stand-in: stands in for UnityEngine.GUIStyle, how GUI text is laid out; kept as set.
namespace UnityEngine
{
	public partial class GUIStyle
	{
		public TextAnchor alignment { get; set; }
		public int fontSize { get; set; }
		public GUIStyleState normal { get; set; } = new GUIStyleState();
	}
}
