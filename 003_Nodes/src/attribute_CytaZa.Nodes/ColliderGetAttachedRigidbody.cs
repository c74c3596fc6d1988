/*
 * Outputs the Rigidbody that a Collider is attached to, or null when no collider is supplied, then
 * calls SetAsDone.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode ("Actions/Unity/Components/Colliders/Collider/Get/Get Collider AttachedRigidbody", "Returns the attached rigidbody of a Collider.", UnityDocsFunction = "Collider-attachedRigidbody")]
	sealed class ColliderGetAttachedRigidbody : ScriptAction
	{
		[ScriptPort("collider", "The Collider.")]
		InputPort<Collider> collider = new InputPort<Collider>();

		[ScriptPort("attachedRigidbody", "The resulting attached rigidbody from the Collider.")]
		OutputPort<Rigidbody> result = new OutputPort<Rigidbody>();

		protected override void OnExecuted ()
		{
			Collider _collider = collider.GetValue();

			if( _collider != null)
			{
				// Unity returns null here when the collider has no rigidbody, so a null output can
				// mean either case.
				result.Value = _collider.attachedRigidbody;
			}
			else
			{
				result.Value = null;
			}

			SetAsDone();
		}
	}




}
