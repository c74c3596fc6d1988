/*
 * Starts an actor moving along a spline and keeps the action running until that movement stops.
 * OnExecuted gets or adds a SplineFollower on the actor, copies the port values onto it and calls
 * StartMoving. Update polls the stored follower's IsRunning and marks the action done once it
 * turns false. A missing actor or spline ends the action at once.
 */
namespace Movement.ScriptingNodes
{
    using CytaZa;

    using Components;

    using UnityEngine;

    [ScriptNode("Actions/Actors/Actor Move Spline", "Makes an actor move along a specified spline with settings.")]
    public sealed class ActorMoveSpline : ScriptAction
    {
        [ScriptPort("actor", "The actor.")]
        InputPort<ScriptActor> actor = new();

        [ScriptPort("spline", "The spline to follow.")]
        InputPort<SplineBehaviour> spline = new();

        [ScriptPort("lookAt", "The look at spline to follow.")]
        [AllowNull]
        InputPort<SplineBehaviour> lookAt = new();

        [ScriptPort("speed", "The speed to move at.")]
        InputPort<float> speed = new(1f);

        [ScriptPort("startTime", "The spline time to start moving at.")]
        [Range(0f, 1f)]
        InputPort<float> startTime = new(0f);

        /// <summary>
        /// Follower started by OnExecuted; it stays null if the inputs were missing, and Update
        /// then also finishes.
        /// </summary>
        SplineFollower usedFollower;

        protected override void OnExecuted()
        {
            var actor = this.actor.GetValue();
            var spline = this.spline.GetValue();
            var lookAt = this.lookAt.GetValue();
            float speed = this.speed.GetValue();
            float startTime = this.startTime.GetValue();

            if (actor != null && spline != null)
            {
                usedFollower = actor.GetOrAddComponent<SplineFollower>();
                usedFollower.Spline = spline;
                // lookAt may be null (AllowNull), which replaces any look-at spline the follower
                // had before.
                usedFollower.LookAtSpline = lookAt;
                usedFollower.Speed = speed;
                // The start time is set before StartMoving so that movement begins there; the
                // port's Range attribute bounds it to 0 through 1.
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
