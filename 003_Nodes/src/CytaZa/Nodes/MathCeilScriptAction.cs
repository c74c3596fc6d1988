/*
 * Rounds the input up toward positive infinity using Mathf.Ceil, so 1.2 gives 2 and -1.2 gives -1.
 */
namespace CytaZa
{
    /// <summary>
    /// Returns the smallest integer greater to or equal to the input.
    /// </summary>
    [ScriptNode("Actions/Math/Float/Float Ceil", "Returns the smallest integer greater to or equal to the input.", UnityDocsFunction = "Mathf.Ceil")]
    internal sealed class MathCeilScriptAction : ScriptAction
    {
        [ScriptPort("value", "The input value.")]
        InputPort<float> value = new InputPort<float>();

        [ScriptPort("result", "The resulting value.")]
        OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            result.Value = UnityEngine.Mathf.Ceil(value);
            SetAsDone();
        }
    }
}
