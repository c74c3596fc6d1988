/*
 * Writes the speed port value to a SplineFollower's Speed and completes in one step; with no
 * follower it changes nothing but still completes.
 */
namespace Movement.ScriptingNodes
{
    using CytaZa;

    using Components;

    using UnityEngine;

    [ScriptNode("Actions/Movement/Follower/Set/Set Follower Speed", "Sets the speed of a spline follower.")]
    public class SetFollowerSpeed : ScriptAction
    {
        [ScriptPort("follower", "The spline follower.")]
        InputPort<SplineFollower> follower = new();

        /// <summary>
        /// Defaults to 1; OnExecuted writes it whether or not the follower is currently running.
        /// </summary>
        [ScriptPort("speed", "The speed of the spline follower.")]
        InputPort<float> speed = new(1f);

        protected override void OnExecuted()
        {
            var follower = this.follower.GetValue();
            float speed = this.speed.GetValue();

            if (follower != null)
            {
                follower.Speed = speed;
            }

            SetAsDone();
        }
    }
}
