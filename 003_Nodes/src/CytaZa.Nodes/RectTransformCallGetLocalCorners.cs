/*
 * Unity script node that fills an array with the four local-space corners of a RectTransform and
 * outputs that array. The caller may supply an array to fill. If that array is null or holds fewer
 * than four elements, a new four-element array is used instead. The editor warning check flags an
 * array input that holds a non-empty default value, steering users toward a variable or an empty
 * array and the result output.
 */
using UnityEngine;


namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Transforms/RectTransform/RectTransform Get Local Corners", "Returns the corners of the calculated rectangle in local space.", UnityDocsFunction="RectTransform.GetLocalCorners")]
    internal sealed class RectTransformCallGetLocalCorners : ScriptAction
    {
        [ScriptPort("rectTransform", "The Rect Transform.")]
        private InputPort<RectTransform> rectTransform = new InputPort<RectTransform>();
        [ScriptPort("fourCornersArray", "The four corners array.")]
        [AllowNull]
        private ArrayInputPort<Vector3> fourCornersArray = new ArrayInputPort<Vector3>();
        [ScriptPort("resultArray", "The resulting array, used if no input array was used, or array too small.")]
        private OutputPort<Vector3[]> resultArray = new OutputPort<Vector3[]>();

        protected override void OnExecuted()
        {
            RectTransform rectTransformValue = this.rectTransform.GetValue();
            Vector3[] fourCornersArrayValue = this.fourCornersArray.GetValue();
            if (rectTransformValue != null)
            {
                // A null or too-short array, for example length 3, is replaced by a new Vector3[4]
                // so that GetLocalCorners has room for four corners. An array of length 4 or more
                // is filled in place.
                if (fourCornersArrayValue == null || fourCornersArrayValue.Length < 4)
                {
                    fourCornersArrayValue = new Vector3[4];
                }
                rectTransformValue.GetLocalCorners(fourCornersArrayValue);
            }
            // When rectTransform is null, no corners are written and the output is the input array
            // as received, which may itself be null.
            this.resultArray.Value = fourCornersArrayValue;
            this.SetAsDone();
        }

        protected override bool EvaluateWarnings(out string errorParam, out string errorText)
        {
            if (this.fourCornersArray.HasDefaultValue)
            {
                Vector3[] arrayValue = this.fourCornersArray.GetValue();
                // The warning fires only for a default value with at least one element. A null or
                // empty default falls through to the base check.
                if (arrayValue != null && arrayValue.Length > 0)
                {
                    errorParam = "fourCornersArray";
                    errorText = "The input 'fourCornersArray' has a default value, but it is recommended that you use a variable or simply use empty array in this case, and instead use the resulting array afterwards.";
                    return true;
                }
            }
            return base.EvaluateWarnings(out errorParam, out errorText);
        }
    }
}
