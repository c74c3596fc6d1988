/*
 * Assigns the material input to a Collider's material property if the collider exists, and does
 * nothing otherwise before SetAsDone.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode(  "Actions/Unity/Components/Colliders/Collider/Set/Set Collider Material", "Sets the material on a Collider.", UnityDocsFunction = "Collider-material")]
	sealed class ColliderSetMaterial : ScriptAction
	{
		[ScriptPort("material", "The material value to set for the Collider.")]
		InputPort<PhysicMaterial> material = new InputPort<PhysicMaterial>();

		[ScriptPort("collider", "The Collider.")]
		InputPort<Collider> collider = new InputPort<Collider>();

		protected override void OnExecuted ()
		{
			Collider _collider = collider.GetValue();

			if (_collider != null)
			{
				// A null material from the port is passed straight through to the collider.
				_collider.material = material.GetValue();
				
			}

			SetAsDone();
		}
	}







}
