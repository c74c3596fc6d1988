/*
 * Graph action node that maps normalized coordinates onto a Rect and outputs the matching point,
 * the reverse of the Point To Normalized node.
 */
namespace CytaZa
{
	using UnityEngine;

	[ScriptNodeAttribute("Actions/Unity/Utility/Rect/Rect Normalized To Point", "Returns a point inside a rectangle, given normalized coordinates.", UnityDocsFunction = "Rect.NormalizedToPoint")]
	internal sealed class RectCallNormalizedToPoint : ScriptAction
	{
		[ScriptPortAttribute("rectangle", "Rectangle to get a point inside.")]
		private InputPort<Rect> rectangle = new InputPort<Rect>();

		[ScriptPortAttribute("normalizedRectCoordinates", "Normalized coordinates to get a point for.")]
		private InputPort<Vector2> normalizedRectCoordinates = new InputPort<Vector2>();

		[ScriptPortAttribute("result", "The resulting point.")]
		private OutputPort<Vector2> result = new OutputPort<Vector2>();

		protected override void OnExecuted()
		{
			var rectangle = this.rectangle.GetValue();
			var normalizedRectCoordinates = this.normalizedRectCoordinates.GetValue();
			// Each axis is a Lerp from the min edge to the max edge with t clamped to 0..1, so
			// (0.5, 0.25) in Rect(0, 0, 10, 20) gives (5, 5), and (2, -1) is clamped to (10, 0).
			var result = Rect.NormalizedToPoint(rectangle, normalizedRectCoordinates);
			this.result.Value = result;
			SetAsDone();
		}
	}
}
