// Part of the Unity stand-in: stands in for the Java class com.unity3d.player.UnityPlayer of Unity's Android player, which holds the running activity.
namespace com.unity3d.player
{
	public partial class UnityPlayer
	{
		/// <summary>The running activity (an opaque stand-in object; the plug-ins attach to it).</summary>
		public static readonly object currentActivity = new object();
	}
}
