// Part of the Unity stand-in: RectTransformUtility, conversions between screen points and UI rectangles, pixel snapping and
// layout flips. Without a camera a screen point is taken as a world point (as for a Screen Space - Overlay canvas).
using System;

namespace UnityEngine
{
	public sealed partial class RectTransformUtility
	{
		private RectTransformUtility() { }

		public static Ray ScreenPointToRay(Camera cam, Vector2 screenPos)
		{
			if (cam != null) return cam.ScreenPointToRay(screenPos);
			Vector3 origin = screenPos;
			origin.z -= 100f;
			return new Ray(origin, Vector3.forward);
		}

		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
		{
			if (cam == null) return new Vector2(worldPoint.x, worldPoint.y);
			return cam.WorldToScreenPoint(worldPoint);
		}

		public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
		{
			worldPoint = Vector3.zero;
			Ray ray = ScreenPointToRay(cam, screenPoint);
			Vector3 normal = rect.rotation * Vector3.back;
			float denom = Vector3.Dot(ray.direction, normal);
			if (Math.Abs(denom) < 1e-6f) return false;
			float t = Vector3.Dot(rect.position - ray.origin, normal) / denom;
			if (t < 0f) return false;
			worldPoint = ray.GetPoint(t);
			return true;
		}

		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			localPoint = Vector2.zero;
			Vector3 world;
			if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out world)) return false;
			localPoint = rect.InverseTransformPoint(world);
			return true;
		}

		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
		{
			Vector2 local;
			return ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out local) && rect.rect.Contains(local);
		}

		/// <summary>On a pixel-perfect canvas, the point moved to the nearest whole screen pixel.</summary>
		public static Vector2 PixelAdjustPoint(Vector2 point, Transform elementTransform, Canvas canvas)
		{
			if (canvas == null || elementTransform == null || !canvas.pixelPerfect) return point;
			Vector3 screen = WorldToScreenPoint(canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : canvas.worldCamera, elementTransform.TransformPoint(point));
			Vector3 snapped = new Vector3(Mathf.Round(screen.x), Mathf.Round(screen.y), 0f);
			Vector3 world = snapped;
			if (canvas.renderMode != RenderMode.ScreenSpaceOverlay && canvas.worldCamera != null)
			{
				Vector3 w;
				if (elementTransform is RectTransform rt && ScreenPointToWorldPointInRectangle(rt, snapped, canvas.worldCamera, out w)) world = w;
			}
			return elementTransform.InverseTransformPoint(new Vector3(world.x, world.y, elementTransform.position.z));
		}

		/// <summary>On a pixel-perfect canvas, the rect with its corners moved to whole screen pixels; else the rect.</summary>
		public static Rect PixelAdjustRect(RectTransform rectTransform, Canvas canvas)
		{
			Rect r = rectTransform.rect;
			if (canvas == null || !canvas.pixelPerfect) return r;
			Vector2 min = PixelAdjustPoint(r.min, rectTransform, canvas);
			Vector2 max = PixelAdjustPoint(r.max, rectTransform, canvas);
			return Rect.MinMaxRect(min.x, min.y, max.x, max.y);
		}

		public static void FlipLayoutOnAxis(RectTransform rect, int axis, bool keepPositioning, bool recursive)
		{
			if (rect == null) return;
			if (recursive)
			{
				for (int i = 0; i < rect.childCount; i++)
				{
					RectTransform child = rect.GetChild(i) as RectTransform;
					if (child != null) FlipLayoutOnAxis(child, axis, false, true);
				}
			}
			Vector2 pivot = rect.pivot;
			pivot[axis] = 1f - pivot[axis];
			rect.pivot = pivot;
			if (keepPositioning) return;
			Vector2 anchoredPosition = rect.anchoredPosition;
			anchoredPosition[axis] = -anchoredPosition[axis];
			rect.anchoredPosition = anchoredPosition;
			Vector2 anchorMin = rect.anchorMin, anchorMax = rect.anchorMax;
			float temp = anchorMin[axis];
			anchorMin[axis] = 1f - anchorMax[axis];
			anchorMax[axis] = 1f - temp;
			rect.anchorMin = anchorMin;
			rect.anchorMax = anchorMax;
		}

		public static void FlipLayoutAxes(RectTransform rect, bool keepPositioning, bool recursive)
		{
			if (rect == null) return;
			if (recursive)
			{
				for (int i = 0; i < rect.childCount; i++)
				{
					RectTransform child = rect.GetChild(i) as RectTransform;
					if (child != null) FlipLayoutAxes(child, false, true);
				}
			}
			rect.pivot = Swap(rect.pivot);
			rect.sizeDelta = Swap(rect.sizeDelta);
			if (keepPositioning) return;
			rect.anchoredPosition = Swap(rect.anchoredPosition);
			rect.anchorMin = Swap(rect.anchorMin);
			rect.anchorMax = Swap(rect.anchorMax);
		}

		private static Vector2 Swap(Vector2 v) { return new Vector2(v.y, v.x); }
	}
}
