/*
 * Limits the input to the range from min to max using Mathf.Clamp. Because min defaults to 0 and
 * max to 1, an unchanged node behaves like a 0-1 clamp.
 */
using System;
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Clamps a floating-point value between two values.
    /// </summary>
    [ScriptNode("Actions/Math/Float/Float Clamp", "Clamps a floating-point value between two values.", UnityDocsFunction = "Mathf.Clamp")]
    internal sealed class FloatClampScriptAction : ScriptAction
    {
        [ScriptPort("value", "The input value.")]
        InputPort<float> value = new InputPort<float>();
        [ScriptPort("min", "The minimum value.")]
        InputPort<float> min = new InputPort<float>(0.0f);
        [ScriptPort("max", "The maximum value.")]
        InputPort<float> max = new InputPort<float>(1.0f);

        [ScriptPort("result", "The resulting value.")]
        OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            // For example, value 5 with min 2 and max 4 gives 4, and value 1 gives 2.
            result.Value = Mathf.Clamp(value, min, max);
            SetAsDone();
        }
    }
}
