/*
 * Turns a float into an int, using the rounding mode chosen on the convType input.
 */
using System;
using UnityEngine;

namespace CytaZa
{
  [ScriptNode("Actions/Generic/Convert/Float To Integer", "Converts a float into an integer.")]
  internal sealed class FloatToIntScriptAction : ScriptAction
  {

    public enum ConvertType
    {
      Round,
      Floor,
      Ceiling
    }

    [ScriptPort("input", "The float input.")]
    private InputPort<float> input = new InputPort<float>();

    [ScriptPort("convType", "The conversion type.")]
    private InputPort<ConvertType> convType = new InputPort<ConvertType>();

    [ScriptPort("result", "The result integer.")]
    private OutputPort<int> result = new OutputPort<int>();

    protected override void OnExecuted()
    {
      
      ConvertType ct = convType.GetValue();
      float flt = input.GetValue();
      // A value outside the three named members matches no case, so result keeps whatever it held
      // before.
      switch (ct)
      {
        case ConvertType.Round:
          // Mathf.RoundToInt rounds halves to the even integer: 2.5 gives 2 and 3.5 gives 4.
          result.Value = Mathf.RoundToInt(flt);
          break;
        case ConvertType.Floor:
          // Floor goes toward negative infinity: -1.5 floors to -2, while the Ceiling case gives
          // -1.
          result.Value = Mathf.FloorToInt(flt);
          break;
        case ConvertType.Ceiling:
          result.Value = Mathf.CeilToInt(flt);
          break;
      }
      SetAsDone();
    }

  } // FloatToIntScriptAction

} // CytaZa
