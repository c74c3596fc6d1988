/*
 * Parse step for a float node. It accepts an optional leading sign, a decimal point, an exponent
 * and surrounding spaces, always with invariant-culture rules, so "-1.5e3" parses but "1,5" fails.
 */
using System.Globalization;

namespace CytaZa
{
    [ScriptNode("Actions/Generic/Parsing/Float Parse", "Parses a floating-point from a string.")]
    internal sealed class FloatParseScriptAction : ParseScriptAction<float>
    {
        protected override bool Parse(string str, out float result)
        {
            const NumberStyles numberStyles = NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent | NumberStyles.AllowLeadingSign | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite;
            return float.TryParse(str, numberStyles, CultureInfo.InvariantCulture, out result);
        }
    }
}
