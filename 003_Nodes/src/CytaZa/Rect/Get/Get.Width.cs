/*
 * Graph action node that reads a Rect and outputs its width as a float.
 */
namespace CytaZa
{
	using UnityEngine;

	[ScriptNodeAttribute("Actions/Unity/Utility/Rect/Get/Get Rect Width", "Gets the width from a Rect.", UnityDocsFunction = "Rect-width")]
	internal sealed class RectGetWidth : ScriptAction
	{
		[ScriptPortAttribute("rect", "The Rect.")]
		private InputPort<Rect> rect = new InputPort<Rect>();

		[ScriptPortAttribute("width", "The resulting width from the Rect.")]
		private OutputPort<float> result = new OutputPort<float>();

		protected override void OnExecuted()
		{
			var rect = this.rect.GetValue();
			// width is returned as stored, so it can be negative for an inverted Rect: Rect(5, 0,
			// -3, 1) gives -3.
			this.result.Value = rect.width;
			SetAsDone();
		}
	}
}
