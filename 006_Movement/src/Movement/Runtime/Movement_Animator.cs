using UnityEngine;

namespace Movement.Components
{
    /// <summary>
    /// Drives walk and run animator parameters from how far this transform moved since the previous
    /// frame, and only while the ground mover reports being on ground. Animator playback speed is
    /// scaled so the feet roughly match the measured speed.
    /// </summary>
    [AddComponentMenu("Movement/Movement Animator")]
    public class MovementAnimator : MonoBehaviour
    {
        /// <summary>
        /// If the ground mover is recollected each time the parent changes for this object.
        /// </summary>
        [Tooltip("If the ground mover is recollected each time the parent changes for this object.")]
        [SerializeField]
        private bool recollectGroundMover = true;
        /// <summary>
        /// If running is allowed.
        /// </summary>
        [Tooltip("If running is allowed.")]
        [SerializeField]
        private bool allowRun = true;
        /// <summary>
        /// The minimum walk speed. No movement animation will be performed under this speed.
        /// </summary>
        [Tooltip("The minimum walk speed. No movement animation will be performed under this speed.")]
        [SerializeField]
        private float minWalkSpeed = 0.1f;
        /// <summary>
        /// The minimum run speed. Speed below will trigger walking and speed above will trigger running.
        /// </summary>
        [Tooltip("The minimum run speed. Speed below will trigger walking and speed above will trigger running.")]
        [SerializeField]
        private float minRunSpeed = 2f;
        /// <summary>
        /// This time (in seconds) specify how long the unit must keep a certain speed (walk or running) to switch over. Protects against fast switching.
        /// </summary>
        [Tooltip("This time (in seconds) specify how long the unit must keep a certain speed (walk or running) to switch over. Protects against fast switching.")]
        [SerializeField]
        private float safeTime = 0.6f;
        /// <summary>
        /// The bool parameter for walking in the animation controller.
        /// </summary>
        [Tooltip("The bool parameter for walking in the animation controller.")]
        [SerializeField]
        private string walkBoolParameter = "IsWalking";
        /// <summary>
        /// The bool parameter for running in the animation controller.
        /// </summary>
        [Tooltip("The bool parameter for running in the animation controller.")]
        [SerializeField]
        private string runBoolParameter = "IsRunning";

        /// <summary>
        /// The base speed for the walk animation. The speed that the unit will move in when no animation speed scaling is required.
        /// </summary>
        [Tooltip("The base speed for the walk animation. The speed that the unit will move in when no animation speed scaling is required.")]
        [SerializeField]
        private float walkBaseSpeed = 1f;
        /// <summary>
        /// The base speed for the run animation. The speed that the unit will move in when no animation speed scaling is required.
        /// </summary>
        [Tooltip("The base speed for the run animation. The speed that the unit will move in when no animation speed scaling is required.")]
        [SerializeField]
        private float runBaseSpeed = 3f;
        /// <summary>
        /// The float parameter for blending in the animation controller.
        /// </summary>
        [Tooltip("The float parameter for blending in the animation controller.")]
        [SerializeField]
        private string blendFloatParameter = "WalkRunBlend";
        /// <summary>
        /// The time blending between walk and run takes.
        /// </summary>
        [Tooltip("The time blending between walk and run takes.")]
        [SerializeField]
        private float blendTime = 1f;
        /// <summary>
        /// Maximum animation speed allowed.
        /// </summary>
        [Tooltip("Maximum animation speed allowed.")]
        [SerializeField]
        private float maxAnimationSpeed = 2.5f;
        /// <summary>
        /// The animator to operate on. Optional, if not set it will attempt to find in children.
        /// </summary>
        [Tooltip("The animator to operate on. Optional, if not set it will attempt to find in children.")]
        [SerializeField]
        private Animator animator = null;
        /// <summary>
        /// The ground mover. Optional, if not set it will attempt to find on the same object.
        /// </summary>
        [Tooltip("The ground mover. Optional, if not set it will attempt to find on the same object.")]
        [SerializeField]
        private GroundMover groundMover = null;
        
        /// <summary>
        /// The last position of the unit.
        /// </summary>
        private Vector3 lastPosition = Vector3.zero;
        /// <summary>
        /// Use if the animator is set up with a single node for moving containing a blendtree for walking and running animations.
        /// </summary>
        [Tooltip("Use if the animator is set up with a single node for moving containing a blendtree for walking and running animations.")]
        [SerializeField]
        private bool useBlending = false;
        /// <summary>
        /// The alreay calculated blending value.
        /// </summary>
        private float blendValue = 0f;
        /// <summary>
        /// If we currently are blending. Either to run or to walk. (to or from, depending on situation)
        /// </summary>
        private bool isBlending = false;
        /// <summary>
        /// Remembers if we happend to be walking for a current move.
        /// </summary>
        private bool wasWalking = false;
         /// <summary>
        /// Remembers if we happend to be running for a current move.
        /// </summary>
        private bool wasRunning = false;
        /// <summary>
        /// Represents the time (in seconds) a speed has to be kept to walk/run in the current and new state.
        /// </summary>
        private float speedKeptTimer = 0f;
        /// <summary>
        /// The last parent transform we got.
        /// </summary>
        private Transform lastParent = null;

        /// <summary>
        /// Handle any start initialization.
        /// </summary>
        private void Start()
        {
            if (animator == null)
                animator = GetComponentInChildren<Animator>();

            if (groundMover == null)
                groundMover = GetComponentInParent<GroundMover>();

            // Seeding these avoids a first-frame delta measured from the world origin and an
            // immediate ground mover lookup.
            lastParent = transform.parent;
            // Seeding these avoids a first-frame delta measured from the world origin and an
            // immediate ground mover lookup.
            lastPosition = transform.position;
        }
        /// <summary>
        /// Update any animation information.
        /// </summary>
        private void LateUpdate()
        {
            if (animator == null)
                return;
            
            // Finds the groundmover in a parent.
            if(recollectGroundMover)
            {
                Transform parent = transform.parent;
                // Reference comparison, so becoming unparented (null) also counts as a change.
                if(lastParent != parent)
                {
                    lastParent = parent;
                    groundMover = GetComponentInParent<GroundMover>();
                }
            }

            float dt = Time.deltaTime;
            // Movement delta for this frame.
            Vector3 delta = transform.position - lastPosition;
            // Updated every frame, including airborne frames, so the next delta covers exactly one
            // frame rather than the whole time in the air.
            lastPosition = transform.position;

            // Movement direction.
            float distance = delta.magnitude;
            // The guard keeps a zero delta from being divided by zero, which would give NaN
            // components.
            if (distance > 0f)
                delta /= distance;
            // Speed in units per second, e.g. 0.05 units in a 0.02 s frame gives 2.5, which is at
            // or above the default minRunSpeed of 2.
            float speed = distance / dt;

            // A missing ground mover is handled like being airborne, so all movement bools are
            // cleared.
            if(groundMover != null && groundMover.IsOnGround)
            {
                if(useBlending)
                {
                    if(speed >= minWalkSpeed)
                    {
                        // In blending mode only the walk bool is used. Running is expressed
                        // through the blend float.
                        animator.SetBool(walkBoolParameter, true);
                        wasWalking = true;

                        if(speed >= minRunSpeed)
                        {
                            // A blend starts only when it is not already at full run, so staying
                            // fast at blend 1 sets nothing each frame.
                            if (blendValue < 1f && !isBlending)
                                isBlending = true;

                            if(isBlending)
                            {
                                // blendValue can overshoot 1 by up to one frame's step. It is
                                // snapped back to 1 on the following frame.
                                if (blendValue >= 1f)
                                {
                                    isBlending = false;
                                    blendValue = 1f;
                                }
                                else
                                {
                                    // The step is dt / blendTime, e.g. blendTime 1 at 60 fps adds
                                    // about 0.0167 per frame, so a full blend takes about one
                                    // second.
                                    blendValue += (Time.deltaTime) * (1f / blendTime);
                                    // Mathf.Lerp clamps its t to 0..1, so the parameter stays in
                                    // range even while blendValue overshoots.
                                    animator.SetFloat(blendFloatParameter, Mathf.Lerp(0f, 1f, blendValue));
                                }
                            }

                            // Playback scales against the run base speed, e.g. 4.5 / 3 gives 1.5.
                            // At 9 the ratio 3 is clamped to maxAnimationSpeed 2.5.
                            animator.speed = Mathf.Clamp(speed / runBaseSpeed, 0f, maxAnimationSpeed);
                        }
                        else if (speed < minRunSpeed)
                        {
                            if (blendValue > 0f && !isBlending)
                                isBlending = true;

                            if (isBlending)
                            {
                                if (blendValue <= 0f)
                                {
                                    isBlending = false;
                                    blendValue = 0f;
                                }
                                else
                                {
                                    blendValue -= (Time.deltaTime) * (1f / blendTime);
                                    animator.SetFloat(blendFloatParameter, Mathf.Lerp(0f, 1f, blendValue));
                                }
                            }

                            animator.speed = Mathf.Clamp(speed / walkBaseSpeed, 0f, maxAnimationSpeed);
                        }
                    }
                    else
                    {
                        // Below walk speed the blend keeps decaying without the isBlending flag.
                        // Lerp clamps any value that goes below zero.
                        if(blendValue > 0f)
                        {
                            blendValue -= (Time.deltaTime) * (1f / blendTime);
                            animator.SetFloat(blendFloatParameter, Mathf.Lerp(0f, 1f, blendValue));
                        }

                        animator.SetBool(walkBoolParameter, false);
                        // Playback speed is reset so idle animations play at normal rate.
                        animator.speed = 1f;
                    }
                }
                else
                {
                    // Minimum walk speed (at least way)
                    if (speed >= minWalkSpeed)
                    {
                        if(allowRun)
                        {
                           // Outside blending mode, wasWalking and wasRunning are never both set.
                           // This branch order picks the current state.
                           if(wasWalking)
                            {
                                // We currently are walking.
                                if(speed >= minRunSpeed)
                                {
                                    speedKeptTimer += dt;
                                    if(speedKeptTimer > safeTime)
                                    {
                                        wasRunning = true;
                                        wasWalking = false;
                                        speedKeptTimer = 0f;

                                        // Speed is reset on the switch. Scaling for the new state
                                        // resumes on the next frame through the state's else
                                        // branch.
                                        animator.speed = 1f;
                                        animator.SetBool(runBoolParameter, true);
                                        animator.SetBool(walkBoolParameter, false);
                                    }
                                }
                                else
                                {
                                    speedKeptTimer = 0f;
                                    animator.speed = speed / walkBaseSpeed;
                                }
                            }
                           else if(wasRunning)
                            {
                                // We currently are running.
                                if (speed < minRunSpeed)
                                {
                                    // Same hysteresis in reverse: speed must stay below
                                    // minRunSpeed for longer than safeTime before dropping to
                                    // walk.
                                    speedKeptTimer += dt;
                                    if (speedKeptTimer > safeTime)
                                    {
                                        wasRunning = false;
                                        wasWalking = true;
                                        speedKeptTimer = 0f;

                                        animator.speed = 1f;
                                        animator.SetBool(runBoolParameter, false);
                                        animator.SetBool(walkBoolParameter, true);
                                    }
                                }
                                else
                                {
                                    speedKeptTimer = 0f;
                                    animator.speed = speed / runBaseSpeed;
                                }
                           }
                            else
                           {
                                // We probably just have started moving.
                                speedKeptTimer = 0f;
                                // Walking or running
                                if (speed >= minRunSpeed)
                                {
                                    // The first moving frame picks walk or run directly, without
                                    // waiting for safeTime.
                                    wasRunning = true;
                                    animator.SetBool(runBoolParameter, true);
                                }
                                else
                                {
                                    wasWalking = true;
                                    animator.SetBool(walkBoolParameter, true);
                                }
                           }
                        }
                        else
                        {
                            // We don't allow running, only walking.
                            if (!wasWalking)
                            {
                                // The bool is set only on entering walk, so it is not resent every
                                // frame.
                                wasWalking = true;
                                animator.SetBool(walkBoolParameter, true);
                            }
                            animator.speed = speed / walkBaseSpeed;
                        }
                    }
                    else
                    {
                        // If we were walking, but suddenly stopped.
                        if(wasWalking || wasRunning)
                            animator.speed = 1f;
                        // Clearing both flags makes the next movement go through the fresh-start
                        // branch.
                        if (wasWalking)
                        {
                            wasWalking = false;
                            animator.SetBool(walkBoolParameter, false);
                        }
                        // If we were running, but suddenly stopped.
                        if(wasRunning)
                        {
                            wasRunning = false;
                            animator.SetBool(runBoolParameter, false);
                        }
                    }
                }
            }
            else
            {
                // If we were walking, but suddenly stopped.
                if (wasWalking || wasRunning)
                    animator.speed = 1f;
                // Leaving the ground clears the flags the same way as stopping, so landing
                // restarts from the fresh-start branch.
                if (wasWalking)
                {
                    wasWalking = false;
                    animator.SetBool(walkBoolParameter, false);
                }
                // If we were running, but suddenly stopped.
                if (wasRunning)
                {
                    wasRunning = false;
                    animator.SetBool(runBoolParameter, false);
                }
            }
        }

        /// <summary>
        /// Updates the rooholds position.
        /// </summary>
        /// <param name="position"></param>
        public void UpdatePosition(Vector3 position)
        {
            // Overwriting the stored position makes the next frame measure movement from here, so
            // a jump to this position is not read as speed.
            lastPosition = position;
        }
    }
}
