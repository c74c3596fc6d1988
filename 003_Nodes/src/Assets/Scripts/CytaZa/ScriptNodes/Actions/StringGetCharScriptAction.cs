/*
 * Script node that returns the character at a given index of a string; for example, index 1 of
 * "abc" gives 'b'.
 */
namespace CytaZa
{
    [ScriptNode("Actions/Generic/String/String Get Char", "Returns the character on a specified index within a string.")]
    internal sealed class StringGetCharScriptAction : ScriptAction
    {
        [ScriptPort("string", "The input string.")]
        private readonly InputPort<string> input = new InputPort<string>();

        [AllowOnlyPositive]
        [ScriptPort("index", "The index within the string.")]
        private readonly InputPort<int> index = new InputPort<int>();

        [ScriptPort("result", "The resulting character.")]
        private readonly OutputPort<char> result = new OutputPort<char>();

        protected override void OnExecuted()
        {
            var string1 = input.GetValue();
            var index1 = index.GetValue();

            // A null or empty string, or an index outside 0 to length minus one, gives the null
            // character as the result instead of throwing.
            if (!string.IsNullOrEmpty(string1) && index1 >= 0 && index1 < string1.Length)
            {
                result.Value = string1[index1];
            }
            else
            {
                result.Value = '\0';
            }
            
            SetAsDone();
        }
    }
}
