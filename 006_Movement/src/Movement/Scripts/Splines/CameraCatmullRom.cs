using UnityEngine;
using System;
using System.Collections.Generic;

namespace Movement.Splines
{
	/// <summary>
	/// Catmull-Rom Curve using Open Curve for moving the camera. Includes rotations.
	/// </summary>
	[Serializable]
	public class CameraCatmullRom : OpenCatmullRom
	{
		[SerializeField]
		protected Quaternion[] rotations;
		/// <summary>
		/// Gets the camera rotations.
		/// </summary>
		/// <value>The rotations as an IEnumerable.</value>
		public override IEnumerable<Quaternion> Rotations { get { return rotations; } }
		/// <summary>
		/// Gets a value indicating whether this <see cref="Movement.Splines.CameraCatmullRom"/> includes
		/// rotations.
		/// </summary>
		/// <value><c>true</c> if includes rotations; otherwise, <c>false</c>.</value>
		public override bool IncludesRotations { get { return true; } }

		/// <summary>
		/// Initializes a new instance of the <see cref="Movement.Splines.CameraCatmullRom"/> class.
		/// </summary>
		public CameraCatmullRom() { }
		/// <summary>
		/// Initializes a new instance of the <see cref="Movement.Splines.CameraCatmullRom"/> class.
		/// </summary>
		/// <param name="points">The control points to use.</param>
		/// <param name="rotations">The rotation points to use.</param>
		public CameraCatmullRom(Vector3[] points, Quaternion[] rotations)
		{
			Set(points, rotations);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Movement.Splines.CameraCatmullRom"/> class.
		/// </summary>
		/// <param name="points">The transform points to use.</param>
		/// <param name="local">Use the transform points' local values.</param>
		public CameraCatmullRom(Transform[] transformPoints, bool local) : base(transformPoints, local) { }

		/// <summary>
		/// Resets the control points to the default.
		/// </summary>
		public override void Reset()
		{
			// By default, use 4 points with the camera facing forward.
			Vector3[] newPoints = new Vector3[4];
			newPoints[0] = new Vector3(0, 0, 0);
			newPoints[1] = new Vector3(0, 1, 1);
			newPoints[2] = new Vector3(0, 1.5f, 2);
			newPoints[3] = new Vector3(0, 0, 3);

			Quaternion[] newRotations = new Quaternion[4];
			newRotations[0] = Quaternion.LookRotation(Vector3.forward);
			newRotations[1] = newRotations[0];
			newRotations[2] = newRotations[0];
			newRotations[3] = newRotations[0];

			Set(newPoints, newRotations);
			CalculateDistance();
		}

		/// <summary>
		/// Gets the rotation of the control point at index.
		/// </summary>
		/// <returns>The control point rotation.</returns>
		/// <param name="index">The index of the control point to return the rotation of.</param>
		public override Quaternion GetPointRotation(int index)
		{
			if (index >= 0 && index < rotations.Length) {
				return rotations[index];
			}
			return Quaternion.identity;
		}

		/// <summary>
		/// Sets the points and rotations using the transform values.
		/// </summary>
		/// <param name="transformPoints">The transform points.</param>
		/// <param name="local">Use the transform points' local values.</param>
		public override void Set(Transform[] transformPoints, bool local)
		{
			if (transformPoints == null) {
				throw new ArgumentNullException("transformPoints", "The control points cannot be null.");
			}
			if (transformPoints.Length < 4) {
				throw new ArgumentException("The control points must be at least 4.", "transformPoints");
			}

			Vector3[] newPoints = new Vector3[transformPoints.Length];
			Quaternion[] newRotations = new Quaternion[transformPoints.Length];
			for (int i = 0; i < transformPoints.Length; i++) {
				newPoints[i] = (local ? transformPoints[i].localPosition : transformPoints[i].position);
				newRotations[i] = (local ? transformPoints[i].localRotation : transformPoints[i].rotation);
			}

			Set(newPoints, newRotations);
		}
		/// <summary>
		/// Setup the control points from an array of points.
		/// </summary>
		/// <param name="points">The control points to use.</param>
		/// <exception cref="System.ArgumentNullException"> is thrown if points is null.</exception>
		/// <exception cref="System.ArgumentException"> is thrown if the number of points is less than 4.</exception>
		public override void Set(Vector3[] points)
		{
			float[] newTimes = new float[points.Length];
			for (int i = 0; i < newTimes.Length; i++) {
				newTimes[i] = i / (float)(newTimes.Length - 1);
			}

			Set(points, newTimes);
		}
		/// <summary>
		/// Setup the control points from an array of points with coresponding times.
		/// </summary>
		/// <param name="points">The control points to use.</param>
		/// <param name="times">The control point times.</param>
		/// <exception cref="System.ArgumentNullException"> is thrown if points or times are null.</exception>
		/// <exception cref="System.ArgumentException"> is thrown if the number of points is less than 4.</exception>
		/// <exception cref="System.ArgumentException"> is thrown if the number of points does not match the
		/// number of times.</exception>
		public override void Set(Vector3[] points, float[] times)
		{
			if (points == null) {
				throw new ArgumentNullException("points", "The control points cannot be null.");
			}
			if (times == null) {
				throw new ArgumentNullException("times", "The control point times cannot be null.");
			}
			if (points.Length < 4) {
				throw new ArgumentException("The control points must be at least 4.", "points");
			}
			if (times.Length != points.Length) {
				throw new ArgumentException("The control point times array must be the " +
					"same length as the control point array.", "times");
			}

			Quaternion[] newRotations = new Quaternion[points.Length];
			for (int i = 0; i < newRotations.Length; i++) {
				newRotations[i] = Quaternion.identity;
			}

			Set(points, newRotations, times);
		}
		/// <summary>
		/// Setup the control points and rotations using the arrays from points and rotations.
		/// </summary>
		/// <param name="points">The control points to use.</param>
		/// <param name="rotations">The control point rotations to use.</param>
		/// <exception cref="System.ArgumentNullException"> is thrown if points or rotations are null.</exception>
		/// <exception cref="System.ArgumentException"> is thrown if the number of points is less than 4.</exception>
		/// <exception cref="System.ArgumentException"> is thrown if the number of points does not match the
		/// number of rotations.</exception>
		public void Set(Vector3[] points, Quaternion[] rotations)
		{
			if (points == null) {
				throw new ArgumentNullException("points", "The control points cannot be null.");
			}
			if (rotations == null) {
				throw new ArgumentNullException("rotations", "The rotations cannot be null.");
			}
			if (points.Length < 4) {
				throw new ArgumentException("The control points must be at least 4.", "points");
			}
			if (points.Length != rotations.Length) {
				throw new ArgumentException("The rotations array must be the same length as the control point array.",
					"rotations");
			}

			float[] newTimes = new float[points.Length];
			for (int i = 0; i < newTimes.Length; i++) {
				newTimes[i] = i / (float)(newTimes.Length - 1);
			}

			Set(points, rotations, newTimes);
		}
		/// <summary>
		/// Setup the control points and rotations using the arrays from points, rotations and times.
		/// </summary>
		/// <param name="points">The control points to use.</param>
		/// <param name="rotations">The control point rotations to use.</param>
		/// <param name="times">The control point times to use.</param>
		/// <exception cref="System.ArgumentNullException"> is thrown if points, rotations or times are null.</exception>
		/// <exception cref="System.ArgumentException"> is thrown if the number of points is less than 4.</exception>
		/// <exception cref="System.ArgumentException"> is thrown if the number of points does not match the
		/// number of rotations.</exception>
		/// <exception cref="System.ArgumentException"> is thrown if the number of points does not match the
		/// number of times.</exception>
		public void Set(Vector3[] points, Quaternion[] rotations, float[] times)
		{
			if (points == null) {
				throw new ArgumentNullException("points", "The control points cannot be null.");
			}
			if (rotations == null) {
				throw new ArgumentNullException("rotations", "The rotations cannot be null.");
			}
			if (points.Length != rotations.Length) {
				throw new ArgumentException("The rotations array must be the same length as the control point array.",
					"rotations");
			}

			base.Set(points, times);
			this.rotations = rotations;
		}
		/// <summary>
		/// Sets the rotation of the control point at index.
		/// </summary>
		/// <param name="index">The index of the control point to set the rotation of.</param>
		/// <param name="rotation">The rotation value.</param>
		public override void SetPointRotation(int index, Quaternion rotation)
		{
			if (index >= 0 && index < rotations.Length) {
				rotations[index] = rotation;
			}
		}
		/// <summary>
		/// Adds the control point to the end of the collection.
		/// </summary>
		/// <param name="point">The point to add.</param>
		public override void AddPoint(Vector3 point)
		{
			AddPoint(point, Quaternion.identity);
		}
		/// <summary>
		/// Adds the control point and rotation to the end of the collections.
		/// </summary>
		/// <param name="point">The point to add.</param>
		/// <param name="rotation">The rotation to add.</param>
		public void AddPoint(Vector3 point, Quaternion rotation)
		{
			RepairSpline();

			List<Vector3> ptSet = new List<Vector3>(controlPoints);
			List<Quaternion> rotSet = new List<Quaternion>(rotations);

			ptSet.Add(point);
			rotSet.Add(rotation);

			Vector3[] newPoints = ptSet.ToArray();
			Quaternion[] newRotations = rotSet.ToArray();

			Set(newPoints, newRotations);
		}
		/// <summary>
		/// Inserts the control point into the collection at index.
		/// </summary>
		/// <param name="index">The index to insert the point at.</param>
		/// <param name="point">The point to insert.</param>
		public override void InsertPoint(int index, Vector3 point)
		{
			InsertPoint(index, point, Quaternion.identity);
		}
		/// <summary>
		/// Inserts the control point and rotation at index into their collections.
		/// </summary>
		/// <param name="index">The index to insert the point and rotation ant.</param>
		/// <param name="point">The point to insert.</param>
		/// <param name="rotation">The rotation to insert.</param>
		public void InsertPoint(int index, Vector3 point, Quaternion rotation)
		{
			if (index < controlPoints.Length) {
				RepairSpline();

				List<Vector3> ptSet = new List<Vector3>(controlPoints);
				List<Quaternion> rotSet = new List<Quaternion>(rotations);

				if (index <= 0) {
					ptSet.Insert(0, point);
					rotSet.Insert(0, rotation);
				} else {
					ptSet.Insert(index, point);
					rotSet.Insert(index, rotation);
				}

				Vector3[] newPoints = ptSet.ToArray();
				Quaternion[] newRotations = rotSet.ToArray();

				Set(newPoints, newRotations);
			} else {
				AddPoint(point, rotation);
			}
		}
		/// <summary>
		/// Removes the control point and rotation at index from their collection.
		/// </summary>
		/// <param name="index">The index of the point and rotation to remove.</param>
		public override void RemovePoint(int index)
		{
			// removing a point will erase the times.
			// if performance is not priority, use SetupTimesByDistance() after this.
			if (index >= 0 && index < controlPoints.Length) {
				List<Vector3> ptSet = new List<Vector3>(controlPoints);
				List<Quaternion> rotSet = new List<Quaternion>(rotations);

				ptSet.RemoveAt(index);
				rotSet.RemoveAt(index);

				Vector3[] newPoints = ptSet.ToArray();
				Quaternion[] newRotations = rotSet.ToArray();

				Set(newPoints, newRotations);
			}
		}

		/// <summary>
		/// Evaluates the rotation of the spline at t.
		/// </summary>
		/// <returns>The spline rotation.</returns>
		/// <param name="t">The distance along the spline.</param>
		public override Quaternion EvaluateRotation(float t)
		{
			if (t <= times[0]) {
				return rotations[0];
			} else if (t >= times[rotations.Length - 1]) {
				return rotations[rotations.Length - 1];
			}
			int i = 0;
			for (; i < rotations.Length - 1; i++) {
				if (t <= times[i + 1]) {
					break;
				}
			}
			float t2 = times[i];
			float t3 = times[i + 1];
			float u = (t - t2) / (t3 - t2);

			Vector3 pt, pt2, pt3, dif, fHandle, dif2, tHandle, dir;

			// First point.
			if (i == 0) {
				pt = controlPoints[0];
				pt2 = controlPoints[1];
				pt3 = controlPoints[2];
				dif = pt - 2 * pt2 + pt3;
				fHandle = (4 * pt2) - (3 * pt) - pt3;
				tHandle = pt + (0.5f * u) * (fHandle + u * dif);

				Vector3 fwd = (Vector3.up * 20);
				pt = pt + (rotations[0] * fwd);
				pt2 = pt2 + (rotations[1] * fwd);
				pt3 = pt3 + (rotations[2] * fwd);
				dif = pt - 2 * pt2 + pt3;
				fHandle = (4 * pt2) - (3 * pt) - pt3;
				dif2 = pt + (0.5f * u) * (fHandle + u * dif) - tHandle;
				dir = dif2.normalized;

				Vector3 up = (Vector3.forward * 20);

				pt = controlPoints[0] + (rotations[0] * up);
				pt2 = controlPoints[1] + (rotations[1] * up);
				pt3 = controlPoints[2] + (rotations[2] * up);

				dif = pt - 2 * pt2 + pt3;
				fHandle = (4 * pt2) - (3 * pt) - pt3;

				dif2 = pt + (0.5f * u) * (fHandle + u * dif) - tHandle;
				return Quaternion.LookRotation(dif2, dir);
				// Last point.
			} else if (i >= rotations.Length - 1) {
				return rotations[rotations.Length - 1];
				// Second last point.
			} else if (i == rotations.Length - 2) {
				i = controlPoints.Length - 2;
				pt = controlPoints[i - 1];
				pt2 = controlPoints[i];
				pt3 = controlPoints[i + 1];
				dif = pt - 2 * pt2 + pt3;
				dif2 = pt3 - pt;
				tHandle = controlPoints[i] + 0.5f * u * (dif2 + u * dif);

				Vector3 fwd = Vector3.up * 20;
				pt = pt + (rotations[i - 1] * fwd);
				pt2 = pt2 + (rotations[i] * fwd);
				pt3 = pt3 + (rotations[i + 1] * fwd);
				dif = pt - 2 * pt2 + pt3;
				dif2 = pt3 - pt;
				dif = pt2 + 0.5f * u * (dif2 + u * dif) - tHandle;
				dir = dif.normalized;

				Vector3 up = Vector3.forward * 20;
				pt = controlPoints[i - 1] + (rotations[i - 1] * up);
				pt2 = controlPoints[i] + (rotations[i] * up);
				pt3 = controlPoints[i + 1] + (rotations[i + 1] * up);
				dif = pt - 2 * pt2 + pt3;
				dif2 = pt3 - pt;
				return Quaternion.LookRotation(pt2 + 0.5f * u * (dif2 + u * dif) - tHandle, dir);
				// Everywhere else.
			} else {
				Vector3 pt1 = controlPoints[i - 1];
				Vector3 pt2D = controlPoints[i];
				Vector3 pt3D = controlPoints[i + 1];
				Vector3 pt4 = controlPoints[i + 2];
				Vector3 cD = 3 * pt2D - pt1 - 3 * pt3D + pt4;
				Vector3 d = 2 * pt1 - 5 * pt2D + 4 * pt3D - pt4;
				Vector3 e = pt3D - pt1;
				Vector3 tH = pt2D + 0.5f * u * (e + u * (d + u * cD));
				Vector3 dir1, dir2, dir3, dir4, cD1, d1, e1;

				Vector3 fwd = Vector3.up * 20;
				dir1 = pt1 + (rotations[i - 1] * fwd);
				dir2 = pt2D + (rotations[i] * fwd);
				dir3 = pt3D + (rotations[i + 1] * fwd);
				dir4 = pt4 + (rotations[i + 2] * fwd);
				cD1 = 3 * dir2 - dir1 - 3 * dir3 + dir4;
				d1 = 2 * dir1 - 5 * dir2 + 4 * dir3 - dir4;
				e1 = dir3 - dir1;
				dif = dir2 + 0.5f * u * (e1 + u * (d1 + u * cD1)) - tH;
				dir = dif.normalized;

				Vector3 up = Vector3.forward * 20;
				dir1 = pt1 + (rotations[i - 1] * up);
				dir2 = pt2D + (rotations[i] * up);
				dir3 = pt3D + (rotations[i + 1] * up);
				dir4 = pt4 + (rotations[i + 2] * up);
				cD1 = 3 * dir2 - dir1 - 3 * dir3 + dir4;
				d1 = 2 * dir1 - 5 * dir2 + 4 * dir3 - dir4;
				e1 = dir3 - dir1;

				return Quaternion.LookRotation(dir2 + 0.5f * u * (e1 + u * (d1 + u * cD1)) - tH, dir);
			}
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
			if (controlPoints.Length >= 4 && rotations.Length >= 4 && times.Length >= 4) {
				float scaledSphereSize = controlPointScale * GizmoSphereSize;
				int newSteps = controlPoints.Length * steps;
				base.DrawGizmos(transform, controlPointScale, newSteps);

				if (scaledSphereSize > 0) {
					if (transform != null) {
						for (int i = 0; i < controlPoints.Length; i++) {
							Vector3 pointPosition = transform.TransformPoint(controlPoints[i]);
							Vector3 pointForward = transform.TransformDirection(rotations[i] * Vector3.forward);
							Vector3 pointUp = transform.TransformDirection(rotations[i] * Vector3.up);
							Gizmos.DrawSphere(pointPosition, scaledSphereSize);
							Gizmos.DrawLine(pointPosition, pointPosition + pointForward);
							Gizmos.DrawLine(pointPosition, pointPosition + pointUp);
						}
					} else {
						for (int i = 0; i < controlPoints.Length; i++) {
							Vector3 pointPosition = controlPoints[i];
							Vector3 pointForward = rotations[i] * Vector3.forward;
							Vector3 pointUp = rotations[i] * Vector3.up;
							Gizmos.DrawSphere(pointPosition, scaledSphereSize);
							Gizmos.DrawLine(pointPosition, pointPosition + pointForward);
							Gizmos.DrawLine(pointPosition, pointPosition + pointUp);
						}
					}
				}
			}
		}

		/// <summary>
		/// Repairs the spline if there if control points are missing.
		/// </summary>
		protected override void RepairSpline()
		{
			base.RepairSpline();
			if (rotations.Length < controlPoints.Length) {
				Quaternion[] newRotations = new Quaternion[controlPoints.Length];
				Quaternion lastRotation = (rotations.Length != 0 ? rotations[rotations.Length - 1] : Quaternion.identity);
				for (int i = 0; i < rotations.Length; i++) {
					newRotations[i] = rotations[i];
				}
				for (int i = rotations.Length; i < controlPoints.Length; i++) {
					newRotations[i] = lastRotation;
				}
				rotations = newRotations;
			} else if (rotations.Length > controlPoints.Length) {
				Quaternion[] newRotations = new Quaternion[controlPoints.Length];
				for (int i = 0; i < controlPoints.Length; i++) {
					newRotations[i] = rotations[i];
				}
				rotations = newRotations;
			}
		}
	}
}
