/*
 * Defines the shared contract for splines parameterized by a time t. Subclasses supply
 * control-point access plus Evaluate, EvaluateVelocity and EvaluateAcceleration, and the base
 * builds everything else on those three. Length, drawing, closest-point search and distance
 * stepping all sample Evaluate at evenly spaced t in [0, 1], so their precision depends on the
 * sample count, and subclasses using another range must override them. totalDistance is the shared
 * cached state: CalculateDistance writes it and AdvanceTimeByDistance reads it for its first
 * guess, so it must be recalculated after control points change. Forward, right and up vectors are
 * derived from velocity and acceleration rather than stored.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Movement.Splines
{
    [Serializable]
    public abstract class SplineBase
    {
        #region Constants
        /// <summary>
        /// Radius subclasses use for control-point spheres when drawing gizmos.
        /// </summary>
        public const float GizmoSphereSize = 0.2f;
        #endregion

        #region Fields
        /// <summary>
        /// Serialized, so a calculated length is saved with the spline; it is only as current as
        /// the last CalculateDistance call.
        /// </summary>
        [SerializeField]
        protected float totalDistance;
        #endregion

        #region Properties
        public abstract int PointCount { get; }

        public abstract IEnumerable<Vector3> Points { get; }

        public abstract void Reset();

        public abstract Vector3 GetPoint(int index);

        public abstract void SetPoint(int index, Vector3 point);

        public abstract Vector3 Evaluate(float t);

        public abstract Vector3 EvaluateVelocity(float t);

        public abstract Vector3 EvaluateAcceleration(float t);

        /// <summary>
        /// Null rather than an empty sequence for splines without per-point rotations, so anyone
        /// iterating it must handle null.
        /// </summary>
        public virtual IEnumerable<Quaternion> Rotations => null;

        public float TotalDistance => totalDistance;

        public virtual bool IsLoopable => false;

        public virtual bool IncludesRotations => false;
        #endregion

        #region Methods
        /// <summary>
        /// The default time range is [0, 1]; splines with other ranges override this.
        /// </summary>
        public virtual float WrapTime(float time)
        {
            return Mathf.Clamp01(time);
        }

        public void CalculateDistance()
        {
            CalculateDistance(100);
        }

        /// <summary>
        /// Approximates curve length by summing samples - 1 chords between evenly spaced points
        /// over t in [0, 1]; chords never exceed the arc, so it slightly underestimates. With 100
        /// samples the step is 1/99. With fewer than 2 samples the loop sums nothing and
        /// totalDistance becomes 0.
        /// </summary>
        public virtual void CalculateDistance(int samples)
        {
            float increment = 1f / (samples - 1);

            Vector3 last = Evaluate(0f);

            float result = 0;

            for (int i = 1; i < samples; i++)
            {
                float t = i * increment;
                Vector3 point = Evaluate(t);

                result += Vector3.Distance(last, point);

                last = point;
            }

            totalDistance = result;
        }

        /// <summary>
        /// Always sums 9 chords between 10 samples from t1 to t2, so long spans are measured more
        /// coarsely; swapping t1 and t2 gives the same nonnegative result.
        /// </summary>
        public virtual float DistanceBetweenTimes(float t1, float t2)
        {
            float increment = (t2 - t1) / 9f;

            Vector3 last = Evaluate(t1);

            float result = 0;

            for (int i = 1; i < 10; i++)
            {
                float t = t1 + (i * increment);
                Vector3 point = Evaluate(t);

                result += Vector3.Distance(last, point);

                last = point;
            }

            return result;
        }

        /// <summary>
        /// Draws steps - 1 line segments that stay visible for duration seconds, in world space
        /// with no transform applied.
        /// </summary>
        public virtual void DrawDebug(Color color, float duration, int steps = 100)
        {
            float increment = 1f / (steps - 1);

            Vector3 last = Evaluate(0f);

            for (int i = 1; i < steps; i++)
            {
                float t = i * increment;
                Vector3 point = Evaluate(t);

                Debug.DrawLine(last, point, color, duration);

                last = point;
            }
        }

        /// <summary>
        /// When transform is given, each sampled point is converted from that transform's local
        /// space to world space before drawing.
        /// </summary>
        public virtual void DrawGizmos(Transform transform = null, float controlPointScale = 1f, int steps = 100)
        {
            float increment = 1f / (steps - 1);

            Vector3 last = Evaluate(0f);

            if (transform != null)
            {
                last = transform.TransformPoint(last);
            }

            for (int i = 1; i < steps; i++)
            {
                float t = i * increment;

                Vector3 point = Evaluate(t);

                if (transform != null)
                {
                    point = transform.TransformPoint(point);
                }

                Gizmos.DrawLine(last, point);

                last = point;
            }
        }

        /// <summary>
        /// Draws only the curve, the same way as the base DrawGizmos; icons at points are left to
        /// overrides.
        /// </summary>
        public virtual void DrawGizmosWithIcons(string iconName, int selectedIndex = -1, string selectedIconName = null, Transform transform = null, int steps = 100)
        {
            float increment = 1f / (steps - 1);

            Vector3 last = Evaluate(0f);

            if (transform != null)
            {
                last = transform.TransformPoint(last);
            }

            for (int i = 1; i < steps; i++)
            {
                float t = i * increment;

                Vector3 point = Evaluate(t);

                if (transform != null)
                {
                    point = transform.TransformPoint(point);
                }

                Gizmos.DrawLine(last, point);

                last = point;
            }
        }

        /// <summary>
        /// Defaults for splines without rotations: identity for every point and time, and setting a
        /// rotation does nothing.
        /// </summary>
        public virtual Quaternion GetPointRotation(int index)
        {
            return Quaternion.identity;
        }

        public virtual void SetPointRotation(int index, Quaternion rotation)
        {
        }

        public virtual Quaternion EvaluateRotation(float t)
        {
            return Quaternion.identity;
        }

        public Vector3 EvaluateForward(float t)
        {
            Vector3 velocity = EvaluateVelocity(t);

            return velocity.normalized;
        }

        /// <summary>
        /// Perpendicular to the direction of travel. Where the curve is straight, acceleration is
        /// zero or parallel to velocity, the cross product is zero, and Unity's normalized returns
        /// the zero vector.
        /// </summary>
        public Vector3 EvaluateRight(float t)
        {
            Vector3 velocity = EvaluateVelocity(t);
            Vector3 acceleration = EvaluateAcceleration(t);

            return Vector3.Cross(velocity, acceleration).normalized;
        }

        public Vector3 EvaluateUp(float t)
        {
            Vector3 forward = EvaluateForward(t);
            Vector3 right = EvaluateRight(t);

            // Both inputs are unit length and perpendicular when right is nonzero, so the result
            // is unit length without renormalizing; it is zero wherever EvaluateRight is.
            return Vector3.Cross(right, forward);
        }

        public virtual Vector3 GetClosestPoint(Vector3 point)
        {
            return GetClosestPoint(point, 100);
        }

        public virtual Vector3 GetClosestPoint(Vector3 point, int samples)
        {
            float time = GetClosestT(point, samples);

            Vector3 result = Evaluate(time);

            return result;
        }

        public virtual float GetClosestT(Vector3 point)
        {
            return GetClosestT(point, 100);
        }

        /// <summary>
        /// Brute-force search over samples evenly spaced t values in [0, 1], comparing squared
        /// distances to skip square roots. Precision is limited to 1 / (samples - 1), ties keep the
        /// earliest t, and samples must be at least 2.
        /// </summary>
        public virtual float GetClosestT(Vector3 point, int samples)
        {
            float result = 0f;
            float distance = float.MaxValue;
            float increment = 1f / (samples - 1);

            for (int i = 0; i < samples; i++)
            {
                float t = i * increment;

                float d = (Evaluate(t) - point).sqrMagnitude;

                if (d < distance)
                {
                    result = t;
                    distance = d;
                }
            }

            return result;
        }

        public float GetDistanceFromPoint(Vector3 point)
        {
            return GetDistanceFromPoint(point, 100);
        }

        /// <summary>
        /// Measured to a sampled curve point, so it is never less than the true nearest distance.
        /// </summary>
        public float GetDistanceFromPoint(Vector3 point, int samples)
        {
            Vector3 p = GetClosestPoint(point, samples);

            return (point - p).magnitude;
        }

        /// <summary>
        /// Moves t by the signed distance s with the same bracketed search as the segment-based
        /// override, but over [0, 1] and with DistanceBetweenTimes as the length measure. Reaching
        /// past an end returns 0 or 1, and s = 0 returns t.
        /// </summary>
        public virtual float AdvanceTimeByDistance(float t, float s)
        {
            float result = t;
            float time2 = 1f;
            float time1 = 0f;

            bool forward = true;

            if (s > 0)
            {
                float distance = DistanceBetweenTimes(t, time2);

                if (s >= distance)
                {
                    return time2;
                }
            }
            else if (s < 0)
            {
                forward = false;

                float distance = DistanceBetweenTimes(time1, t);

                if (s <= -distance)
                {
                    return time1;
                }
            }
            else
            {
                return result;
            }

            // First guess assumes uniform speed: t = 0.25, s = 2 and totalDistance = 8 start at
            // 0.5.
            float guess = t + (s / totalDistance);

            for (int i = 0; i < 32; i++)
            {
                float length = forward ? DistanceBetweenTimes(t, guess) - s : DistanceBetweenTimes(guess, t) + s;

                if (Mathf.Abs(length) < 0.001f)
                {
                    return guess;
                }

                if (length < 0f)
                {
                    result = guess;
                }
                else
                {
                    if (forward)
                    {
                        time2 = guess;
                    }
                    else
                    {
                        time1 = guess;
                    }
                }

                float speed = EvaluateVelocity(guess).magnitude;

                if (forward)
                {
                    // Bisects when the Newton step guess - length / speed would fall outside
                    // [result, time2]; the product equals speed² times (new - result)(new -
                    // time2).
                    if (((guess - result) * speed - length) * ((guess - time2) * speed - length) > -0.001f)
                    {
                        guess = 0.5f * (result + time2);
                    }
                    else
                    {
                        guess -= length / speed;
                    }
                }
                else
                {
                    if (((result - guess) * speed - length) * ((time1 - guess) * speed - length) > -0.001f)
                    {
                        guess = 0.5f * (result + time1);
                    }
                    else
                    {
                        guess += length / speed;
                    }
                }
            }

            // Reached when 32 rounds do not bring the distance error under 0.001.
            return t;
        }
        #endregion
    }
}
