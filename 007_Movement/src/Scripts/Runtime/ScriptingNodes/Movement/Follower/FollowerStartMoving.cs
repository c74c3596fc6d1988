/*
 * Starts a SplineFollower with its current settings and either finishes at once or, when
 * blockUntilReach is set, stays running until the follower stops. Only the blocking path stores
 * the follower for Update, which polls IsRunning each frame.
 */
namespace Movement.ScriptingNodes
{
    using CytaZa;

    using Components;

    [ScriptNode("Actions/Movement/Follower/Follower Start Moving", "Makes a spline follower start moving.")]
    public class FollowerStartMoving : ScriptAction
    {
        [ScriptPort("follower", "The spline follower.")]
        InputPort<SplineFollower> follower = new();
        
        [ScriptPort("blockUntilReach", "If this node will keep executing until the spline follower reached it's destination.")]
        InputPort<bool> blockUntilReach = new(false);

        /// <summary>
        /// Set only in the blocking branch; while it is null, Update finishes at once.
        /// </summary>
        SplineFollower usedFollower;

        protected override void OnExecuted()
        {
            var follower = this.follower.GetValue();
            bool blockUntilReach = this.blockUntilReach.GetValue();

            if (follower != null)
            {
                // With blockUntilReach false, StartMoving and SetAsDone run in the same call; with
                // it true, SetAsDone waits until Update sees IsRunning become false.
                if (blockUntilReach)
                {
                    usedFollower = follower;
                    usedFollower.StartMoving();
                }
                else
                {
                    follower.StartMoving();
                    SetAsDone();
                }
            }
            else
            {
                SetAsDone();
            }
        }

        public override void Update(float dt)
        {
            if (usedFollower != null)
            {
                if (!usedFollower.IsRunning)
                {
                    SetAsDone();
                    return;
                }
            }
            else
            {
                SetAsDone();
            }
        }
    }
}
