using Movement.Splines;
using UnityEngine;
using UnityEngine.AI;

namespace Movement.Components
{
    /// <summary>
    /// Basic transform jumping.
    /// <para>The jumping component can be controlled independently from other components
    /// and does not require anything in order to function. Because the jumper component
    /// changes all the positional values that basic Unity components are usually composed
    /// of (such as rigidbodies and transforms), it's not recommended to use both this
    /// component and other movement components at the same time.</para>
    /// </summary>
    [DisallowMultipleComponent]
    [AddComponentMenu("Movement/Transform Jumper")]
    public class TransformJumper : MonoBehaviour
    {
        /// <summary>
        /// A delegate for the <see cref="OnFinishedJump"/> event.
        /// </summary>
        /// <param name="startPosition">The position where the jump started.</param>
        /// <param name="endPosition">The position where the jump finished.</param>
        public delegate void FinishedJumpDelegate(Vector3 startPosition, Vector3 endPosition);


        /// <summary>
        /// Jump target in world space. It is used as the curve's end point without transformation.
        /// </summary>
        [SerializeField]
        [Tooltip("The jump destination.")]
        private Vector3 destination = Vector3.zero;

        [SerializeField]
        [Tooltip("If rotation is ignored for this component. If this is enabled, this component will not take control over the rotation.")]
        private bool ignoreRotation = false;

        [SerializeField]
        [Tooltip("The desired rotation.")]
        private Quaternion desiredRotation = Quaternion.identity;

        [SerializeField]
        [Tooltip("The jump height.")]
        private float jumpHeight = 2f;

        /// <summary>
        /// Selects the branch in Update. With constant speed, jumpTime is not read. Without it,
        /// jumpSpeedFactor is not read.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        [Tooltip("If the speed is constant, the time the jump takes will adjust to the given speed and height. If not, the speed of the jump will instead adjust to the given time and height.")]
        private bool constantSpeed = true;

        /// <summary>
        /// The lower bound keeps the Inspector value away from zero, because the non-constant mode
        /// divides by it.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        [Tooltip("The jump time (in seconds).")]
        [Range(0.1f, 10f)]
        private float jumpTime = 1f;

        [SerializeField]
        [Tooltip("The factor to multiply the speed with. 1 is the default speed, 0.5 twice as slow, 2 is twice as fast.")]
        [Range(0.1f, 5f)]
        [HideInInspector]
        private float jumpSpeedFactor = 1f;

        // State variables.
        private bool isJumping;
        /// <summary>
        /// Per-jump copies taken when the jump starts, so editing the serialized fields mid-jump
        /// does not change a running jump.
        /// </summary>
        private Transform tmpTransform;
        private float tmpTime;
        private bool tmpConstantSpeed = true;
        private float tmpSpeedFactor;
        private float tmpTimer;
        private Quaternion fromRot = Quaternion.identity;
        private Quaternion toRot = Quaternion.identity;
        private QuadraticBezierCurve jumpCurve;
        private bool useRotation;
        private GroundMover deactivatedGroundMover;
        private NavMeshAgent deactivatedNavMesh;
        /// <summary>
        /// These hold the agent's settings from before the first jump. They are meaningful only
        /// while deactivatedNavMesh is non-null.
        /// </summary>
        private bool navMeshWasStopped;
        private bool navMeshUpdatedPosition;
        private bool navMeshUpdatedRotation;
        private bool navMeshUpdatedUpAxis;
        private FinishedJumpDelegate onFinishedJumpInvoker;
        private Vector3 latestJumpStartPosition;



        /// <summary>
        /// Invoked when the jump has finished.
        /// </summary>
        public event FinishedJumpDelegate OnFinishedJump
        {
            add { onFinishedJumpInvoker += value; }
            remove { onFinishedJumpInvoker -= value; }
        }

        /// <summary>
        /// Gets the jump destination.
        /// </summary>
        public Vector3 Destination
        {
            get { return destination; }
        }

        /// <summary>
        /// Gets if rotation should be affected by the jump.
        /// </summary>
        public bool IgnoreRotation
        {
            get { return ignoreRotation; }
        }

        /// <summary>
        /// Gets the desired rotation, if rotation is allowed to be affected by this component.
        /// </summary>
        public Quaternion DesiredRotation
        {
            get { return desiredRotation; }
        }

        /// <summary>
        /// Gets the jump height.
        /// </summary>
        public float JumpHeight
        {
            get { return jumpHeight; }
        }

        /// <summary>
        /// Gets if the speed of the jump is constant. If this is true, <see cref="JumpTime"/> will
        /// be ignored. If this is false, <see cref="JumpSpeedFactor"/> will be ignored.
        /// </summary>
        public bool ConstantSpeed
        {
            get { return constantSpeed; }
        }

        /// <summary>
        /// Gets the jump time, in seconds.
        /// </summary>
        public float JumpTime
        {
            get { return jumpTime; }
        }

        /// <summary>
        /// Gets the jump speed factor.
        /// </summary>
        public float JumpSpeedFactor
        {
            get { return jumpSpeedFactor; }
        }



        /// <summary>
        /// Jumps with the default settings.
        /// </summary>
        public void Jump()
        {
            Jump(destination, ignoreRotation, desiredRotation, jumpHeight, jumpTime, constantSpeed, jumpSpeedFactor);
        }

        /// <summary>
        /// Jumps with the given settings and <see cref="ConstantSpeed"/> set to false.
        /// </summary>
        /// <param name="destination">The destination.</param>
        /// <param name="ignoreRotation">If rotation should be ignored.</param>
        /// <param name="desiredRotation">The desired rotation.</param>
        /// <param name="jumpHeight">The height of the jump.</param>
        /// <param name="jumpTime">The jump time, in seconds.</param>
        public void Jump(Vector3 destination, bool ignoreRotation, Quaternion desiredRotation, float jumpHeight, float jumpTime)
        {
            // The speed factor passed here is never read, because constantSpeed is false.
            Jump(destination, ignoreRotation, desiredRotation, jumpHeight, jumpTime, false, 0f);
        }

        /// <summary>
        /// Jumps with the given settings but with the constant speed enabled.
        /// </summary>
        /// <param name="destination">The destination.</param>
        /// <param name="ignoreRotation">If rotation should be ignored.</param>
        /// <param name="desiredRotation">The desired rotation.</param>
        /// <param name="jumpHeight">The height of the jump.</param>
        /// <param name="jumpSpeedFactor">The factor to multiply the speed with.</param>
        public void JumpWithSpeed(Vector3 destination, bool ignoreRotation, Quaternion desiredRotation, float jumpHeight, float jumpSpeedFactor)
        {
            // The time passed here is never read, because constantSpeed is true.
            Jump(destination, ignoreRotation, desiredRotation, jumpHeight, 0f, true, jumpSpeedFactor);
        }

        /// <summary>
        /// Jumps with the given settings.
        /// </summary>
        /// <param name="destination">The destination.</param>
        /// <param name="ignoreRotation">If rotation should be ignored.</param>
        /// <param name="desiredRotation">The desired rotation.</param>
        /// <param name="jumpHeight">The height of the jump.</param>
        /// <param name="jumpTime">The time (in seconds). If constant speed is enabled, this variable will be ignored.</param>
        /// <param name="constantSpeed">If the jump should be constant speed.</param>
        /// <param name="jumpSpeedFactor">The factor to multiply the speed with. 1 is the default speed, 0.5 twice as slow, 2 is twice as fast.</param>
        public void Jump(Vector3 destination, bool ignoreRotation, Quaternion desiredRotation, float jumpHeight, float jumpTime, bool constantSpeed, float jumpSpeedFactor)
        {
            isJumping = true;
            latestJumpStartPosition = transform.position;

            tmpTransform = transform;
            tmpTime = jumpTime;
            tmpConstantSpeed = constantSpeed;
            tmpSpeedFactor = jumpSpeedFactor;
            tmpTimer = 0;

            // Disable NavMeshAgent's control over our rotation and position.
            var navMesh = tmpTransform.GetComponent<NavMeshAgent>();
            if (navMesh != null)
            {
                // Settings are captured only if none are held yet. Otherwise a jump started
                // mid-jump would record the already-disabled values as the originals.
                if (deactivatedNavMesh == null)
                {
                    deactivatedNavMesh = navMesh;
                    navMeshWasStopped = navMesh.isStopped;
                    navMeshUpdatedPosition = navMesh.updatePosition;
                    navMeshUpdatedRotation = navMesh.updateRotation;
                    navMeshUpdatedUpAxis = navMesh.updateUpAxis;
                }

                // Stops the agent and unlinks it from the transform so it does not override the
                // positions Update writes each frame.
                navMesh.isStopped = true;
                navMesh.updatePosition = false;
                navMesh.updateRotation = false;
                navMesh.updateUpAxis = false;
            }

            // Disable SplineFollower's control over our position.
            var splineFollower = tmpTransform.GetComponent<SplineFollower>();
            if (splineFollower != null)
            {
                // This is only stopped. FinishJump does not restart it.
                splineFollower.StopMoving();
            }

            // Disable GroundMover.
            var groundMover = tmpTransform.GetComponent<GroundMover>();
            // Only a mover that was active is remembered, so FinishJump never turns on one that
            // was off before the jump.
            if (groundMover != null && groundMover.IsActive)
            {
                deactivatedGroundMover = groundMover;
                groundMover.IsActive = false;
            }

            useRotation = !ignoreRotation;

            if (useRotation)
            {
                // The starting rotation is captured once so the rotation blends from the pre-jump
                // orientation, not from the previous frame.
                fromRot = tmpTransform.rotation;
                toRot = desiredRotation;
            }

            // Create a curve.
            var start = tmpTransform.position;
            var end = destination;
            // A quadratic Bezier at t = 0.5 is 0.25*start + 0.5*control + 0.25*end, so raising the
            // control point by 2h puts the apex h above the midpoint. Example: start y 0, end y 0,
            // height 2 gives control y 4 and apex y 2.
            var control = Vector3.Lerp(start, end, .5f) + new Vector3(0, jumpHeight * 2f, 0f);
            jumpCurve = new QuadraticBezierCurve(start, control, end);
        }

        /// <summary>
        /// Gives control back to the components disabled in Jump, then reports the jump.
        /// </summary>
        private void FinishJump()
        {
            // Enable GroundMover.
            if (deactivatedGroundMover != null)
            {
                deactivatedGroundMover.IsActive = true;
            }

            // Cleared so the next jump captures fresh state.
            deactivatedGroundMover = null;

            // Restore NavMeshAgent's control over our rotation and position.
            if (deactivatedNavMesh != null)
            {
                // Warping before updatePosition is restored makes the agent start from the landing
                // point instead of pulling the object back to where it was when the jump started.
                deactivatedNavMesh.Warp(transform.position);
                deactivatedNavMesh.updatePosition = navMeshUpdatedPosition;
                deactivatedNavMesh.updateRotation = navMeshUpdatedRotation;
                deactivatedNavMesh.updateUpAxis = navMeshUpdatedUpAxis;
                deactivatedNavMesh.isStopped = navMeshWasStopped;
            }

            deactivatedNavMesh = null;

            // Fire finished invoker.
            if (onFinishedJumpInvoker != null)
            {
                // Handlers receive the recorded start and wherever the transform is now.
                onFinishedJumpInvoker(latestJumpStartPosition, transform.position);
            }

            isJumping = false;
        }

        private void Update()
        {
            if (isJumping)
            {
                if (tmpTransform != null)
                {
                    if (tmpConstantSpeed)
                    {
                        // In this mode the timer is the curve parameter itself, so a jump lasts 1
                        // / factor seconds whatever its height or distance. Example: a factor of 2
                        // gives 0.5 seconds.
                        tmpTimer += Time.deltaTime * tmpSpeedFactor;

                        var position = jumpCurve.Evaluate(tmpTimer);
                        tmpTransform.position = position;

                        if (useRotation)
                        {
                            tmpTransform.rotation = Quaternion.Lerp(fromRot, toRot, tmpTimer);
                        }

                        // Checked after positioning, so the last frame is still applied before the
                        // jump finishes.
                        if (tmpTimer >= 1f)
                        {
                            FinishJump();
                        }
                    }
                    else
                    {
                        tmpTimer += Time.deltaTime;

                        if (tmpTimer < tmpTime)
                        {
                            // This branch needs tmpTimer < tmpTime, so t stays below 1. Example:
                            // time 2 and 0.5 s elapsed gives t = 0.25.
                            var t = tmpTimer / tmpTime;
                            var position = jumpCurve.Evaluate(t);
                            tmpTransform.position = position;

                            if (useRotation)
                            {
                                tmpTransform.rotation = Quaternion.Lerp(fromRot, toRot, t);
                            }
                        }
                        else
                        {
                            // The last frame snaps to exactly t = 1, so the object ends on the
                            // destination and the target rotation. A time of 0 lands here on the
                            // first frame without dividing.
                            var position = jumpCurve.Evaluate(1f);
                            tmpTransform.position = position;

                            if (useRotation)
                            {
                                tmpTransform.rotation = Quaternion.Lerp(fromRot, toRot, 1f);
                            }

                            FinishJump();
                        }
                    }
                }
                else
                {
                    // If the stored transform is gone, the jump ends so the captured components
                    // are handed back and the event still fires.
                    FinishJump();
                }
            }
        }
    }
}
