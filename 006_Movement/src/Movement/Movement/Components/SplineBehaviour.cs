using Movement.Splines;
using System.Collections.Generic;
using UnityEngine;

namespace Movement.Components
{
    /// <summary>
    /// A spline to use with a regular MonoBehaviour.
    /// </summary>
    public abstract class SplineBehaviour : MonoBehaviour
    {
        /// <summary>
        /// When true, spline data is used as it is and treated as already in world space. When
        /// false, every result is mapped through this object's transform and world-space inputs are
        /// mapped into local space first.
        /// </summary>
        [Tooltip("If this spline is optimized.")]
        [SerializeField]
        private bool optimized = true;

        /// <summary>
        /// Gets the spline.
        /// </summary>
        public abstract SplineBase Spline
        {
            // Null is allowed. Every member below falls back to a neutral value (zero, identity,
            // the unchanged input or an axis vector) instead of throwing.
            get;
        }

        /// <summary>
        /// Not serialized, so it starts false on every load and stays off until code sets it.
        /// OnDrawGizmosSelected does not check it.
        /// </summary>
        private bool renderGizmos;
        /// <summary>
        /// Not serialized. A null or empty name makes both gizmo methods draw plain gizmos instead
        /// of icons.
        /// </summary>
        private string gizmoIconName;
        private string selectedGizmoIconName;

        [Tooltip("The color of the gizmos.")]
        [SerializeField]
        private Color gizmoColor = Color.cyan;

        /// <summary>
        /// Starts at -1, which no point index can equal. It is only passed on to
        /// DrawGizmosWithIcons.
        /// </summary>
        private int selectedPointIndex = -1;

        /// <summary>
        /// Gets or sets if this component should render gizmos.
        /// </summary>
        public bool RenderGizmos
        {
            get { return renderGizmos; }
            set
            {
                renderGizmos = value;
            }
        }

        /// <summary>
        /// Gets or sets if this spline should be optimized.
        /// </summary>
        public bool IsOptimized
        {
            get { return optimized; }
            set
            {
                optimized = value;
            }
        }

        /// <summary>
        /// Gets or sets the gizmo icon name.
        /// </summary>
        public string GizmoIconName
        {
            get { return gizmoIconName; }
            set
            {
                gizmoIconName = value;
            }
        }

        /// <summary>
        /// Gets or sets the selected gizmo icon name.
        /// </summary>
        public string SelectedGizmoIconName
        {
            get { return selectedGizmoIconName; }
            set
            {
                selectedGizmoIconName = value;
            }
        }

        /// <summary>
        /// Gets or sets the selected point index.
        /// </summary>
        public int SelectedPointIndex
        {
            get { return selectedPointIndex; }
            set { selectedPointIndex = value; }
        }

        /// <summary>
        /// If the spline is loopable.
        /// </summary>
        public bool IsLoopable
        {
            get
            {
                // Read once into a local so the null check and the use see the same value of the
                // abstract getter.
                var spline = Spline;
                return spline == null ? false : spline.IsLoopable;
            }
        }

        /// <summary>
        /// Gets the total distance of the spline.
        /// </summary>
        public float TotalDistance
        {
            get
            {
                var spline = Spline;
                return spline == null ? 0f : spline.TotalDistance;
            }
        }

        /// <summary>
        /// Gets the amount of points defining the spline.
        /// </summary>
        public int PointCount
        {
            get
            {
                var spline = Spline;
                return spline == null ? 0 : spline.PointCount;
            }
        }

        /// <summary>
        /// Gets all the control points forming this spline.
        /// </summary>
        public virtual IEnumerable<Vector3> Points
        {
            get
            {
                // Iterator body: nothing runs until enumeration, and each enumeration reads
                // Spline, optimized and the transform as they are at that moment.
                var spline = Spline;

                if (spline != null)
                {
                    var points = spline.Points;

                    if (optimized)
                    {
                        foreach (var point in points)
                        {
                            yield return point;
                        }
                    }
                    else
                    {
                        foreach (var point in points)
                        {
                            // Control points are positions, so the full transform (translation,
                            // rotation, scale) is applied.
                            yield return transform.TransformPoint(point);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resets the spline to its default form.
        /// </summary>
        protected void Reset()
        {
            // Unity calls Reset when the component is added or reset from the Inspector.
            Spline.Reset();
        }

        /// <summary>
        /// Called when the scene is being rendered.
        /// </summary>
        protected void OnDrawGizmos()
        {
            if (renderGizmos)
            {
                var spline = Spline;

                if (spline != null)
                {
                    // Null means the spline is drawn in its own coordinates. Otherwise this
                    // transform places it in the scene, matching how the Evaluate methods treat
                    // optimized.
                    var customSpace = optimized ? null : transform;
                    Gizmos.color = gizmoColor;

                    if (string.IsNullOrEmpty(gizmoIconName))
                    {
                        spline.DrawGizmos(customSpace, 1f, 100);
                    }
                    else
                    {
                        spline.DrawGizmosWithIcons(gizmoIconName, selectedPointIndex, selectedGizmoIconName, customSpace, 100);
                    }
                }
            }
        }

        /// <summary>
        /// Called when the scene is being rendered and the object is selected.
        /// </summary>
        protected void OnDrawGizmosSelected()
        {
            // Unlike OnDrawGizmos, this draws whether or not renderGizmos is set, and always in
            // white.
            var spline = Spline;

            if (spline != null)
            {
                var customSpace = optimized ? null : transform;
                Gizmos.color = Color.white;

                if (string.IsNullOrEmpty(gizmoIconName))
                {
                    spline.DrawGizmos(customSpace, 1f, 100);
                }
                else
                {
                    spline.DrawGizmosWithIcons(gizmoIconName, selectedPointIndex, selectedGizmoIconName, customSpace, 100);
                }
            }
        }

        /// <summary>
        /// Wraps the time within range.
        /// </summary>
        /// <param name="time">The time.</param>
        /// <returns>The wrapped value.</returns>
        public float WrapTime(float time)
        {
            var spline = Spline;

            if (spline != null)
            {
                return spline.WrapTime(time);
            }
            else
            {
                // With no spline there is no range to wrap into, so the time is returned
                // unchanged.
                return time;
            }
        }

        /// <summary>
        /// Gets the distance between two times on the spline.
        /// </summary>
        /// <param name="t1">Time 1.</param>
        /// <param name="t2">Time 2.</param>
        /// <returns>The distance.</returns>
        public float DistanceBetweenTimes(float t1, float t2)
        {
            var spline = Spline;

            if (spline != null)
            {
                return spline.DistanceBetweenTimes(t1, t2);
            }
            else
            {
                return 0f;
            }
        }

        /// <summary>
        /// Advances a spline by distance.
        /// </summary>
        /// <param name="t">The time.</param>
        /// <param name="s">The distance.</param>
        /// <returns>The advanced time on the spine.</returns>
        public float AdvanceTimeByDistance(float t, float s)
        {
            var spline = Spline;

            if (spline != null)
            {
                return spline.AdvanceTimeByDistance(t, s);
            }
            else
            {
                // With no spline the time cannot advance, so it is returned as given.
                return t;
            }
        }

        /// <summary>
        /// Evaluates a point on the spline.
        /// </summary>
        /// <param name="t">The spline time.</param>
        /// <returns>The point.</returns>
        public Vector3 EvaluatePoint(float t)
        {
            var spline = Spline;

            if (spline != null)
            {
                if (optimized)
                {
                    return spline.Evaluate(t);
                }
                else
                {
                    var point = spline.Evaluate(t);
                    return transform.TransformPoint(point);
                }
            }
            else
            {
                return Vector3.zero;
            }
        }

        /// <summary>
        /// Evaluates the velocity on the spline.
        /// </summary>
        /// <param name="t">The spline time.</param>
        /// <returns>The velocity.</returns>
        public Vector3 EvaluateVelocity(float t)
        {
            var spline = Spline;

            if (spline != null)
            {
                if (optimized)
                {
                    return spline.EvaluateVelocity(t);
                }
                else
                {
                    var velocity = spline.EvaluateVelocity(t);
                    // Velocity is a vector, not a position. MultiplyVector applies rotation and
                    // scale but not translation, so a uniform scale of 2 doubles its length.
                    return transform.localToWorldMatrix.MultiplyVector(velocity);
                }
            }
            else
            {
                return Vector3.zero;
            }
        }

        /// <summary>
        /// Evaluates the acceleration on the spline.
        /// </summary>
        /// <param name="t">The spline time.</param>
        /// <returns>The acceleration.</returns>
        public Vector3 EvaluateAcceleration(float t)
        {
            var spline = Spline;

            if (spline != null)
            {
                if (optimized)
                {
                    return spline.EvaluateAcceleration(t);
                }
                else
                {
                    var acceleration = spline.EvaluateAcceleration(t);
                    // Same as velocity: rotation and scale apply, translation does not.
                    return transform.localToWorldMatrix.MultiplyVector(acceleration);
                }
            }
            else
            {
                return Vector3.zero;
            }
        }

        /// <summary>
        /// Evaluates the rotation on the spline.
        /// </summary>
        /// <param name="t">The spline time.</param>
        /// <returns>The rotation.</returns>
        public Quaternion EvaluateRotation(float t)
        {
            var spline = Spline;

            if (spline != null)
            {
                if (optimized)
                {
                    return spline.EvaluateRotation(t);
                }
                else
                {
                    var rotation = spline.EvaluateRotation(t);
                    // The spline's rotation is relative to this object, so the world rotation is
                    // composed on the left. Scale has no effect.
                    return transform.rotation * rotation;
                }
            }
            else
            {
                return Quaternion.identity;
            }
        }

        /// <summary>
        /// Evaluates the forward vector on the spline.
        /// </summary>
        /// <param name="t">The spline time.</param>
        /// <returns>The forward vector.</returns>
        public Vector3 EvaluateForward(float t)
        {
            var spline = Spline;

            if (spline != null)
            {
                if (optimized)
                {
                    return spline.EvaluateForward(t);
                }
                else
                {
                    var forward = spline.EvaluateForward(t);
                    // TransformDirection applies rotation only, so unit axis vectors keep length 1
                    // under any scale.
                    return transform.TransformDirection(forward);
                }
            }
            else
            {
                return Vector3.forward;
            }
        }

        /// <summary>
        /// Evaluates the up vector on the spline.
        /// </summary>
        /// <param name="t">The spline time.</param>
        /// <returns>The up vector.</returns>
        public Vector3 EvaluateUp(float t)
        {
            var spline = Spline;

            if (spline != null)
            {
                if (optimized)
                {
                    return spline.EvaluateUp(t);
                }
                else
                {
                    var up = spline.EvaluateUp(t);
                    return transform.TransformDirection(up);
                }
            }
            else
            {
                return Vector3.up;
            }
        }

        /// <summary>
        /// Evaluates the right vector on the spline.
        /// </summary>
        /// <param name="t">The spline time.</param>
        /// <returns>The right vector.</returns>
        public Vector3 EvaluateRight(float t)
        {
            var spline = Spline;

            if (spline != null)
            {
                if (optimized)
                {
                    return spline.EvaluateRight(t);
                }
                else
                {
                    var right = spline.EvaluateRight(t);
                    return transform.TransformDirection(right);
                }
            }
            else
            {
                return Vector3.right;
            }
        }

        /// <summary>
        /// Gets the closest point.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="samples">The amount of samples.</param>
        /// <returns>The closest point.</returns>
        public Vector3 GetClosestPoint(Vector3 point, int samples = 100)
        {
            var spline = Spline;

            if (spline != null)
            {
                // The query point is moved into the spline's local space, searched there, and the
                // result is moved back to world space.
                return optimized ? spline.GetClosestPoint(point, samples) : transform.TransformPoint(spline.GetClosestPoint(transform.InverseTransformPoint(point), samples));
            }
            else
            {
                return Vector3.zero;
            }
        }

        /// <summary>
        /// Gets the closest time.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="samples">The amount of samples.</param>
        /// <returns>The closest time.</returns>
        public float GetClosestT(Vector3 point, int samples = 100)
        {
            var spline = Spline;

            if (spline != null)
            {
                // Times are the same in either space, so only the input point is converted and the
                // result is not converted back.
                return optimized ? spline.GetClosestT(point, samples) : spline.GetClosestT(transform.InverseTransformPoint(point), samples);
            }
            else
            {
                return 0f;
            }
        }

        /// <summary>
        /// Gets the distance from the spline to the given point.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="samples">The amount of samples.</param>
        /// <returns>The distance.</returns>
        public float GetDistanceFromPoint(Vector3 point, int samples = 100)
        {
            var spline = Spline;

            if (spline != null)
            {
                // Measured in world space through GetClosestPoint, so this object's scale is
                // included in the distance.
                return optimized ? spline.GetDistanceFromPoint(point, samples) : Vector3.Distance(point, GetClosestPoint(point, samples));
            }
            else
            {
                return 0f;
            }
        }
    }
}
