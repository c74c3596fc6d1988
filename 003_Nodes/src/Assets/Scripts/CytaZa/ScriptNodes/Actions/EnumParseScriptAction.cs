/*
 * Script node that parses a string into a member of an enum type chosen on the node. OnModified
 * retypes the result port to the chosen type, or to Enum when no enum type is set. OnExecuted runs
 * Parse and writes both the success flag and the parsed value.
 */
using System;

namespace CytaZa
{
    [ScriptNode("Actions/Generic/Parsing/Enum Parse", "Parses an enum from a string.")]
    internal sealed class EnumParseScriptAction : ScriptAction
    {
        [TypeFilter(OnlyEnums = true)]
        [ScriptPort("enumType", "The type of the enumeration.")]
        private readonly InputPort<Type> enumType = new InputPort<Type>();

        [ScriptPort("string", "The string to parse.")]
        private readonly InputPort<string> str = new InputPort<string>();
        
        [ScriptPort("ignoreCase", "If the casing of the string is ignored when parsing.")]
        private readonly InputPort<bool> ignoreCase = new InputPort<bool>(false);

        [ScriptPort("successful", "If the parsing was successful.")]
        private readonly OutputPort<bool> successful = new OutputPort<bool>();
        
        [ScriptPort("result", "The parsed result.")]
        private readonly DynamicOutputPort result = new DynamicOutputPort();

        public EnumParseScriptAction()
        {
            enumType.AllowBindings = false;
        }
        
        protected override void OnModified()
        {
            var type = enumType.GetValue();
            if (type != null && type.IsEnum)
            {
                result.ChangeType(type);
            }
            else
            {
                result.ChangeType(typeof(Enum));
            }
        }

        protected override void OnExecuted()
        {
            var string1 = str.GetValue();
            // A null or empty string skips Parse and reports failure with a null result.
            if (!string.IsNullOrEmpty(string1))
            {
                Enum output;
                successful.Value = Parse(string1, out output);
                result.Value = output;
            }
            else
            {
                successful.Value = false;
                result.Value = (Enum)null;
            }
            
            SetAsDone();
        }

        /// <summary>
        /// Returns false with a null result when the type is missing or not an enum, when the
        /// string is empty, or when Enum.Parse throws; every exception is swallowed here. With
        /// ignoreCase false, a member name spelled with different casing fails.
        /// </summary>
        private bool Parse(string str, out Enum result)
        {
            var type = enumType.GetValue();
            if (type != null && type.IsEnum && !string.IsNullOrEmpty(str))
            {
                try
                {
                    var ic = ignoreCase.GetValue();
                    var obj = Enum.Parse(type, str, ic);
                    result = obj as Enum;
                    return true;
                }
                catch { }
            }
            result = (Enum)null;
            return false;
        }
    }
}
