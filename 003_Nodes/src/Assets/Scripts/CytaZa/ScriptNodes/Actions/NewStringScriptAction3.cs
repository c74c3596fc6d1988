/*
 * Script node that builds a string by repeating one character a given number of times; for
 * example, 'a' with count 3 gives "aaa".
 */
namespace CytaZa
{
    [ScriptNode("Actions/Generic/String/New String #3", "Creates a new string from one character repeated over a specified length.")]
    internal sealed class NewStringScriptAction3 : ScriptAction
    {
        [ScriptPort("character", "The character to repeat.")]
        private readonly InputPort<char> character = new InputPort<char>();

        [AllowOnlyPositive]
        [ScriptPort("count", "The length to repeat.")]
        private readonly InputPort<int> length = new InputPort<int>();

        [ScriptPort("result", "The resulting string.")]
        private readonly OutputPort<string> result = new OutputPort<string>();

        protected override void OnExecuted()
        {
            var character1 = character.GetValue();
            
            // The null character counts as no input and yields a null result rather than a string.
            if (character1 != '\0')
            {
                var length1 = length.GetValue();

                // A negative count yields an empty string instead of letting the string
                // constructor throw; a count of zero also gives an empty string.
                if (length1 >= 0)
                {
                    result.Value = new string(character1, length1);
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
