/*
 * Rounds the input down toward negative infinity using Mathf.Floor, so 1.7 gives 1 and -1.2 gives
 * -2.
 */
using System;
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Returns the largest integer smaller to or equal to the input.
    /// </summary>
    [ScriptNode("Actions/Math/Float/Float Floor", "Returns the largest integer smaller to or equal to the input.", UnityDocsFunction = "Mathf.Floor")]
    internal sealed class MathFloorScriptAction : ScriptAction
    {
        [ScriptPort("value", "The input value.")]
        InputPort<float> value = new InputPort<float>();

        [ScriptPort("result", "The resulting value.")]
        OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            result.Value = Mathf.Floor(value);
            SetAsDone();
        }
    }
}
