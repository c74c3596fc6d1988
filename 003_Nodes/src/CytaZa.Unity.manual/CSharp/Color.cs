/*
 * Provides nodes that build, split, read and rewrite UnityEngine.Color values. Each OnExecuted
 * reads its input ports and works on a local copy of the Color, which is a struct, so the wired
 * source is not changed. It writes every output port and only then calls SetAsDone. Set nodes
 * return the whole modified Color through result, with the other channels as they came in. Get
 * nodes expose a single channel, or a derived value such as grayscale or a color-space conversion.
 */
using System;
using UnityEngine;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Utility/Color/Decompose Color", "Decomposes a color.")]
	sealed class DecomposeColorScriptAction : ScriptAction
	{
		protected override void OnExecuted()
		{
			// The local input shadows the field of the same name, so the right side needs this. to
			// reach the port.
			var input = this.input.GetValue();
			// All four channel outputs are written before SetAsDone, in r, g, b, a order, and no
			// channel is clamped or normalized.
			resultR.Value = input.r;
			resultG.Value = input.g;
			resultB.Value = input.b;
			resultA.Value = input.a;
			SetAsDone();
		}

		[ScriptPort("input", "The input color to decompose.")]
		readonly InputPort<Color> input = new InputPort<Color>();
		/// <summary>
		/// The port names r, g, b and a differ from the field names resultR to resultA; the graph
		/// shows the strings.
		/// </summary>
		[ScriptPort("r", "The red component of the vector.")]
		readonly OutputPort<float> resultR = new OutputPort<float>();
		[ScriptPort("g", "The green component of the vector.")]
		readonly OutputPort<float> resultG = new OutputPort<float>();
		[ScriptPort("b", "The blue component of the vector.")]
		readonly OutputPort<float> resultB = new OutputPort<float>();
		[ScriptPort("a", "The alpha component of the vector.")]
		readonly OutputPort<float> resultA = new OutputPort<float>();
	}


	[ScriptNode("Actions/Unity/Utility/Color/Get/Get Color A", "Gets the a from a Color.")]
	sealed class ColorGetA : ScriptAction
	{
		protected override void OnExecuted()
		{
			var color = this.color.GetValue();
			// Alpha is returned exactly as stored; this node does no normalizing.
			result.Value = color.a;
			SetAsDone();
		}

		[ScriptPort("color", "The Color.")]
		 readonly InputPort<Color> color = new InputPort<Color>();
		[ScriptPort("a", "The resulting a from the Color.")]
		readonly OutputPort<float> result = new OutputPort<float>();
	}

	[ScriptNode("Actions/Unity/Utility/Color/Get/Get Color B", "Gets the b from a Color.")]
	sealed class ColorGetB : ScriptAction
	{
		protected override void OnExecuted()
		{
			var color = this.color.GetValue();
			result.Value = color.b;
			SetAsDone();
		}

		[ScriptPort("color", "The Color.")]
		 readonly InputPort<Color> color = new InputPort<Color>();
		[ScriptPort("b", "The resulting b from the Color.")]
		readonly OutputPort<float> result = new OutputPort<float>();
	}

	[ScriptNode("Actions/Unity/Utility/Color/Get/Get Color G", "Gets the g from a Color.")]
	sealed class ColorGetG : ScriptAction
	{
		protected override void OnExecuted()
		{
			var color = this.color.GetValue();
			result.Value = color.g;
			SetAsDone();
		}

		[ScriptPort("color", "The Color.")]
		 readonly InputPort<Color> color = new InputPort<Color>();
		[ScriptPort("g", "The resulting g from the Color.")]
		readonly OutputPort<float> result = new OutputPort<float>();
	}

	[ScriptNode("Actions/Unity/Utility/Color/Get/Get Color Gamma", "Gets the gamma from a Color.", UnityDocsFunction = "Color-gamma")]
	sealed class ColorGetGamma : ScriptAction
	{
		protected override void OnExecuted()
		{
			var color = this.color.GetValue();
			// gamma converts from linear to gamma color space and keeps alpha, which is why this
			// output is a full Color rather than a float.
			result.Value = color.gamma;
			SetAsDone();
		}

		[ScriptPort("color", "The Color.")]
		 readonly InputPort<Color> color = new InputPort<Color>();
		[ScriptPort("gamma", "The resulting gamma from the Color.")]
		readonly OutputPort<Color> result = new OutputPort<Color>();
	}

	[ScriptNode("Actions/Unity/Utility/Color/Get/Get Color Grayscale", "Gets the grayscale from a Color.", UnityDocsFunction = "Color-grayscale")]
	sealed class ColorGetGrayscale : ScriptAction
	{
		protected override void OnExecuted()
		{
			var color = this.color.GetValue();
			// grayscale weights the channels as 0.299 r + 0.587 g + 0.114 b and ignores alpha;
			// pure red (1, 0, 0) gives 0.299.
			result.Value = color.grayscale;
			SetAsDone();
		}

		[ScriptPort("color", "The Color.")]
		 readonly InputPort<Color> color = new InputPort<Color>();
		[ScriptPort("grayscale", "The resulting grayscale from the Color.")]
		readonly OutputPort<float> result = new OutputPort<float>();
	}

	[ScriptNode("Actions/Unity/Utility/Color/Get/Get Color Linear", "Gets the linear from a Color.", UnityDocsFunction = "Color-linear")]
	sealed class ColorGetLinear : ScriptAction
	{
		protected override void OnExecuted()
		{
			var color = this.color.GetValue();
			// linear converts a gamma-space color to linear space, the reverse of the gamma node,
			// and again keeps alpha.
			result.Value = color.linear;
			SetAsDone();
		}

		[ScriptPort("color", "The Color.")]
		 readonly InputPort<Color> color = new InputPort<Color>();
		[ScriptPort("linear", "The resulting linear from the Color.")]
		readonly OutputPort<Color> result = new OutputPort<Color>();
	}

	[ScriptNode("Actions/Unity/Utility/Color/Get/Get Color R", "Gets the r from a Color.")]
	sealed class ColorGetR : ScriptAction
	{
		protected override void OnExecuted()
		{
			var color = this.color.GetValue();
			result.Value = color.r;
			SetAsDone();
		}

		[ScriptPort("color", "The Color.")]
		 readonly InputPort<Color> color = new InputPort<Color>();
		[ScriptPort("r", "The resulting r from the Color.")]
		readonly OutputPort<float> result = new OutputPort<float>();
	}

	[ScriptNode("Actions/Unity/Utility/Color/New Color", "Creates a new color.", UnityDocsFunction = "Color-ctor")]
	sealed class NewColorScriptAction : ScriptAction
	{
		protected override void OnExecuted()
		{
			// Unlike the other nodes here, the four ports go straight into the Color constructor
			// instead of through GetValue. The constructor does not clamp, so a value outside 0..1
			// reaches the result unchanged.
			result.Value = new Color(r, g, b, a);
			SetAsDone();
		}

		/// <summary>
		/// Each channel port is constructed with 1 and tagged with UnityEngine's Range(0,1)
		/// attribute; nothing in OnExecuted enforces that range.
		/// </summary>
		[ScriptPort("r", "The red component of the vector."), Range(0,1)]
		readonly InputPort<float> r = new InputPort<float>(1);

		[ScriptPort("g", "The green component of the vector."), Range(0,1)]
		readonly InputPort<float> g = new InputPort<float>(1);

		[ScriptPort("b", "The blue component of the vector."), Range(0,1)]
		readonly InputPort<float> b = new InputPort<float>(1);

		[ScriptPort("a", "The alpha component of the vector."), Range(0,1)]
		readonly InputPort<float> a = new InputPort<float>(1);

		[ScriptPort("result", "The resulting color.")]
		readonly OutputPort<Color> result = new OutputPort<Color>();
	}

	[ScriptNode("Actions/Unity/Utility/Color/Set/Set Color A", "Sets the a on a Color.")]
	sealed class ColorSetA : ScriptAction
	{
		protected override void OnExecuted()
		{
			var color = this.color.GetValue();
			// Only alpha is replaced on the copy; r, g and b pass through, and the new value is
			// not clamped.
			color.a = a.GetValue();
			result.Value = color;
			SetAsDone();
		}

		[ScriptPort("color", "The Color.")]
		 readonly InputPort<Color> color = new InputPort<Color>();
		[ScriptPort("a", "The a value to set for the Color.")]
		 readonly InputPort<float> a = new InputPort<float>();
		[ScriptPort("result", "The resulting Color.")]
		readonly OutputPort<Color> result = new OutputPort<Color>();
	}

	[ScriptNode("Actions/Unity/Utility/Color/Set/Set Color B", "Sets the b on a Color.")]
	sealed class ColorSetB : ScriptAction
	{
		protected override void OnExecuted()
		{
			var color = this.color.GetValue();
			// Only blue is replaced; the rest of the copy is passed on unchanged.
			color.b = b.GetValue();
			result.Value = color;
			SetAsDone();
		}

		[ScriptPort("color", "The Color.")]
		 readonly InputPort<Color> color = new InputPort<Color>();
		[ScriptPort("b", "The b value to set for the Color.")]
		 readonly InputPort<float> b = new InputPort<float>();
		[ScriptPort("result", "The resulting Color.")]
		readonly OutputPort<Color> result = new OutputPort<Color>();
	}

	[ScriptNode("Actions/Unity/Utility/Color/Set/Set Color G", "Sets the g on a Color.")]
	sealed class ColorSetG : ScriptAction
	{
		protected override void OnExecuted()
		{
			var color = this.color.GetValue();
			// Only green is replaced on the copy; red, blue and alpha are kept.
			color.g = g.GetValue();
			result.Value = color;
			SetAsDone();
		}

		[ScriptPort("color", "The Color.")]
		 readonly InputPort<Color> color = new InputPort<Color>();
		[ScriptPort("g", "The g value to set for the Color.")]
		 readonly InputPort<float> g = new InputPort<float>();
		[ScriptPort("result", "The resulting Color.")]
		readonly OutputPort<Color> result = new OutputPort<Color>();
	}

	[ScriptNode("Actions/Unity/Utility/Color/Set/Set Color R", "Sets the r on a Color.")]
	sealed class ColorSetR : ScriptAction
	{
		protected override void OnExecuted()
		{
			var color = this.color.GetValue();
			// Only red is replaced on the copy; nothing is written back to the source of the color
			// port.
			color.r = r.GetValue();
			result.Value = color;
			SetAsDone();
		}

		[ScriptPort("color", "The Color.")]
		 readonly InputPort<Color> color = new InputPort<Color>();
		[ScriptPort("r", "The r value to set for the Color.")]
		 readonly InputPort<float> r = new InputPort<float>();
		[ScriptPort("result", "The resulting Color.")]
		readonly OutputPort<Color> result = new OutputPort<Color>();
	}


}
