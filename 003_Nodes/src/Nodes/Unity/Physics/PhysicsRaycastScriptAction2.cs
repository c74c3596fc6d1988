/*
 * Performs the same 3D raycast as the origin-and-direction node but takes both from a single Ray
 * input. It writes distance, point and transform, then branches on the hit result.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
  [ScriptNode("Actions/Unity/Physics/Physics Raycast #2", "Raycasts in the scene with a ray.", UnityDocsFunction = "Physics.Raycast")]
  sealed class PhysicsRaycastScriptAction2 : BranchScriptAction
  {
    [ScriptPort("ray", "The ray.")]
    InputPort<Ray> ray = new InputPort<Ray>();

    [ScriptPort("distance", "The ray distance.")]
    InputPort<float> distance = new InputPort<float>(10f);

    [ScriptPort("layers", "The raycast layers.")]
    InputPort<LayerMask> layerMask = new InputPort<LayerMask>(~0);

    [ScriptPort("hitDistance", "The distance to the hit.")]
    OutputPort<float> hitDistance = new OutputPort<float>();

    [ScriptPort("hitPoint", "The point of the hit.")]
    OutputPort<Vector3> hitPoint = new OutputPort<Vector3>();

    [ScriptPort("hitTransform", "The transform that we hit.")]
    OutputPort<Transform> hitTransform = new OutputPort<Transform>();

    protected override void OnExecuted()
    {
      // Get the values.
      var ray = this.ray.GetValue();
      var distance = this.distance.GetValue();
      var layerMask = this.layerMask.GetValue();

      // Make the raycast.
      RaycastHit raycastHit;
      // With a Ray argument, Physics.Raycast takes origin and direction from it; the bool it
      // returns alone decides which outputs are written and which branch runs.
      var hit = Physics.Raycast(ray, out raycastHit, distance, layerMask);

      // Did we hit something?
      if (hit)
      {
        hitDistance.Value = raycastHit.distance;
        hitPoint.Value = raycastHit.point;
        hitTransform.Value = raycastHit.transform;
      }
      else
      {
        // On a miss the outputs become 0, Vector3.zero and null; a zero hitDistance need not mean
        // a miss, so the branch taken is the reliable signal.
        hitDistance.Value = 0f;
        hitPoint.Value = Vector3.zero;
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
