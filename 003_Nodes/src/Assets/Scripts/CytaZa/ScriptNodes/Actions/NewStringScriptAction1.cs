/*
 * Script node that builds a string from the character array on its input port, or writes null when
 * no array is given, then marks itself done.
 */
namespace CytaZa
{
    [ScriptNode("Actions/Generic/String/New String #1", "Creates a new string from an array of characters.")]
    internal sealed class NewStringScriptAction1 : ScriptAction
    {
        [ScriptPort("value", "The array of characters.")]
        private readonly ArrayInputPort<char> value = new ArrayInputPort<char>();

        [ScriptPort("result", "The resulting string.")]
        private readonly OutputPort<string> result = new OutputPort<string>();

        protected override void OnExecuted()
        {
            var value1 = value.GetValue();

            // An empty array gives an empty string, not null.
            if (value1 != null)
            {
                result.Value = new string(value1);
            }
            else
            {
                result.Value = null;
            }
            
            SetAsDone();
        }
    }
}
