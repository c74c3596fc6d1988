/*
 * Graph action node that builds a Rect from four edge coordinates and publishes it; the four float
 * inputs are read and passed straight to Rect.MinMaxRect in left, top, right, bottom order.
 */
namespace CytaZa
{
	using UnityEngine;

	[ScriptNodeAttribute("Actions/Unity/Utility/Rect/Rect Min Max Rect", "Creates a rectangle from min/max coordinate values.", UnityDocsFunction = "Rect.MinMaxRect")]
	internal sealed class RectCallMinMaxRect : ScriptAction
	{
		[ScriptPortAttribute("left", "The left component.")]
		private InputPort<float> left = new InputPort<float>();

		/// <summary>
		/// Top is passed as the y minimum, so it becomes the Rect's y.
		/// </summary>
		[ScriptPortAttribute("top", "The top component.")]
		private InputPort<float> top = new InputPort<float>();

		[ScriptPortAttribute("right", "The right component.")]
		private InputPort<float> right = new InputPort<float>();

		[ScriptPortAttribute("bottom", "The bottom component.")]
		private InputPort<float> bottom = new InputPort<float>();

		[ScriptPortAttribute("result", "The resulting rectangle.")]
		private OutputPort<Rect> result = new OutputPort<Rect>();

		protected override void OnExecuted()
		{
			var left = this.left.GetValue();
			var top = this.top.GetValue();
			var right = this.right.GetValue();
			var bottom = this.bottom.GetValue();
			// MinMaxRect sets x = left, y = top, width = right - left and height = bottom - top,
			// so 1, 2, 5, 8 gives Rect(1, 2, 4, 6); a right smaller than left gives a negative
			// width rather than an error.
			var result = Rect.MinMaxRect(left, top, right, bottom);
			this.result.Value = result;
			SetAsDone();
		}
	}
}
