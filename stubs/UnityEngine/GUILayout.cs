// Part of the Unity stand-in: stands in for UnityEngine.GUILayout, the automatically laid out immediate-mode GUI: a window
// runs its function (as Unity does while drawing it), scroll views keep their position, nothing is drawn.
namespace UnityEngine
{
	public partial class GUILayout
	{
		public static Rect Window(int id, Rect clientRect, GUI.WindowFunction func, string text)
		{
			func(id);
			return clientRect;
		}

		public static Vector2 BeginScrollView(Vector2 scrollPosition) { return scrollPosition; }
		public static void EndScrollView() { }
		public static void Label(string text) { }
	}
}
