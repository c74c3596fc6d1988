/*
 * Outputs the fraction field of a RaycastHit2D read from the input, then calls SetAsDone.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
  [ScriptNode("Actions/Unity/Physics/RaycastHit2D/Get RaycastHit2D Fraction", "Gets the fraction from a 2D Raycast Hit.", UnityDocsFunction = "RaycastHit2D-fraction")]
  sealed class RaycastHit2DGetFraction : ScriptAction
  {
    [ScriptPort("raycastHit2D", "The Raycast Hit 2D.")]
    InputPort<RaycastHit2D> raycastHit2D = new InputPort<RaycastHit2D>();

    /// <summary>
    /// Fraction is the hit distance divided by the cast distance: a hit 4 units along a 10 unit ray
    /// yields 0.4.
    /// </summary>
    [ScriptPort("fraction", "The resulting fraction from the Raycast Hit 2D.")]
    OutputPort<float> result = new OutputPort<float>();

    protected override void OnExecuted()
    {
      // Get the values.
      var value = raycastHit2D.GetValue();

      // Set the results.
      result.Value = value.fraction;
      
      // We are done.
      SetAsDone();
    }
  }
}
