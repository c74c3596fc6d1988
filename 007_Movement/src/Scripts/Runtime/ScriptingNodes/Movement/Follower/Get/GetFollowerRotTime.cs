/*
 * Copies a SplineFollower's RotationTime to an output port and completes in one step.
 */
namespace Movement.ScriptingNodes
{
    using CytaZa;

    using Components;

    [ScriptNode("Actions/Movement/Follower/Get/Get Follower RotTime", "Gets the rotation time of a spline follower.")]
    public sealed class GetFollowerRotTime : ScriptAction
    {
        [ScriptPort("follower", "The spline follower.")]
        InputPort<SplineFollower> follower = new();

        [ScriptPort("rotTime", "The rotation time of the spline follower.")]
        OutputPort<float> rotTime = new();

        protected override void OnExecuted()
        {
            var follower = this.follower.GetValue();
            if (follower != null)
            {
                rotTime.Value = follower.RotationTime;
            }
            else
            {
                // With no follower the output becomes 0, overwriting any earlier value instead of
                // keeping it.
                rotTime.Value = 0f;
            }

            SetAsDone();
        }
    }
}
