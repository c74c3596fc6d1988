/*
 * Moves a 2D position toward a target by at most a given distance per execution, writes the new
 * position and marks the node done.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Vector2/Vector2 Move Towards",
        "Moves between two 2D positions.",
        UnityDocsFunction = "Vector2.MoveTowards")]
    internal sealed class Vec2MoveTowardsScriptAction : ScriptAction
    {
        [ScriptPort("current", "The current 2D position.")]
        private InputPort<Vector2> current = new InputPort<Vector2>();
        [ScriptPort("target", "The target 2D position.")]
        private InputPort<Vector2> target = new InputPort<Vector2>();

        [AllowOnlyPositive]
        [ScriptPort("maxDistanceDelta", "The maximum distance to move this call.")]
        private InputPort<float> maxDistanceDelta = new InputPort<float>();

        [ScriptPort("result", "The resulting 2D position.")]
        private OutputPort<Vector2> result = new OutputPort<Vector2>();

        protected override void OnExecuted()
        {
            // The ports are passed where values are expected, so they convert implicitly; (0,0)
            // toward (10,0) with delta 3 gives (3,0), and a delta of 12 stops at (10,0) without
            // overshooting.
            result.Value = Vector2.MoveTowards(current, target, maxDistanceDelta);
            SetAsDone();
        }
    }
}
