/*
 * Picks a random float between minValue and maxValue and publishes it before marking the node
 * done. An inverted range is collapsed to min at run time with a warning. EvaluateErrors flags
 * that case in the editor only when both ports report HasDefaultValue.
 */
using System;
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Float/Random Float", "Generates a random float value.", UnityDocsFunction = "Random.Range")]
    internal sealed class RandomFloatScriptAction : ScriptAction
    {
        [ScriptPort("minValue", "The minimum for the random value.")]
        private InputPort<float> minValue = new InputPort<float>(0f);

        [ScriptPort("maxValue", "The maximum for the random value.")]
        private InputPort<float> maxValue = new InputPort<float>(1f);

        [ScriptPort("result", "The random value result.")]
        private OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            float min = minValue.GetValue();
            float max = maxValue.GetValue();

            // With an inverted range, max is lowered to min. The float Range(min, min) then
            // returns min, so min 2 and max 1 give 2.
            if (max < min)
            {
                Debug.LogWarning("Random Float node has lower max value than min value.");
                max = min;
            }

            // The float overload of Random.Range includes both ends, unlike the int overload.
            result.Value = UnityEngine.Random.Range(min, max);
            SetAsDone();
        }

        /// <summary>
        /// Reports an error on maxValue when both ports report HasDefaultValue and max is below
        /// min. Otherwise it returns the base check's result.
        /// </summary>
        protected override bool EvaluateErrors(out string errorParam, out string errorText)
        {
            if (minValue.HasDefaultValue && maxValue.HasDefaultValue)
            {
                float min = minValue.GetValue();
                float max = maxValue.GetValue();

                if (max < min)
                {
                    errorParam = "maxValue";
                    errorText = $"The input 'maxValue' must be higher or equal to the input 'minValue'.";
                    return true;
                }
            }
            return base.EvaluateErrors(out errorParam, out errorText);
        }
    }
}
