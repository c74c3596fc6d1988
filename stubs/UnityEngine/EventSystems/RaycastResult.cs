// Part of the Unity stand-in: stands in for UnityEngine.EventSystems.RaycastResult, one UI element hit by EventSystem.RaycastAll.
namespace UnityEngine.EventSystems
{
	public partial struct RaycastResult
	{
		public GameObject gameObject { get; set; }
	}
}
