/*
 * Script node that builds a string from a slice of a character array, given a start index and a
 * length, and clamps the length to the end of the array.
 */
namespace CytaZa
{
    [ScriptNode("Actions/Generic/String/New String #2", "Creates a new string from an array of characters.")]
    internal sealed class NewStringScriptAction2 : ScriptAction
    {
        [ScriptPort("value", "The array of characters.")]
        private readonly ArrayInputPort<char> value = new ArrayInputPort<char>();

        [AllowOnlyPositive]
        [ScriptPort("index", "The index in the array to start build the string.")]
        private readonly InputPort<int> index = new InputPort<int>();

        [AllowOnlyPositive]
        [ScriptPort("count", "The length of characters to build the string from.")]
        private readonly InputPort<int> length = new InputPort<int>();

        [ScriptPort("result", "The resulting string.")]
        private readonly OutputPort<string> result = new OutputPort<string>();

        protected override void OnExecuted()
        {
            var value1 = value.GetValue();

            if (value1 != null)
            {
                var index1 = index.GetValue();
                var length1 = length.GetValue();

                // A start index outside the array or a negative length yields an empty string,
                // while a missing array yields null. An empty array always takes this empty-string
                // branch.
                if (index1 >= 0 && index1 < value1.Length && length1 >= 0)
                {
                    // Example: for five characters, index 1 and count 10, the length is cut to 4,
                    // which covers the last four characters.
                    if (index1 + length1 > value1.Length)
                    {
                        length1 = value1.Length - index1;
                    }
                    
                    result.Value = new string(value1, index1, length1);
                }
                else
                {
                    result.Value = string.Empty;
                }
            }
            else
            {
                result.Value = null;
            }

            SetAsDone();
        }
    }
}
