/*
 * Graph action node that reads a Rect and outputs its xMax as a float.
 */
namespace CytaZa
{
	using UnityEngine;

	[ScriptNodeAttribute("Actions/Unity/Utility/Rect/Get/Get Rect XMax", "Gets the x max from a Rect.", UnityDocsFunction = "Rect-xMax")]
	internal sealed class RectGetXMax : ScriptAction
	{
		[ScriptPortAttribute("rect", "The Rect.")]
		private InputPort<Rect> rect = new InputPort<Rect>();

		[ScriptPortAttribute("xMax", "The resulting x max from the Rect.")]
		private OutputPort<float> result = new OutputPort<float>();

		protected override void OnExecuted()
		{
			var rect = this.rect.GetValue();
			// xMax is derived as x plus width, so Rect(1, 0, 3, 1) gives 4, and a negative width
			// puts it left of xMin.
			this.result.Value = rect.xMax;
			SetAsDone();
		}
	}
}
