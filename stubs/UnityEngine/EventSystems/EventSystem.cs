// Part of the Unity stand-in: stands in for UnityEngine.EventSystems.EventSystem, which keeps the selected UI object and
// finds the UI elements under a screen point. Every UI Graphic counts as on a screen-space canvas with a raycaster: its
// RectTransform's rectangle, placed by its transform, is in screen pixels. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public partial class EventSystem : MonoBehaviour
	{
		/// <summary>The first enabled event system on an active object.</summary>
		public static EventSystem current
		{
			get
			{
				foreach (EventSystem system in FindObjectsOfType<EventSystem>())
				{
					if (system.enabled) return system;
				}
				return null;
			}
		}

		public GameObject currentSelectedGameObject { get; private set; }

		public bool alreadySelecting { get; private set; }

		/// <summary>Selects the object and sends OnSelect to its ISelectHandler components.</summary>
		public void SetSelectedGameObject(GameObject selected)
		{
			if (alreadySelecting)
			{
				Debug.LogError("Attempting to select " + selected + "while already selecting an object.");
				return;
			}
			if (selected == currentSelectedGameObject) return;
			alreadySelecting = true;
			currentSelectedGameObject = selected;
			try
			{
				if (selected != null)
				{
					foreach (ISelectHandler handler in selected.GetComponents<ISelectHandler>())
					{
						if (!(handler is Behaviour b) || b.isActiveAndEnabled) handler.OnSelect(new BaseEventData(this));
					}
				}
			}
			finally
			{
				alreadySelecting = false;
			}
		}

		/// <summary>The active UI Graphics whose rectangle holds the pointer's position and whose Raycast accepts it.</summary>
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			foreach (UI.Graphic graphic in FindObjectsOfType<UI.Graphic>())
			{
				if (!graphic.raycastTarget || graphic.rectTransform == null) continue;
				Vector3 local = graphic.rectTransform.InverseTransformPoint(new Vector3(eventData.position.x, eventData.position.y, graphic.transform.position.z));
				if (!graphic.rectTransform.rect.Contains(new Vector2(local.x, local.y))) continue;
				if (!graphic.Raycast(eventData.position, null)) continue;
				raycastResults.Add(new RaycastResult { gameObject = graphic.gameObject });
			}
		}
	}
}
