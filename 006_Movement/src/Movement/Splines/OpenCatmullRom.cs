/*
 * Evaluates an open Catmull-Rom spline through control points that each carry a time. The first
 * and last segments are quadratics through three points, and the inner segments are cubics through
 * four. Set validates and stores the points and times, sizes lengths and refreshes the cached
 * distances. Every evaluation method then finds the segment whose time range holds t, converts t
 * to a local u in [0, 1] and evaluates that segment's polynomial or its derivatives.
 * SegmentArcLength and ArcLength integrate speed numerically, and AdvanceTimeByDistance builds on
 * them to find the time lying a given distance along the curve. RepairSpline restores at least
 * four points and matching times and lengths arrays.
 */
using System;
using UnityEngine;

namespace Movement.Splines
{
    [Serializable]
    public class OpenCatmullRom : CatmullRomBase
    {
        #region Fields

        // Constants
        private static readonly float[] WEIGHTS = new float[5] { 0f, 0.5384693f, -0.5384693f, 0.90617985f, -0.90617985f };
        /// <summary>
        /// WEIGHTS holds five sample positions in [-1, 1], symmetric about zero, which
        /// SegmentArcLength maps into [u1, u2]; FACTORS holds the multiplier for the speed at each
        /// matching position, and together they form a five-point quadrature rule for turning speed
        /// into arc length.
        /// </summary>
        private static readonly float[] FACTORS = new float[5] { 0.5688889f, 0.47862867f, 0.47862867f, 0.23692688f, 0.23692688f };

        #endregion Fields

        #region Constructors

        public OpenCatmullRom() { }
        public OpenCatmullRom(Vector3[] points) : base(points) { }

        public OpenCatmullRom(Transform[] transformPoints, bool local) : base(transformPoints, local) { }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Builds a default four-point curve in the YZ plane; Set gives it the uniform times 0,
        /// 1/3, 2/3 and 1 and sizes lengths, and four is the minimum Set accepts.
        /// </summary>
        public override void Reset()
        {
            Vector3[] points = new Vector3[4];

            points[0] = new Vector3(0F, 0F, 0F);
            points[1] = new Vector3(0F, 1F, 1F);
            points[2] = new Vector3(0F, 1.5F, 2F);
            points[3] = new Vector3(0F, 0F, 3F);

            Set(points);

            CalculateDistance();
        }

        /// <summary>
        /// Clamps to the range from 0 to the last control point's time, so with times from
        /// Set(points) a value of 1.3 becomes 1 and -0.2 becomes 0; the lower bound is 0 itself,
        /// not times[0].
        /// </summary>
        public override float WrapTime(float time)
        {
            float endTime = times[controlPoints.Length - 1];

            return Mathf.Clamp(time, 0f, endTime);
        }

        /// <summary>
        /// Spreads times evenly from 0 to 1 in steps of 1 / (count - 1): five points get 0, 0.25,
        /// 0.5, 0.75 and 1.
        /// </summary>
        public override void Set(Vector3[] points)
        {
            if (points == null)
            {
                throw new ArgumentNullException("points", "The control points cannot be null.");
            }

            if (points.Length < 4)
            {
                throw new ArgumentException("The control points must be at least 4.", "points");
            }

            float[] times = new float[points.Length];

            for (int i = 0; i < times.Length; i++)
            {
                times[i] = i / (times.Length - 1F);
            }

            Set(points, times);
        }

        /// <summary>
        /// Times are not checked for order; the segment searches and the division by times[i + 1] -
        /// times[i] in every evaluation method need them strictly increasing, so neighbouring times
        /// must differ.
        /// </summary>
        public override void Set(Vector3[] points, float[] times)
        {
            if (points == null)
            {
                throw new ArgumentNullException("points", "The control points cannot be null.");
            }

            if (times == null)
            {
                throw new ArgumentNullException("times", "The control point times cannot be null.");
            }

            if (points.Length < 4)
            {
                throw new ArgumentException("The control points must be at least 4.", "points");
            }

            if (times.Length != points.Length)
            {
                throw new ArgumentException("The control point times array must be the same length as the control point array.", "times");
            }

            // The caller's arrays are stored by reference, so later writes to them change the
            // curve without refreshing lengths or totalDistance.
            this.controlPoints = points;
            this.times = times;

            // One length slot per segment between neighbouring points, allocated before
            // CalculateDistance so ArcLength can add whole-segment lengths from it.
            lengths = new float[points.Length - 1];
            CalculateDistance();
        }

        /// <summary>
        /// Returns the first or last control point for t outside the time range; otherwise it
        /// evaluates the segment holding t in local u. With four points at times 0, 1/3, 2/3 and 1,
        /// t = 0.5 falls in segment 1 with u = 0.5 and uses the cubic middle formula, while t = 0.9
        /// falls in segment 2 with u = 0.7 and uses the quadratic end formula.
        /// </summary>
        public override Vector3 Evaluate(float t)
        {
            if (t <= times[0])
            {
                return controlPoints[0];
            }
            else if (t >= times[controlPoints.Length - 1])
            {
                return controlPoints[controlPoints.Length - 1];
            }

            // Stops at the first segment whose end time is at least t, so a t equal to a boundary
            // time belongs to the earlier segment, with u = 1.
            int i = 0;

            while (i < controlPoints.Length - 1)
            {
                if (t <= times[i + 1])
                {
                    break;
                }

                i++;
            }

            float t0 = times[i];
            float t3 = times[i + 1];
            // Local parameter: 0 at the segment's start time and 1 at its end time.
            float u = (t - t0) / (t3 - t0);

            // Start segment.

            if (i == 0)
            {
                // The first segment has no point before P0, so it is a quadratic through P0, P1
                // and P2, where a is their second difference and c the doubled start tangent; at u
                // = 0 it gives P0, and at u = 1 it gives P0 + 0.5(c + a) = P1.
                Vector3 a = controlPoints[0] - 2F * controlPoints[1] + controlPoints[2];
                Vector3 c = 4F * controlPoints[1] - 3F * controlPoints[0] - controlPoints[2];

                return controlPoints[0] + 0.5F * u * (c + u * a);
            }

            // Out of bounds.

            if (i >= controlPoints.Length - 1)
            {
                return controlPoints[controlPoints.Length - 1];
            }

            // Second to last segment.

            if (i == controlPoints.Length - 2)
            {
                i = controlPoints.Length - 2;

                // The last segment has no point after P[i + 1], so it mirrors the start case with
                // a quadratic through P[i - 1], P[i] and P[i + 1]; it gives P[i] at u = 0 and P[i
                // + 1] at u = 1.
                Vector3 a = controlPoints[i - 1] - 2F * controlPoints[i] + controlPoints[i + 1];
                Vector3 c = controlPoints[i + 1] - controlPoints[i - 1];

                return controlPoints[i] + 0.5F * u * (c + u * a);
            }

            // Middle segments.

            Vector3 d = 3F * controlPoints[i] - controlPoints[i - 1] - 3F * controlPoints[i + 1] + controlPoints[i + 2];
            // Cubic from P[i] to P[i + 1] with start tangent 0.5(P[i + 1] - P[i - 1]). Reaching
            // here means 1 <= i <= Length - 3, so neighbours i - 1 and i + 2 exist. At u = 1 the
            // terms reduce to P[i + 1], so adjacent segments join.
            Vector3 b = 2F * controlPoints[i - 1] - 5F * controlPoints[i] + 4F * controlPoints[i + 1] - controlPoints[i + 2];
            Vector3 cc = controlPoints[i + 1] - controlPoints[i - 1];

            return controlPoints[i] + 0.5F * u * (cc + u * (b + u * d));
        }

        /// <summary>
        /// Returns the derivative with respect to the segment's local u, not t, using the same
        /// three segment cases as Evaluate; outside the time range it gives the first segment's
        /// velocity at u = 0 or the last segment's velocity at u = 1.
        /// </summary>
        public override Vector3 EvaluateVelocity(float t)
        {
            // Start of curve.

            if (t <= times[0])
            {
                Vector3 c = 4F * controlPoints[1] - 3F * controlPoints[0] - controlPoints[2];

                return 0.5F * c;
            }

            // End of curve.

            if (t >= times[controlPoints.Length - 1])
            {
                int i = controlPoints.Length - 2;

                Vector3 a = controlPoints[i - 1] - 2F * controlPoints[i] + controlPoints[i + 1];
                Vector3 c = controlPoints[i + 1] - controlPoints[i - 1];

                // 0.5c + u·a evaluated at u = 1, the end of the last segment.
                return 0.5F * c + a;
            }

            int index = 0;

            while (index < controlPoints.Length - 1)
            {
                if (t <= times[index + 1])
                {
                    break;
                }

                index++;
            }

            float t0 = times[index];
            float t3 = times[index + 1];
            float u = (t - t0) / (t3 - t0);

            // Start segment.

            if (index == 0)
            {
                Vector3 a = controlPoints[0] - 2F * controlPoints[1] + controlPoints[2];
                Vector3 c = 4F * controlPoints[1] - 3F * controlPoints[0] - controlPoints[2];

                return 0.5F * c + u * a;
            }

            // Out of bounds.

            if (index >= controlPoints.Length - 1)
            {
                index = controlPoints.Length - 2;

                Vector3 a = controlPoints[index - 1] - 2F * controlPoints[index] + controlPoints[index + 1];
                Vector3 c = controlPoints[index + 1] - controlPoints[index - 1];

                return 0.5F * c + a;
            }

            // Second to last segment.

            if (index == controlPoints.Length - 2)
            {
                index = controlPoints.Length - 2;

                Vector3 a = controlPoints[index - 1] - 2F * controlPoints[index] + controlPoints[index + 1];
                Vector3 c = controlPoints[index + 1] - controlPoints[index - 1];

                return 0.5F * c + u * a;
            }

            // Middle segments.

            Vector3 a1 = 3F * controlPoints[index] - controlPoints[index - 1] - 3F * controlPoints[index + 1] + controlPoints[index + 2];
            Vector3 b = 2F * controlPoints[index - 1] - 5F * controlPoints[index] + 4F * controlPoints[index + 1] - controlPoints[index + 2];
            Vector3 c1 = controlPoints[index + 1] - controlPoints[index - 1];

            // Derivative of Evaluate's 0.5cc·u + 0.5b·u² + 0.5d·u³, written as 0.5c1 + u(b +
            // 1.5u·a1).
            return 0.5F * c1 + u * (b + 1.5F * u * a1);
        }

        /// <summary>
        /// Second derivative with respect to u. On the quadratic first and last segments it is the
        /// constant second difference of their three points, and past either end it repeats that
        /// constant.
        /// </summary>
        public override Vector3 EvaluateAcceleration(float t)
        {
            // Start of curve.

            if (t <= times[0])
            {
                return controlPoints[0] - 2F * controlPoints[1] + controlPoints[2];
            }

            // End of curve.

            if (t >= times[controlPoints.Length - 1])
            {
                int i = controlPoints.Length - 2;

                return controlPoints[i - 1] - 2F * controlPoints[i] + controlPoints[i + 1];
            }

            int index = 0;

            while (index < controlPoints.Length - 1)
            {
                if (t <= times[index + 1])
                {
                    break;
                }

                index++;
            }

            float t0 = times[index];
            float t3 = times[index + 1];
            float u = (t - t0) / (t3 - t0);

            // Start segment.

            if (index == 0)
            {
                return controlPoints[0] - 2F * controlPoints[1] + controlPoints[2];
            }

            // Second to last segment.

            if (index >= controlPoints.Length - 2)
            {
                index = controlPoints.Length - 2;

                return controlPoints[index - 1] - 2F * controlPoints[index] + controlPoints[index + 1];
            }

            // Middle segments.

            Vector3 a1 = 3F * controlPoints[index] - controlPoints[index - 1] - 3F * controlPoints[index + 1] + controlPoints[index + 2];

            // Derivative of the middle-segment velocity, b + 3u·a1, which is linear in u.
            return  2F * controlPoints[index - 1] - 5F * controlPoints[index] + 4F * controlPoints[index + 1] - controlPoints[index + 2] + 3F * u * a1;
        }

        /// <summary>
        /// Finds the time reached by moving a signed distance s along the curve from t. It returns
        /// the end or start time when |s| reaches past it, and t unchanged when s is 0. Otherwise
        /// it scales s by totalDistance for a first guess, then runs up to 32 rounds that shrink a
        /// bracket around the answer and take a Newton step, or bisect when that step would leave
        /// the bracket. It stops once the arc-length error is under 0.001 and returns t if that
        /// never happens.
        /// </summary>
        public override float AdvanceTimeByDistance(float t, float s)
        {
            float result = t;
            // result is the bracket end nearest t, and time2 or time1 is the far end: moving
            // forward the answer lies in [result, time2], moving backward in [time1, result].
            float time2 = times[times.Length - 1];
            float time1 = times[0];

            bool forward = true;

            // Check if traveling forward or backward along the spline.

            if (s > 0F)
            {
                // Get the distance from the current time to the end.

                float distance = ArcLength(t, time2);

                // If the distance is beyond the input distance then we have reached our destination.

                if (s >= distance)
                {
                    return time2;
                }
            }
            else if (s < 0F)
            {
                // Get the distance from the current time to the start.

                forward = false;

                float distance = ArcLength(time1, t);

                // If we have traveled past the distance stop at the start point.

                if (s <= -distance)
                {
                    return time1;
                }
            }
            else
            {
                return result;
            }

            // Get an initial guess on the t value using an approximate linear calulation.

            float guess = t + (s * (times[times.Length - 1] - times[0])) / totalDistance;

            // Need to iterate multiple times to find the correct t that marks the correct distance.

            for (int i = 0; i < 32; i++)
            {
                // Check the distance from the current guess to the start/end time.

                float length = forward ? ArcLength(t, guess) - s : ArcLength(guess, t) + s;

                // If on the correct time, then stop iterating.

                if (Mathf.Abs(length) < 0.001f)
                {
                    return guess;
                }

                // Update the time1 or time2 depending which direction don estimation in.

                if (length < 0F)
                {
                    // A negative error means the guess has not yet covered |s| in either
                    // direction, so it becomes the near end of the bracket; otherwise it overshot
                    // and becomes the far end.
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

                // Calculate the new t estimation value.
                float speed = EvaluateVelocity(guess).magnitude;

                if (forward)
                {
                    // The Newton step guess - length / speed stays inside [result, time2] only
                    // when this product, which equals speed² times (new - result)(new - time2), is
                    // negative; otherwise the midpoint is used. A zero speed makes the product
                    // length², so it also bisects instead of dividing by zero.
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
                    // Same containment test for the backward step guess + length / speed against
                    // [time1, result].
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

            // Estimation didn't work, return the input t instead.

            return t;
        }

        /// <summary>
        /// Restores the array sizes that the evaluation methods index by: it pads to four points,
        /// then rebuilds times and lengths whenever their sizes no longer match the point count.
        /// </summary>
        protected override void RepairSpline()
        {
            // Make sure that there are at least four control points.

            if (controlPoints.Length < 4)
            {
                var points = new System.Collections.Generic.List<Vector3>(controlPoints);
                // With no points the padding starts at the origin, and with one point a previous
                // point one unit along +Z is assumed, so the extension heads along -Z; an empty
                // array becomes (0,0,-1), (0,0,-2), (0,0,-3), (0,0,-4).
                var point = points.Count > 0 ? points[points.Count - 1] : Vector3.zero;
                var previous = points.Count > 1 ? points[points.Count - 2] : (point + Vector3.forward);
                var forward = (point - previous).normalized;

                // Straight extrapolation.

                for (int i = controlPoints.Length; i < 4; i++)
                {
                    // Each added point sits one unit beyond the last along the direction of the
                    // final two points, so (0,0,0), (0,0,2) gains (0,0,3) and (0,0,4).
                    var next = point + forward;

                    point = next;
                    points.Add(next);
                }

                controlPoints = points.ToArray();
            }

            if (times.Length != controlPoints.Length)
            {
                times = new float[controlPoints.Length];

                // Calculate the times as normalized.

                SetupTimesByNormalize();
            }

            // Resizes lengths to one entry per segment and refills the cached distances with 100
            // samples.
            if (lengths.Length != controlPoints.Length - 1)
            {
                lengths = new float[controlPoints.Length - 1];

                CalculateDistance(100);
            }
        }

        /// <summary>
        /// Distance along the curve from t1 to t2, or 0 if t2 &lt;= t1, after clamping both to the
        /// time range. It integrates the partial first and last segments and adds cached
        /// whole-segment lengths between them. With four points at times 0, 1/3, 2/3 and 1, t1 =
        /// 0.1 and t2 = 0.9 give SegmentArcLength(0, 0.3, 1) + lengths[1] + SegmentArcLength(2, 0,
        /// 0.7).
        /// </summary>
        protected override float ArcLength(float t1, float t2)
        {
            if (t2 <= t1)
            {
                return 0F;
            }

            // Make sure that the t values are within bounds.

            if (t1 < times[0])
            {
                t1 = times[0];
            }

            if (t2 > times[controlPoints.Length - 1])
            {
                t2 = times[controlPoints.Length - 1];
            }

            // Figure out what segment t1 starts at.

            int index1 = 0;

            while (index1 < controlPoints.Length - 1)
            {
                if (t1 <= times[index1 + 1])
                {
                    break;
                }

                index1++;
            }

            // Adjust time t1 for the segment.

            float ut1 = (t1 - times[index1]) / (times[index1 + 1] - times[index1]);

            // Figure out what segment t2 starts at.

            int index2 = 0;

            while (index2 < controlPoints.Length - 1)
            {
                if (t2 <= times[index2 + 1])
                {
                    break;
                }

                index2++;
            }

            // Adjust time t2 for the segment.

            float ut2 = (t2 - times[index2]) / (times[index2 + 1] - times[index2]);

            float result;
            // If t1 and t2 are in the same segment, then evaluate it.

            if (index1 == index2)
            {
                result = SegmentArcLength(index1, ut1, ut2);
            }
            else
            {
                // Add the distance from the input t1 and the end of the segment.

                result = SegmentArcLength(index1, ut1, 1F);

                // Add the length of all the segments in-between.

                for (int i = index1 + 1; i < index2; i++)
                {
                    // Relies on lengths[i] holding the full arc length of segment i.
                    result += lengths[i];
                }

                // Add the length of the portion in t2 segment.

                result += SegmentArcLength(index2, 0F, ut2);
            }

            return result;
        }
        /// <summary>
        /// Integrates the speed of segment index over [u1, u2], clamped to [0, 1], and returns 0
        /// when u2 &lt;= u1. Speed is taken with respect to u, so the result is a distance in space
        /// whatever the segment's time span.
        /// </summary>
        protected override float SegmentArcLength(int index, float u1, float u2)
        {
            if (u2 <= u1)
            {
                return 0F;
            }

            if (u1 < 0F)
            {
                u1 = 0F;
            }

            if (u2 > 1F)
            {
                u2 = 1F;
            }

            float length = 0F;

            Vector3 a, c, r = Vector3.zero;

            // Start of curve.

            if (index == 0)
            {
                a = controlPoints[0] - 2F * controlPoints[1] + controlPoints[2];
                c = 4F * controlPoints[1] - 3F * controlPoints[0] - controlPoints[2];
            }

            // End of curve.

            else if (index >= controlPoints.Length - 2)
            {
                // Any index from Length - 2 upward is treated as the last segment.
                index = controlPoints.Length - 2;

                a = controlPoints[index - 1] - 2F * controlPoints[index] + controlPoints[index + 1];
                c = controlPoints[index + 1] - controlPoints[index - 1];
            }

            // Middle of the curve.

            else
            {
                // Here a, c and r are the cubic, quadratic and linear coefficients of the
                // middle-segment velocity, the roles Evaluate gives to d, b and cc.
                a = 3F * controlPoints[index] - controlPoints[index - 1] - 3F * controlPoints[index + 1] + controlPoints[index + 2];
                c = 2F * controlPoints[index - 1] - 5F * controlPoints[index] + 4F * controlPoints[index + 1] - controlPoints[index + 2];
                r = controlPoints[index + 1] - controlPoints[index - 1];
            }

            // Integrate the arc length using 5 discrete points.

            for (int i = 0; i < 5; i++)
            {
                // Maps each offset from [-1, 1] onto [u1, u2]; offset 0 lands at the midpoint (u1
                // + u2) / 2.
                float u = 0.5F * ((u2 - u1) * WEIGHTS[i] + u2 + u1);
                Vector3 velocity;

                if (index == 0 || index >= controlPoints.Length - 2)
                {
                    velocity = (0.5F * c) + (u * a);
                }
                else
                {
                    velocity = (0.5F * r) + (u * (c + 1.5F * u * a));
                }

                length += FACTORS[i] * velocity.magnitude;
            }

            // Half the interval width undoes the mapping from [-1, 1]. For u1 = 0 and u2 = 1 at
            // constant speed v, the five factors sum to 2, so the result is v.
            length *= 0.5F * (u2 - u1);

            return length;
        }
        #endregion Methods
    }
}
