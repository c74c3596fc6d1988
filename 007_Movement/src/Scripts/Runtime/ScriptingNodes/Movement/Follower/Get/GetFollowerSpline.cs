/*
 * Copies the spline a SplineFollower is set to follow to an output port and completes in one step.
 */
namespace Movement.ScriptingNodes
{
    using CytaZa;

    using Components;

    [ScriptNode("Actions/Movement/Follower/Get/Get Follower Spline", "Gets the spline of a spline follower.")]
    public sealed class GetFollowerSpline : ScriptAction
    {
        [ScriptPort("follower", "The spline follower.")]
        InputPort<SplineFollower> follower = new();

        [ScriptPort("spline", "The spline of the spline follower.")]
        OutputPort<SplineBehaviour> spline = new();

        protected override void OnExecuted()
        {
            var follower = this.follower.GetValue();
            if (follower != null)
            {
                spline.Value = follower.Spline;
            }
            else
            {
                // A null output means either no follower or a follower with no spline assigned.
                spline.Value = null;
            }

            SetAsDone();
        }
    }
}
