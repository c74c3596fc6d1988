/*
 * Graph action node that tests whether a point lies inside a Rect and writes the answer to a bool
 * output.
 */
namespace CytaZa
{
	using System;
	using UnityEngine;

	[ScriptNodeAttribute("Actions/Unity/Utility/Rect/Rect Contains #2", "Returns true if the x and y components of point is a point inside this rectangle. If allowInverse is present and true, the width and height of the Rect are allowed to take negative values (ie, the min value is greater than the max), and the test will still work.", UnityDocsFunction = "Rect.Contains")]
	internal sealed class RectCallContains1 : ScriptAction
	{
		[ScriptPortAttribute("rect", "The Rect.")]
		private InputPort<Rect> rect = new InputPort<Rect>();

		/// <summary>
		/// Only the x and y of this Vector3 are used; z is ignored.
		/// </summary>
		[ScriptPortAttribute("point", "Point to test.")]
		private InputPort<Vector3> point = new InputPort<Vector3>();

		[ScriptPortAttribute("result", "If the point is contained inside the rectangle.")]
		private OutputPort<bool> result = new OutputPort<bool>();

		protected override void OnExecuted()
		{
			var rect = this.rect.GetValue();
			var point = this.point.GetValue();
			// This overload uses the non-inverse test, which is half-open: xMin <= x < xMax and
			// likewise for y, so in Rect(0, 0, 10, 10) the point (0, 0) is inside but (10, 5) is
			// not, and a negative width or height makes every point fail.
			var result = rect.Contains(point);
			this.result.Value = result;
			SetAsDone();
		}
	}
}
