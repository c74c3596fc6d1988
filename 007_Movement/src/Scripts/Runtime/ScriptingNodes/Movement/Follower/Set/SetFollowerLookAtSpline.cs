/*
 * Writes the lookAt port value to a SplineFollower's LookAtSpline and completes in one step; with
 * no follower it changes nothing but still completes.
 */
namespace Movement.ScriptingNodes
{
    using CytaZa;

    using Components;

    [ScriptNode("Actions/Movement/Follower/Set/Set Follower LookAt", "Sets the look at spline of a spline follower.")]
    public class SetFollowerLookAtSpline : ScriptAction
    {
        [ScriptPort("follower", "The spline follower.")]
        InputPort<SplineFollower> follower = new();

        /// <summary>
        /// AllowNull lets this be null, and assigning null removes the follower's current look-at
        /// spline.
        /// </summary>
        [ScriptPort("lookAt", "The look at spline of the spline follower.")]
        [AllowNull]
        InputPort<SplineBehaviour> lookAt = new();

        protected override void OnExecuted()
        {
            var follower = this.follower.GetValue();
            var lookAt = this.lookAt.GetValue();

            if (follower != null)
            {
                follower.LookAtSpline = lookAt;
            }

            SetAsDone();
        }
    }
}
