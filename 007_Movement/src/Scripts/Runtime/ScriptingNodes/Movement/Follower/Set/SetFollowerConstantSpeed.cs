/*
 * Writes the constantSpeed port value to a SplineFollower and completes in one step; with no
 * follower it changes nothing but still completes.
 */
namespace Movement.ScriptingNodes
{
    using CytaZa;

    using Components;

    using UnityEngine;

    [ScriptNode("Actions/Movement/Follower/Set/Set Follower ConstantSpeed", "Sets the constant speed state of a spline follower.")]
    public class SetFollowerConstantSpeed : ScriptAction
    {
        [ScriptPort("follower", "The spline follower.")]
        InputPort<SplineFollower> follower = new();

        /// <summary>
        /// Defaults to false, so leaving this port at its default turns constant speed off on the
        /// follower.
        /// </summary>
        [ScriptPort("constantSpeed", "The constant speed state of the spline follower.")]
        InputPort<bool> constantSpeed = new(false);

        protected override void OnExecuted()
        {
            var follower = this.follower.GetValue();
            bool constantSpeed = this.constantSpeed.GetValue();

            if (follower != null)
            {
                follower.ConstantSpeed = constantSpeed;
            }

            SetAsDone();
        }
    }
}
