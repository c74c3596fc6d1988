/*
 * Holds one cubic Bézier segment defined by a start point, two handle points and an end point, all
 * stored as serialized fields. The index order (0 start, 1 first handle, 2 second handle, 3 end)
 * is shared by Points, GetPoint, SetPoint and the icon selection in DrawGizmosWithIcons. Set and
 * Reset call CalculateDistance, but SetPoint does not. Evaluation clamps t to [0, 1] and uses the
 * Bernstein form and its derivatives.
 */
namespace Movement.Splines
{
	using System;
	using System.Collections.Generic;

	using UnityEngine;

	[Serializable]
	public class CubicBezierCurve : SplineBase
	{
		public override int PointCount => 4;

		public override IEnumerable<Vector3> Points
		{
			get
			{
				yield return startPoint;
				yield return control1;
				yield return control2;
				yield return endPoint;
			}
		}

		[SerializeField]
		private Vector3 startPoint;

		[SerializeField]
		private Vector3 endPoint;

		[SerializeField]
		private Vector3 control1;

		[SerializeField]
		private Vector3 control2;

		public CubicBezierCurve()
		{
			// Default construction takes the Reset shape, so the cached distance is computed at
			// construction.
			Reset();
		}

		public CubicBezierCurve(Vector3 startPoint, Vector3 control1, Vector3 control2, Vector3 endPoint)
		{
			Set(startPoint, control1, control2, endPoint);
		}

		public override void Reset()
		{
			startPoint = new Vector3(0f, 0f, 0f);
			// With handles at height 2 between z = 0 and z = 4, the curve reaches height 1.5 at t
			// = 0.5.
			control1 = new Vector3(0f, 2f, 1f);
			control2 = new Vector3(0f, 2f, 3f);
			endPoint = new Vector3(0f, 0f, 4f);
			CalculateDistance();
		}

		public override Vector3 GetPoint(int index)
		{
			if (index == 0) return startPoint;
			if (index == 1) return control1;
			if (index == 2) return control2;
			if (index == 3) return endPoint;
			// Any index outside 0 to 3 yields the zero vector instead of throwing.
			return Vector3.zero;
		}

		public void Set(Vector3 startPoint, Vector3 control1, Vector3 control2, Vector3 endPoint)
		{
			this.startPoint = startPoint;
			this.endPoint = endPoint;
			this.control1 = control1;
			this.control2 = control2;
			CalculateDistance();
		}

		public override void SetPoint(int index, Vector3 point)
		{
			// Out-of-range indices are ignored. Unlike Set, this does not refresh the cached
			// distance.
			if (index == 0) this.startPoint = point;
			else if (index == 1) this.control1 = point;
			else if (index == 2) this.control2 = point;
			else if (index == 3) this.endPoint = point;
		}

		public override void DrawGizmos(Transform transform = null, float controlPointScale = 1, int steps = 100)
		{
			var scale = controlPointScale * GizmoSphereSize;
			base.DrawGizmos(transform, controlPointScale, steps);
			// A zero or negative controlPointScale skips the control point spheres after the base
			// drawing.
			if (scale <= 0f) return;

			if (transform != null)
			{
				var p0 = transform.TransformPoint(startPoint);
				var p1 = transform.TransformPoint(control1);
				var p2 = transform.TransformPoint(control2);
				var p3 = transform.TransformPoint(endPoint);
				Gizmos.DrawSphere(p0, GizmoSphereSize);
				Gizmos.DrawSphere(p1, GizmoSphereSize);
				Gizmos.DrawSphere(p2, GizmoSphereSize);
				Gizmos.DrawSphere(p3, GizmoSphereSize);
			}
			else
			{
				Gizmos.DrawSphere(startPoint, GizmoSphereSize);
				Gizmos.DrawSphere(control1, GizmoSphereSize);
				Gizmos.DrawSphere(control2, GizmoSphereSize);
				Gizmos.DrawSphere(endPoint, GizmoSphereSize);
			}
		}

		public override void DrawGizmosWithIcons(string
			iconName, int selectedIndex = -1, string selectedIconName = null, Transform transform = null, int steps = 100)
		{
			base.DrawGizmosWithIcons(iconName, selectedIndex, selectedIconName, transform, steps);
			var p0 = startPoint;
			var p1 = control1;
			var p2 = control2;
			var p3 = endPoint;
			if (transform != null)
			{
				p0 = transform.TransformPoint(p0);
				p1 = transform.TransformPoint(p1);
				p2 = transform.TransformPoint(p2);
				p3 = transform.TransformPoint(p3);
			}

			// The point whose index equals selectedIndex gets selectedIconName. The default of -1
			// matches no point.
			Gizmos.DrawIcon(p0, selectedIndex == 0 ? selectedIconName : iconName, false);
			Gizmos.DrawIcon(p1, selectedIndex == 1 ? selectedIconName : iconName, false);
			Gizmos.DrawIcon(p2, selectedIndex == 2 ? selectedIconName : iconName, false);
			Gizmos.DrawIcon(p3, selectedIndex == 3 ? selectedIconName : iconName, false);
		}

		public override Vector3 Evaluate(float t)
		{
			t = Mathf.Clamp01(t);
			var u = 1f - t;
			var a = u * u * u;
			var b = 3f * u * u * t;
			var c = 3f * u * t * t;
			var d = t * t * t;
			// The Bernstein weights sum to 1. At t = 0.5 they are 0.125, 0.375, 0.375 and 0.125.
			return a * startPoint + b * control1 + c * control2 + d * endPoint;
		}

		public override Vector3 EvaluateVelocity(float t)
		{
			t = Mathf.Clamp01(t);
			var u = 1f - t;
			// Derivative of Evaluate with respect to t. At t = 0 it is three times (control1 -
			// startPoint), so the curve leaves along the first handle.
			return 3f * (u * u * (control1 - startPoint) + 2f * u * t * (control2 - control1) + t * t * (endPoint - control2));
		}

		public override Vector3 EvaluateAcceleration(float t)
		{
			t = Mathf.Clamp01(t);
			var u = 1f - t;
			// Second derivative, blending linearly from the start-side second difference to the
			// end-side one.
			return 6f * (u * (control2 - 2f * control1 + startPoint) + t * (endPoint - 2f * control2 + control1));
		}
	}
}
