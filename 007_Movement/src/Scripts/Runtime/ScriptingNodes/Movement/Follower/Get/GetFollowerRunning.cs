/*
 * Copies a SplineFollower's IsRunning state to an output port and completes in one step.
 */
namespace Movement.ScriptingNodes
{
    using CytaZa;

    using Components;

    [ScriptNode("Actions/Movement/Follower/Get/Get Follower Running", "Gets the running state of a spline follower.")]
    public sealed class GetFollowerRunning : ScriptAction
    {
        [ScriptPort("follower", "The spline follower.")]
        InputPort<SplineFollower> follower = new();

        [ScriptPort("isRunning", "The running state of the spline follower.")]
        OutputPort<bool> isRunning = new();

        protected override void OnExecuted()
        {
            var follower = this.follower.GetValue();
            if (follower != null)
            {
                isRunning.Value = follower.IsRunning;
            }
            else
            {
                // A missing follower reports false, which downstream logic sees the same as a
                // stopped follower.
                isRunning.Value = false;
            }

            SetAsDone();
        }
    }
}
