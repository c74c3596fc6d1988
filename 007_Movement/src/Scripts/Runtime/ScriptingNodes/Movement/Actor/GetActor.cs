/*
 * Outputs an actor's SplineFollower in a single step, using GetOrAddComponent on the actor, and
 * writes null when no actor is connected.
 */
namespace Movement.ScriptingNodes
{
    using CytaZa;

    using Components;

    [ScriptNode("Actions/Actors/Get/Get Actor Follower", "Gets the spline follower of an actor.")]
    public sealed class GetActorFollower : ScriptAction
    {
        [ScriptPort("actor", "The actor.")]
        InputPort<ScriptActor> actor = new();

        [ScriptPort("follower", "The spline follower.")]
        OutputPort<SplineFollower> follower = new();


        protected override void OnExecuted()
        {
            var actor = this.actor.GetValue();
            if (actor != null)
            {
                follower.Value = actor.GetOrAddComponent<SplineFollower>();
            }
            else
            {
                // Clearing the output keeps a follower from an earlier run from reaching
                // downstream nodes.
                follower.Value = null;
            }

            SetAsDone();
        }
    }
}
