/*
 * Outputs the surface normal stored in a RaycastHit from the input port, then calls SetAsDone.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
  [ScriptNode("Actions/Unity/Physics/RaycastHit/Get RaycastHit Normal", "Gets the normal from a Raycast Hit.", UnityDocsFunction = "RaycastHit-normal")]
  sealed class RaycastHitGetNormal : ScriptAction
  {
    [ScriptPort("raycastHit", "The Raycast Hit.")]
    InputPort<RaycastHit> raycastHit = new InputPort<RaycastHit>();

    /// <summary>
    /// Example: a ray striking the top of a flat floor yields (0,1,0), the direction pointing away
    /// from the surface.
    /// </summary>
    [ScriptPort("normal", "The resulting normal from the Raycast Hit.")]
    OutputPort<Vector3> result = new OutputPort<Vector3>();

    protected override void OnExecuted()
    {
      // Get the values.
      var value = raycastHit.GetValue();

      // Set the results.
      result.Value = value.normal;
      
      // We are done.
      SetAsDone();
    }
  }
}
