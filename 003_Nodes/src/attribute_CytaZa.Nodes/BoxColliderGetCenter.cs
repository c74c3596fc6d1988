/*
 * Reads the center of a BoxCollider into the center output. It writes Vector3.zero instead when no
 * collider arrives, then calls SetAsDone on either path.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode( "Actions/Unity/Components/Colliders/BoxCollider/Get/Get BoxCollider Center", "Returns the center from a Box Collider.", UnityDocsFunction = "BoxCollider-center")]
	sealed class BoxColliderGetCenter : ScriptAction
	{
		[ScriptPort("boxCollider", "The Box Collider.")]
		InputPort<BoxCollider> boxCollider = new InputPort<BoxCollider>();

		[ScriptPort("center", "The resulting center from the Box Collider.")]
		OutputPort<Vector3> result = new OutputPort<Vector3>();

		protected override void OnExecuted ()
		{
			BoxCollider _boxCollider = boxCollider.GetValue();

			if( _boxCollider != null)
			{
				result.Value = _boxCollider.center;
			}
			else
			{
				// A missing collider gives the same output as a collider whose center is at the
				// origin, so the output alone cannot tell them apart.
				result.Value = Vector3.zero;
			}

			SetAsDone();
		}
	}




}
