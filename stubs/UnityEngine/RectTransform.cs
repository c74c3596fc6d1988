// Part of the Unity stand-in: RectTransform, a UI element's rectangle: anchors, pivot, size and the rect they give within
// the parent's rect. Added to a GameObject (or with a UI Graphic) it takes the place of the GameObject's Transform, as in Unity. The local position
// holds where the pivot is; anchoredPosition is read and written through it.
using System;

namespace UnityEngine
{
	public sealed partial class RectTransform : Transform
	{
		public enum Edge { Left = 0, Right = 1, Top = 2, Bottom = 3 }
		public enum Axis { Horizontal = 0, Vertical = 1 }

		private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
		private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
		private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
		private Vector2 m_SizeDelta = new Vector2(100f, 100f);

		private RectTransform()
		{
			GameObject go = Engine.s_ConstructingGameObject;
			Transform old = go != null ? go.m_Transform : null;
			if (old == null || old is RectTransform) return;
			// take the place of the plain Transform: same values, same place in the hierarchy, same children
			m_GameObject = go;
			m_LocalPosition = old.m_LocalPosition;
			m_LocalRotation = old.m_LocalRotation;
			m_LocalScale = old.m_LocalScale;
			m_Parent = old.m_Parent;
			System.Collections.Generic.List<Transform> siblings = Engine.SiblingsOf(old);
			if (siblings != null) siblings[siblings.IndexOf(old)] = this;
			foreach (Transform child in old.m_Children)
			{
				child.m_Parent = this;
				m_Children.Add(child);
			}
			old.m_Children.Clear();
			go.m_Components.Remove(old);
			go.m_Transform = this;
			old.m_Destroyed = true;
		}

		/// <summary>Gives the GameObject a RectTransform in place of its Transform, as Unity does when a UI element is added;
		/// the RectTransform takes the Transform's place among the components.</summary>
		internal static RectTransform Ensure(GameObject go)
		{
			Transform old = go.m_Transform;
			if (old is RectTransform existing) return existing;
			int index = go.m_Components.IndexOf(old);
			GameObject prev = Engine.s_ConstructingGameObject;
			Engine.s_ConstructingGameObject = go;
			RectTransform rt;
			try
			{
				rt = new RectTransform();
			}
			finally
			{
				Engine.s_ConstructingGameObject = prev;
			}
			go.m_Components.Insert(index < 0 ? 0 : index, rt);
			return rt;
		}

		private Vector2 ParentSize
		{
			get
			{
				RectTransform parentRect = parent as RectTransform;
				return parentRect != null ? parentRect.rect.size : Vector2.zero;
			}
		}

		/// <summary>Where anchoredPosition (0, 0) puts the pivot, in the parent's local space.</summary>
		private Vector2 AnchorReference
		{
			get
			{
				RectTransform parentRect = parent as RectTransform;
				if (parentRect == null) return Vector2.zero;
				Rect pr = parentRect.rect;
				Vector2 anchor = new Vector2(Mathf.LerpUnclamped(m_AnchorMin.x, m_AnchorMax.x, m_Pivot.x), Mathf.LerpUnclamped(m_AnchorMin.y, m_AnchorMax.y, m_Pivot.y));
				return pr.min + Vector2.Scale(pr.size, anchor);
			}
		}

		public Rect rect
		{
			get
			{
				Vector2 size = Vector2.Scale(ParentSize, m_AnchorMax - m_AnchorMin) + m_SizeDelta;
				return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
			}
		}

		public Vector2 anchoredPosition
		{
			get { Vector3 p = localPosition; return new Vector2(p.x, p.y) - AnchorReference; }
			set { Vector2 p = AnchorReference + value; localPosition = new Vector3(p.x, p.y, localPosition.z); }
		}

		public Vector3 anchoredPosition3D
		{
			get { Vector2 a = anchoredPosition; return new Vector3(a.x, a.y, localPosition.z); }
			set { anchoredPosition = new Vector2(value.x, value.y); Vector3 p = localPosition; localPosition = new Vector3(p.x, p.y, value.z); }
		}

		public Vector2 anchorMin { get { return m_AnchorMin; } set { Vector2 a = anchoredPosition; m_AnchorMin = value; anchoredPosition = a; } }
		public Vector2 anchorMax { get { return m_AnchorMax; } set { Vector2 a = anchoredPosition; m_AnchorMax = value; anchoredPosition = a; } }
		public Vector2 pivot { get { return m_Pivot; } set { Vector2 a = anchoredPosition; m_Pivot = value; anchoredPosition = a; } }
		/// <summary>
		/// Setting the size here only stores it, unlike Unity, which also sends
		/// OnRectTransformDimensionsChange to the object's components when its rect changes.
		/// </summary>
		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }

		public Vector2 offsetMin
		{
			get { return anchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot); }
			set
			{
				Vector2 offset = value - offsetMin;
				m_SizeDelta -= offset;
				anchoredPosition += Vector2.Scale(offset, Vector2.one - m_Pivot);
			}
		}

		public Vector2 offsetMax
		{
			get { return anchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot); }
			set
			{
				Vector2 offset = value - offsetMax;
				m_SizeDelta += offset;
				anchoredPosition += Vector2.Scale(offset, m_Pivot);
			}
		}

		public void GetLocalCorners(Vector3[] fourCornersArray)
		{
			if (fourCornersArray == null || fourCornersArray.Length < 4)
			{
				Debug.LogError("Calling GetLocalCorners with an array that is null or has less than 4 elements.");
				return;
			}
			Rect r = rect;
			fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0f);
			fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0f);
			fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0f);
			fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0f);
		}

		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			if (fourCornersArray == null || fourCornersArray.Length < 4)
			{
				Debug.LogError("Calling GetWorldCorners with an array that is null or has less than 4 elements.");
				return;
			}
			GetLocalCorners(fourCornersArray);
			Matrix4x4 m = localToWorldMatrix;
			for (int i = 0; i < 4; i++) fourCornersArray[i] = m.MultiplyPoint3x4(fourCornersArray[i]);
		}

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			int i = (int)axis;
			Vector2 sd = m_SizeDelta;
			sd[i] = size - ParentSize[i] * (m_AnchorMax[i] - m_AnchorMin[i]);
			sizeDelta = sd;
		}

		public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
		{
			int axis = (edge == Edge.Top || edge == Edge.Bottom) ? 1 : 0;
			bool end = edge == Edge.Top || edge == Edge.Right;
			float anchorValue = end ? 1f : 0f;
			Vector2 a = anchorMin;
			a[axis] = anchorValue;
			anchorMin = a;
			a = anchorMax;
			a[axis] = anchorValue;
			anchorMax = a;
			Vector2 sd = sizeDelta;
			sd[axis] = size;
			sizeDelta = sd;
			Vector2 ap = anchoredPosition;
			ap[axis] = end ? -inset - size * (1f - m_Pivot[axis]) : inset + size * m_Pivot[axis];
			anchoredPosition = ap;
		}
	}
}
