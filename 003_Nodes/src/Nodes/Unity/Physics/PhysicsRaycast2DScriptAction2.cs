/*
 * Runs the same Physics2D raycast as the first 2D node but hands the whole RaycastHit2D to one
 * output, leaving field extraction to the RaycastHit2D getter nodes. It then branches on whether a
 * collider was hit.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
  [ScriptNode("Actions/Unity/Physics/Physics Raycast 2D #2", "Raycasts in the 2D scene.", UnityDocsFunction = "Physics2D.Raycast")]
  sealed class PhysicsRaycast2DScriptAction2 : BranchScriptAction
  {
    [ScriptPort("origin", "The ray origin.")]
    InputPort<Vector2> origin = new InputPort<Vector2>(Vector2.zero);

    [ScriptPort("direction", "The ray direction.")]
    InputPort<Vector2> direction = new InputPort<Vector2>(Vector2.right);

    [ScriptPort("distance", "The ray distance.")]
    InputPort<float> distance = new InputPort<float>(10f);

    [ScriptPort("layers", "The raycast layers.")]
    InputPort<LayerMask> layerMask = new InputPort<LayerMask>(~0);

    /// <summary>
    /// This output is set on a miss too, with the empty struct Physics2D returns, so downstream
    /// getters then read a null collider.
    /// </summary>
    [ScriptPort("hitInfo", "The raycast hit information.")]
    OutputPort<RaycastHit2D> hitInfo = new OutputPort<RaycastHit2D>();

    protected override void OnExecuted()
    {
      // Get the values.
      var origin = this.origin.GetValue();
      var direction = this.direction.GetValue();
      var distance = this.distance.GetValue();
      var layerMask = this.layerMask.GetValue();

      // Make the raycast.
      var raycastHit2D = Physics2D.Raycast(origin, direction, distance, layerMask);
      // The miss test is a null collider, since the returned struct carries no success flag.
      var hit = raycastHit2D.collider != null;

      // Set the results.
      this.hitInfo.Value = raycastHit2D;

      // Go down the true or false path.
      if (hit)
        ExecuteOnTrue();
      else
        ExecuteOnFalse();
    }
  }
}
