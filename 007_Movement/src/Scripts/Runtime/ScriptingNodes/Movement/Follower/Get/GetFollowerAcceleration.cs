/*
 * Copies a SplineFollower's Acceleration to an output port and completes in one step.
 */
namespace Movement.ScriptingNodes
{
    using CytaZa;

    using Components;

    [ScriptNode("Actions/Movement/Follower/Get/Get Follower Acceleration", "Gets the acceleration of a spline follower.")]
    public sealed class GetFollowerAcceleration : ScriptAction
    {
        [ScriptPort("follower", "The spline follower.")]
        InputPort<SplineFollower> follower = new();

        [ScriptPort("acceleration", "The acceleration of the spline follower.")]
        OutputPort<float> acceleration = new();

        protected override void OnExecuted()
        {
            var follower = this.follower.GetValue();
            if (follower != null)
            {
                acceleration.Value = follower.Acceleration;
            }
            else
            {
                // With no follower the output is set to 0 rather than left at an earlier value, so
                // downstream nodes cannot tell a missing follower from a zero acceleration.
                acceleration.Value = 0f;
            }

            SetAsDone();
        }
    }
}
