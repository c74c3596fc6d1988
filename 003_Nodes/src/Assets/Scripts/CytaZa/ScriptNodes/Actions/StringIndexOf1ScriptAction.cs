/*
 * Script node that finds the first position of a search string inside another string, at or after
 * a start index. It writes -1 when the string is not found or the inputs are unusable.
 */
namespace CytaZa
{
    [ScriptNode("Actions/Generic/String/String IndexOf #1", "Returns the index of a given string within of another string.")]
    internal sealed class StringIndexOf1ScriptAction : ScriptAction
    {
        [ScriptPort("string", "The full string.")]
        private readonly InputPort<string> str = new InputPort<string>();

        [ScriptPort("searchString", "The string to find within the full string.")]
        private readonly InputPort<string> searchString = new InputPort<string>();

        [AllowOnlyPositive]
        [ScriptPort("startIndex", "The index to start searching from.")]
        private readonly InputPort<int> startIndex = new InputPort<int>(0);

        [ScriptPort("index", "The resulting index. Returns -1 if not found.")]
        private readonly OutputPort<int> index = new OutputPort<int>();

        protected override void OnExecuted()
        {
            var str1 = str.GetValue();
            var str2 = searchString.GetValue();

            if (!string.IsNullOrEmpty(str1) && !string.IsNullOrEmpty(str2))
            {
                var startIndex1 = startIndex.GetValue();
                // The start index must leave room for the whole search string. With "banana", "na"
                // and start 3, the search runs and returns 4, but start 5 exceeds 6 minus 2 and
                // gives -1 without searching.
                if (startIndex1 >= 0 && startIndex1 <= str1.Length - str2.Length)
                {
                    index.Value = str1.IndexOf(str2, startIndex1);
                }
                else
                {
                    index.Value = -1;
                }
            }
            else
            {
                index.Value = -1;
            }

            SetAsDone();
        }
    }
}
