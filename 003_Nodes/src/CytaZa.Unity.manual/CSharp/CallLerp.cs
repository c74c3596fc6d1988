/*
 * Wraps Color.Lerp as a node: it reads colors a and b and the factor t, blends them channel by
 * channel including alpha, and writes the blend to result before calling SetAsDone.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Utility/Color/Color Lerp", "Interpolates between colors a and b by t.", UnityDocsFunction = "Color.Lerp")]
	sealed class ColorCallLerp : ScriptAction
	{
		protected override void OnExecuted()
		{
			var a = this.a.GetValue();
			var b = this.b.GetValue();
			var t = this.t.GetValue();
			// Color.Lerp clamps t to [0, 1]. Black to white at t = 0.25 gives (0.25, 0.25, 0.25,
			// 1), and t = 1.5 gives plain white.
			var lerp = Color.Lerp(a, b, t);
			result.Value = lerp;
			SetAsDone();
		}

		[ScriptPort("a", "The a parameter.")]
		 readonly InputPort<Color> a = new InputPort<Color>();
		[ScriptPort("b", "The b parameter.")]
		 readonly InputPort<Color> b = new InputPort<Color>();
		[ScriptPort("t", "The t parameter.")]
		 readonly InputPort<float> t = new InputPort<float>();
		[ScriptPort("result", "The return value.")]
		readonly OutputPort<Color> result = new OutputPort<Color>();
	}
}
