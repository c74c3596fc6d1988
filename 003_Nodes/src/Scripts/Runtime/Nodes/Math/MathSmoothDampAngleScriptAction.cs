/*
 * Moves an angle in degrees smoothly toward a target angle, one frame's step per execution. The
 * damping velocity persists between runs in an optional float script variable.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Float/Math Smooth Angle Damping", "Moves between two angles smoothly.", UnityDocsFunction = "Mathf.SmoothDampAngle")]
    internal sealed class MathSmoothDampAngleScriptAction : ScriptAction
    {
        [ScriptPort("current", "The current angle in degrees.")]
        private InputPort<float> current = new InputPort<float>();

        [ScriptPort("target", "The target angle in degrees.")]
        private InputPort<float> target = new InputPort<float>();

        [ScriptPort("velocityVar", "The velocity variable.")]
        private InputPort<ScriptVariable<float>> velocityVariable = new InputPort<ScriptVariable<float>>();

        [ScriptPort("smoothTime", "The approximate time it takes to finish the transition.")]
        private InputPort<float> smoothTime = new InputPort<float>();

        [ScriptPort("result", "The resulting angle.")]
        private OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            var velVarResult = velocityVariable.GetValue();
            // With no variable connected, the velocity starts at 0 on every execution.
            float velocity = velVarResult != null ? velVarResult.Value : 0f;
            // SmoothDampAngle updates velocity through ref, and this overload uses Time.deltaTime
            // as the step.
            result.Value = Mathf.SmoothDampAngle(current, target, ref velocity, smoothTime);

            // Writes the new velocity back to the variable, so the next execution continues the
            // same motion. Without this write, each run would restart from a standstill.
            if (velVarResult != null)
            {
                velVarResult.Value = velocity;
            }
            SetAsDone();
        }
    }
}
