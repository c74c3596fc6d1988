// Part of the Unity stand-in: stands in for UnityEngine.RectTransform, the Transform of a UI element: a rectangle of sizeDelta around its pivot (no anchoring or layout is run).
namespace UnityEngine
{
	public partial class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; }
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

		/// <summary>The rectangle in local space: sizeDelta placed so that the pivot is at the origin.</summary>
		public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);

		/// <summary>Gives the GameObject a RectTransform in place of its Transform, as Unity does for a UI element: same place in the hierarchy and scene, same values.</summary>
		internal static RectTransform Ensure(GameObject go)
		{
			Transform old = go.m_Transform;
			if (old is RectTransform existing) return existing;
			RectTransform rt = new RectTransform();
			rt.m_GameObject = go;
			rt.m_Parent = old.m_Parent;
			rt.m_LocalPosition = old.m_LocalPosition;
			rt.m_LocalRotation = old.m_LocalRotation;
			rt.m_LocalScale = old.m_LocalScale;
			rt.m_Children.AddRange(old.m_Children);
			foreach (Transform child in rt.m_Children) child.m_Parent = rt;
			if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
			else if (go.m_Scene != null && go.m_Scene.roots.Contains(old)) go.m_Scene.roots[go.m_Scene.roots.IndexOf(old)] = rt;
			go.m_Components[go.m_Components.IndexOf(old)] = rt;
			go.m_Transform = rt;
			return rt;
		}
	}
}
