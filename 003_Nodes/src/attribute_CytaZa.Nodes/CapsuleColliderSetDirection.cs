/*
 * Sets a CapsuleCollider's axis from the int direction input when a collider is given, then calls
 * SetAsDone either way.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode(  "Actions/Unity/Components/Colliders/CapsuleCollider/Set/Set CapsuleCollider Direction", "Sets the direction on a Capsule Collider.", UnityDocsFunction = "CapsuleCollider-direction")]
	sealed class CapsuleColliderSetDirection : ScriptAction
	{
		[ScriptPort("direction", "The direction value to set for the Capsule Collider.")]
		InputPort<int> direction = new InputPort<int>();

		[ScriptPort("capsuleCollider", "The Capsule Collider.")]
		InputPort<CapsuleCollider> capsuleCollider = new InputPort<CapsuleCollider>();

		protected override void OnExecuted ()
		{
			CapsuleCollider _capsuleCollider = capsuleCollider.GetValue();

			if (_capsuleCollider != null)
			{
				// Unity reads 0, 1 and 2 as the X, Y and Z axes; this method forwards the int
				// without checking its range.
				_capsuleCollider.direction = direction.GetValue();
				
			}

			SetAsDone();
		}
	}







}
