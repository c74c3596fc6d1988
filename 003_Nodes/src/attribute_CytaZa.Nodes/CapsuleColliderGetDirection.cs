/*
 * Outputs a CapsuleCollider's direction as an int, falls back to 0 when no collider is supplied,
 * then calls SetAsDone.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode( "Actions/Unity/Components/Colliders/CapsuleCollider/Get/Get CapsuleCollider Direction", "Returns the direction from a Capsule Collider.", UnityDocsFunction = "CapsuleCollider-direction")]
	sealed class CapsuleColliderGetDirection : ScriptAction
	{
		[ScriptPort("capsuleCollider", "The Capsule Collider.")]
		InputPort<CapsuleCollider> capsuleCollider = new InputPort<CapsuleCollider>();

		[ScriptPort("direction", "The resulting direction from the Capsule Collider.")]
		OutputPort<int> result = new OutputPort<int>();

		protected override void OnExecuted ()
		{
			CapsuleCollider _capsuleCollider = capsuleCollider.GetValue();

			if( _capsuleCollider != null)
			{
				// Unity encodes the axis as 0 for X, 1 for Y and 2 for Z.
				result.Value = _capsuleCollider.direction;
			}
			else
			{
				// 0 is also the X axis code, so a missing collider reads the same as an X-aligned
				// capsule.
				result.Value = 0;
			}

			SetAsDone();
		}
	}




}
