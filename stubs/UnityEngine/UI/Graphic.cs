// Part of the Unity stand-in: stands in for UnityEngine.UI.Graphic, the base of UI elements: it keeps its colour and whether raycasts may hit it; nothing is drawn.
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

		public virtual Color color { get; set; } = Color.white;

		public virtual bool raycastTarget { get; set; } = true;

		/// <summary>Whether a raycast at the screen point hits this element: not when it is inactive, or when an enabled
		/// ICanvasRaycastFilter on its object or a parent refuses the point.</summary>
		public virtual bool Raycast(Vector2 sp, Camera eventCamera)
		{
			if (!isActiveAndEnabled) return false;
			for (Transform t = transform; t != null; t = t.parent)
			{
				foreach (Component c in t.GetComponents<Component>())
				{
					if (!(c is ICanvasRaycastFilter filter) || (c is Behaviour b && !b.enabled)) continue;
					if (!filter.IsRaycastLocationValid(sp, eventCamera)) return false;
				}
			}
			return true;
		}

		/// <summary>Fills the element's mesh when the engine draws it; nothing is drawn here.</summary>
		protected virtual void OnPopulateMesh(VertexHelper vh)
		{
			vh.Clear();
		}
	}
}
