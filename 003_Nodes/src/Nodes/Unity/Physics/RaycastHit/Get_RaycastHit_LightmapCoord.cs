/*
 * Reads a RaycastHit and copies its lightmapCoord, the lightmap-space UV where the ray struck, to
 * a Vector2 output before calling SetAsDone.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
  [ScriptNode("Actions/Unity/Physics/RaycastHit/Get RaycastHit LightmapCoord", "Gets the lightmap coord from a Raycast Hit.", UnityDocsFunction = "RaycastHit-lightmapCoord")]
  sealed class RaycastHitGetLightmapCoord : ScriptAction
  {
    [ScriptPort("raycastHit", "The Raycast Hit.")]
    InputPort<RaycastHit> raycastHit = new InputPort<RaycastHit>();

    [ScriptPort("lightmapCoord", "The resulting lightmap coord from the Raycast Hit.")]
    OutputPort<Vector2> result = new OutputPort<Vector2>();

    /// <summary>
    /// The struct field is copied as is; no check is made that the hit surface carries lightmap
    /// data.
    /// </summary>
    protected override void OnExecuted()
    {
      // Get the values.
      var value = raycastHit.GetValue();

      // Set the results.
      result.Value = value.lightmapCoord;
      
      // We are done.
      SetAsDone();
    }
  }
}
