/*
 * Copies a SplineFollower's Speed to an output port and completes in one step.
 */
namespace Movement.ScriptingNodes
{
    using CytaZa;

    using Components;

    [ScriptNode("Actions/Movement/Follower/Get/Get Follower Speed", "Gets the speed of a spline follower.")]
    public sealed class GetFollowerSpeed : ScriptAction
    {
        [ScriptPort("follower", "The spline follower.")]
        InputPort<SplineFollower> follower = new();

        [ScriptPort("speed", "The speed of the spline follower.")]
        OutputPort<float> speed = new();

        protected override void OnExecuted()
        {
            var follower = this.follower.GetValue();
            if (follower != null)
            {
                speed.Value = follower.Speed;
            }
            else
            {
                // With no follower the output becomes 0, indistinguishable from a follower set to
                // zero speed.
                speed.Value = 0f;
            }

            SetAsDone();
        }
    }
}
