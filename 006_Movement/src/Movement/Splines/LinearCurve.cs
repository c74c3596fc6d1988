/*
 * Represents a straight segment between two serialized points, parameterised by t in [0, 1]. Speed
 * along it is constant, so distance, closest-point and advance-by-distance queries are solved in
 * closed form from totalDistance and the segment vector. The samples and steps arguments go
 * unused.
 */
namespace Movement.Splines
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	[Serializable]
	public class LinearCurve : SplineBase
	{
		public override int PointCount => 2;

		public override IEnumerable<Vector3> Points
		{
			get
			{
				yield return startPoint;
				yield return endPoint;
			}
		}

		[SerializeField]
		private Vector3 startPoint;

		[SerializeField]
		private Vector3 endPoint;

		public LinearCurve()
		{
			Reset();
		}

		public LinearCurve(Vector3 start, Vector3 end)
		{
			Set(start, end);
		}

		public override void Reset()
		{
			startPoint = Vector3.zero;
			endPoint = Vector3.forward;
			CalculateDistance();
		}

		public override void CalculateDistance(int samples)
		{
			// The straight-line length is exact, so the sample count is ignored.
			totalDistance = Vector3.Distance(startPoint, endPoint);
		}

		public override float DistanceBetweenTimes(float t1, float t2)
		{
			// Linear in t: with a length of 10, t1 = 0.2 and t2 = 0.7 give 5. Times are not
			// clamped, and a reversed pair gives a negative value.
			return (t2 - t1) * totalDistance;
		}

		public override void DrawDebug(Color color, float duration, int steps = 100)
		{
			Debug.DrawLine(startPoint, endPoint, color, duration);
		}

		public override void DrawGizmos(Transform transform = null, float controlPointScale = 1, int steps = 100)
		{
			var scale = controlPointScale * GizmoSphereSize;
			if (transform != null)
			{
				var from = transform.TransformPoint(startPoint);
				var to = transform.TransformPoint(endPoint);
				Gizmos.DrawLine(from, to);
				if (scale > 0f)
				{
					Gizmos.DrawSphere(from, scale);
					Gizmos.DrawSphere(to, scale);
				}
			}
			else
			{
				Gizmos.DrawLine(startPoint, endPoint);
				if (scale > 0f)
				{
					Gizmos.DrawSphere(startPoint, scale);
					Gizmos.DrawSphere(endPoint, scale);
				}
			}
		}

		public override void DrawGizmosWithIcons(
			string iconName,
			int selectedIndex = -1,
			string selectedIconName = null,
			Transform transform = null,
			int steps = 100)
		{
			var p0 = startPoint;
			var p1 = endPoint;
			if (transform != null)
			{
				p0 = transform.TransformPoint(p0);
				p1 = transform.TransformPoint(p1);
			}

			Gizmos.DrawLine(p0, p1);
			Gizmos.DrawIcon(p0, selectedIndex == 0 ? selectedIconName : iconName, false);
			Gizmos.DrawIcon(p1, selectedIndex == 1 ? selectedIconName : iconName, false);
		}

		public override Vector3 GetPoint(int index)
		{
			if (index == 0) return startPoint;
			if (index == 1) return endPoint;
			return Vector3.zero;
		}

		public void Set(Vector3 start, Vector3 end)
		{
			this.startPoint = start;
			this.endPoint = end;
			CalculateDistance();
		}

		public override void SetPoint(int index, Vector3 point)
		{
			// Out-of-range indices are ignored, and totalDistance is not refreshed here.
			if (index == 0) this.startPoint = point;
			else if (index == 1) this.endPoint = point;
		}

		public override Vector3 Evaluate(float t)
		{
			t = Mathf.Clamp01(t);
			return startPoint + (endPoint - startPoint) * t;
		}

		public override Vector3 EvaluateVelocity(float t)
		{
			// Constant and independent of t. Its magnitude equals the length because t spans [0,
			// 1].
			return endPoint - startPoint;
		}

		public override Vector3 EvaluateAcceleration(float t)
		{
			return Vector3.zero;
		}

		public override Vector3 GetClosestPoint(Vector3 point, int samples = 20)
		{
			var p0 = point - startPoint;
			var segment = endPoint - startPoint;
			var length = segment.magnitude;
			var direction = segment;
			// For a segment shorter than 1e-6 the direction stays unnormalised, so the clamped
			// projection stays at about zero and the result is effectively the start point.
			if (length > 1.0e-6f)
			{
				direction /= length;
			}

			var distance = Vector3.Dot(direction, p0);
			// For a segment from (0,0,0) to (0,0,4), the point (1,0,6) projects to 6, which is
			// clamped to 4, giving the end point.
			distance = Mathf.Clamp(distance, 0f, length);
			return startPoint + direction * distance;
		}

		public override float GetClosestT(Vector3 point, int samples = 20)
		{
			var p0 = point - startPoint;
			var segment = endPoint - startPoint;
			var length = segment.magnitude;
			var direction = segment;
			if (length > 1.0e-6f)
			{
				direction /= length;
			}

			var distance = Vector3.Dot(direction, p0);
			// Turns the clamped projection into a fraction of the length. On that segment the
			// point (1,0,1) gives 0.25, and a degenerate segment gives 0.
			return length > 1.0e-6f ? Mathf.Clamp(distance, 0f, length) / length : 0f;
		}

		public override float AdvanceTimeByDistance(float t, float s)
		{
			// Converts distance to a time fraction and clamps, so the result never wraps. With a
			// length of 4 and t = 0.5, s = 1 gives 0.75, while s = 3 stops at 1.
			var time = s / totalDistance;
			return Mathf.Clamp01(t + time);
		}
	}
}
