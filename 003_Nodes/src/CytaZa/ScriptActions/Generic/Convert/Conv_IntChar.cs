/*
 * Turns an int into the UTF-16 char with that code, e.g. 65 gives 'A'.
 */
using System;

namespace CytaZa
{
  [ScriptNode("Actions/Generic/Convert/Integer To Char", "Converts an integer into a char.")]
  internal sealed class IntToCharScriptAction : ScriptAction
  {

    [ScriptPort("input", "The integer input.")]
    private InputPort<int> input = new InputPort<int>();

    [ScriptPort("result", "The result character.")]
    private OutputPort<char> result = new OutputPort<char>();

    protected override void OnExecuted()
    {
      int integer = input.GetValue();
      // Convert.ToChar throws OverflowException for values below 0 or above 65535.
      result.Value = Convert.ToChar(integer);
      SetAsDone();
    }

  } // IntToCharScriptAction

} // CytaZa
