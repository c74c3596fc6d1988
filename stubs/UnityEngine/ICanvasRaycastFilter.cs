// Part of the Unity stand-in: stands in for UnityEngine.ICanvasRaycastFilter, a component that decides whether a UI raycast may hit its element.
namespace UnityEngine
{
	public interface ICanvasRaycastFilter
	{
		bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
	}
}
