/*
 * Eases a 2D position toward a target with Vector2.SmoothDamp, keeping the running velocity in an
 * optional script variable between executions, then marks the node done.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Vector2/Vector2 Smooth Damping",
        "Moves between two 2D positions smoothly.",
        UnityDocsFunction = "Vector2.SmoothDamp")]
    internal sealed class Vec2SmoothDampScriptAction : ScriptAction
    {
        [ScriptPort("current", "The current 2D position.")]
        private InputPort<Vector2> current = new InputPort<Vector2>();
        [ScriptPort("target", "The target 2D position.")]
        private InputPort<Vector2> target = new InputPort<Vector2>();

        [ScriptPort("velocityVar", "The velocity variable.")]
        private InputPort<ScriptVariable<Vector2>> velocityVariable = new InputPort<ScriptVariable<Vector2>>();

        [ScriptPort("smoothTime", "The approximate time it takes to finish the transition.")]
        private InputPort<float> smoothTime = new InputPort<float>();

        [ScriptPort("result", "The resulting 2D position.")]
        private OutputPort<Vector2> result = new OutputPort<Vector2>();

        protected override void OnExecuted()
        {
            ScriptVariable<Vector2> velocity = velocityVariable.GetValue();
            // Without a variable the velocity starts at zero on every execution and is discarded
            // afterward, so no momentum carries over.
            Vector2 vel = velocity != null ? velocity.Value : Vector2.zero;

            // Infinity removes any speed cap, and Time.deltaTime makes each step depend on the
            // current frame's duration.
            result.Value = Vector2.SmoothDamp(current, target, ref vel, smoothTime, Mathf.Infinity, Time.deltaTime);

            if (velocity != null)
            {
                // Written back after SmoothDamp updated the local copy, so the next execution
                // continues from this velocity.
                velocity.Value = vel;
            }

            SetAsDone();
        }
    }
}
