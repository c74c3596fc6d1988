/*
 * Copies a SplineFollower's SplineTime to an output port and completes in one step.
 */
namespace Movement.ScriptingNodes
{
    using CytaZa;

    using Components;

    [ScriptNode("Actions/Movement/Follower/Get/Get Follower Time", "Gets the time of a spline follower.")]
    public sealed class GetFollowerTime : ScriptAction
    {
        [ScriptPort("follower", "The spline follower.")]
        InputPort<SplineFollower> follower = new();

        [ScriptPort("time", "The time of the spline follower.")]
        OutputPort<float> time = new();

        protected override void OnExecuted()
        {
            var follower = this.follower.GetValue();
            if (follower != null)
            {
                time.Value = follower.SplineTime;
            }
            else
            {
                // With no follower the output becomes 0, which is also a start-of-spline time, so
                // downstream nodes cannot tell the two apart.
                time.Value = 0f;
            }

            SetAsDone();
        }
    }
}
