// Part of the Unity stand-in: stands in for UnityEngine.GUIStyleState, a GUIStyle's look in one state; kept as set.
namespace UnityEngine
{
	public partial class GUIStyleState
	{
		public Color textColor { get; set; }
	}
}
