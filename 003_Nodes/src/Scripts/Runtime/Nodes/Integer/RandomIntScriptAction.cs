/*
 * Picks a random integer from minValue inclusive up to maxValue exclusive and publishes it before
 * marking the node done. An inverted range is handled in two places. At run time it is logged and
 * collapsed to min. The editor-side check EvaluateErrors flags it as well, but only when both
 * ports report HasDefaultValue.
 */
using System;
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Integer/Random Integer", "Generates a random integer value.", UnityDocsFunction = "Random.Range")]
    internal sealed class RandomIntScriptAction : ScriptAction
    {
        [ScriptPort("minValue", "The minimum for the random value (inclusive).")]
        private InputPort<int> minValue = new InputPort<int>(0);

        [ScriptPort("maxValue", "The maximum for the random value (exclusive).")]
        private InputPort<int> maxValue = new InputPort<int>(5);

        [ScriptPort("result", "The random value result.")]
        private OutputPort<int> result = new OutputPort<int>();

        protected override void OnExecuted()
        {
            int min = minValue.GetValue();
            int max = maxValue.GetValue();

            // With an inverted range, max is lowered to min. Random.Range(min, min) then returns
            // min, so min 5 and max 3 yield 5 along with a warning.
            if (max < min)
            {
                Debug.LogWarning("Random Integer node has lower max value than min value.");
                max = min;
            }

            // The int overload excludes max, so the defaults 0 and 5 give a value from 0 to 4.
            result.Value = UnityEngine.Random.Range(min, max);
            SetAsDone();
        }

        /// <summary>
        /// Reports an error on the maxValue port when both ports report HasDefaultValue and max is
        /// below min. In every other case it defers to the base check. The runtime clamp in
        /// OnExecuted still covers ranges this check does not see.
        /// </summary>
        protected override bool EvaluateErrors(out string errorParam, out string errorText)
        {
            if (minValue.HasDefaultValue && maxValue.HasDefaultValue)
            {
                int min = minValue.GetValue();
                int max = maxValue.GetValue();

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
