/*
 * Exposes UnityEngine.Bounds operations and property reads as script graph action nodes, each a
 * sealed ScriptAction subclass whose ports are ScriptPort-tagged fields. Every node runs the same
 * sequence in OnExecuted: it reads each InputPort with GetValue, calls one Bounds member, assigns
 * each OutputPort's Value, then calls SetAsDone. The nodes share no state with each other. The
 * path string in ScriptNode places a node in the graph menu, and UnityDocsFunction names the
 * Bounds member it wraps.
 */
namespace CytaZa
{
	[ScriptNode("Actions/Unity/Utility/Bounds/Bounds Contains",
	  "Is point contained in the bounding box?",
	  UnityDocsFunction = "Bounds.Contains")]
	internal sealed class BoundsCallContains : ScriptAction
	{
		protected override void OnExecuted()
		{
			// Bounds is a struct, so boundsValue is a local copy of the input; the same holds in
			// every node below.
			var boundsValue = bounds.GetValue();
			var pointValue = point.GetValue();
			// Example: a box with center (0,0,0) and size (2,2,2) spans -1 to 1 on each axis, so
			// point (0.5,0,0) gives true and (2,0,0) gives false.
			result.Value = boundsValue.Contains(pointValue);
			SetAsDone();
		}

		[ScriptPort("bounds", "The Bounds.")]
		private InputPort<UnityEngine.Bounds> bounds = new InputPort<UnityEngine.Bounds>();
		[ScriptPort("point", "The point.")]
		private InputPort<UnityEngine.Vector3> point = new InputPort<UnityEngine.Vector3>();

		[ScriptPort("result", "If the point is contained in the bounds.")]
		private OutputPort<bool> result = new OutputPort<bool>();
	} // class BoundsCallContains

	/// <summary>
	/// The #1 and #2 titles separate the two Encapsulate overloads: this one takes a point, the
	/// next takes a second Bounds.
	/// </summary>
	[ScriptNode("Actions/Unity/Utility/Bounds/Bounds Encapsulate #1",
	  "Grows the Bounds to include the point.",
	  UnityDocsFunction = "Bounds.Encapsulate")]
	internal sealed class BoundsCallEncapsulate0 : ScriptAction
	{
		protected override void OnExecuted()
		{
			var boundsValue = bounds.GetValue();
			var pointValue = point.GetValue();
			// Encapsulate mutates only the local copy, so the box feeding the bounds input is left
			// unchanged and the grown box reaches the graph only through result. Example: min
			// (-1,-1,-1) and max (1,1,1) with point (3,0,0) become min (-1,-1,-1), max (3,1,1),
			// center (1,0,0).
			boundsValue.Encapsulate(pointValue);
			result.Value = boundsValue;
			SetAsDone();
		}

		[ScriptPort("bounds", "The Bounds.")]
		private InputPort<UnityEngine.Bounds> bounds = new InputPort<UnityEngine.Bounds>();
		[ScriptPort("point", "The point.")]
		private InputPort<UnityEngine.Vector3> point = new InputPort<UnityEngine.Vector3>();

		[ScriptPort("result", "The resulting Bounds.")]
		private OutputPort<UnityEngine.Bounds> result = new OutputPort<UnityEngine.Bounds>();
	} // class BoundsCallEncapsulate0

	/// <summary>
	/// Same flow as the point variant, but the other box's corners are folded in, so the result
	/// spans both boxes; if other already lies inside bounds, the result equals bounds.
	/// </summary>
	[ScriptNode("Actions/Unity/Utility/Bounds/Bounds Encapsulate #2",
	  "Grows the Bounds to include the bounds.",
	  UnityDocsFunction = "Bounds.Encapsulate")]
	internal sealed class BoundsCallEncapsulate1 : ScriptAction
	{
		protected override void OnExecuted()
		{
			var boundsValue = bounds.GetValue();
			var otherValue = other.GetValue();
			boundsValue.Encapsulate(otherValue);
			result.Value = boundsValue;
			SetAsDone();
		}

		[ScriptPort("bounds", "The Bounds.")]
		private InputPort<UnityEngine.Bounds> bounds = new InputPort<UnityEngine.Bounds>();
		[ScriptPort("other", "The other bounds.")]
		private InputPort<UnityEngine.Bounds> other = new InputPort<UnityEngine.Bounds>();

		[ScriptPort("result", "The resulting Bounds.")]
		private OutputPort<UnityEngine.Bounds> result = new OutputPort<UnityEngine.Bounds>();
	} // class BoundsCallEncapsulate1

	/// <summary>
	/// Unlike the other Bounds nodes in this file, this one sets no UnityDocsFunction.
	/// </summary>
	[ScriptNode("Actions/Unity/Utility/Bounds/Bounds Equals",
	  "Returns true if the bounds are the same.")]
	internal sealed class BoundsCallEquals : ScriptAction
	{
		protected override void OnExecuted()
		{
			var boundsValue = bounds.GetValue();
			var otherValue = other.GetValue();
			// Uses the Bounds == operator, which compares center and extents, so two boxes with
			// the same min and max compare equal.
			result.Value = boundsValue == otherValue;
			SetAsDone();
		}

		[ScriptPort("bounds", "The Bounds.")]
		private InputPort<UnityEngine.Bounds> bounds = new InputPort<UnityEngine.Bounds>();
		[ScriptPort("other", "The other bounds.")]
		private InputPort<UnityEngine.Bounds> other = new InputPort<UnityEngine.Bounds>();

		[ScriptPort("result", "If the bounds are the same.")]
		private OutputPort<bool> result = new OutputPort<bool>();
	} // class BoundsCallEquals

	[ScriptNode("Actions/Unity/Utility/Bounds/Bounds Expand #1", 
	  "Expand the bounds by increasing its size by amount along each side.",
	  UnityDocsFunction = "Bounds.Expand")]
	internal sealed class BoundsCallExpand0 : ScriptAction
	{
		protected override void OnExecuted()
		{
			var boundsValue = bounds.GetValue();
			var amountValue = amount.GetValue();
			// Expand(float) adds amount to the size on every axis, so each face moves out by half
			// of amount: size (2,2,2) expanded by 1 becomes (3,3,3) with the center unchanged. A
			// negative amount shrinks the box.
			boundsValue.Expand(amountValue);
			result.Value = boundsValue;
			SetAsDone();
		}

		[ScriptPort("bounds", "The Bounds.")]
		private InputPort<UnityEngine.Bounds> bounds = new InputPort<UnityEngine.Bounds>();
		[ScriptPort("amount", "The amount to increase with.")]
		private InputPort<float> amount = new InputPort<float>();

		[ScriptPort("result", "The resulting Bounds.")]
		private OutputPort<UnityEngine.Bounds> result = new OutputPort<UnityEngine.Bounds>();
	} // class BoundsCallExpand0

	[ScriptNode("Actions/Unity/Utility/Bounds/Bounds Expand #2",
	  "Expand the bounds by increasing its size by amount along each side.",
	  UnityDocsFunction = "Bounds.Expand")]
	internal sealed class BoundsCallExpand1 : ScriptAction
	{
		protected override void OnExecuted()
		{
			var boundsValue = this.bounds.GetValue();
			var amountValue = this.amount.GetValue();
			// The Vector3 overload grows each axis by its own component: size (2,2,2) with amount
			// (2,0,0) becomes (4,2,2), and the center stays put.
			boundsValue.Expand(amountValue);
			result.Value = boundsValue;
			SetAsDone();
		}

		[ScriptPort("bounds", "The Bounds.")]
		private InputPort<UnityEngine.Bounds> bounds = new InputPort<UnityEngine.Bounds>();
		[ScriptPort("amount", "The amount to increase with.")]
		private InputPort<UnityEngine.Vector3> amount = new InputPort<UnityEngine.Vector3>();

		[ScriptPort("result", "The resulting Bounds.")]
		private OutputPort<UnityEngine.Bounds> result = new OutputPort<UnityEngine.Bounds>();
	} // class BoundsCallExpand1

	[ScriptNode("Actions/Unity/Utility/Bounds/Bounds Intersect Ray", 
	  "Does ray intersect this bounding box?",
	  UnityDocsFunction = "Bounds.IntersectRay")]
	internal sealed class BoundsCallIntersectRay : ScriptAction
	{
		protected override void OnExecuted()
		{
			var boundsValue = this.bounds.GetValue();
			var rayValue = this.ray.GetValue();
			// These initial values are placeholders only, because the IntersectRay call on the
			// next lines overwrites both.
			bool returnValue = false;
			float exDistanceValue = default(float);
			returnValue = boundsValue.IntersectRay(rayValue, out exDistanceValue);
			result.Value = returnValue;
			// distance is measured along the ray from its origin and is assigned on every run,
			// whether or not the ray hit.
			distance.Value = exDistanceValue;
			SetAsDone();
		}

		[ScriptPort("bounds", "The Bounds.")]
		private InputPort<UnityEngine.Bounds> bounds = new InputPort<UnityEngine.Bounds>();
		[ScriptPort("ray", "The ray.")]
		private InputPort<UnityEngine.Ray> ray = new InputPort<UnityEngine.Ray>();

		[ScriptPort("result", "If the ray intersects.")]
		private OutputPort<bool> result = new OutputPort<bool>();
		[ScriptPort("distance", "The distance to the intersection.")]
		private OutputPort<float> distance = new OutputPort<float>();
	} // class BoundsCallIntersectRay

	[ScriptNode("Actions/Unity/Utility/Bounds/Bounds Intersects",
	  "Does another bounding box intersect with this bounding box?",
	  UnityDocsFunction = "Bounds.Intersects")]
	internal sealed class BoundsCallIntersects : ScriptAction
	{
		protected override void OnExecuted()
		{
			var boundsValue = this.bounds.GetValue();
			var otherValue = this.other.GetValue();
			// The test checks whether the two boxes overlap on all three axes, so swapping bounds
			// and other gives the same result.
			result.Value = boundsValue.Intersects(otherValue);
			SetAsDone();
		}

		[ScriptPort("bounds", "The Bounds.")]
		private InputPort<UnityEngine.Bounds> bounds = new InputPort<UnityEngine.Bounds>();
		[ScriptPort("other", "The other bounds.")]
		private InputPort<UnityEngine.Bounds> other = new InputPort<UnityEngine.Bounds>();

		[ScriptPort("result", "If the bounds intersects.")]
		private OutputPort<bool> result = new OutputPort<bool>();
	} // class BoundsCallIntersects

	[ScriptNode("Actions/Unity/Utility/Bounds/Bounds Set Min Max",
	  "Sets the bounds to the min and max value of the box.",
	  UnityDocsFunction = "Bounds.SetMinMax")]
	internal sealed class BoundsCallSetMinMax : ScriptAction
	{
		protected override void OnExecuted()
		{
			var boundsValue = this.bounds.GetValue();
			var minValue = this.min.GetValue();
			var maxValue = this.max.GetValue();
			// SetMinMax replaces center and extents outright, so the incoming bounds only supplies
			// the struct to overwrite. Example: min (0,0,0) and max (4,2,2) give center (2,1,1)
			// and extents (2,1,1).
			boundsValue.SetMinMax(minValue, maxValue);
			result.Value = boundsValue;
			SetAsDone();
		}

		[ScriptPort("bounds", "The Bounds.")]
		private InputPort<UnityEngine.Bounds> bounds = new InputPort<UnityEngine.Bounds>();
		[ScriptPort("min", "The min value.")]
		private InputPort<UnityEngine.Vector3> min = new InputPort<UnityEngine.Vector3>();
		[ScriptPort("max", "The max value.")]
		private InputPort<UnityEngine.Vector3> max = new InputPort<UnityEngine.Vector3>();

		[ScriptPort("result", "The resulting Bounds.")]
		private OutputPort<UnityEngine.Bounds> result = new OutputPort<UnityEngine.Bounds>();
	} // class BoundsCallSetMinMax

	[ScriptNode("Actions/Unity/Utility/Bounds/Bounds Sqr Distance",
	  "The smallest squared distance between the point and this bounding box.",
	  UnityDocsFunction = "Bounds.SqrDistance")]
	internal sealed class BoundsCallSqrDistance : ScriptAction
	{
		protected override void OnExecuted()
		{
			var boundsValue = this.bounds.GetValue();
			var pointValue = this.point.GetValue();
			// The squared distance is zero for a point inside or on the box. Example: center
			// (0,0,0), extents (1,1,1) and point (3,0,0) give nearest box point (1,0,0), distance
			// 2, result 4; take the square root to get the plain distance.
			var returnValue = boundsValue.SqrDistance(pointValue);
			result.Value = returnValue;
			SetAsDone();
		}
		[ScriptPort("bounds", "The Bounds.")]
		private InputPort<UnityEngine.Bounds> bounds = new InputPort<UnityEngine.Bounds>();
		[ScriptPort("point", "The point.")]
		private InputPort<UnityEngine.Vector3> point = new InputPort<UnityEngine.Vector3>();

		[ScriptPort("result", "The resulting squared distance.")]
		private OutputPort<float> result = new OutputPort<float>();
	} // class BoundsCallSqrDistance

	[ScriptNode("Actions/Unity/Utility/Bounds/Get/Get Bounds Center",
	  "Gets the center from a Bounds.",
	  UnityDocsFunction = "Bounds-center")]
	internal sealed class BoundsGetCenter : ScriptAction
	{
		protected override void OnExecuted()
		{
			var boundsValue = bounds.GetValue();
			result.Value = boundsValue.center;
			SetAsDone();
		}

		[ScriptPort("bounds", "The Bounds.")]
		private InputPort<UnityEngine.Bounds> bounds = new InputPort<UnityEngine.Bounds>();

		/// <summary>
		/// The graph shows the name passed to ScriptPort, center here, even though the field is
		/// called result; the other Get nodes follow the same pattern.
		/// </summary>
		[ScriptPort("center", "The resulting center from the Bounds.")]
		private OutputPort<UnityEngine.Vector3> result = new OutputPort<UnityEngine.Vector3>();
	} // class BoundsGetCenter

	[ScriptNode("Actions/Unity/Utility/Bounds/Get/Get Bounds Extents",
	  "Gets the extents from a Bounds.",
	  UnityDocsFunction = "Bounds-extents")]
	internal sealed class BoundsGetExtents : ScriptAction
	{
		protected override void OnExecuted()
		{
			var boundsValue = this.bounds.GetValue();
			// extents is half the size, measured from the center to a face on each axis: size
			// (4,2,2) has extents (2,1,1).
			result.Value = boundsValue.extents;
			SetAsDone();
		}

		[ScriptPort("bounds", "The Bounds.")]
		private InputPort<UnityEngine.Bounds> bounds = new InputPort<UnityEngine.Bounds>();

		[ScriptPort("extents", "The resulting extents from the Bounds.")]
		private OutputPort<UnityEngine.Vector3> result = new OutputPort<UnityEngine.Vector3>();
	} // class BoundsGetExtents

	[ScriptNode("Actions/Unity/Utility/Bounds/Get/Get Bounds Max",
	  "Gets the max from a Bounds.",
	  UnityDocsFunction = "Bounds-max")]
	internal sealed class BoundsGetMax : ScriptAction
	{
		protected override void OnExecuted()
		{
			var boundsValue = this.bounds.GetValue();
			// max is center plus extents, e.g. center (1,0,0) and extents (2,1,1) give max
			// (3,1,1).
			result.Value = boundsValue.max;
			SetAsDone();
		}

		[ScriptPort("bounds", "The Bounds.")]
		private InputPort<UnityEngine.Bounds> bounds = new InputPort<UnityEngine.Bounds>();

		[ScriptPort("max", "The resulting max from the Bounds.")]
		private OutputPort<UnityEngine.Vector3> result = new OutputPort<UnityEngine.Vector3>();
	} // class BoundsGetMax

	[ScriptNode("Actions/Unity/Utility/Bounds/Get/Get Bounds Min",
	  "Gets the min from a Bounds.",
	  UnityDocsFunction = "Bounds-min")]
	internal sealed class BoundsGetMin : ScriptAction
	{
		protected override void OnExecuted()
		{
			var boundsValue = this.bounds.GetValue();
			// min is center minus extents; with the values in the max example it is (-1,-1,-1).
			result.Value = boundsValue.min;
			SetAsDone();
		}

		[ScriptPort("bounds", "The Bounds.")]
		private InputPort<UnityEngine.Bounds> bounds = new InputPort<UnityEngine.Bounds>();

		[ScriptPort("min", "The resulting min from the Bounds.")]
		private OutputPort<UnityEngine.Vector3> result = new OutputPort<UnityEngine.Vector3>();
	} // class BoundsGetMin
} // namespace CytaZa
