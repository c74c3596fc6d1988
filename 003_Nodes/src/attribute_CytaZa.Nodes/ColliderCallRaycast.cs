/*
 * Casts a ray against one Collider only and branches on the result. It takes the true path on a
 * hit and the false path on a miss or when no collider is supplied.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode ("Actions/Unity/Components/Colliders/Collider/Collider Raycast", "Casts a Ray that ignores all Colliders except this one.")]
	sealed class ColliderCallRaycast : BranchScriptAction
	{
		[ScriptPort("collider", "The Collider.")]
		InputPort<Collider> collider = new InputPort<Collider>();
		
		[ScriptPort("ray", "The ray.")]
		InputPort<Ray> ray = new InputPort<Ray>();

		[ScriptPort("distance", "The distance.")]
		InputPort<float> distance = new InputPort<float>();

		[ScriptPort("hitInfo", "The output hit info.")]
		OutputPort<RaycastHit> hitInfo = new OutputPort<RaycastHit>();
		
		protected override void OnExecuted ()
		{
			Collider _collider = collider.GetValue();
			Ray _ray = ray.GetValue();
			float _distance = distance.GetValue();

			if( _collider != null)
			{
				RaycastHit _hit;
				// Collider.Raycast tests only this collider and ignores hits farther than the
				// distance input along the ray.
				bool _hasHit = _collider.Raycast(_ray, out _hit, _distance);
				// The hit info is stored before branching, so whichever path runs can read it; on
				// a miss it holds whatever Raycast wrote to the out parameter.
				hitInfo.Value = _hit;

				if( _hasHit)
				{
					ExecuteOnTrue();
				}
				else
				{
					ExecuteOnFalse();
				}

			}
			else
			{
				
				// A default RaycastHit is written so the false path sees an empty hit here as
				// well.
				hitInfo.Value = new RaycastHit();
				ExecuteOnFalse();
			}
		}
	}






}
