/*
 * Outputs the Collider2D stored in a RaycastHit2D read from the input, then calls SetAsDone.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
  [ScriptNode("Actions/Unity/Physics/RaycastHit2D/Get RaycastHit2D Collider", "Gets the collider from a 2D Raycast Hit.", UnityDocsFunction = "RaycastHit2D-collider")]
  sealed class RaycastHit2DGetCollider : ScriptAction
  {
    [ScriptPort("raycastHit2D", "The Raycast Hit 2D.")]
    InputPort<RaycastHit2D> raycastHit2D = new InputPort<RaycastHit2D>();

    /// <summary>
    /// This is the field the 2D raycast nodes test to decide a hit, so a null here means the struct
    /// came from a miss.
    /// </summary>
    [ScriptPort("collider", "The resulting collider from the Raycast Hit 2D.")]
    OutputPort<Collider2D> result = new OutputPort<Collider2D>();

    protected override void OnExecuted()
    {
      // Get the values.
      var value = raycastHit2D.GetValue();

      // Set the results.
      result.Value = value.collider;
      
      // We are done.
      SetAsDone();
    }
  }
}
