/*
 * Script node that reads one character from its input port, converts it with char.ToUpper, which
 * follows the current culture, writes the result to the output port, and then marks itself done.
 */
namespace CytaZa
{
    [ScriptNode("Actions/Generic/String/Char ToUpper", "Converts the a character to upper case.")]
    internal sealed class CharToUpperScriptAction : ScriptAction
    {
        [ScriptPort("char", "The input character.")]
        private readonly InputPort<char> input = new InputPort<char>();

        [ScriptPort("result", "The resulting char.")]
        private readonly OutputPort<char> result = new OutputPort<char>();

        protected override void OnExecuted()
        {
            result.Value = char.ToUpper(input.GetValue());
            SetAsDone();
        }
    }
}
