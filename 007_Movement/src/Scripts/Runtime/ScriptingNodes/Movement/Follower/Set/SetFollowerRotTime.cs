/*
 * Writes the rotTime port value to a SplineFollower's RotationTime and completes in one step; with
 * no follower it changes nothing but still completes.
 */
namespace Movement.ScriptingNodes
{
    using CytaZa;

    using Components;

    [ScriptNode("Actions/Movement/Follower/Set/Set Follower RotTime", "Sets the rotation time of a spline follower.")]
    public class SetFollowerRotTime : ScriptAction
    {
        [ScriptPort("follower", "The spline follower.")]
        InputPort<SplineFollower> follower = new();

        /// <summary>
        /// Defaults to 0.4 and carries AllowOnlyPositive; OnExecuted copies the value as read.
        /// </summary>
        [ScriptPort("rotTime", "The rotation time of the spline follower.")]
        [AllowOnlyPositive]
        InputPort<float> rotTime = new(0.4f);

        protected override void OnExecuted()
        {
            var follower = this.follower.GetValue();
            float rotTime = this.rotTime.GetValue();

            if (follower != null)
            {
                follower.RotationTime = rotTime;
            }

            SetAsDone();
        }
    }
}
