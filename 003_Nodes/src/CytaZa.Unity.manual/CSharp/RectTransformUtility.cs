/*
 * Wraps static RectTransformUtility methods as graph nodes for UI layout and coordinate
 * conversion. Each OnExecuted first reads every input port, then makes one call with those values
 * in the method's parameter order. It copies the return value and any out parameter to output
 * ports and then calls SetAsDone. The two flip nodes have no outputs and change the wired
 * RectTransform in place. Camera inputs may be null for a Screen Space Overlay canvas, where
 * screen and canvas coordinates coincide.
 */
using System;
using UnityEngine;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Utility/RectTransformUtility/RectTransformUtility Flip Layout Axes", "Flips the horizontal and vertical axes of the RectTransform size and alignment, and optionally its children as well.",
		UnityDocsFunction = "RectTransformUtility.FlipLayoutAxes")]
	sealed class RectTransformUtilityCallFlipLayoutAxes : ScriptAction
	{
		protected override void OnExecuted()
		{
			var rect = this.rect.GetValue();
			var keepPositioning = this.keepPositioning.GetValue();
			var recursive = this.recursive.GetValue();
			// The change is made on the RectTransform object itself, so every holder of that
			// reference sees it. recursive also flips the child RectTransforms.
			RectTransformUtility.FlipLayoutAxes(rect, keepPositioning, recursive);
			SetAsDone();
		}

		[ScriptPort("rect", "The rect parameter.")]
		 readonly InputPort<RectTransform> rect = new InputPort<RectTransform>();
		[ScriptPort("keepPositioning", "The keep positioning parameter.")]
		 readonly InputPort<bool> keepPositioning = new InputPort<bool>();
		[ScriptPort("recursive", "The recursive parameter.")]
		 readonly InputPort<bool> recursive = new InputPort<bool>();
	}

	[ScriptNode("Actions/Unity/Utility/RectTransformUtility/RectTransformUtility Flip Layout On Axis", "Flips the alignment of the RectTransform along the horizontal or vertical axis, and optionally its children as well.",
		UnityDocsFunction = "RectTransformUtility.FlipLayoutOnAxis")]
	sealed class RectTransformUtilityCallFlipLayoutOnAxis : ScriptAction
	{
		protected override void OnExecuted()
		{
			var rect = this.rect.GetValue();
			var axis = this.axis.GetValue();
			var keepPositioning = this.keepPositioning.GetValue();
			var recursive = this.recursive.GetValue();
			// axis follows Unity's convention, 0 for horizontal and 1 for vertical. The int port
			// passes any value through unchecked.
			RectTransformUtility.FlipLayoutOnAxis(rect, axis, keepPositioning, recursive);
			SetAsDone();
		}

		[ScriptPort("rect", "The rect parameter.")]
		 readonly InputPort<RectTransform> rect = new InputPort<RectTransform>();
		[ScriptPort("axis", "The axis parameter.")]
		 readonly InputPort<int> axis = new InputPort<int>();
		[ScriptPort("keepPositioning", "The keep positioning parameter.")]
		 readonly InputPort<bool> keepPositioning = new InputPort<bool>();
		[ScriptPort("recursive", "The recursive parameter.")]
		 readonly InputPort<bool> recursive = new InputPort<bool>();
	}

	[ScriptNode("Actions/Unity/Utility/RectTransformUtility/RectTransformUtility Pixel Adjust Point", "Convert a given point in screen space into a pixel correct point.",
		UnityDocsFunction = "RectTransformUtility.PixelAdjustPoint")]
	sealed class RectTransformUtilityCallPixelAdjustPoint : ScriptAction
	{
		protected override void OnExecuted()
		{
			var point = this.point.GetValue();
			var elementTransform = this.elementTransform.GetValue();
			var canvas = this.canvas.GetValue();
			// Returns the point adjusted to pixel boundaries for canvas, and the node forwards it
			// to result unchanged.
			var call = RectTransformUtility.PixelAdjustPoint(point, elementTransform, canvas);
			result.Value = call;
			SetAsDone();
		}

		[ScriptPort("point", "The point parameter.")]
		 readonly InputPort<Vector2> point = new InputPort<Vector2>();
		[ScriptPort("elementTransform", "The element transform parameter.")]
		 readonly InputPort<Transform> elementTransform = new InputPort<Transform>();
		[ScriptPort("canvas", "The canvas parameter.")]
		 readonly InputPort<Canvas> canvas = new InputPort<Canvas>();
		[ScriptPort("result", "The return value.")]
		readonly OutputPort<Vector2> result = new OutputPort<Vector2>();
	}

	[ScriptNode("Actions/Unity/Utility/RectTransformUtility/RectTransformUtility Pixel Adjust Rect", "Given a rect transform, return the corner points in pixel accurate coordinates.",
		UnityDocsFunction = "RectTransformUtility.PixelAdjustRect")]
	sealed class RectTransformUtilityCallPixelAdjustRect : ScriptAction
	{
		protected override void OnExecuted()
		{
			var rectTransform = this.rectTransform.GetValue();
			var canvas = this.canvas.GetValue();
			// Returns the rect transform's rectangle in its local space, with corners adjusted to
			// pixel boundaries of canvas.
			var call = RectTransformUtility.PixelAdjustRect(rectTransform, canvas);
			result.Value = call;
			SetAsDone();
		}

		[ScriptPort("rectTransform", "The rect transform parameter.")]
		 readonly InputPort<RectTransform> rectTransform = new InputPort<RectTransform>();
		[ScriptPort("canvas", "The canvas parameter.")]
		 readonly InputPort<Canvas> canvas = new InputPort<Canvas>();
		[ScriptPort("result", "The return value.")]
		readonly OutputPort<Rect> result = new OutputPort<Rect>();
	}

	[ScriptNode("Actions/Unity/Utility/RectTransformUtility/RectTransformUtility Rectangle Contains ScreenPoint", "Returns if the rectangle contains a screen point.",
		UnityDocsFunction = "RectTransformUtility.RectangleContainsScreenPoint")]
	sealed class RectTransformUtilityCallRectangleContainsScreenPoint : ScriptAction
	{
		protected override void OnExecuted()
		{
			var rect = this.rect.GetValue();
			var screenPoint = this.screenPoint.GetValue();
			var cam = this.cam.GetValue();
			// The test projects the rectangle through cam. With a null cam, screenPoint is treated
			// as already in canvas space, as for overlay canvases.
			var call = RectTransformUtility.RectangleContainsScreenPoint(rect, screenPoint, cam);
			result.Value = call;
			SetAsDone();
		}

		[ScriptPort("rect", "The rect parameter.")]
		 readonly InputPort<RectTransform> rect = new InputPort<RectTransform>();
		[ScriptPort("screenPoint", "The screen point parameter.")]
		 readonly InputPort<Vector2> screenPoint = new InputPort<Vector2>();
		[ScriptPort("cam", "The cam parameter.")]
		 readonly InputPort<Camera> cam = new InputPort<Camera>();
		/// <summary>
		/// True when screenPoint falls inside the rectangle as seen through cam.
		/// </summary>
		[ScriptPort("result", "The return value.")]
		readonly OutputPort<bool> result = new OutputPort<bool>();
	}

	[ScriptNode("Actions/Unity/Utility/RectTransformUtility/RectTransformUtility ScreenPoint To LocalPoint In Rectangle", "Transform a screen space point to a position in the local space of a RectTransform that is on the plane of its rectangle.",
		UnityDocsFunction = "RectTransformUtility.ScreenPointToLocalPointInRectangle")]
	sealed class RectTransformUtilityCallScreenPointToLocalPointInRectangle : ScriptAction
	{
		protected override void OnExecuted()
		{
			var rect = this.rect.GetValue();
			var screenPoint = this.screenPoint.GetValue();
			var cam = this.cam.GetValue();
			// The bool reports whether the screen point could be mapped onto the rectangle's
			// plane. out var declares localPoint here so it can be copied to its port after the
			// call.
			var call = RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out var localPoint);
			result.Value = call;
			// localPoint is written even when result is false, so downstream nodes should check
			// result before using it.
			this.localPoint.Value = localPoint;
			SetAsDone();
		}

		[ScriptPort("rect", "The rect parameter.")]
		 readonly InputPort<RectTransform> rect = new InputPort<RectTransform>();
		[ScriptPort("screenPoint", "The screen point parameter.")]
		 readonly InputPort<Vector2> screenPoint = new InputPort<Vector2>();
		[ScriptPort("cam", "The cam parameter.")]
		 readonly InputPort<Camera> cam = new InputPort<Camera>();
		[ScriptPort("result", "The return value.")]
		readonly OutputPort<bool> result = new OutputPort<bool>();
		/// <summary>
		/// A point in rect's local space on its rectangle plane, with the local z dropped.
		/// </summary>
		[ScriptPort("localPoint", "The output local point value.")]
		readonly OutputPort<Vector2> localPoint = new OutputPort<Vector2>();
	}

	[ScriptNode("Actions/Unity/Utility/RectTransformUtility/RectTransformUtility ScreenPoint To Ray", "Transforms a screen point to a ray.",
		UnityDocsFunction = "RectTransformUtility.ScreenPointToRay")]
	sealed class RectTransformUtilityCallScreenPointToRay : ScriptAction
	{
		protected override void OnExecuted()
		{
			var cam = this.cam.GetValue();
			var screenPos = this.screenPos.GetValue();
			// With a camera this is the camera's ray through screenPos; with a null cam the ray
			// points along the forward (+z) axis through screenPos.
			var call = RectTransformUtility.ScreenPointToRay(cam, screenPos);
			result.Value = call;
			SetAsDone();
		}

		[ScriptPort("cam", "The cam parameter.")]
		 readonly InputPort<Camera> cam = new InputPort<Camera>();
		[ScriptPort("screenPos", "The screen pos parameter.")]
		 readonly InputPort<Vector2> screenPos = new InputPort<Vector2>();
		[ScriptPort("result", "The return value.")]
		readonly OutputPort<Ray> result = new OutputPort<Ray>();
	}

	[ScriptNode("Actions/Unity/Utility/RectTransformUtility/RectTransformUtility ScreenPoint To WorldPoint In Rectangle", "Transform a screen space point to a position in world space that is on the plane of the given RectTransform.",
		UnityDocsFunction = "RectTransformUtility.ScreenPointToWorldPointInRectangle")]
	sealed class RectTransformUtilityCallScreenPointToWorldPointInRectangle : ScriptAction
	{
		protected override void OnExecuted()
		{
			var rect = this.rect.GetValue();
			var screenPoint = this.screenPoint.GetValue();
			var cam = this.cam.GetValue();
			// The ray through screenPoint is intersected with the plane of rect. On a hit
			// worldPoint is that intersection; otherwise result is false.
			var call = RectTransformUtility.ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out var worldPoint);
			result.Value = call;
			// worldPoint reaches its port whatever result is, so pair it with result downstream.
			this.worldPoint.Value = worldPoint;
			SetAsDone();
		}

		[ScriptPort("rect", "The rect parameter.")]
		 readonly InputPort<RectTransform> rect = new InputPort<RectTransform>();
		[ScriptPort("screenPoint", "The screen point parameter.")]
		 readonly InputPort<Vector2> screenPoint = new InputPort<Vector2>();
		[ScriptPort("cam", "The cam parameter.")]
		 readonly InputPort<Camera> cam = new InputPort<Camera>();
		[ScriptPort("result", "The return value.")]
		readonly OutputPort<bool> result = new OutputPort<bool>();
		/// <summary>
		/// A Vector3 because the point lies on the rectangle's plane in world space, not in screen
		/// space.
		/// </summary>
		[ScriptPort("worldPoint", "The output world point value.")]
		readonly OutputPort<Vector3> worldPoint = new OutputPort<Vector3>();
	}

	[ScriptNode("Actions/Unity/Utility/RectTransformUtility/RectTransformUtility World To ScreenPoint", "Transforms a position in world space to a screen point.",
		UnityDocsFunction = "RectTransformUtility.WorldToScreenPoint")]
	sealed class RectTransformUtilityCallWorldToScreenPoint : ScriptAction
	{
		protected override void OnExecuted()
		{
			var cam = this.cam.GetValue();
			var worldPoint = this.worldPoint.GetValue();
			// With a camera this is the camera's projection of worldPoint with depth dropped; with
			// a null cam it returns worldPoint's x and y unchanged.
			var call = RectTransformUtility.WorldToScreenPoint(cam, worldPoint);
			result.Value = call;
			SetAsDone();
		}

		[ScriptPort("cam", "The cam parameter.")]
		 readonly InputPort<Camera> cam = new InputPort<Camera>();
		[ScriptPort("worldPoint", "The world point parameter.")]
		 readonly InputPort<Vector3> worldPoint = new InputPort<Vector3>();
		[ScriptPort("result", "The return value.")]
		readonly OutputPort<Vector2> result = new OutputPort<Vector2>();
	}
}
