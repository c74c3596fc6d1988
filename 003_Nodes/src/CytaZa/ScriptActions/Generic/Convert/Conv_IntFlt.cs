/*
 * Widens an int to a float.
 */
using System;

namespace CytaZa
{
  [ScriptNode("Actions/Generic/Convert/Integer To Float", "Converts an integer into a float.")]
  internal sealed class IntToFloatScriptAction : ScriptAction
  {

    [ScriptPort("input", "The integer input.")]
    private InputPort<int> input = new InputPort<int>();

    [ScriptPort("result", "The result float.")]
    private OutputPort<float> result = new OutputPort<float>();

    protected override void OnExecuted()
    {
      int integer = input.GetValue();
      // The implicit conversion loses precision above 2^24: 16777217 becomes 16777216.
      result.Value = integer;
      SetAsDone();
    }

  } // IntToFloatScriptAction

} // CytaZa
