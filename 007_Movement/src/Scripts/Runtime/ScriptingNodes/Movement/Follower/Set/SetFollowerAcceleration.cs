/*
 * Writes the acceleration port value to a SplineFollower's Acceleration and completes in one step;
 * with no follower it changes nothing but still completes.
 */
namespace Movement.ScriptingNodes
{
    using CytaZa;

    using Components;

    using UnityEngine;

    [ScriptNode("Actions/Movement/Follower/Set/Set Follower Acceleration", "Sets the acceleration of a spline follower.")]
    public class SetFollowerAcceleration : ScriptAction
    {
        [ScriptPort("follower", "The spline follower.")]
        InputPort<SplineFollower> follower = new();

        /// <summary>
        /// Defaults to 1 and carries AllowOnlyPositive; OnExecuted passes the value to the follower
        /// as read.
        /// </summary>
        [ScriptPort("acceleration", "The acceleration of the spline follower.")]
        [AllowOnlyPositive]
        InputPort<float> acceleration = new(1f);

        protected override void OnExecuted()
        {
            var follower = this.follower.GetValue();
            float acceleration = this.acceleration.GetValue();

            if (follower != null)
            {
                follower.Acceleration = acceleration;
            }

            SetAsDone();
        }
    }
}
