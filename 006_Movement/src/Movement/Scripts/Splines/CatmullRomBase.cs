using System;
using System.Collections.Generic;
using UnityEngine;


namespace Movement.Splines
{
	/// <summary>
	/// A base class for Catmull-Rom's curve.
	/// </summary>
	[Serializable]
	public abstract class CatmullRomBase : SplineBase
	{
		/// <summary>
		/// The control points.
		/// </summary>
		[SerializeField]
		protected Vector3[] controlPoints;
		/// <summary>
		/// The times.
		/// </summary>
		[SerializeField]
		protected float[] times;
		/// <summary>
		/// The lengths.
		/// </summary>
		[SerializeField]
		protected float[] lengths;

		/// <summary>
		/// Gets the number of control points.
		/// </summary>
		/// <value>The number of control points.</value>
		public override int PointCount { get { return controlPoints.Length; } }

		/// <summary>
		/// Gets the control points.
		/// </summary>
		/// <value>An IEnumerable of control points.</value>
		public override IEnumerable<Vector3> Points { get { return controlPoints; } }


		/// <summary>
		/// Initializes a new instance of the <see cref="Movement.Splines.CatmullRomBase"/> class.
		/// </summary>
		public CatmullRomBase()
		{
			Reset();
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="Movement.Splines.CatmullRomBase"/> class.
		/// </summary>
		/// <param name="points">The points for the control points.</param>
		public CatmullRomBase(Vector3[] points)
		{
			Set(points);
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="Movement.Splines.CatmullRomBase"/> class.
		/// </summary>
		/// <param name="transformPoints">The transform points.</param>
		/// <param name="local">Use the transform points' local values.</param>
		public CatmullRomBase(Transform[] transformPoints, bool local)
		{
			Set(transformPoints, local);
		}
		/// <summary>
		/// Setup the control points from an array of points.
		/// </summary>
		/// <param name="points">The control points to use.</param>
		/// <exception cref="System.ArgumentNullException"> is thrown if points is null.</exception>
		/// <exception cref="System.ArgumentException"> is thrown if the number of points is less than 4.</exception>
		public abstract void Set(Vector3[] points);
		/// <summary>
		/// Setup the control points from an array of points with coresponding times.
		/// </summary>
		/// <param name="points">The control points to use.</param>
		/// <param name="times">The control point times.</param>
		/// <exception cref="System.ArgumentNullException"> is thrown if points or times are null.</exception>
		/// <exception cref="System.ArgumentException"> is thrown if the number of points is less than 4.</exception>
		/// <exception cref="System.ArgumentException"> is thrown if the number of points does not match the
		/// number of times.</exception>
		public abstract void Set(Vector3[] points, float[] times);
		/// <summary>
		/// Gets the time (T value) for the control point at point.
		/// </summary>
		/// <returns>The time.</returns>
		/// <param name="index">The index of the control point to get the time at.</param>
		public float GetTime(int index)
		{
			// An out-of-range index returns 0, the same value the first time usually holds, so
			// callers cannot tell the two apart.
			if (index >= 0 && index < times.Length) {
				return times[index];
			}
			return 0;
		}
		/// <summary>
		/// Gets the control point at index.
		/// </summary>
		/// <returns>The control point's position.</returns>
		/// <param name="index">The index of the control point to get the position of.</param>
		public override Vector3 GetPoint(int index)
		{
			// An out-of-range index returns the origin instead of throwing.
			if (index >= 0 && index < controlPoints.Length) {
				return controlPoints[index];
			}
			return Vector3.zero;
		}
		/// <summary>
		/// Sets the points using the transform values.
		/// </summary>
		/// <param name="transformPoints">The transform points.</param>
		/// <param name="local">Use the transform points' local values.</param>
		public virtual void Set(Transform[] transformPoints, bool local)
		{
			if (transformPoints == null) {
				throw new ArgumentNullException("transformPoints", "The control points cannot be null.");
			}
			// Both checks run before any transform is read, so a short array fails without
			// touching the transforms.
			if (transformPoints.Length < 4) {
				throw new ArgumentException("The control points must be at least 4.", "transformPoints");
			}

			Vector3[] newPoints = new Vector3[transformPoints.Length];
			for (int i = 0; i < transformPoints.Length; i++) {
				// Local positions are relative to each transform's parent, and world positions are
				// used otherwise.
				newPoints[i] = (local ? transformPoints[i].localPosition : transformPoints[i].position);
			}

			Set(newPoints);
		}
		/// <summary>
		/// Sets the position of the control point at index.
		/// </summary>
		/// <param name="index">The index of the control point to set.</param>
		/// <param name="point">The point to use for setting the control point.</param>
		public override void SetPoint(int index, Vector3 point)
		{
			// An out-of-range index is ignored. Lengths and totalDistance are not recalculated
			// here.
			if (index >= 0 && index < controlPoints.Length) {
				controlPoints[index] = point;
			}
		}

		/// <summary>
		/// Sets the time (T value) for the control point at index.
		/// </summary>
		/// <param name="index">The index of the control point to set the time of.</param>
		/// <param name="time">The time to set the time to.</param>
		public void SetTime(int index, float time)
		{
			if (index >= 0 && index < times.Length) {
				times[index] = time;
			}
		}
		/// <summary>
		/// Adds the control point to the end of the collection.
		/// </summary>
		/// <param name="point">The point to add.</param>
		public virtual void AddPoint(Vector3 point)
		{
			// The spline is repaired before copying, so the new point is appended to a complete
			// set.
			RepairSpline();

			List<Vector3> ptSet = new List<Vector3>(controlPoints);
			ptSet.Add(point);
			Vector3[] newPoints = ptSet.ToArray();

			Set(newPoints);
		}
		/// <summary>
		/// Inserts the control point into the collection at index.
		/// </summary>
		/// <param name="index">The index to insert the point at.</param>
		/// <param name="point">The point to insert.</param>
		public virtual void InsertPoint(int index, Vector3 point)
		{
			// An index at or past the end appends, and a negative index inserts at the front.
			if (index < controlPoints.Length) {
				RepairSpline();

				List<Vector3> ptSet = new List<Vector3>(controlPoints);
				if (index <= 0) {
					ptSet.Insert(0, point);
				} else {
					ptSet.Insert(index, point);
				}
				Vector3[] newPoints = ptSet.ToArray();

				Set(newPoints);
			} else {
				AddPoint(point);
			}
		}
		/// <summary>
		/// Removes the control point at index from the collection.
		/// </summary>
		/// <param name="index">The index of the point to remove.</param>
		public virtual void RemovePoint(int index)
		{
			if (index >= 0 && index < controlPoints.Length) {
				List<Vector3> ptSet = new List<Vector3>(controlPoints);

				// The spline is rebuilt through Set, which per its contract throws
				// ArgumentException if this leaves fewer than 4 points.
				ptSet.RemoveAt(index);
				Vector3[] newPoints = ptSet.ToArray();

				Set(newPoints);
			}
		}
		/// <summary>
		/// Calculates the distance of the spline.
		/// </summary>
		/// <param name="samples">The number of samples per segment.</param>
		public override void CalculateDistance(int samples)
		{
			float newTotal = 0;
			for (int i = 0; i < lengths.Length; i++) {
				// Each entry is the full length of one segment, over u from 0 to 1. totalDistance
				// is replaced by their sum only after every segment has been measured.
				lengths[i] = SegmentArcLength(i, 0, 1);
				newTotal += lengths[i];
			}
			totalDistance = newTotal;
		}

		/// <summary>
		/// Calculates the distance using the specified times.
		/// </summary>
		/// <returns>The calculated distance.</returns>
		/// <param name="t1">The starting time.</param>
		/// <param name="t2">The ending time.</param>
		public override float DistanceBetweenTimes(float t1, float t2)
		{
			return ArcLength(t1, t2);
		}
		/// <summary>
		/// Draw gizmos for the spline with control point display options.
		/// </summary>
		/// <param name="transform">The transform the spline is connected to.</param>
		/// <param name="controlPointScale">Control point radius.</param>
		/// <param name="steps">Steps in the spline.</param>
		public override void DrawGizmos(Transform transform = null, float controlPointScale = 1f,
			int steps = 100)
		{
			// With fewer than 4 points or times nothing is drawn, not even the curve.
			if (controlPoints.Length >= 4 && times.Length >= 4) {
				float scaledSphereSize = controlPointScale * GizmoSphereSize;
				// The step count is per control point, so longer splines stay smooth. Example: 6
				// points with 100 steps draw 600 steps.
				int newSteps = controlPoints.Length * steps;
				base.DrawGizmos(transform, controlPointScale, newSteps);

				// A zero or negative scale draws the curve but skips the control point spheres.
				if (scaledSphereSize > 0) {
					if (transform != null) {
						for (int i = 0; i < controlPoints.Length; i++) {
							Vector3 pointPosition = transform.TransformPoint(controlPoints[i]);
							Gizmos.DrawSphere(pointPosition, scaledSphereSize);
						}
					} else {
						for (int i = 0; i < controlPoints.Length; i++) {
							Vector3 pointPosition = controlPoints[i];
							Gizmos.DrawSphere(pointPosition, scaledSphereSize);
						}
					}
				}
			}
		}
		/// <summary>
		/// Draw gizmos for the spline with control point display options.
		/// </summary>
		/// <param name="iconName">The name of the control point icon.</param>
		/// <param name="selectedIndex">The index of the selected control point.</param>
		/// <param name="selectedIconName">The name of the selected control point icon.</param>
		/// <param name="transform">The transform the spline is connected to.</param>
		/// <param name="steps">Steps in the spline.</param>
		public override void DrawGizmosWithIcons(string iconName, int selectedIndex = -1,
			string selectedIconName = null, Transform transform = null, int steps = 100)
		{
			if (controlPoints.Length >= 4 && times.Length >= 4) {
				int newSteps = controlPoints.Length * steps;
				base.DrawGizmosWithIcons(iconName, selectedIndex, selectedIconName, transform, newSteps);

				if (transform != null) {
					for (int i = 0; i < controlPoints.Length; i++) {
						Vector3 pointPosition = transform.TransformPoint(controlPoints[i]);
						// With the default selectedIndex of -1 no point matches, so every point
						// gets iconName.
						Gizmos.DrawIcon(pointPosition, (selectedIndex != i ? iconName : selectedIconName), false);
					}
				} else {
					for (int i = 0; i < controlPoints.Length; i++) {
						Vector3 pointPosition = controlPoints[i];
						Gizmos.DrawIcon(pointPosition, (selectedIndex != i ? iconName : selectedIconName), false);
					}
				}
			}
		}
		/// <summary>
		/// Gets the closest time (T value) to the point.
		/// </summary>
		/// <returns>The closest T value.</returns>
		/// <param name="point">The point to use for finding the closest time.</param>
		/// <param name="samples">The number of samples for calculating.</param>
		public override float GetClosestT(Vector3 point, int samples)
		{
			// Samples are scaled the same way, so with 6 points and 10 samples the base search
			// uses 60.
			int newSamples = controlPoints.Length * samples;
			return base.GetClosestT(point, newSamples);
		}
		/// <summary>
		/// Gets the index from time (T value).
		/// </summary>
		/// <returns>The index at time (T value).</returns>
		/// <param name="t">The time (T value) to use.</param>
		public int GetIndexFromTime(float t)
		{
			// Times are assumed to be ascending and to have as many entries as controlPoints. A t
			// at or past the last time returns the last point index rather than the last segment's
			// start.
			if (t <= times[0]) {
				return 0;
			} else if (t >= times[controlPoints.Length - 1]) {
				return controlPoints.Length - 1;
			}
			int i = 0;
			for (; i < controlPoints.Length - 1; i++) {
				// Returns i where times[i] < t <= times[i + 1], so a t exactly on an inner time
				// belongs to the earlier segment. Example: times {0, 0.25, 0.5, 1} with t = 0.25
				// gives 0, and t = 0.3 gives 1.
				if (t <= times[i + 1]) {
					break;
				}
			}
			return i;
		}
		/// <summary>
		/// Re-setup the times using normalized distance.
		/// </summary>
		public void SetupTimesByNormalize()
		{
			RepairSpline();

			times[0] = 0;
			times[times.Length - 1] = 1;
			for (int i = 1; i < times.Length - 1; i++) {
				// Times are spaced evenly by index, ignoring distance. Example: five times give 0,
				// 0.25, 0.5, 0.75, 1.
				times[i] = i / (float)(times.Length - 1);
			}
		}

		/// <summary>
		/// Re-setup the times using values calculated from the distances of the curves.
		/// </summary>
		public void SetupTimesByDistance()
		{
			RepairSpline();

			times[0] = 0;
			// The last time is pinned to 1 instead of taken from the running sum, so float
			// rounding cannot leave the end short of 1.
			times[times.Length - 1] = 1;
			float total = 0;
			for (int i = 1; i < times.Length - 1; i++) {
				float d = lengths[i - 1] / totalDistance;
				// Each inner time is the running fraction of totalDistance up to that point, so
				// lengths and totalDistance must already be current from CalculateDistance.
				// Example: lengths {2, 3, 5} with a total of 10 and four times give 0, 0.2, 0.5,
				// 1. A zero totalDistance makes these values infinite or NaN.
				total += d;
				times[i] = total;
			}
		}

		/// <summary>
		/// Repairs the spline if there if control points are missing.
		/// </summary>
		protected abstract void RepairSpline();
		/// <summary>
		/// Arc length between two specified times, T values, along the spline.
		/// </summary>
		/// <returns>The length of the arc length.</returns>
		/// <param name="t1">The starting time.</param>
		/// <param name="t2">The ending time.</param>
		protected abstract float ArcLength(float t1, float t2);
		/// <summary>
		/// Arc length between two specified times, u values, between control points.
		/// </summary>
		/// <returns>The length of the arc length.</returns>
		/// <param name="index">The index of the point pair.</param>
		/// <param name="u1">The starting u value.</param>
		/// <param name="u2">The ending u value.</param>
		protected abstract float SegmentArcLength(int index, float u1, float u2);
	}
}
