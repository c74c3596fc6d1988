// Part of the Unity stand-in: stands in for UnityEngine.UI.Graphic, the base of UI elements; nothing is drawn.
namespace UnityEngine.UI
{
	public abstract partial class Graphic : MonoBehaviour
	{
		protected Graphic()
		{
			// Unity gives a UI element a RectTransform in place of its Transform when it is added.
			if (gameObject != null) RectTransform.Ensure(gameObject);
		}

		public RectTransform rectTransform => transform as RectTransform;
	}
}
