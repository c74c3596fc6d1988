/*
 * Moves an actor along a timed arc from its current position to a destination, as a script action
 * that spans several frames. OnExecuted captures the actor's transform and halts its NavMeshAgent,
 * its SplineFollower and an active GroundMover so they do not fight the scripted motion. It also
 * builds a three-point curve from start, a raised midpoint and end. Update then advances a timer
 * each frame, places the transform on the curve and optionally blends rotation. When the timer
 * reaches jumpTime, or when there is no transform, OnFinishedJump turns back on the GroundMover
 * this node switched off and marks the action done.
 */
namespace Movement.ScriptingNodes
{
    using CytaZa;

    using Components;

    using Splines;

    using UnityEngine;
    using UnityEngine.AI;

    [ScriptNode("Actions/Actors/Actor Jump", "Makes an actor jump to a desired position.")]
    public sealed class ActorJumpScriptAction : ScriptAction
    {
        [ScriptPort("actor", "The actor.")]
        InputPort<ScriptActor> actor = new();

        [ScriptPort("destination", "The jump destination.")]
        InputPort<Vector3> destination = new();

        [ScriptPort("ignoreRotation", "If rotation is ignored for this jump. If this is enabled, this action will not take control over the rotation.")]
        InputPort<bool> ignoreRotation = new(true);

        [ScriptPort("desiredRot", "The desired rotation.")]
        InputPort<Quaternion> desiredRot = new();

        [ScriptPort("jumpHeight", "The jump height.")]
        InputPort<float> jumpHeight = new(2f);

        [ScriptPort("jumpTime", "The jump time (in seconds).")]
        [AllowOnlyPositive]
        InputPort<float> jumpTime = new(1f);

        /// <summary>
        /// Transform being moved; Update treats non-null as a jump in progress, and OnFinishedJump
        /// and OnDeinit clear it.
        /// </summary>
        Transform tmpTransform;
        /// <summary>
        /// Jump duration read once in OnExecuted, so port changes during the jump have no effect;
        /// tmpTimer below is the elapsed time.
        /// </summary>
        float tmpTime;
        float tmpTimer;
        QuadraticBezierCurve jumpCurve;
        bool useRotation;

        Quaternion fromRot = Quaternion.identity;
        Quaternion toRot = Quaternion.identity;

        /// <summary>
        /// Holds the GroundMover only if this node switched it off, so OnFinishedJump re-enables
        /// just that one and never turns on a mover that was already inactive.
        /// </summary>
        GroundMover deactivatedGroundMover = null;

        protected override void OnInit(bool stage)
        {
            deactivatedGroundMover = null;
            base.OnInit(stage);
        }

        protected override void OnDeinit(bool stage)
        {
            tmpTransform = null;
            deactivatedGroundMover = null;
            base.OnDeinit(stage);
        }

        protected override void OnExecuted()
        {
            var actor = this.actor.GetValue();
            if (actor != null && actor.Transform)
            {
                tmpTransform = actor.Transform;

                tmpTime = jumpTime.GetValue();
                tmpTimer = 0f;

                // The agent is stopped and stops writing position, rotation and up axis, so the
                // per-frame transform writes in Update are not overwritten by it.
                var navAgent = actor.GetComponent<NavMeshAgent>();
                if (navAgent != null)
                {
                    navAgent.isStopped = true;
                    navAgent.updatePosition = false;
                    navAgent.updateRotation = false;
                    navAgent.updateUpAxis = false;
                }

                var follower = actor.GetComponent<SplineFollower>();
                if (follower != null)
                {
                    follower.StopMoving();
                }

                var mover = actor.GetComponent<GroundMover>();
                if (mover != null && mover.IsActive)
                {
                    deactivatedGroundMover = mover;
                    mover.IsActive = false;
                }

                // ignoreRotation defaults to true, so rotation is left alone unless that port is
                // set to false.
                useRotation = !ignoreRotation.GetValue();
                if (useRotation)
                {
                    fromRot = tmpTransform.rotation;
                    toRot = desiredRot.GetValue();
                }

                var start = tmpTransform.position;
                var end = destination.GetValue();
                // The control point is raised by twice jumpHeight; if Evaluate is the standard
                // quadratic Bezier, the curve at t = 0.5 reaches only half the control point's
                // offset. Example: start and end at y = 0 with jumpHeight 2 give a control point
                // at y = 4 and a peak at y = 2.
                var mid = Vector3.Lerp(start, end, 0.5f) + new Vector3(0f, jumpHeight * 2f, 0f);

                jumpCurve = new QuadraticBezierCurve(start, mid, end);
            }
            else
            {
                SetAsDone();
            }
        }

        public override void Update(float dt)
        {
            if (tmpTransform != null)
            {
                tmpTimer += dt;
                // t runs from 0 toward 1; for example, jumpTime 1 and 0.25 s elapsed give t =
                // 0.25. A jumpTime of 0 never reaches the division, because tmpTimer is already at
                // least 0 on the first Update and lands in the else branch.
                if (tmpTimer < tmpTime)
                {
                    float t = tmpTimer / tmpTime;
                    var pos = jumpCurve.Evaluate(t);
                    tmpTransform.position = pos;

                    if (useRotation)
                    {
                        tmpTransform.rotation = Quaternion.Lerp(fromRot, toRot, t);
                    }
                }
                else
                {
                    // The last step snaps to the exact curve end and target rotation rather than
                    // the last partial t, so the actor lands on the destination even when dt
                    // overshoots.
                    var pos = jumpCurve.Evaluate(1f);
                    tmpTransform.position = pos;

                    if (useRotation)
                    {
                        tmpTransform.rotation = Quaternion.Lerp(fromRot, toRot, 1f);
                    }

                    OnFinishedJump();
                }
            }
            else
            {
                // Reached when OnExecuted found no usable actor or transform, or after
                // tmpTransform has been cleared.
                OnFinishedJump();
            }

            base.Update(dt);
        }

        /// <summary>
        /// Clearing tmpTransform makes any later Update come straight back here instead of moving
        /// the transform again.
        /// </summary>
        void OnFinishedJump()
        {
            if (deactivatedGroundMover != null)
            {
                deactivatedGroundMover.IsActive = true;
            }

            deactivatedGroundMover = null;
            tmpTransform = null;
            SetAsDone();
        }
    }
}
