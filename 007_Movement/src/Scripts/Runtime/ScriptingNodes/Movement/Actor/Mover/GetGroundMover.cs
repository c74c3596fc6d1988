/*
 * Outputs an actor's GroundMover in a single step, using GetOrAddComponent on the actor, and
 * writes null when no actor is connected.
 */
namespace Movement.ScriptingNodes
{
    using CytaZa;

    using Components;

    [ScriptNode("Actions/Actors/Get/Get Actor GroundMover", "Gets the ground mover of an actor.")]
    public sealed class GetActorGroundMover : ScriptAction
    {
        [ScriptPort("actor", "The actor.")]
        InputPort<ScriptActor> actor = new();

        [ScriptPort("groundMover", "The ground mover.")]
        OutputPort<GroundMover> mover = new();

        protected override void OnExecuted()
        {
            var actor = this.actor.GetValue();
            if (actor != null)
            {
                mover.Value = actor.GetOrAddComponent<GroundMover>();
            }
            else
            {
                // Clearing the output keeps a mover from an earlier run from reaching downstream
                // nodes.
                mover.Value = null;
            }

            SetAsDone();
        }
    }
}
