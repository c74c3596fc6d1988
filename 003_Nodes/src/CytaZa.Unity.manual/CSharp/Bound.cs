/*
 * Provides graph nodes that read or rewrite one property of a UnityEngine.Bounds. Each OnExecuted
 * takes the input Bounds with GetValue and, because Bounds is a struct, works on a local copy. It
 * reads or changes one property on that copy, writes the outcome to the output port and only then
 * calls SetAsDone. The wired source value is never altered, so a Set node's change reaches the
 * rest of the graph only through its result port.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Utility/Bounds/Get/Get Bounds Size", "Gets the size from a Bounds.", UnityDocsFunction = "Bounds-size")]
	sealed class BoundsGetSize : ScriptAction
	{
		protected override void OnExecuted()
		{
			var bounds = this.bounds.GetValue();
			// size is twice extents, so a Bounds with extents (1, 2, 0.5) gives size (2, 4, 1).
			result.Value = bounds.size;
			SetAsDone();
		}

		[ScriptPort("bounds", "The Bounds.")]
		 readonly InputPort<Bounds> bounds = new InputPort<Bounds>();
		/// <summary>
		/// The port is exposed as "size" although the field is named result; the graph uses the
		/// string, not the field name.
		/// </summary>
		[ScriptPort("size", "The resulting size from the Bounds.")]
		readonly OutputPort<Vector3> result = new OutputPort<Vector3>();
	}

	[ScriptNode("Actions/Unity/Utility/Bounds/Set/Set Bounds Center", "Sets the center on a Bounds.", UnityDocsFunction = "Bounds-center")]
	sealed class BoundsSetCenter : ScriptAction
	{
		protected override void OnExecuted()
		{
			var bounds = this.bounds.GetValue();
			// Setting center moves the box but keeps its extents, so min and max both shift by the
			// same offset.
			bounds.center = center.GetValue();
			result.Value = bounds;
			SetAsDone();
		}

		[ScriptPort("bounds", "The Bounds.")]
		 readonly InputPort<Bounds> bounds = new InputPort<Bounds>();
		[ScriptPort("center", "The center value to set for the Bounds.")]
		 readonly InputPort<Vector3> center = new InputPort<Vector3>();
		[ScriptPort("result", "The resulting Bounds.")]
		readonly OutputPort<Bounds> result = new OutputPort<Bounds>();
	}

	[ScriptNode("Actions/Unity/Utility/Bounds/Set/Set Bounds Extents", "Sets the extents on a Bounds.", UnityDocsFunction = "Bounds-extents")]
	sealed class BoundsSetExtents : ScriptAction
	{
		protected override void OnExecuted()
		{
			var bounds = this.bounds.GetValue();
			// Setting extents keeps center fixed and resizes symmetrically around it: center
			// (0,0,0) with extents (2,1,1) gives min (-2,-1,-1) and max (2,1,1).
			bounds.extents = extents.GetValue();
			result.Value = bounds;
			SetAsDone();
		}

		[ScriptPort("bounds", "The Bounds.")]
		 readonly InputPort<Bounds> bounds = new InputPort<Bounds>();
		[ScriptPort("extents", "The extents value to set for the Bounds.")]
		 readonly InputPort<Vector3> extents = new InputPort<Vector3>();
		[ScriptPort("result", "The resulting Bounds.")]
		readonly OutputPort<Bounds> result = new OutputPort<Bounds>();
	}

	[ScriptNode("Actions/Unity/Utility/Bounds/Set/Set Bounds Max", "Sets the max on a Bounds.", UnityDocsFunction = "Bounds-max")]
	sealed class BoundsSetMax : ScriptAction
	{
		protected override void OnExecuted()
		{
			var bounds = this.bounds.GetValue();
			// Setting max keeps the current min and recomputes center and extents. For example,
			// center (0,0,0) and extents (1,1,1) with max set to (3,1,1) becomes center (1,0,0)
			// and extents (2,1,1).
			bounds.max = max.GetValue();
			result.Value = bounds;
			SetAsDone();
		}

		[ScriptPort("bounds", "The Bounds.")]
		 readonly InputPort<Bounds> bounds = new InputPort<Bounds>();
		[ScriptPort("max", "The max value to set for the Bounds.")]
		 readonly InputPort<Vector3> max = new InputPort<Vector3>();
		[ScriptPort("result", "The resulting Bounds.")]
		readonly OutputPort<Bounds> result = new OutputPort<Bounds>();
	}

	[ScriptNode("Actions/Unity/Utility/Bounds/Set/Set Bounds Min", "Sets the min on a Bounds.", UnityDocsFunction = "Bounds-min")]
	sealed class BoundsSetMin : ScriptAction
	{
		protected override void OnExecuted()
		{
			var bounds = this.bounds.GetValue();
			// Setting min likewise keeps the current max, so only the min corner moves and center
			// and extents are recomputed.
			bounds.min = min.GetValue();
			result.Value = bounds;
			SetAsDone();
		}

		[ScriptPort("bounds", "The Bounds.")]
		 readonly InputPort<Bounds> bounds = new InputPort<Bounds>();
		[ScriptPort("min", "The min value to set for the Bounds.")]
		 readonly InputPort<Vector3> min = new InputPort<Vector3>();
		[ScriptPort("result", "The resulting Bounds.")]
		readonly OutputPort<Bounds> result = new OutputPort<Bounds>();
	}

	[ScriptNode("Actions/Unity/Utility/Bounds/Set/Set Bounds Size", "Sets the size on a Bounds.", UnityDocsFunction = "Bounds-size")]
	sealed class BoundsSetSize : ScriptAction
	{
		protected override void OnExecuted()
		{
			var bounds = this.bounds.GetValue();
			// Setting size halves it into extents around the unchanged center; size (4,2,2) gives
			// extents (2,1,1).
			bounds.size = size.GetValue();
			result.Value = bounds;
			SetAsDone();
		}

		[ScriptPort("bounds", "The Bounds.")]
		 readonly InputPort<Bounds> bounds = new InputPort<Bounds>();
		[ScriptPort("size", "The size value to set for the Bounds.")]
		 readonly InputPort<Vector3> size = new InputPort<Vector3>();
		[ScriptPort("result", "The resulting Bounds.")]
		readonly OutputPort<Bounds> result = new OutputPort<Bounds>();
	}
}
