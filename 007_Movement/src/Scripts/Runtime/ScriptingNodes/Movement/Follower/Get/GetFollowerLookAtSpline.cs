/*
 * Copies a SplineFollower's look-at spline to an output port and completes in one step.
 */
namespace Movement.ScriptingNodes
{
    using CytaZa;

    using Components;

    [ScriptNode("Actions/Movement/Follower/Get/Get Follower LookAt", "Gets the look at spline of a spline follower.")]
    public sealed class GetFollowerLookAtSpline : ScriptAction
    {
        [ScriptPort("follower", "The spline follower.")]
        InputPort<SplineFollower> follower = new();

        [ScriptPort("lookAt", "The look at spline of the spline follower.")]
        OutputPort<SplineBehaviour> lookAt = new();

        protected override void OnExecuted()
        {
            var follower = this.follower.GetValue();
            if (follower != null)
            {
                lookAt.Value = follower.LookAtSpline;
            }
            else
            {
                // A null output means either no follower or a follower without a look-at spline;
                // the two cases are not told apart.
                lookAt.Value = null;
            }

            SetAsDone();
        }
    }
}
