/*
 * Graph action node that converts a point into coordinates normalized to a Rect, reversing the
 * Normalized To Point node.
 */
namespace CytaZa
{
	using UnityEngine;

	[ScriptNodeAttribute("Actions/Unity/Utility/Rect/Rect Point To Normalized", "Returns the normalized coordinates cooresponding the the point.", UnityDocsFunction = "Rect.PointToNormalized")]
	internal sealed class RectCallPointToNormalized : ScriptAction
	{
		[ScriptPortAttribute("rectangle", "Rectangle to get normalized coordinates inside.")]
		private InputPort<Rect> rectangle = new InputPort<Rect>();

		[ScriptPortAttribute("point", "A point inside the rectangle to get normalized coordinates for.")]
		private InputPort<Vector2> point = new InputPort<Vector2>();

		[ScriptPortAttribute("result", "The normalzed coordinates.")]
		private OutputPort<Vector2> result = new OutputPort<Vector2>();

		protected override void OnExecuted()
		{
			var rectangle = this.rectangle.GetValue();
			var point = this.point.GetValue();
			// Each axis is an InverseLerp between the Rect's edges, clamped to 0..1, so point (5,
			// 5) in Rect(0, 0, 10, 20) gives (0.5, 0.25); points outside are clamped, and a zero
			// width or height yields 0 on that axis.
			var result = Rect.PointToNormalized(rectangle, point);
			this.result.Value = result;
			SetAsDone();
		}
	}
}
