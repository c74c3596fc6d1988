// Part of the Unity stand-in: Cursor, its visibility and lock state (kept as set).
namespace UnityEngine
{
	public partial class Cursor
	{
		public static bool visible { get; set; } = true;
		public static CursorLockMode lockState { get; set; }
	}
}
