using UnityEngine;

namespace Movement.Components
{
    [AddComponentMenu("Movement/Ground Mover")]
    public sealed class GroundMover : MonoBehaviour
    {
        /// <summary>
        /// The distance the unit must be trying to get to before being allowed to mark it as ground.
        /// </summary>
        private const float SaveGroundDistance = 0.05f;

        /// <summary>
        /// The layers used for moving on as ground.
        /// </summary>
        [Tooltip("The layers used for moving on as ground.")]
        [SerializeField]
        private LayerMask groundLayers = ~0;
        /// <summary>
        /// If the layer of the game object is ignored from the ground layers. To avoid from raycasting on ourself.
        /// </summary>
        [Tooltip("If the layer of the game object is ignored from the ground layers. To avoid from raycasting on ourself.")]
        [SerializeField]
        private bool ignoreOurLayer = true;
        /// <summary>
        /// If the physics system is used.
        /// </summary>
        [Tooltip("If the physics system is used.")]
        [SerializeField]
        private bool usePhysics = false;
        /// <summary>
        /// If gravity is used.
        /// </summary>
        [Tooltip("If gravity is used.")]
        [SerializeField]
        private bool useGravity = true;
        /// <summary>
        /// If the ground mover is active. If not, this unity will be able to fly.
        /// </summary>
        [Tooltip("If the ground mover is active. If not, this unity will be able to fly.")]
        [SerializeField]
        private bool isActive = true;
        /// <summary>
        /// The maximum allowed velocity. Used for gravity.
        /// </summary>
        [Tooltip("The maximum allowed velocity. Used for gravity.")]
        [SerializeField]
        private float maximumVelocity = 10f;
        
        /// <summary>
        /// How far up we start the raycast at.
        /// </summary>
        [Tooltip("How far up we start the raycast at.")]
        [SerializeField]
        private float rayStartHeight = 0.1f;
        /// <summary>
        /// How far we raycast when detecting ground.
        /// </summary>
        [Tooltip("How far we raycast when detecting ground.")]
        [SerializeField]
        private float raycastDistance = 5f;
        /// <summary>
        /// The direction for the raycasts.
        /// </summary>
        [Tooltip("The direction for the raycasts.")]
        [SerializeField]
        private Vector3 raycastDirection = Vector3.down;
        /// <summary>
        /// The higher the amount, the more this unit will bounce on the ground.
        /// </summary>
        [Tooltip("The higher the amount, the more this unit will bounce on the ground.")]
        [Range(0f, 1f)]
        [SerializeField]
        private float bouncyness = 0f;

        /// <summary>
        /// How many units per second this unit interpolates when changing state.
        /// </summary>
        [Tooltip("How many units per second this unit interpolates when changing state.")]
        [SerializeField]
        private float interpolateUnitsPerSec = 5f;
        /// <summary>
        /// The maximum time for interpolation when changing state.
        /// </summary>
        [Tooltip("The maximum time for interpolation when changing state.")]
        [SerializeField]
        private float maxInterpolateTime = 2f;
        /// <summary>
        /// The curve used for interpolations.
        /// </summary>
        [Tooltip("The curve used for interpolations.")]
        [SerializeField]
        private AnimationCurve interpolationCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
        /// <summary>
        /// The last position of the unit.
        /// </summary>
        private Vector3 lastPosition = Vector3.zero;
        /// <summary>
        /// The position we last time swithced state on.
        /// </summary>
        private Vector3 lastStatePosition = Vector3.zero;
        /// <summary>
        /// The distance part of what Physics has as height calculated in points are we have a sphere collider defined.
        /// </summary>
        private Vector3 physicsOffset = Vector3.zero;
        /// <summary>
        /// The last position for a valid ground position.
        /// </summary>
        private Vector3 lastGroundPosition = Vector3.zero;

        /// <summary>
        /// The timer keeping track of how long this unit has been is the current state.
        /// </summary>
        private float inStateTimer = 0f;
        /// <summary>
        /// The time it takes to interpolate between changing state.
        /// </summary>
        private float interpolateTime = 0f;
        /// <summary>
        /// The speed the unit gets pulled towards the ground with.
        /// </summary>
        private float velocity = 0f;
        /// <summary>
        /// The rigidbody attached to this unit. Used when physics are active.
        /// </summary>
        private Rigidbody rigidbody = null;
        /// <summary>
        /// The collider attached to this unit. Used when physics are active.
        /// </summary>
        private Collider collider = null;
        /// <summary>
        /// Remembers if this unit was on the ground last frame.
        /// </summary>
        private bool wasOnGround = false;
        /// <summary>
        /// The gravity magnitude, cached at startup.
        /// </summary>
        private float gravityMagnitude = 9.82f;

        /// <summary>
        /// Setter and getter for the layers we use for moving as ground.
        /// </summary>
        public LayerMask GroundLayers
        {
            get { return groundLayers; }
            set
            {
                // We always remove our layer from the mask.
                groundLayers = value & ~(1 << gameObject.layer);
            }
        }
        /// <summary>
        /// Setter and getter for the using the physics system or not.
        /// </summary>
        public bool UsePhysics
        {
            get { return usePhysics; }
            set
            {
                if(usePhysics != value)
                {
                    usePhysics = value;
                    if (usePhysics)
                        InitializePhysics();
                }
            }
        }
        /// <summary>
        /// Setter and getter for usage of gravity.
        /// </summary>
        public bool UseGravity
        {
            get { return useGravity; }
            set { useGravity = value; }
        }
        /// <summary>
        /// Setter and getter for if this ground mover is active or not.
        /// </summary>
        public bool IsActive
        {
            get { return isActive; }
            set
            {
                if(isActive != value)
                {
                    isActive = value;
                    inStateTimer = 0f;
                    CalculateInterpolateTime();

                    if (isActive)
                        lastPosition = transform.position;
                }
            }
        }
        /// <summary>
        /// Setter and getter for the bounciness of this unit.
        /// </summary>
        public float Bouncyness
        {
            get { return bouncyness; }
            set { bouncyness = Mathf.Clamp01(value); }
        }
        /// <summary>
        /// Setter and getter for raycast distance.
        /// </summary>
        public float RaycastDistance
        {
            get { return raycastDistance; }
            set { raycastDistance = value; }
        }
        /// <summary>
        /// Setter and getter for raycast direction.
        /// </summary>
        public Vector3 RaycastDirection
        {
            get { return raycastDirection; }
            set { raycastDirection = value; }
        }

        /// <summary>
        /// Gets a value indicating whether this unit is on ground or not.
        /// </summary>
        public bool IsOnGround { get { return wasOnGround; } }
        /// <summary>
        /// Gets the physics offset calculated a startup when physics is active and a sphere collider is attached to thix unit.
        /// Used for calculating the height of the unit.
        /// </summary>
        public Vector3 PhysicsOffset { get { return physicsOffset; } }
        
        /// <summary>
        /// Initializes the physics for the unit.
        /// </summary>
        private void InitializePhysics()
        {
            if(collider is SphereCollider)
            {
                SphereCollider c = collider as SphereCollider;
                physicsOffset = c.center + (raycastDirection * c.radius);
            }
            else
            {
                physicsOffset = Vector3.zero;
            }
        }
        /// <summary>
        /// Calculates the new interpolation time by the last position of the unit.
        /// </summary>
        private void CalculateInterpolateTime()
        {
            float distance = Vector3.Distance(lastPosition, transform.position);
            interpolateTime = Mathf.Clamp(distance / interpolateUnitsPerSec, 0f, maxInterpolateTime);

            lastStatePosition = lastPosition;
        }
        
        /// <summary>
        /// Handles the initial starting information.
        /// </summary>
        private void Start()
        {
            rigidbody = GetComponent<Rigidbody>();
            collider = GetComponent<Collider>();

            if (ignoreOurLayer)
                groundLayers &= ~(1 << gameObject.layer);
            
            lastPosition = transform.position;

            if(usePhysics)
                InitializePhysics();

            gravityMagnitude = Physics.gravity.magnitude;
        }
        /// <summary>
        /// Handles updates to the grounding of this unit.
        /// </summary>
        private void Update()
        {
            if (!usePhysics)
            {
                float dt = Time.deltaTime;
                inStateTimer += dt;

                if (isActive)
                    UpdateGround(dt);
                else
                    UpdateAir(dt);

                lastPosition = transform.position;
            }
        }
        private void FixedUpdate()
        {
            if(usePhysics)
            {
                float dt = Time.fixedDeltaTime;
                inStateTimer += dt;

                if (isActive)
                    UpdateGroundPhysics(dt);

                lastPosition = rigidbody.position;
            }
        }
        /// <summary>
        /// Moves the unit to the specified position.
        /// </summary>
        /// <param name="position">The new position of the unit.</param>
        public void Warp(Vector3 position)
        {
            if (usePhysics)
                rigidbody.position = position;
            else
                transform.position = position;

            lastPosition = position;
        }
        
        /// <summary>
        /// Updates this unit when in air.
        /// </summary>
        /// <param name="dt">The time in seconds since last called.</param>
        private void UpdateAir(float dt)
        {
            if (inStateTimer < interpolateTime)
            {
                float i = inStateTimer / interpolateTime;
                float delta = Mathf.Clamp01(interpolationCurve.Evaluate(i));
                
                Vector3 position = transform.position;
                position.y = Mathf.Lerp(lastStatePosition.y, position.y, delta);
                transform.position = position;
            }
            wasOnGround = false;
        }
        /// <summary>
        /// Handles movement when on the ground.
        /// </summary>
        private void UpdateGround(float dt)
        {
            Vector3 groundPosition;
            if (GetGroundPosition(out groundPosition))
            {
                if (Vector3.Dot(groundPosition - lastPosition, Vector3.down) <= SaveGroundDistance)
                {
                    // Handling bouncyness.
                    if (!wasOnGround && bouncyness > 0f && useGravity)
                    {
                        velocity *= -bouncyness;
                        if (velocity > maximumVelocity)
                            velocity = maximumVelocity;
                        else if (velocity < -maximumVelocity)
                            velocity = -maximumVelocity;

                        if (Mathf.Abs(velocity) > 0.2f)
                        {
                            Vector3 position = groundPosition;
                            position.y = lastPosition.y + (velocity * dt);
                            transform.position = position;
                        }
                        else
                        {
                            velocity = 0f;
                            transform.position = groundPosition;
                        }
                    }
                    else
                    {
                        velocity = 0f;
                        transform.position = groundPosition;
                    }

                    wasOnGround = true;
                }
                else if (useGravity)
                {
                    velocity += Physics.gravity.y * dt;
                    if (velocity > maximumVelocity)
                        velocity = maximumVelocity;
                    else if (velocity < -maximumVelocity)
                        velocity = -maximumVelocity;

                    Vector3 position = transform.position;
                    position.y = lastPosition.y + (velocity * dt);
                    if (position.y < groundPosition.y)
                        position.y = groundPosition.y;
                    else
                        wasOnGround = false;
                    
                    transform.position = position;
                }
                else
                {
                    wasOnGround = false;
                }

                lastGroundPosition = groundPosition;
            }
            else
            {
                if (useGravity)
                {
                    // If we are allowed to use gravity, and are far enough above the last ground, pull the unit.
                    if (Vector3.Dot(lastGroundPosition - transform.position, Vector3.down) >= SaveGroundDistance)
                    {
                        wasOnGround = false;
                        
                        velocity += Physics.gravity.y * dt;
                        if (velocity > maximumVelocity)
                            velocity = maximumVelocity;
                        else if (velocity < -maximumVelocity)
                            velocity = -maximumVelocity;

                        Vector3 position = transform.position;
                        position.y = lastPosition.y + (velocity * dt);
                        transform.position = position;
                    }
                    else
                    {
                        // Handling bouncyness.
                        if (!wasOnGround && bouncyness > 0f && useGravity)
                        {
                            velocity *= -bouncyness;
                            if (velocity > maximumVelocity)
                                velocity = maximumVelocity;
                            else if (velocity < -maximumVelocity)
                                velocity = -maximumVelocity;

                            if(Mathf.Abs(velocity) > 0.2f)
                            {
                                Vector3 position = transform.position;
                                position.y = lastPosition.y + (velocity * dt);
                                transform.position = position;
                            }
                            else
                            {
                                velocity = 0f;
                                Vector3 position = transform.position;
                                position.y = lastGroundPosition.y;
                                transform.position = position;
                            }
                        }
                        else
                        {
                            velocity = 0f;
                            Vector3 position = transform.position;
                            position.y = lastGroundPosition.y;
                            transform.position = position;
                        }

                        wasOnGround = true;
                    }
                }
            }
        }
        /// <summary>
        /// Updates the ground when physics is on.
        /// </summary>
        /// <param name="dt">The time in seconds since last called.</param>
        private void UpdateGroundPhysics(float dt)
        {
            Vector3 groundPosition;
            if(GetGroundPosition(out groundPosition))
            {
                if (Vector3.Dot(groundPosition - transform.TransformPoint(physicsOffset), raycastDirection) <= SaveGroundDistance)
                {
                    wasOnGround = true;
                }
                else
                {
                    wasOnGround = false;
                    if (useGravity)
                        rigidbody.velocity += raycastDirection * gravityMagnitude * dt;
                }

                lastGroundPosition = groundPosition;
            }
            else
            {
                wasOnGround = false;
                if (Vector3.Dot(lastGroundPosition - transform.TransformPoint(physicsOffset), raycastDirection) >= 0f && useGravity)
                    rigidbody.velocity += raycastDirection * gravityMagnitude * dt;
            }
        }

        /// <summary>
        /// Attempts to get the ground position of this unit.
        /// </summary>
        /// <param name="groundPosition">The position of the ground.</param>
        /// <returns>False is no valid position was found, true otherwise.</returns>
        private bool GetGroundPosition(out Vector3 groundPosition)
        {
            RaycastHit hit;

            Vector3 position = transform.position - (raycastDirection * rayStartHeight);

            if (Physics.Raycast(position, raycastDirection, out hit, raycastDistance, groundLayers))
            {
                groundPosition = hit.point;
                return true;
            }

            groundPosition = Vector3.zero;
            return false;
        }
    }
}
