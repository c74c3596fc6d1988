/*
 * Graph action node that compares two Rect inputs and writes whether they are equal to a bool
 * output.
 */
namespace CytaZa
{
	using UnityEngine;

	[ScriptNodeAttribute("Actions/Unity/Utility/Rect/Rect Equals", "Returns true if the rectangles are the same.", UnityDocsFunction = "Rect-operator_eq")]
	internal sealed class RectCallEquals : ScriptAction
	{
		[ScriptPortAttribute("rect", "The Rect.")]
		private InputPort<Rect> rect = new InputPort<Rect>();

		[ScriptPortAttribute("other", "The rectangle to compare with.")]
		private InputPort<Rect> other = new InputPort<Rect>();

		[ScriptPortAttribute("result", "If the rectangles are the same.")]
		private OutputPort<bool> result = new OutputPort<bool>();

		protected override void OnExecuted()
		{
			var rect = this.rect.GetValue();
			var other = this.other.GetValue();
			// Rect's == operator compares x, y, width and height exactly as floats, so Rect(0, 0,
			// 1, 1) and Rect(0, 0, 1, 1.0001f) differ, and an inverted Rect never equals its
			// normalized counterpart.
			this.result.Value = rect == other;
			SetAsDone();
		}
	}
}
