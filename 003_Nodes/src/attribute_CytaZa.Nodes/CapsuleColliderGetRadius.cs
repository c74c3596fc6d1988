/*
 * Reads a CapsuleCollider's radius into the radius output, with 0 as the result for a missing
 * collider, and calls SetAsDone on both paths.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode( "Actions/Unity/Components/Colliders/CapsuleCollider/Get/Get CapsuleCollider Radius", "Returns the radius from a Capsule Collider.", UnityDocsFunction = "CapsuleCollider-radius")]
	sealed class CapsuleColliderGetRadius : ScriptAction
	{
		[ScriptPort("capsuleCollider", "The Capsule Collider.")]
		InputPort<CapsuleCollider> capsuleCollider = new InputPort<CapsuleCollider>();

		[ScriptPort("radius", "The resulting radius from the Capsule Collider.")]
		OutputPort<float> result = new OutputPort<float>();

		protected override void OnExecuted ()
		{
			CapsuleCollider _capsuleCollider = capsuleCollider.GetValue();

			if( _capsuleCollider != null)
			{
				result.Value = _capsuleCollider.radius;
			}
			else
			{
				// A zero radius therefore means either a missing collider or a collider whose
				// radius really is 0.
				result.Value = 0;
			}

			SetAsDone();
		}
	}




}
