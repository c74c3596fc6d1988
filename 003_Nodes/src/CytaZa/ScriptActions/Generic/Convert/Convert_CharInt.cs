/*
 * Outputs a char's UTF-16 code unit as an int, e.g. 'A' gives 65.
 */
using System;

namespace CytaZa
{
  //
  // Convert_CharInt
  //

  [ScriptNode("Actions/Generic/Convert/Char To Integer", "Converts a char into an integer.")]
  internal sealed class CharToIntScriptAction : ScriptAction
  {

    [ScriptPort("char", "The char input.")]
    private InputPort<char> input = new InputPort<char>();

    [ScriptPort("result", "The result integer.")]
    private OutputPort<int> result = new OutputPort<int>();

    protected override void OnExecuted()
    {
      char integer = input.GetValue();
      // A char always fits in 0 to 65535, so this conversion cannot overflow or throw.
      result.Value = Convert.ToInt32(integer);
      SetAsDone();
    }

  } // CharToIntScriptAction

} // CytaZa
