/*
 * Moves its GameObject along a SplineBehaviour, advancing a normalized spline time every frame and
 * then placing and rotating the transform from that time. The spline time advances in one of two
 * ways: directly in spline-time units per second, or by world distance through the spline when
 * constant speed is on. It can also ramp the speed up and down, and slow down near the end of a
 * non-loopable spline. Setting Spline, ConstantSpeed or SplineTime calls OnChangedSpline, which
 * refreshes the cached loop flag and distances that Update relies on. When a non-loopable spline's
 * end is reached, the follower stops and raises a static event that is shared by all followers.
 */
using UnityEngine;

namespace Movement.Components
{
    /// <summary>
    /// Spline movement helper.
    /// </summary>
    public class SplineFollower : MonoBehaviour
    {
        /// <summary>
        /// A delegate for <see cref="SplineFollower.FollowerReachedDestination"/>.
        /// </summary>
        public delegate void FollowerDelegate(SplineFollower follower);


        /// <summary>
        /// Rotation modes.
        /// </summary>
        public enum RotationModes
        {
            /// <summary>
            /// Ignores any rotation.
            /// </summary>
            None,

            /// <summary>
            /// Rotates to face forward.
            /// </summary>
            Forward,

            /// <summary>
            /// Rotates to face forward and the up direction of the given spline.
            /// </summary>
            ForwardUp,

            /// <summary>
            /// Points the gameObject towards the "look at" spline.
            /// </summary>
            LookAt,

            /// <summary>
            /// Rotates to match the given spline. This way you can control where you are looking.
            /// </summary>
            Camera
        }



        /// <summary>
        /// Seconds between exact recomputations of currentDistance in constant-speed mode. Between
        /// recomputations, the distance is accumulated from each frame's travel instead.
        /// </summary>
        private const float DistanceUpdateTimer = 1f;
        /// <summary>
        /// Lowest speed magnitude allowed while slowing down near the end. Without it the
        /// proportional slow-down would approach zero and the follower might never arrive.
        /// </summary>
        private const float AbsoluteMinSpeed = 0.1f;



        [Tooltip("If we start moving directly without a call.")]
        [SerializeField]
        private bool startEnabled = false;

        /// <summary>
        /// The sign sets the direction, and a negative value moves toward time 0. The unit is
        /// spline time per second normally, or world distance per second when constantSpeed is set.
        /// </summary>
        [Tooltip("The speed.")]
        [SerializeField]
        private float speed = 1f;

        [Tooltip("The spline to use for movement.")]
        [SerializeField]
        private SplineBehaviour spline;

        [Tooltip("The spline to use for LookAt rotation mode.")]
        [SerializeField]
        private SplineBehaviour lookAtSpline;

        [Tooltip("If the follower should move in a constant speed, rather than variable speed.")]
        [SerializeField]
        private bool constantSpeed = false;

        [Tooltip("The rotation mode.")]
        [SerializeField]
        private RotationModes rotationMode;

        [Tooltip("The time it takes to rotate to the destination.")]
        [SerializeField]
        private float rotationTime = .4f;

        [Tooltip("If acceleration and deacceleration should be used.")]
        [SerializeField]
        private bool useAcceleration = false;

        [Tooltip("The acceleration speed.")]
        [SerializeField]
        private float acceleration = 1f;



        /// <summary>
        /// Only Update reads this flag. With acceleration on, clearing it makes the speed ramp
        /// toward zero rather than stop at once.
        /// </summary>
        private bool isRunning;
        /// <summary>
        /// Normalized spline parameter. Without a spline, WrapTime keeps it within 0 to 1.
        /// </summary>
        private float time;
        /// <summary>
        /// Signed speed actually applied this frame. It differs from speed while accelerating or
        /// while slowing down near the end.
        /// </summary>
        private float currentSpeed;
        private bool splineIsLoopable;
        /// <summary>
        /// Distance from time 0 to the current time. It is only kept meaningful in constant-speed
        /// mode and is 0 otherwise.
        /// </summary>
        private float currentDistance;
        private float totalDistance;
        private float nextDistanceUpdate;

        /// <summary>
        /// Static, so every subscriber hears about every follower instance and tells them apart by
        /// the argument passed.
        /// </summary>
        private static FollowerDelegate followerReachedDestinationInvoker;

        /// <summary>
        /// Angular velocity state for QuaternionSmoothDamp, carried from frame to frame. Forward
        /// mode uses only this one; ForwardUp and Camera also use rotUpVel.
        /// </summary>
        private Vector3 rotFwdVel = Vector3.zero;
        private Vector3 rotUpVel = Vector3.zero;



        /// <summary>
        /// Gets or sets the spline.
        /// </summary>
        public SplineBehaviour Spline
        {
            get { return spline; }
            set
            {
                spline = value;
                // Re-caches the new spline's loop flag and distances. The current time is kept as
                // is, without being re-wrapped for the new spline.
                OnChangedSpline();
            }
        }

        /// <summary>
        /// Gets or sets the look at spline.
        /// </summary>
        public SplineBehaviour LookAtSpline
        {
            get { return lookAtSpline; }
            set { lookAtSpline = value; }
        }

        /// <summary>
        /// Gets or sets the if the spline should be traversed in a constant speed, rather than variable speed.
        /// </summary>
        public bool ConstantSpeed
        {
            get { return constantSpeed; }
            set
            {
                constantSpeed = value;
                // Recomputes currentDistance, because the accumulated distance is only tracked
                // while constant speed is on.
                OnChangedSpline();
            }
        }

        /// <summary>
        /// Gets or sets the speed.
        /// </summary>
        public float Speed
        {
            get { return speed; }
            set { speed = value; }
        }

        /// <summary>
        /// Gets or sets if the speed should use acceleration.
        /// </summary>
        public bool UseAcceleration
        {
            get { return useAcceleration; }
            set { useAcceleration = value; }
        }

        /// <summary>
        /// Gets or sets the acceleration speed.
        /// </summary>
        public float Acceleration
        {
            get { return acceleration; }
            set { acceleration = value; }
        }

        /// <summary>
        /// Gets or sets the rotation mode.
        /// </summary>
        public RotationModes RotationMode
        {
            get { return rotationMode; }
            set { rotationMode = value; }
        }

        /// <summary>
        /// Gets or sets the rotation time.
        /// </summary>
        public float RotationTime
        {
            get { return rotationTime; }
            set { rotationTime = value; }
        }

        /// <summary>
        /// Gets or sets the current spline time.
        /// </summary>
        public float SplineTime
        {
            get { return time; }
            set
            {
                // The transform only moves to the new time on the next Update that runs, that is,
                // while running or decelerating.
                time = WrapTime(value);
                OnChangedSpline();
            }
        }

        /// <summary>
        /// If the follower is running.
        /// </summary>
        public bool IsRunning
        {
            get { return isRunning; }
        }



        /// <summary>
        /// Invoked when this follower has reached its destination, if it's not looping.
        /// </summary>
        public static event FollowerDelegate FollowerReachedDestination
        {
            add { followerReachedDestinationInvoker += value; }
            remove { followerReachedDestinationInvoker -= value; }
        }



        /// <summary>
        /// Starts moving forward.
        /// </summary>
        public void StartMoving()
        {
            if (!isRunning)
            {
                // Only sets the flag. With acceleration, currentSpeed then ramps up from whatever
                // value it already holds.
                isRunning = true;
            }
        }

        /// <summary>
        /// Stops moving completely.
        /// </summary>
        public void StopMoving()
        {
            if (isRunning)
            {
                // With useAcceleration, Update keeps moving the follower to a halt, but only while
                // currentSpeed is positive.
                isRunning = false;
            }
        }

        private float WrapTime(float time)
        {
            if (spline != null)
            {
                // Wrapping is up to the spline, which decides how to handle looping.
                return spline.WrapTime(time);
            }
            else
            {
                // With no spline the time is clamped; for example 1.3 becomes 1 and -0.2 becomes
                // 0.
                return Mathf.Clamp01(time);
            }
        }

        private void OnChangedSpline()
        {
            if (spline != null)
            {
                splineIsLoopable = spline.IsLoopable;

                if (constantSpeed)
                {
                    // Starting distance measured from time 0, so the per-frame accumulation in
                    // Update begins from the right value.
                    currentDistance = spline.DistanceBetweenTimes(0, time);
                }
                else
                {
                    currentDistance = 0;
                }

                totalDistance = spline.TotalDistance;
                // Pushes the next exact recomputation one timer period away, because
                // currentDistance was just measured exactly.
                nextDistanceUpdate = DistanceUpdateTimer;
            }
            else
            {
                splineIsLoopable = false;
                currentDistance = 0;
                totalDistance = 0;
            }
        }

        private void UpdateTransform(float dt)
        {
            // The position is set directly every call. Only the rotation is smoothed.
            var pos = spline.EvaluatePoint(time);
            transform.position = pos;

            // Get the wanted rotation.
            switch (rotationMode)
            {
                case RotationModes.Forward:
                    {
                        var forward = spline.EvaluateForward(time);
                        var rot = Quaternion.LookRotation(forward);
                        // Smooths toward the tangent direction over rotationTime instead of
                        // snapping, so sharp bends turn gradually.
                        transform.rotation = MathHelp.QuaternionSmoothDamp(transform.rotation, rot, ref rotFwdVel, rotationTime);
                    }
                    break;

                case RotationModes.ForwardUp:
                    {
                        var forward = spline.EvaluateForward(time);
                        var up = spline.EvaluateUp(time);
                        var rot = Quaternion.LookRotation(forward, up);
                        transform.rotation = MathHelp.QuaternionSmoothDamp(transform.rotation, rot, ref rotFwdVel, ref rotUpVel, rotationTime);
                    }
                    break;

                case RotationModes.LookAt:
                    if (lookAtSpline != null)
                    {
                        // Samples the look-at spline at the same normalized time as the movement
                        // spline. The rotation is applied at once, without smoothing.
                        var lookPos = lookAtSpline.EvaluatePoint(time);
                        transform.rotation = Quaternion.LookRotation(lookPos - pos);
                    }
                    break;

                case RotationModes.Camera:
                    {
                        var rot = spline.EvaluateRotation(time);
                        transform.rotation = MathHelp.QuaternionSmoothDamp(transform.rotation, rot, ref rotFwdVel, ref rotUpVel, rotationTime);
                    }
                    break;
            }
        }

        private void OnReachedDestination()
        {
            if (followerReachedDestinationInvoker != null)
            {
                followerReachedDestinationInvoker(this);
            }
        }

        private void Start()
        {
            OnChangedSpline();

            if (spline != null)
            {
                // Places the object on the spline at its starting time before any movement. For
                // the smoothed modes, the rotation still eases from the existing rotation.
                UpdateTransform(100000f);

                if (startEnabled)
                {
                    StartMoving();
                }
            }
        }

        private void Update()
        {
            if (spline != null)
            {
                // Runs while moving, and also after StopMoving while acceleration is slowing a
                // positive currentSpeed down to zero.
                if (isRunning || useAcceleration && currentSpeed > 0f)
                {
                    var dt = Time.deltaTime;

                    if (useAcceleration)
                    {
                        // Steps toward the target by acceleration times dt and does not overshoot
                        // it. For example, current 0.5, target 1, acceleration 2 and dt 0.1 gives
                        // 0.7.
                        var targetSpeed = isRunning ? speed : 0f;

                        if (currentSpeed > targetSpeed)
                        {
                            currentSpeed -= acceleration * dt;

                            if (currentSpeed < targetSpeed)
                            {
                                currentSpeed = targetSpeed;
                            }
                        }
                        else if (currentSpeed < targetSpeed)
                        {
                            currentSpeed += acceleration * dt;

                            if (currentSpeed > targetSpeed)
                            {
                                currentSpeed = targetSpeed;
                            }
                        }

                        // Deccelerate towards destination.
                        if (!splineIsLoopable)
                        {
                            // Distance left to the end in the direction of speed's sign, in the
                            // same units as speed: world distance in constant-speed mode, spline
                            // time otherwise.
                            float distanceLeft;

                            if (constantSpeed)
                            {
                                if (speed > 0f)
                                {
                                    distanceLeft = totalDistance - currentDistance;
                                }
                                else
                                {
                                    distanceLeft = currentDistance;
                                }
                            }
                            else
                            {
                                if (speed > 0f)
                                {
                                    distanceLeft = 1f - time;
                                }
                                else
                                {
                                    distanceLeft = time;
                                }
                            }

                            var unsignedCurrentSpeed = Mathf.Abs(currentSpeed);
                            // distTime is how long the remaining distance takes at the current
                            // speed, and restTime is how long it takes to brake to zero. For
                            // example, 0.2 left at speed 1 with acceleration 2 gives 0.2 against
                            // 0.5, so the speed scales to 1 × 0.4 = 0.4.
                            var distTime = distanceLeft / unsignedCurrentSpeed;
                            var restTime = unsignedCurrentSpeed / acceleration;

                            if (distTime < restTime)
                            {
                                // Reduce speed for smooth travel.
                                var newSpeed = currentSpeed * (distTime / restTime);

                                // The new speed only ever lowers the magnitude and never raises
                                // it, and it keeps at least AbsoluteMinSpeed. The negative branch
                                // mirrors this with the signs flipped.
                                if (currentSpeed > 0f)
                                {
                                    if (newSpeed < AbsoluteMinSpeed)
                                    {
                                        newSpeed = AbsoluteMinSpeed;
                                    }

                                    if (currentSpeed > newSpeed)
                                    {
                                        currentSpeed = newSpeed;
                                    }
                                }
                                else
                                {
                                    if (newSpeed > -AbsoluteMinSpeed)
                                    {
                                        newSpeed = -AbsoluteMinSpeed;
                                    }

                                    if (currentSpeed < newSpeed)
                                    {
                                        currentSpeed = newSpeed;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Without acceleration, the configured speed takes effect at once,
                        // including changes made to Speed while running.
                        currentSpeed = speed;
                    }

                    if (constantSpeed)
                    {
                        // The signed travel is passed to the spline, which converts the distance
                        // moved into a new normalized time.
                        var travelDist = currentSpeed * dt;
                        time = spline.AdvanceTimeByDistance(time, travelDist);

                        /*  We don't want to check the distance between two times
                            every frame, because it's lineary dependent on the samples value.
                            This means that we want only want to check the distance between
                            every x seconds. From this value we can just add or remove the
                            distance that we have moved this frame. */

                        nextDistanceUpdate -= dt;

                        // Cheap path: adds this frame's travel and wraps it into the 0 to
                        // totalDistance range. For example, -0.3 on a 10-unit spline becomes 9.7.
                        if (nextDistanceUpdate > 0f)
                        {
                            currentDistance += travelDist;

                            if (currentDistance < 0f)
                            {
                                currentDistance += totalDistance;
                            }
                            else if (currentDistance > totalDistance)
                            {
                                currentDistance -= totalDistance;
                            }
                        }
                        else
                        {
                            nextDistanceUpdate += 1f;
                            // Exact path: measures from time 0 again, so errors from accumulation
                            // and wrapping do not build up.
                            currentDistance = spline.DistanceBetweenTimes(0, time);
                        }
                    }
                    else
                    {
                        // The time advances directly, so world speed varies wherever the spline's
                        // parameterization is uneven.
                        time += currentSpeed * dt;
                        time = WrapTime(time);
                    }

                    if (!splineIsLoopable)
                    {
                        // The end is chosen from speed's sign rather than currentSpeed's. A
                        // forward follower stops once time reaches 1, and a reverse one once it
                        // reaches 0.
                        if (speed >= 0 && time >= 1 || speed < 0 && time <= 0)
                        {
                            isRunning = false;
                            // Zeroing the speed ends any deceleration, so the next StartMoving
                            // ramps up from rest.
                            currentSpeed = 0f;
                            // Raised after the state is reset, so handlers see IsRunning as false
                            // and can restart the follower or change its spline.
                            OnReachedDestination();
                        }
                    }

                    // Also runs on the frame the destination is reached, so the transform lands
                    // exactly on the end point.
                    UpdateTransform(dt);
                }
            }
        }
    }
}
