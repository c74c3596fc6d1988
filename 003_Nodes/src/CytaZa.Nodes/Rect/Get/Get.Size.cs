/*
 * Graph action node that reads a Rect and outputs its size as a Vector2 holding (width, height).
 */
namespace CytaZa
{
	using UnityEngine;

	[ScriptNodeAttribute("Actions/Unity/Utility/Rect/Get/Get Rect Size", "Gets the size from a Rect.", UnityDocsFunction = "Rect-size")]
	internal sealed class RectGetSize : ScriptAction
	{
		[ScriptPortAttribute("rect", "The Rect.")]
		private InputPort<Rect> rect = new InputPort<Rect>();

		[ScriptPortAttribute("size", "The resulting size from the Rect.")]
		private OutputPort<Vector2> result = new OutputPort<Vector2>();

		protected override void OnExecuted()
		{
			var rect = this.rect.GetValue();
			// Width and height are copied as stored, so an inverted Rect yields negative
			// components: Rect(5, 0, -3, 2) gives (-3, 2).
			this.result.Value = rect.size;
			SetAsDone();
		}
	}
}
