/*
 * Casts a 2D ray with Physics2D using the origin, direction, distance and layer inputs. It writes
 * the hit's distance, point and transform to the outputs, then follows the true branch on a hit or
 * the false branch on a miss.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
  [ScriptNode("Actions/Unity/Physics/Physics Raycast 2D #1", "Raycasts in the 2D scene.", UnityDocsFunction = "Physics2D.Raycast")]
  sealed class PhysicsRaycast2DScriptAction : BranchScriptAction
  {
    [ScriptPort("origin", "The ray origin.")]
    InputPort<Vector2> origin = new InputPort<Vector2>(Vector2.zero);

    [ScriptPort("direction", "The ray direction.")]
    InputPort<Vector2> direction = new InputPort<Vector2>(Vector2.right);

    [ScriptPort("distance", "The ray distance.")]
    InputPort<float> distance = new InputPort<float>(10f);

    /// <summary>
    /// The default ~0 sets every bit of the mask, so an unwired port tests all layers.
    /// </summary>
    [ScriptPort("layers", "The raycast layers.")]
    InputPort<LayerMask> layerMask = new InputPort<LayerMask>(~0);

    [ScriptPort("hitDistance", "The distance to the hit.")]
    OutputPort<float> hitDistance = new OutputPort<float>();

    [ScriptPort("hitPoint", "The point of the hit.")]
    OutputPort<Vector2> hitPoint = new OutputPort<Vector2>();

    [ScriptPort("hitTransform", "The transform that we hit.")]
    OutputPort<Transform> hitTransform = new OutputPort<Transform>();

    protected override void OnExecuted()
    {
      // Get the values.
      var origin = this.origin.GetValue();
      var direction = this.direction.GetValue();
      var distance = this.distance.GetValue();
      var layerMask = this.layerMask.GetValue();

      // Make the raycast.
      var raycastHit2D = Physics2D.Raycast(origin, direction, distance, layerMask);
      // Physics2D.Raycast returns a struct, not a bool, so a null collider marks a miss.
      var hit = raycastHit2D.collider != null;

      // Did we hit something?
      if (hit)
      {
        // Example: origin (0,0), direction (1,0), distance 10 and a collider edge at x = 4 give
        // hitDistance 4 and hitPoint (4,0).
        hitDistance.Value = raycastHit2D.distance;
        hitPoint.Value = raycastHit2D.point;
        hitTransform.Value = raycastHit2D.transform;
      }
      else
      {
        // A miss still writes every output, as 0, the zero vector and null.
        hitDistance.Value = 0f;
        hitPoint.Value = Vector2.zero;
        hitTransform.Value = null;
      }

      // Go down the true or false path.
      if (hit)
        ExecuteOnTrue();
      else
        ExecuteOnFalse();
    }
  }
}
