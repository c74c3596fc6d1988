/*
 * Outputs the textureCoord field, the UV at the impact point, from a RaycastHit read from the
 * input, then calls SetAsDone.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
  [ScriptNode("Actions/Unity/Physics/RaycastHit/Get RaycastHit TextureCoord", "Gets the texture coord from a Raycast Hit.", UnityDocsFunction = "RaycastHit-textureCoord")]
  sealed class RaycastHitGetTextureCoord : ScriptAction
  {
    [ScriptPort("raycastHit", "The Raycast Hit.")]
    InputPort<RaycastHit> raycastHit = new InputPort<RaycastHit>();

    /// <summary>
    /// This field only holds a real UV when the struck collider is a MeshCollider; for other
    /// colliders the copied value is not a real UV.
    /// </summary>
    [ScriptPort("textureCoord", "The resulting texture coord from the Raycast Hit.")]
    OutputPort<Vector2> result = new OutputPort<Vector2>();

    protected override void OnExecuted()
    {
      // Get the values.
      var value = raycastHit.GetValue();

      // Set the results.
      result.Value = value.textureCoord;
      
      // We are done.
      SetAsDone();
    }
  }
}
