/*
 * Copies a BoxCollider's size to the size output, or Vector3.zero when the input holds no
 * collider, and calls SetAsDone on both paths.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode( "Actions/Unity/Components/Colliders/BoxCollider/Get/Get BoxCollider Size", "Returns the size from a Box Collider.", UnityDocsFunction = "BoxCollider-size")]
	sealed class BoxColliderGetSize : ScriptAction
	{
		[ScriptPort("boxCollider", "The Box Collider.")]
		InputPort<BoxCollider> boxCollider = new InputPort<BoxCollider>();

		[ScriptPort("size", "The resulting size from the Box Collider.")]
		OutputPort<Vector3> result = new OutputPort<Vector3>();

		protected override void OnExecuted ()
		{
			BoxCollider _boxCollider = boxCollider.GetValue();

			// Unity's overloaded != also treats a destroyed collider as null, so a destroyed
			// collider takes the zero branch.
			if( _boxCollider != null)
			{
				result.Value = _boxCollider.size;
			}
			else
			{
				result.Value = Vector3.zero;
			}

			SetAsDone();
		}
	}




}
