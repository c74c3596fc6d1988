/*
 * Points an existing SplineFollower at a spline with the given look-at spline, speed and start
 * time, starts it, and keeps the action running until the follower stops. Unlike the actor-based
 * variant it never adds a component, because the follower comes straight from the port. Update
 * polls IsRunning each frame and marks the action done when it turns false. A null follower or
 * spline ends the action immediately.
 */
namespace Movement.ScriptingNodes
{
    using CytaZa;

    using Components;

    using UnityEngine;

    [ScriptNode("Actions/Movement/Follower/Follower Move Spline", "Makes a spline follower move along a specified spline with settings.")]
    public class FollowerMoveSpline : ScriptAction
    {
        [ScriptPort("follower", "The spline follower.")]
        InputPort<SplineFollower> follower = new();

        [ScriptPort("spline", "The spline to follow.")]
        InputPort<SplineBehaviour> spline = new();

        [ScriptPort("lookAt", "The look at spline to follow.")]
        [AllowNull]
        InputPort<SplineBehaviour> lookAt = new();

        [ScriptPort("speed", "The speed to move at.")]
        InputPort<float> speed = new(1f);

        /// <summary>
        /// Unlike ActorMoveSpline, this port carries no Range attribute, and the value is written
        /// to SplineTime as read.
        /// </summary>
        [ScriptPort("startTime", "The spline time to start moving at.")]
        InputPort<float> startTime = new(0f);

        /// <summary>
        /// Null means OnExecuted never started a follower, and Update then just finishes.
        /// </summary>
        SplineFollower usedFollower;

        protected override void OnExecuted()
        {
            var follower = this.follower.GetValue();
            var spline = this.spline.GetValue();
            var lookAt = this.lookAt.GetValue();
            float speed = this.speed.GetValue();
            float startTime = this.startTime.GetValue();

            if (follower != null && spline != null)
            {
                usedFollower = follower;
                usedFollower.Spline = spline;
                usedFollower.LookAtSpline = lookAt;
                usedFollower.Speed = speed;
                usedFollower.SplineTime = startTime;

                usedFollower.StartMoving();
            }
            else
            {
                SetAsDone();
            }
        }

        public override void Update(float dt)
        {
            if (usedFollower != null)
            {
                if (!usedFollower.IsRunning)
                {
                    SetAsDone();
                    return;
                }
            }
            else
            {
                SetAsDone();
            }
        }
    }
}
