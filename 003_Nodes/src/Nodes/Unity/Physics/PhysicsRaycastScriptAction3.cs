/*
 * Raycasts with a Ray input like the second 3D node but outputs the whole RaycastHit, so the
 * RaycastHit getter nodes can read any of its fields, then branches on the hit.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
  [ScriptNode("Actions/Unity/Physics/Physics Raycast #3", "Raycasts in the scene with a ray.", UnityDocsFunction = "Physics.Raycast")]
  sealed class PhysicsRaycastScriptAction3 : BranchScriptAction
  {
    [ScriptPort("ray", "The ray.")]
    InputPort<Ray> ray = new InputPort<Ray>();

    [ScriptPort("distance", "The ray distance.")]
    InputPort<float> distance = new InputPort<float>(10f);

    [ScriptPort("layers", "The raycast layers.")]
    InputPort<LayerMask> layerMask = new InputPort<LayerMask>(~0);

    /// <summary>
    /// This output is written on both paths; after a miss it holds the struct the out parameter
    /// left, whose collider is null.
    /// </summary>
    [ScriptPort("hitInfo", "The raycast hit information.")]
    OutputPort<RaycastHit> hitInfo = new OutputPort<RaycastHit>();

    protected override void OnExecuted()
    {
      // Get the values.
      var ray = this.ray.GetValue();
      var distance = this.distance.GetValue();
      var layerMask = this.layerMask.GetValue();

      // Make the raycast.
      RaycastHit raycastHit;
      // The bool result, not the struct, picks the branch.
      var hit = Physics.Raycast(ray, out raycastHit, distance, layerMask);

      // Set the results.
      this.hitInfo.Value = raycastHit;
      
      // Go down the true or false path.
      if (hit)
        ExecuteOnTrue();
      else
        ExecuteOnFalse();
    }
  }
}
