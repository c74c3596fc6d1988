/*
 * Calls StopMoving on a SplineFollower if one is connected and finishes in the same call; a null
 * follower just completes with no effect.
 */
namespace Movement.ScriptingNodes
{ 
    using CytaZa;

    using Components;

    [ScriptNode("Actions/Movement/Follower/Follower Stop Moving", "Makes a spline follower stop moving.")]
    public class FollowerStopMoving : ScriptAction
    {
        [ScriptPort("follower", "The spline follower.")]
        InputPort<SplineFollower> follower = new();

        protected override void OnExecuted()
        {
            var follower = this.follower.GetValue();

            if (follower != null)
            {
                follower.StopMoving();
            }

            SetAsDone();
        }
    }
}
