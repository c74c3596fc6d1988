/*
 * Interpolates linearly between two floats by the fraction t and marks the node done. For example,
 * from 2 to 10 with t = 0.25 gives 4.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Float/Math Lerp", "Makes a linear interpolation between two floating point values.", UnityDocsFunction = "Mathf.Lerp", OldClassFullName = "CytaZa.FloatLerpScriptAction")]
    internal sealed class MathLerpScriptAction : ScriptAction
    {
        [ScriptPort("from", "The float to interpolate from.")]
        private InputPort<float> inputA = new InputPort<float>();

        [ScriptPort("to", "The float to interpolate to.")]
        private InputPort<float> inputB = new InputPort<float>();

        /// <summary>
        /// Range only limits the editor slider. Mathf.Lerp clamps t to 0..1, so from 0 to 10 with t
        /// = 1.5 still gives 10.
        /// </summary>
        [Range(0f, 1f)]
        [ScriptPort("t", "The fraction (between 0 and 1).")]
        private InputPort<float> t = new InputPort<float>();

        [ScriptPort("result", "The resulting value.")]
        private OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            result.Value = Mathf.Lerp(inputA, inputB, t);
            SetAsDone();
        }
    }
}
