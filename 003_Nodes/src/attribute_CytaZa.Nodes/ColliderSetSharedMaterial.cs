/*
 * Assigns a PhysicMaterial to a Collider's sharedMaterial when a collider is supplied; with none
 * it only calls SetAsDone.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode(  "Actions/Unity/Components/Colliders/Collider/Set/Set Collider SharedMaterial", "Sets the shared material on a Collider.", UnityDocsFunction = "Collider-sharedMaterial")]
	sealed class ColliderSetSharedMaterial : ScriptAction
	{
		[ScriptPort("sharedMaterial", "The shared material value to set for the Collider.")]
		InputPort<PhysicMaterial> sharedMaterial = new InputPort<PhysicMaterial>();

		[ScriptPort("collider", "The Collider.")]
		InputPort<Collider> collider = new InputPort<Collider>();

		protected override void OnExecuted ()
		{
			Collider _collider = collider.GetValue();

			if (_collider != null)
			{
				// This writes sharedMaterial, unlike Set Collider Material, which writes the
				// material property; a null port value is forwarded unchanged.
				_collider.sharedMaterial = sharedMaterial.GetValue();
				
			}

			SetAsDone();
		}
	}







}
