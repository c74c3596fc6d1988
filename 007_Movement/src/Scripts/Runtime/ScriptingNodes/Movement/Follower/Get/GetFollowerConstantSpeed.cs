/*
 * Copies whether a SplineFollower uses constant speed to an output port and completes in one step.
 */
namespace Movement.ScriptingNodes
{
    using CytaZa;

    using Components;

    [ScriptNode("Actions/Movement/Follower/Get/Get Follower ConstantSpeed", "Gets the constant speed state of a spline follower.")]
    public sealed class GetFollowerConstantSpeed : ScriptAction
    {
        [ScriptPort("follower", "The spline follower.")]
        InputPort<SplineFollower> follower = new();

        [ScriptPort("constantSpeed", "The constant speed state of the spline follower.")]
        OutputPort<bool> constantSpeed = new();

        protected override void OnExecuted()
        {
            var follower = this.follower.GetValue();
            if (follower != null)
            {
                constantSpeed.Value = follower.ConstantSpeed;
            }
            else
            {
                // A null follower reports false, the same as a follower with constant speed off,
                // and it overwrites any value from an earlier run.
                constantSpeed.Value = false;
            }

            SetAsDone();
        }
    }
}
