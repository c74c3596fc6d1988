// Part of the Unity stand-in: Debug.ClearDeveloperConsole (there is no on-screen developer console: nothing to clear).
namespace UnityEngine
{
	public static partial class Debug
	{
		public static void ClearDeveloperConsole() { }
	}
}
