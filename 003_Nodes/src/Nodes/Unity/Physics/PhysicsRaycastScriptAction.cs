/*
 * Casts a 3D ray with Physics.Raycast from the origin input along the direction input, limited by
 * distance and layer mask. It writes the hit's distance, point and transform, then takes the true
 * branch on a hit and the false branch otherwise.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
  [ScriptNode("Actions/Unity/Physics/Physics Raycast #1", "Raycasts in the scene with an origin and direction.", UnityDocsFunction = "Physics.Raycast")]
  sealed class PhysicsRaycastScriptAction : BranchScriptAction
  {
    [ScriptPort("origin", "The ray origin.")]
    InputPort<Vector3> origin = new InputPort<Vector3>(Vector3.zero);

    /// <summary>
    /// Defaults to Vector3.forward, the +Z axis, so an unwired node casts along world forward from
    /// the world origin.
    /// </summary>
    [ScriptPort("direction", "The ray direction.")]
    InputPort<Vector3> direction = new InputPort<Vector3>(Vector3.forward);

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
      var origin = this.origin.GetValue();
      var direction = this.direction.GetValue();
      var distance = this.distance.GetValue();
      var layerMask = this.layerMask.GetValue();

      // Make the raycast.
      RaycastHit raycastHit;
      // Unlike the 2D call, Physics.Raycast returns a bool directly and fills raycastHit through
      // the out parameter.
      var hit = Physics.Raycast(origin, direction, out raycastHit, distance, layerMask);

      // Did we hit something?
      if (hit)
      {
        // Example: origin (0,0,0), direction forward, distance 10 and a surface at z = 3 give
        // hitDistance 3 and hitPoint (0,0,3).
        hitDistance.Value = raycastHit.distance;
        hitPoint.Value = raycastHit.point;
        hitTransform.Value = raycastHit.transform;
      }
      else
      {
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
