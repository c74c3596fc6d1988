/*
 * Interpolates between two angles in degrees and takes the shorter way around the circle. For
 * example, from 350 to 10 with t = 0.5 gives 360, which is the same direction as 0, rather than
 * 180.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Float/Math Angle Lerp", "Makes a linear interpolation between two angles.", UnityDocsFunction = "Mathf.LerpAngle")]
    internal sealed class MathLerpAngleScriptAction : ScriptAction
    {
        [ScriptPort("from", "The angle to interpolate from.")]
        private InputPort<float> inputA = new InputPort<float>();

        [ScriptPort("to", "The angle to interpolate to.")]
        private InputPort<float> inputB = new InputPort<float>();

        /// <summary>
        /// Range only limits the editor slider. LerpAngle clamps t to 0..1 itself.
        /// </summary>
        [Range(0f, 1f)]
        [ScriptPort("t", "The fraction (between 0 and 1).")]
        private InputPort<float> t = new InputPort<float>();

        [ScriptPort("result", "The resulting angle.")]
        private OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            result.Value = Mathf.LerpAngle(inputA, inputB, t);
            SetAsDone();
        }
    }
}
