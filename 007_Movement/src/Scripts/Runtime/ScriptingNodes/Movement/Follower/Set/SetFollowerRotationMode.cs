/*
 * Writes the rotMode port value to a SplineFollower's RotationMode and completes in one step; with
 * no follower it changes nothing but still completes.
 */
namespace Movement.ScriptingNodes
{
    using CytaZa;

    using Components;

    [ScriptNode("Actions/Movement/Follower/Set/Set Follower RotMode", "Sets the rotation mode of a spline follower.")]
    public class SetFollowerRotMode : ScriptAction
    {
        [ScriptPort("follower", "The spline follower.")]
        InputPort<SplineFollower> follower = new();

        /// <summary>
        /// Defaults to the Forward member of SplineFollower.RotationModes.
        /// </summary>
        [ScriptPort("rotMode", "The rotation mode of the spline follower.")]
        InputPort<SplineFollower.RotationModes> rotMode = new(SplineFollower.RotationModes.Forward);

        protected override void OnExecuted()
        {
            var follower = this.follower.GetValue();
            var rotMode = this.rotMode.GetValue();
            if (follower != null)
            {
                follower.RotationMode = rotMode;
            }

            SetAsDone();
        }
    }
}
