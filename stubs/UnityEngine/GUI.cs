// Part of the Unity stand-in: stands in for UnityEngine.GUI, the immediate-mode GUI drawn in OnGUI: its colours are kept, nothing is drawn.
namespace UnityEngine
{
	public partial class GUI
	{
		public delegate void WindowFunction(int id);

		public static Color color { get; set; } = Color.white;
		public static Color backgroundColor { get; set; } = Color.white;
		public static Color contentColor { get; set; } = Color.white;

		public static void Label(Rect position, string text, GUIStyle style) { }
	}
}
