/*
 * Clamps the input to the range 0 to 1 using Mathf.Clamp01, so -0.3 gives 0, 1.7 gives 1 and 0.4
 * stays 0.4.
 */
using System;
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Clamps a floating-point value between zero and one.
    /// </summary>
    [ScriptNode("Actions/Math/Float/Float Clamp 0-1", "Clamps a floating-point value between zero and one.", UnityDocsFunction = "Mathf.Clamp01")]
    internal sealed class FloatClamp01ScriptAction : ScriptAction
    {
        [ScriptPort("value", "The input value.")]
        InputPort<float> value = new InputPort<float>();

        [ScriptPort("result", "The resulting value.")]
        OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            result.Value = Mathf.Clamp01(value);
            SetAsDone();
        }
    }
}
