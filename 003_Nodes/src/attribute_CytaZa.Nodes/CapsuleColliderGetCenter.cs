/*
 * Reads a CapsuleCollider's center into the center output, or Vector3.zero if the collider input
 * is empty, then calls SetAsDone.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode( "Actions/Unity/Components/Colliders/CapsuleCollider/Get/Get CapsuleCollider Center", "Returns the center from a Capsule Collider.", UnityDocsFunction = "CapsuleCollider-center")]
	sealed class CapsuleColliderGetCenter : ScriptAction
	{
		[ScriptPort("capsuleCollider", "The Capsule Collider.")]
		InputPort<CapsuleCollider> capsuleCollider = new InputPort<CapsuleCollider>();

		[ScriptPort("center", "The resulting center from the Capsule Collider.")]
		OutputPort<Vector3> result = new OutputPort<Vector3>();

		protected override void OnExecuted ()
		{
			CapsuleCollider _capsuleCollider = capsuleCollider.GetValue();

			if( _capsuleCollider != null)
			{
				result.Value = _capsuleCollider.center;
			}
			else
			{
				// The zero fallback matches a real center at the origin, so the output alone does
				// not show that the collider was missing.
				result.Value = Vector3.zero;
			}

			SetAsDone();
		}
	}




}
