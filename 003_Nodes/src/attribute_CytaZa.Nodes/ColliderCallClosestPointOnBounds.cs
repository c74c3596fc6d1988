/*
 * Finds the point on a Collider's bounding box nearest to a given position and writes it to the
 * closestPoint output, or Vector3.zero without a collider; SetAsDone follows.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode ("Actions/Unity/Components/Colliders/Collider/Collider Closest Point On Bounds", "Returns the closest point to the bounding box of the attached collider.")]
	sealed class ColliderCallClosestPointOnBounds : ScriptAction
	{
		[ScriptPort("collider", "The Collider.")]
		InputPort<Collider> collider = new InputPort<Collider>();

		[ScriptPort("position", "The position.")]
		InputPort<Vector3> pos = new InputPort<Vector3>();

		[ScriptPort("closestPoint", "The closest point result.")]
		OutputPort<Vector3> result = new OutputPort<Vector3>();

		protected override void OnExecuted ()
		{
			Collider _collider = collider.GetValue();
			// The position is read before the null check, so it is fetched even when the collider
			// is missing.
			Vector3 _pos = pos.GetValue();

			if (_collider != null)
			{
				// Unity measures against the axis-aligned bounds, so a position inside those
				// bounds comes back as itself.
				result.Value = _collider.ClosestPointOnBounds(_pos);
			}
			else
			{
				result.Value = Vector3.zero;
			}

			SetAsDone();
		}
	}






}
