using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Float/Float Lerp", "Makes a linear interpolation between two floating point values.", UnityDocsFunction = "Mathf.Lerp")]
    public class FloatLerpScriptAction : ScriptAction
    {
        /// <summary>
        /// The first float.
        /// </summary>
        [ScriptPort("from", "The float to interpolate from.")]
        private readonly InputPort<float> inputA = new InputPort<float>();

        /// <summary>
        /// The second float.
        /// </summary>
        [ScriptPort("to", "The float to interpolate to.")]
        private readonly InputPort<float> inputB = new InputPort<float>();

        /// <summary>
        /// The interpolation factor.
        /// </summary>
        [Range(0, 1)]
        [ScriptPort("t", "The fraction (between 0 and 1).")]
        private readonly InputPort<float> t = new InputPort<float>();

        /// <summary>
        /// The resulting float.
        /// </summary>
        [ScriptPort("result", "The resulting value.")]
        private readonly OutputPort<float> result = new OutputPort<float>();

        /// <summary>
        /// Called when the node is executed.
        /// </summary>
        protected override void OnExecuted()
        {
            float a = inputA.GetValue();
            float b = inputB.GetValue();
            float amount = Mathf.Clamp01(t.GetValue());

            result.Value = Mathf.Lerp(a, b, amount);

            SetAsDone();
        }
    }
}
