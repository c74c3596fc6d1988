/*
 * Teleports an actor to a position in one step by passing the new position to each movement
 * component it has (NavMeshAgent, GroundMover and MovementAnimator) rather than only moving its
 * transform. Each component is optional and is skipped when absent.
 */
namespace Movement.ScriptingNodes
{
    using CytaZa;

    using Components;
    using UnityEngine;
    using UnityEngine.AI;

    [ScriptNode("Actions/Actors/Actor Warp", "Warps an actor to a specific position. Takes care of most movement issues.")]
    public sealed class ActorWarpScriptAction : ScriptAction
    {
        [ScriptPort("actor", "The actor to warp.")]
        InputPort<ScriptActor> actor = new();

        [ScriptPort("position", "The position to warp to.")]
        InputPort<Vector3> warpPos = new();

        protected override void OnExecuted()
        {
            var actor = this.actor.GetValue();
            if (actor != null)
            {
                var pos = warpPos.GetValue();

                var agent = actor.GetComponent<NavMeshAgent>();
                if (agent != null)
                {
                    agent.Warp(pos);
                }

                var gm = actor.GetComponent<GroundMover>();
                if (gm != null)
                {
                    gm.Warp(pos);
                }

                var animator = actor.GetComponent<MovementAnimator>();
                if (animator != null)
                {
                    animator.UpdatePosition(pos);
                }

            }

            // Finishes in the same call whether or not an actor was given.
            SetAsDone();
        }
    }
}
