/*
 * Outputs an enum value's numeric value as an int, giving 0 when no enum is supplied.
 */
using System;

namespace CytaZa
{
  [ScriptNode("Actions/Generic/Convert/Enum To Integer", "Converts an enumeration into an integer.")]
  internal sealed class EnumToIntScriptAction : ScriptAction
  {

    [ScriptPort("enum", "The enumeration input.")]
    private InputPort<Enum> input = new InputPort<Enum>();

    [ScriptPort("result", "The result integer.")]
    private OutputPort<int> result = new OutputPort<int>();

    protected override void OnExecuted()
    {
      Enum enumVal = input.GetValue();
      if (enumVal != null)
      {
        // Convert.ToInt32 goes through the enum's underlying type, so a value outside the int
        // range, as in a large ulong-backed enum, throws OverflowException.
        result.Value = Convert.ToInt32(enumVal);
      }
      else
      {
        result.Value = 0;
      }
      SetAsDone();
    }

  } // EnumToIntScriptAction

} // CytaZa
