/*
 * Outputs the physics material of a Collider through its material property, or null when the
 * collider input is empty, then calls SetAsDone.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode ("Actions/Unity/Components/Colliders/Collider/Get/Get Collider Material", "Returns the physics material from a Collider.", UnityDocsFunction = "Collider-material")]
	sealed class ColliderGetMaterial : ScriptAction
	{
		[ScriptPort("collider", "The Collider.")]
		InputPort<Collider> collider = new InputPort<Collider>();

		[ScriptPort("material", "The resulting phyics material from the Collider.")]
		OutputPort<PhysicMaterial> result = new OutputPort<PhysicMaterial>();

		protected override void OnExecuted ()
		{
			Collider _collider = collider.GetValue();

			if( _collider != null)
			{
				result.Value = _collider.material;
			}
			else
			{
				// Downstream nodes receive null in this case, so they need their own null check
				// before using the material.
				result.Value = null;
			}

			SetAsDone();
		}
	}




}
