// Part of the Unity stand-in: the AnimationCullingType enum.
namespace UnityEngine
{
	public enum AnimationCullingType
	{
		AlwaysAnimate = 0,
		BasedOnRenderers = 1
	}
}
