// Part of the Unity stand-in: stands in for UnityEngine.EventSystems.PointerEventData, the data an event system passes to a pointer handler.
namespace UnityEngine.EventSystems
{
	public partial class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}

		/// <summary>The pointer's screen position in pixels.</summary>
		public Vector2 position { get; set; }
	}
}
