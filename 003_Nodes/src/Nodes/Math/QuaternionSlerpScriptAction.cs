/*
 * Spherically interpolates between two rotations by a fraction and outputs the blend, then marks
 * the node done.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Quaternion/Quaternion Slerp",
        "Makes a spherical interpolation of two quaternions.",
        UnityDocsFunction = "Quaternion.Slerp")]
    internal sealed class QuaternionSlerpScriptAction : ScriptAction
    {
        [ScriptPort("from", "The quaternion to interpolate from.")]
        private InputPort<Quaternion> inputA = new InputPort<Quaternion>(Quaternion.identity);
        [ScriptPort("to", "The quaternion to interpolate to.")]
        private InputPort<Quaternion> inputB = new InputPort<Quaternion>(Quaternion.identity);
        [Range(0.0f, 1.0f)]
        [ScriptPort("t", "The fraction (between 0 and 1).")]
        private InputPort<float> t = new InputPort<float>();
        [ScriptPort("result", "The resulting quaternion.")]
        private OutputPort<Quaternion> result = new OutputPort<Quaternion>();

        protected override void OnExecuted()
        {
            var a = inputA.GetValue();
            var b = inputB.GetValue();
            // Clamping here keeps the fraction in 0..1 whatever value arrives; 1.5 becomes 1 and
            // returns the target rotation exactly.
            var fraction = Mathf.Clamp01(t.GetValue());
            result.Value = Quaternion.Slerp(a, b, fraction);
            SetAsDone();
        }
    }
}
