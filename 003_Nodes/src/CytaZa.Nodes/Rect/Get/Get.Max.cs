/*
 * Graph action node that reads a Rect from its input port and publishes its max corner on a
 * Vector2 output, where the max corner is (xMax, yMax).
 */
namespace CytaZa
{
	using UnityEngine;

	[ScriptNodeAttribute("Actions/Unity/Utility/Rect/Get/Get Rect Max", "Gets the max from a Rect.", UnityDocsFunction = "Rect-max")]
	internal sealed class RectGetMax : ScriptAction
	{
		[ScriptPortAttribute("rect", "The Rect.")]
		private InputPort<Rect> rect = new InputPort<Rect>();

		[ScriptPortAttribute("max", "The resulting max from the Rect.")]
		private OutputPort<Vector2> result = new OutputPort<Vector2>();

		protected override void OnExecuted()
		{
			var rect = this.rect.GetValue();
			// The max corner is derived from position plus size, so Rect(1, 2, 3, 4) gives (4, 6).
			this.result.Value = rect.max;
			SetAsDone();
		}
	}
}
