/*
 * Script node that joins two input strings and writes the result, then marks itself done. C#
 * concatenation treats a null operand as empty, so two null inputs give an empty string rather
 * than null.
 */
namespace CytaZa
{
    [ScriptNode("Actions/Generic/String/String Concat", "Concatenates two strings into one string.")]
    internal sealed class StringConcatScriptAction : ScriptAction
    {
        [ScriptPort("stringA", "The first string.")]
        private readonly InputPort<string> stringA = new InputPort<string>();
        
        [ScriptPort("stringB", "The second string.")]
        private readonly InputPort<string> stringB = new InputPort<string>();
        
        [ScriptPort("result", "The resulting string.")]
        private readonly OutputPort<string> result = new OutputPort<string>();

        protected override void OnExecuted()
        {
            var str1 = stringA.GetValue();
            var str2 = stringB.GetValue();
            
            result.Value = str1 + str2;

            SetAsDone();
        }
    }
}
