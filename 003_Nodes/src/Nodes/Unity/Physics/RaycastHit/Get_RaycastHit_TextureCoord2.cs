/*
 * Copies the textureCoord2 field, the impact UV from the second UV set, of a RaycastHit to a
 * Vector2 output, then calls SetAsDone.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
  [ScriptNode("Actions/Unity/Physics/RaycastHit/Get RaycastHit TextureCoord2", "Gets the texture coord 2 from a Raycast Hit.", UnityDocsFunction = "RaycastHit-textureCoord2")]
  sealed class RaycastHitGetTextureCoord2 : ScriptAction
  {
    [ScriptPort("raycastHit", "The Raycast Hit.")]
    InputPort<RaycastHit> raycastHit = new InputPort<RaycastHit>();

    /// <summary>
    /// This node differs from the textureCoord node only in which field it reads; the struct is
    /// otherwise passed untouched.
    /// </summary>
    [ScriptPort("textureCoord2", "The resulting texture coord 2 from the Raycast Hit.")]
    OutputPort<Vector2> result = new OutputPort<Vector2>();

    protected override void OnExecuted()
    {
      // Get the values.
      var value = raycastHit.GetValue();

      // Set the results.
      result.Value = value.textureCoord2;
      
      // We are done.
      SetAsDone();
    }
  }
}
