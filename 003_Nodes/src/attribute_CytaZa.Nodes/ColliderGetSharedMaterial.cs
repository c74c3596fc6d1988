/*
 * Reads a Collider's sharedMaterial into the output, gives null when no collider is supplied, and
 * calls SetAsDone afterward.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode ("Actions/Unity/Components/Colliders/Collider/Get/Get Collider SharedMaterial", "Returns the shared physics material from a Collider.", UnityDocsFunction = "Collider-sharedMaterial")]
	sealed class ColliderGetSharedMaterial : ScriptAction
	{
		[ScriptPort("collider", "The Collider.")]
		InputPort<Collider> collider = new InputPort<Collider>();

		[ScriptPort("sharedMaterial", "The resulting shared physics material from the Collider.")]
		OutputPort<PhysicMaterial> result = new OutputPort<PhysicMaterial>();

		protected override void OnExecuted ()
		{
			Collider _collider = collider.GetValue();

			if( _collider != null)
			{
				// This reads sharedMaterial rather than material, the property that the Get
				// Collider Material node reads.
				result.Value = _collider.sharedMaterial;
			}
			else
			{
				// Downstream nodes get null here and must check for it before using the material.
				result.Value = null;
			}

			SetAsDone();
		}
	}




}
