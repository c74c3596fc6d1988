/*
 * Turns any input into a string. Strings pass through unchanged. IConvertible values are formatted
 * with the invariant culture, other objects use their own ToString, and null stays null.
 */
using System;
using System.Globalization;

namespace CytaZa
{
  [ScriptNode("Actions/Generic/Casting/To String", "Casts anything to a string.")]
  internal sealed class ObjToStringScriptAction : ScriptAction
  {

    [ScriptPort("input", "The input.")]
    private InputPort<object> input = new InputPort<object>();

    [ScriptPort("output", "The output string.")]
    private OutputPort<string> output = new OutputPort<string>();

    protected override void OnExecuted()
    {
      object value = input.GetValue();
      if (value != null)
      {
        if (value is string)
        {
          output.Value = value as string;
        }
        else
        {
          // The invariant culture keeps output the same on every machine, e.g. 1.5f becomes "1.5"
          // even under a culture that uses a comma as decimal separator.
          IConvertible ic = value as IConvertible;
          if (ic != null)
            output.Value = ic.ToString(CultureInfo.InvariantCulture);
          else
            output.Value = value.ToString();
        }
      }
      else
      {
        output.Value = null;
      }
      SetAsDone();
    }

  } // ObjToStringScriptAction

} // CytaZa
