// Part of the Unity stand-in: Gizmos, the editor's scene drawing. Nothing is drawn.
namespace UnityEngine
{
	public static partial class Gizmos
	{
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
	}
}
