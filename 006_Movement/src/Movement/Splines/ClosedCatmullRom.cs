/*
 * Models a closed loop that passes through every control point, with each segment shaped by the
 * points on either side of it and indices wrapping so the last point joins back to the first. Set
 * stores controlPoints, a times array one entry longer than the points (the extra entry bounds the
 * closing segment) and a lengths array with one entry per segment, then calls CalculateDistance.
 * Evaluate, EvaluateVelocity and EvaluateAcceleration each wrap the time with WrapTime, find the
 * segment and rebuild the same cubic coefficients. ArcLength combines SegmentArcLength with the
 * cached lengths, and AdvanceTimeByDistance searches for a target time by calling ArcLength
 * repeatedly.
 */
namespace Movement.Splines
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	[Serializable]
	public class ClosedCatmullRom : CatmullRomBase
	{
		/// <summary>
		/// Quadrature nodes on [-1, 1]. SegmentArcLength maps each node into [u1, u2] and weights
		/// it with the CGauss entry at the same index, so both arrays must keep the same length and
		/// order.
		/// </summary>
		private static readonly float[] XGauss = { 0f, 0.5384693f, -0.5384693f, 0.90617985f, -0.90617985f };

		private static readonly float[] CGauss = { 0.5688889f, 0.47862867f, 0.47862867f, 0.23692688f, 0.23692688f };

		public override bool IsLoopable => true;

		public ClosedCatmullRom()
		{
		}

		public ClosedCatmullRom(Vector3[] points)
			: base(points)
		{
		}

		public ClosedCatmullRom(Transform[] transformPoints, bool local)
			: base(transformPoints, local)
		{
		}

		public override void Reset()
		{
			// Four points one unit from the origin on the XZ plane form a diamond loop. Four is
			// the minimum that Set accepts.
			var controlPoints = new[]
			{
				new Vector3(-1, 0, 0), new Vector3(0, 0, -1), new Vector3(1, 0, 0), new Vector3(0, 0, 1)
			};

			Set(controlPoints);
			CalculateDistance();
		}

		/// <summary>
		/// Maps any time into [times[0], last time) by taking the remainder over the loop duration
		/// and shifting negatives up. With times 0 to 1, 1.25 gives 0.25, -0.25 gives 0.75, and
		/// exactly 1 gives 0, so the end time wraps back to the start.
		/// </summary>
		public override float WrapTime(float time)
		{
			var start = times[0];
			var duration = times[times.Length - 1] - start;
			var t = (time - start) % duration;
			if (t < 0f) t = duration + t;

			return t + start;
		}

		public override void Set(Vector3[] points)
		{
			if (points == null) throw new ArgumentNullException("points", "The control points cannot be null.");
			if (points.Length < 4) throw new ArgumentException("The control points must be at least 4.", "points");

			// One time per point plus one for the closing segment, evenly spaced: four points give
			// 0, 0.25, 0.5, 0.75, 1.
			var times = new float[points.Length + 1];
			for (var i = 0; i < times.Length; i++)
			{
				times[i] = (float)i / (times.Length - 1);
			}

			Set(points, times);
		}

		public override void Set(Vector3[] points, float[] times)
		{
			if (points == null) throw new ArgumentNullException("points", "The control points cannot be null.");
			if (times == null) throw new ArgumentNullException("times", "The control point times cannot be null.");
			if (points.Length < 4) throw new ArgumentException("The control points must be at least 4.", "points");
			if (times.Length != points.Length + 1)
				throw new ArgumentException(
					"The control point times array must be the length of the control point array plus one extra (for the looping end to start segment).",
					"times");

			// The arrays are stored by reference, so later edits by the caller change the spline
			// without a fresh CalculateDistance.
			this.controlPoints = points;
			this.times = times;
			lengths = new float[points.Length];
			CalculateDistance();
		}

		public override Vector3 Evaluate(float t)
		{
			t = WrapTime(t);

			// Find the control point before t.
			int i;
			// Stops at the first segment whose end time is at or after t. If no earlier segment
			// matches, i ends at the last index, which is the closing segment from the last point
			// back to the first.
			for (i = 0; i < controlPoints.Length - 1; i++)
			{
				if (t <= times[i + 1])
					break;
			}

			// Normalize t for the segment.
			var time1 = times[i];
			var time2 = times[i + 1];
			// u is the position within the segment, in [0, 1]. With four evenly timed points and t
			// = 0.6, i is 2 and u is (0.6 - 0.5) / 0.25 = 0.4.
			var u = (t - time1) / (time2 - time1);

			// Get the control points for the segment
			var index0 = i > 0 ? i - 1 : controlPoints.Length - 1;
			var index1 = i;
			var index2 = (i + 1) % controlPoints.Length;
			var index3 = (i + 2) % controlPoints.Length;
			// These cubic coefficients are repeated in all three evaluate methods and in
			// SegmentArcLength, so any change must be made in all four places.
			var a = 3f * controlPoints[index1] - controlPoints[index0] - 3f * controlPoints[index2] + controlPoints[index3];
			var b = 2f * controlPoints[index0] - 5f * controlPoints[index1] + 4f * controlPoints[index2] - controlPoints[index3];
			var c = controlPoints[index2] - controlPoints[index0];
			// Horner form of p1 + 0.5(c u + b u² + a u³). At u = 0 it gives controlPoints[i], and
			// at u = 1 the terms reduce exactly to controlPoints[index2], so the curve passes
			// through every point.
			return controlPoints[i] + 0.5f * u * (c + u * (b + u * a));
		}

		public override Vector3 EvaluateVelocity(float t)
		{
			t = WrapTime(t);

			// Find the control point before t.
			int i;
			for (i = 0; i < controlPoints.Length - 1; i++)
			{
				if (t <= times[i + 1])
					break;
			}

			// Normalize t for the segment.
			var time1 = times[i];
			var time2 = times[i + 1];
			var u = (t - time1) / (time2 - time1);

			// Get the control points for the segment
			var index0 = i > 0 ? i - 1 : controlPoints.Length - 1;
			var index1 = i;
			var index2 = (i + 1) % controlPoints.Length;
			var index3 = (i + 2) % controlPoints.Length;
			var a = 3f * controlPoints[index1] - controlPoints[index0] - 3f * controlPoints[index2] + controlPoints[index3];
			var b = 2f * controlPoints[index0] - 5f * controlPoints[index1] + 4f * controlPoints[index2] - controlPoints[index3];
			var c = controlPoints[index2] - controlPoints[index0];
			// First derivative of the Evaluate polynomial with respect to the segment-local u, not
			// the global time.
			return 0.5f * c + u * (b + 1.5f * u * a);
		}

		public override Vector3 EvaluateAcceleration(float t)
		{
			t = WrapTime(t);

			// Find the control point before t.
			int i;
			for (i = 0; i < controlPoints.Length - 1; i++)
			{
				if (t <= times[i + 1])
					break;
			}

			// Normalize t for the segment.
			var time1 = times[i];
			var time2 = times[i + 1];
			var u = (t - time1) / (time2 - time1);

			// Get the control points for the segment
			var index0 = i > 0 ? i - 1 : controlPoints.Length - 1;
			var index1 = i;
			var index2 = (i + 1) % controlPoints.Length;
			var index3 = (i + 2) % controlPoints.Length;
			var a = 3f * controlPoints[index1] - controlPoints[index0] - 3f * controlPoints[index2] + controlPoints[index3];
			var b = 2f * controlPoints[index0] - 5f * controlPoints[index1] + 4f * controlPoints[index2] - controlPoints[index3];
			// Second derivative with respect to u. The c term drops out because it appears only
			// linearly.
			return b + 3f * u * a;
		}

		public override float AdvanceTimeByDistance(float t, float s)
		{
			var t1 = t;
			var t2 = times[times.Length - 1];
			var t0 = times[0];
			var forward = true;

			// If the distance runs past the end of the loop, the remainder carries on from time 0.
			// Going backward past the start, it carries on from the end time. A remainder longer
			// than the whole loop recurses again.
			if (s > 0f)
			{
				var arcDistance = ArcLength(t, t2);
				if (s >= arcDistance) return AdvanceTimeByDistance(0f, s - arcDistance);
			}
			else if (s < 0f)
			{
				forward = false;
				var arcDistance = ArcLength(t0, t);
				if (s <= -arcDistance) return AdvanceTimeByDistance(t2, s + arcDistance);
			}
			else
				return t1;

			// The initial guess assumes constant speed: s is scaled by the full time span over
			// totalDistance.
			var t3 = t + s * (times[times.Length - 1] - times[0]) / totalDistance;
			const int Iterations = 32;
			const float Epsilon = 1e-3f;
			for (var i = 0; i < Iterations; i++)
			{
				// value is the signed distance error. In both directions it is negative while t3
				// has not yet gone far enough.
				var value = forward ? ArcLength(t, t3) - s : ArcLength(t3, t) + s;
				if (Mathf.Abs(value) < Epsilon) return t3;

				// Narrows the bracket: t1 is the near bound, t2 the far bound when going forward,
				// and t0 the far bound when going backward.
				if (value < 0f)
					t1 = t3;
				else if (forward)
					t2 = t3;
				else
					t0 = t3;

				var derivative = EvaluateVelocity(t3).magnitude;
				if (forward)
				{
					// A Newton step is taken only when it would land strictly inside the bracket;
					// otherwise the bracket midpoint is used.
					if (((t3 - t1) * derivative - value) * ((t3 - t2) * derivative - value) > -Epsilon)
						t3 = 0.5f * (t1 + t2);
					else
						t3 -= value / derivative;
				}
				else
				{
					if (((t1 - t3) * derivative - value) * ((t0 - t3) * derivative - value) > -Epsilon)
						t3 = 0.5f * (t1 + t0);
					else
						t3 += value / derivative;
				}
			}

			// If 32 iterations do not bring the error under 1e-3, the starting time is returned.
			return t;
		}

		protected override void RepairSpline()
		{
			// Pads to four points by stepping one unit at a time along the direction from the
			// second-last point to the last. For example, [(0,0,0), (1,0,0)] gains (2,0,0) and
			// (3,0,0). With no points at all, padding starts at the origin and steps along -Z.
			if (controlPoints.Length < 4)
			{
				// Ensure controlPoints has at least 4 points
				var temp = new List<Vector3>(controlPoints);
				var lastPoint = temp.Count > 0 ? temp[temp.Count - 1] : Vector3.zero;
				var secondLastPoint = temp.Count > 1 ? temp[temp.Count - 2] : lastPoint + Vector3.forward;
				var direction = (lastPoint - secondLastPoint).normalized;

				// Add points equal to (4 - controlPoints.Length)
				for (var i = controlPoints.Length; i < 4; i++)
				{
					var newPoint = lastPoint + direction;
					lastPoint = newPoint;
					temp.Add(newPoint);
				}

				controlPoints = temp.ToArray();
			}

			// times and lengths are rebuilt only when their sizes no longer match the
			// one-extra-time and one-length-per-point rules.
			if (times.Length != controlPoints.Length + 1)
			{
				times = new float[controlPoints.Length + 1];
				SetupTimesByNormalize();
			}

			if (lengths.Length != controlPoints.Length)
			{
				lengths = new float[controlPoints.Length];
				CalculateDistance();
			}
		}

		protected override float ArcLength(float t1, float t2)
		{
			t1 = WrapTime(t1);
			// t2 is wrapped only when it lies outside the range. Passing the end time therefore
			// measures up to the end of the loop, instead of wrapping to the start and returning
			// zero.
			if (t2 < times[0] || t2 > times[times.Length - 1]) t2 = WrapTime(t2);
			if (t1 == t2)
				return 0f;
			else if (t2 < t1)
			{
				// The interval crosses the seam, so it is measured in two parts: from t1 to the
				// end, then from the start to t2.
				var endTime = times[times.Length - 1];
				var a = ArcLength(t1, endTime);
				var startTime = times[0];
				var b = ArcLength(startTime, t2);
				return a + b;
			}

			// Find the control point before t1.
			int i;
			for (i = 0; i < controlPoints.Length - 1; i++)
			{
				if (t1 <= times[i + 1])
					break;
			}

			// Normalize t1 for the segment.
			var u1 = (t1 - times[i]) / (times[i + 1] - times[i]);

			// Find the control point before t2.
			int j;
			for (j = 0; j < controlPoints.Length - 1; j++)
			{
				if (t2 <= times[j + 1])
					break;
			}

			// Normalize t2 for the segment.
			var u2 = (t2 - times[j]) / (times[j + 1] - times[j]);

			// Calculate arc length from t1 to t2
			float distance;
			// Within a single segment only a partial integral is needed. Across segments, the two
			// partial ends are integrated and each whole segment between them is read from
			// lengths.
			if (i == j)
			{
				distance = SegmentArcLength(i, u1, u2);
			}
			else
			{
				distance = SegmentArcLength(i, u1, 1f);
				for (var k = i + 1; k < j; k++)
					distance += lengths[k];
				distance += SegmentArcLength(j, 0f, u2);
			}

			return distance;
		}

		protected override float SegmentArcLength(int index, float u1, float u2)
		{
			// An empty or reversed interval gives 0. Otherwise u1 and u2 are clamped into [0, 1].
			if (u2 <= u1) return 0;
			if (u1 < 0f) u1 = 0f;
			if (u2 > 1f) u2 = 1f;

			var index0 = (index > 0) ? index - 1 : controlPoints.Length - 1;
			var index1 = index;
			var index2 = (index + 1) % controlPoints.Length;
			var index3 = (index + 2) % controlPoints.Length;
			var sum = 0f;
			var a = 3f * controlPoints[index1] - controlPoints[index0] - 3f * controlPoints[index2] + controlPoints[index3];
			var b = 2f * controlPoints[index0] - 5f * controlPoints[index1] + 4f * controlPoints[index2] - controlPoints[index3];
			var c = controlPoints[index2] - controlPoints[index0];
			for (var i = 0; i < 5; i++)
			{
				// Maps the node from [-1, 1] into [u1, u2] and samples the speed with the same
				// formula as EvaluateVelocity.
				var t = 0.5f * ((u2 - u1) * XGauss[i] + u2 + u1);
				var velocity = 0.5f * c + t * (b + 1.5f * t * a);
				sum += CGauss[i] * velocity.magnitude;
			}

			// Multiplies by half the interval width, the scale factor of the mapping from [-1, 1].
			sum *= 0.5f * (u2 - u1);
			return sum;
		}
	}
}
