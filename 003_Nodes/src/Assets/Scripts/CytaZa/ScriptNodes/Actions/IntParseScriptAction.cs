/*
 * Parse step for an int node. Invariant-culture integer rules allow a leading sign and surrounding
 * spaces but no decimal point or group separator, so " -42 " parses and "4.2" fails.
 */
using System.Globalization;

namespace CytaZa
{
    [ScriptNode("Actions/Generic/Parsing/Int Parse", "Parses an integer from a string.")]
    internal sealed class IntParseScriptAction : ParseScriptAction<int>
    {
        protected override bool Parse(string str, out int result)
        {
            const NumberStyles numberStyles = NumberStyles.Integer | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite;
            return int.TryParse(str, numberStyles, CultureInfo.InvariantCulture, out result);
        }
    }
}
