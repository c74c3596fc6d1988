using System;
using CytaZa;
using UnityEngine;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Components/Transforms/Transform/Get/Get Transform Parent", "Returns the parent of a specific transform.", UnityDocsFunction="Transform-parent")]
	internal sealed class TransformGetParentScriptAction : ScriptAction
	{
		/// <summary>
		/// Transform to get the parent from.
		/// </summary>
		[ScriptPort("transform", "The transform to get the parent from.")]
		private InputPort< UnityEngine.Transform > transform = new InputPort< UnityEngine.Transform >();

		/// <summary>
		/// The parent of the transform.
		/// </summary>
		[ScriptPort("parent", "The parent of the transform.")]
		private OutputPort< UnityEngine.Transform > result = new OutputPort< UnityEngine.Transform >();

		/// <summary>
		/// Callback when the action is executed.
		/// </summary>
		protected override void OnExecuted()
		{
			UnityEngine.Transform transform = this.transform.GetValue();

			if (transform != null)
			{
				result.Value = transform.parent;
			}
			else
			{
				result.Value = null;
			}

			SetAsDone();
		}
	}

	[ScriptNode("Actions/Unity/Components/Transforms/Transform/Get/Get Transform Position", "Returns the position of a specific transform.", UnityDocsFunction="Transform-position")]
	internal sealed class TransformGetPositionScriptAction : ScriptAction
	{
		/// <summary>
		/// Transform to get the position from.
		/// </summary>
		[ScriptPort("transform", "The transform to get the position from.")]
		private InputPort< UnityEngine.Transform > transform = new InputPort< UnityEngine.Transform >();

		/// <summary>
		/// If the position is local.
		/// </summary>
		[ScriptPort("local", "If the position is local (otherwise world position).")]
		private InputPort< bool > local = new InputPort< bool >(false);

		/// <summary>
		/// The position of a transform.
		/// </summary>
		[ScriptPort("position", "The position of the transform.")]
		private OutputPort< UnityEngine.Vector3 > result = new OutputPort< UnityEngine.Vector3 >();

		/// <summary>
		/// Callback when the action is executed.
		/// </summary>
		protected override void OnExecuted()
		{
			UnityEngine.Transform transform = this.transform.GetValue();
			bool local = this.local.GetValue();

			if (transform != null)
			{
				if (local)
				{
					result.Value = transform.localPosition;
				}
				else
				{
					result.Value = transform.position;
				}
			}
			else
			{
				result.Value = UnityEngine.Vector3.zero;
			}

			SetAsDone();
		}
	}

	[ScriptNode("Actions/Unity/Components/Transforms/Transform/Get/Get Transform Right", "Returns the right vector of a specific transform.", UnityDocsFunction="Transform-right")]
	internal sealed class TransformGetRightScriptAction : ScriptAction
	{
		/// <summary>
		/// Transform to get the right vector from.
		/// </summary>
		[ScriptPort("transform", "The transform to get the right vector from.")]
		private InputPort< UnityEngine.Transform > transform = new InputPort< UnityEngine.Transform >();

		/// <summary>
		/// The right vector of a transform.
		/// </summary>
		[ScriptPort("right", "The right vector of the transform.")]
		private OutputPort< UnityEngine.Vector3 > right = new OutputPort< UnityEngine.Vector3 >();

		/// <summary>
		/// Callback when the action is executed.
		/// </summary>
		protected override void OnExecuted()
		{
			UnityEngine.Transform transform = this.transform.GetValue();

			if (transform != null)
			{
				right.Value = transform.right;
			}
			else
			{
				right.Value = UnityEngine.Vector3.right;
			}

			SetAsDone();
		}
	}

	[ScriptNode("Actions/Unity/Components/Transforms/Transform/Get/Get Transform Root", "Returns the topmost parent in the hierarchy of a specific transform.", UnityDocsFunction="Transform-root")]
	internal sealed class TransformGetRootScriptAction : ScriptAction
	{
		/// <summary>
		/// Transform to get the root from.
		/// </summary>
		[ScriptPort("transform", "The transform to get the parent from.")]
		private InputPort< UnityEngine.Transform > transform = new InputPort< UnityEngine.Transform >();

		/// <summary>
		/// The root of the transform.
		/// </summary>
		[ScriptPort("root", "The root of the transform.")]
		private OutputPort< UnityEngine.Transform > result = new OutputPort< UnityEngine.Transform >();

		/// <summary>
		/// Callback when the action is executed.
		/// </summary>
		protected override void OnExecuted()
		{
			UnityEngine.Transform transform = this.transform.GetValue();

			if (transform != null)
			{
				result.Value = transform.root;
			}
			else
			{
				result.Value = null;
			}

			SetAsDone();
		}
	}

	[ScriptNode("Actions/Unity/Components/Transforms/Transform/Get/Get Transform Rotation", "Returns the rotation of a specific transform.", UnityDocsFunction="Transform-rotation")]
	internal sealed class TransformGetRotationScriptAction : ScriptAction
	{
		/// <summary>
		/// Transform to get the rotation from.
		/// </summary>
		[ScriptPort("transform", "The transform to get the rotation from.")]
		private InputPort< UnityEngine.Transform > transform = new InputPort< UnityEngine.Transform >();

		/// <summary>
		/// If the rotation is local.
		/// </summary>
		[ScriptPort("local", "If the rotation is local (otherwise world rotation).")]
		private InputPort< bool > local = new InputPort< bool >(false);

		/// <summary>
		/// The rotation of a transform.
		/// </summary>
		[ScriptPort("rotation", "The rotation of the transform.")]
		private OutputPort< UnityEngine.Quaternion > result = new OutputPort< UnityEngine.Quaternion >();

		/// <summary>
		/// Callback when the action is executed.
		/// </summary>
		protected override void OnExecuted()
		{
			UnityEngine.Transform transform = this.transform.GetValue();
			bool local = this.local.GetValue();

			if (transform != null)
			{
				if (local)
				{
					result.Value = transform.localRotation;
				}
				else
				{
					result.Value = transform.rotation;
				}
			}
			else
			{
				result.Value = UnityEngine.Quaternion.identity;
			}

			SetAsDone();
		}
	}

	[ScriptNode("Actions/Unity/Components/Transforms/Transform/Get/Get Transform Scale", "Returns the scale of a specific transform.", UnityDocsFunction="Transform-localScale")]
	internal sealed class TransformGetScaleScriptAction : ScriptAction
	{
		/// <summary>
		/// Transform to get the scale from.
		/// </summary>
		[ScriptPort("transform", "The transform to get the scale from.")]
		private InputPort< UnityEngine.Transform > transform = new InputPort< UnityEngine.Transform >();

		/// <summary>
		/// If the scale is lossy.
		/// </summary>
		[ScriptPort("lossy", "If the scale is lossy (otherwise local scale).")]
		private InputPort< bool > lossy = new InputPort< bool >(false);

		/// <summary>
		/// The scale of a transform.
		/// </summary>
		[ScriptPort("scale", "The scale of the transform.")]
		private OutputPort< UnityEngine.Vector3 > result = new OutputPort< UnityEngine.Vector3 >();

		/// <summary>
		/// Callback when the action is executed.
		/// </summary>
		protected override void OnExecuted()
		{
			UnityEngine.Transform transform = this.transform.GetValue();
			bool lossy = this.lossy.GetValue();

			if (transform != null)
			{
				if (lossy)
				{
					result.Value = transform.lossyScale;
				}
				else
				{
					result.Value = transform.localScale;
				}
			}
			else
			{
				result.Value = UnityEngine.Vector3.one;
			}

			SetAsDone();
		}
	}

	[ScriptNode("Actions/Unity/Components/Transforms/Transform/Get/Get Transform Up", "Returns the up vector of a specific transform.", UnityDocsFunction="Transform-up")]
	internal sealed class TransformGetUpScriptAction : ScriptAction
	{
		/// <summary>
		/// Transform to get the up vector from.
		/// </summary>
		[ScriptPort("transform", "The transform to get the up vector from.")]
		private InputPort< UnityEngine.Transform > transform = new InputPort< UnityEngine.Transform >();

		/// <summary>
		/// The up vector of a transform.
		/// </summary>
		[ScriptPort("up", "The up vector of the transform.")]
		private OutputPort< UnityEngine.Vector3 > up = new OutputPort< UnityEngine.Vector3 >();

		/// <summary>
		/// Callback when the action is executed.
		/// </summary>
		protected override void OnExecuted()
		{
			UnityEngine.Transform transform = this.transform.GetValue();

			if (transform != null)
			{
				up.Value = transform.up;
			}
			else
			{
				up.Value = UnityEngine.Vector3.up;
			}

			SetAsDone();
		}
	}

	[ScriptNode("Actions/Unity/Components/Transforms/Transform/Set/Set Transform Forward", "Sets the forward vector for a specific transform.", UnityDocsFunction="Transform-forward")]
	internal sealed class TransformSetForwardScriptAction : ScriptAction
	{
		/// <summary>
		/// Transform to set.
		/// </summary>
		[ScriptPort("transform", "The transform to set the position for.")]
		private InputPort< UnityEngine.Transform > transform = new InputPort< UnityEngine.Transform >();

		/// <summary>
		/// Forward vector to set.
		/// </summary>
		[ScriptPort("forward", "The forward vector to set for the transform.")]
		private InputPort< UnityEngine.Vector3 > forward = new InputPort< UnityEngine.Vector3 >();

		/// <summary>
		/// Callback when the action is executed.
		/// </summary>
		protected override void OnExecuted()
		{
			UnityEngine.Transform transform = this.transform.GetValue();

			if (transform != null)
			{
				transform.forward = forward.GetValue();
			}

			SetAsDone();
		}
	}

	[ScriptNode("Actions/Unity/Components/Transforms/Transform/Set/Set Transform Parent", "Sets the parent of a specific transform.", UnityDocsFunction="Transform-parent")]
	internal sealed class TransformSetParentScriptAction : ScriptAction
	{
		/// <summary>
		/// Transform to set.
		/// </summary>
		[ScriptPort("transform", "The transform to set the parent for.")]
		private InputPort< UnityEngine.Transform > transform = new InputPort< UnityEngine.Transform >();

		/// <summary>
		/// Parent of the transform.
		/// </summary>
		[ScriptPort("parent", "The new parent of the transform."), AllowNull]
		private InputPort< UnityEngine.Transform > parent = new InputPort< UnityEngine.Transform >();

		/// <summary>
		/// Should the position stay.
		/// </summary>
		[ScriptPort("worldPositionStays", "If true, the parent-relative position, scale and rotation is modified such that the object keeps the same world space position, rotation and scale as before.")]
		private InputPort< bool > worldPositionStays = new InputPort< bool >(true);

		/// <summary>
		/// Callback when the action is executed.
		/// </summary>
		protected override void OnExecuted()
		{			
			UnityEngine.Transform transform = this.transform.GetValue();

			if (transform != null)
			{
				transform.SetParent(this.parent, this.worldPositionStays);
			}

			SetAsDone();
		}
	}

	[ScriptNode("Actions/Unity/Components/Transforms/Transform/Set/Set Transform Position", "Sets the position of a specific transform.", UnityDocsFunction="Transform-position")]
	internal sealed class TransformSetPositionScriptAction : ScriptAction
	{
		/// <summary>
		/// Transform to set.
		/// </summary>
		[ScriptPort("transform", "The transform to set the position for.")]
		private InputPort< UnityEngine.Transform > transform = new InputPort< UnityEngine.Transform >();

		/// <summary>
		/// If the position is local.
		/// </summary>
		[ScriptPort("local", "If the position is local (otherwise world position).")]
		private InputPort< bool > local = new InputPort< bool >(false);

		/// <summary>
		/// Position to set.
		/// </summary>
		[ScriptPort("position", "The position to set for the transform.")]
		private InputPort< UnityEngine.Vector3 > setPosition = new InputPort< UnityEngine.Vector3 >();

		/// <summary>
		/// Callback when the action is executed.
		/// </summary>
		protected override void OnExecuted()
		{
			UnityEngine.Transform transform = this.transform.GetValue();
			bool local = this.local.GetValue();

			if (transform != null)
			{
				if (local)
				{
					transform.localPosition = setPosition.GetValue();
				}
				else
				{
					transform.position = setPosition.GetValue();
				}
			}

			SetAsDone();
		}
	}

	[ScriptNode("Actions/Unity/Components/Transforms/Transform/Set/Set Transform Right", "Sets the right vector for a specific transform.", UnityDocsFunction="Transform-right")]
	internal sealed class TransformSetRightScriptAction : ScriptAction
	{
		/// <summary>
		/// Transform to set.
		/// </summary>
		[ScriptPort("transform", "The transform to set the position for.")]
		private InputPort< UnityEngine.Transform > transform = new InputPort< UnityEngine.Transform >();

		/// <summary>
		/// Right vector to set.
		/// </summary>
		[ScriptPort("right", "The right vector to set for the transform.")]
		private InputPort< UnityEngine.Vector3 > right = new InputPort< UnityEngine.Vector3 >();

		/// <summary>
		/// Callback when the action is executed.
		/// </summary>
		protected override void OnExecuted()
		{
			UnityEngine.Transform transform = this.transform.GetValue();

			if (transform != null)
			{
				transform.right = right.GetValue();
			}

			SetAsDone();
		}
	}

	[ScriptNode("Actions/Unity/Components/Transforms/Transform/Set/Set Transform Rotation", "Sets the rotation of a specific transform.", UnityDocsFunction="Transform-rotation")]
	internal sealed class TransformSetRotationScriptAction : ScriptAction
	{
		/// <summary>
		/// Transform to set.
		/// </summary>
		[ScriptPort("transform", "The transform to set the rotation for.")]
		private InputPort< UnityEngine.Transform > transform = new InputPort< UnityEngine.Transform >();

		/// <summary>
		/// If the rotation is local.
		/// </summary>
		[ScriptPort("local", "If the rotation is local (otherwise world rotation).")]
		private InputPort< bool > local = new InputPort< bool >(false);

		/// <summary>
		/// Rotation to set.
		/// </summary>
		[ScriptPort("rotation", "The rotation to set for the transform.")]
		private InputPort< UnityEngine.Quaternion > setRotation = new InputPort< UnityEngine.Quaternion >(UnityEngine.Quaternion.identity);

		/// <summary>
		/// Callback when the action is executed.
		/// </summary>
		protected override void OnExecuted()
		{
			UnityEngine.Transform transform = this.transform.GetValue();
			bool local = this.local.GetValue();

			if (transform != null)
			{
				if (local)
				{
					transform.localRotation = setRotation.GetValue();
				}
				else
				{
					transform.rotation = setRotation.GetValue();
				}
			}

			SetAsDone();
		}
	}

	[ScriptNode("Actions/Unity/Components/Transforms/Transform/Set/Set Transform Scale", "Sets the scale of a specific transform.", UnityDocsFunction="Transform-localScale")]
	internal sealed class TransformSetScaleScriptAction : ScriptAction
	{
		/// <summary>
		/// Transform to set.
		/// </summary>
		[ScriptPort("transform", "The transform to set the rotation for.")]
		private InputPort< UnityEngine.Transform > transform = new InputPort< UnityEngine.Transform >();

		/// <summary>
		/// Scale to set.
		/// </summary>
		[ScriptPort("scale", "The rotation to set for the transform.")]
		private InputPort< UnityEngine.Vector3 > setScale = new InputPort< UnityEngine.Vector3 >();

		/// <summary>
		/// Callback when the action is executed.
		/// </summary>
		protected override void OnExecuted()
		{
			UnityEngine.Transform transform = this.transform.GetValue();

			if (transform != null)
			{
				transform.localScale = setScale.GetValue();
			}

			SetAsDone();
		}
	}

	[ScriptNode("Actions/Unity/Components/Transforms/Transform/Set/Set Transform Up", "Sets the up vector for a specific transform.", UnityDocsFunction="Transform-up")]
	internal sealed class TransformSetUpScriptAction : ScriptAction
	{
		/// <summary>
		/// Transform to set.
		/// </summary>
		[ScriptPort("transform", "The transform to set the position for.")]
		private InputPort< UnityEngine.Transform > transform = new InputPort< UnityEngine.Transform >();

		/// <summary>
		/// Up vector to set.
		/// </summary>
		[ScriptPort("up", "The up vector to set for the transform.")]
		private InputPort< UnityEngine.Vector3 > up = new InputPort< UnityEngine.Vector3 >();

		/// <summary>
		/// Callback when the action is executed.
		/// </summary>
		protected override void OnExecuted()
		{
			UnityEngine.Transform transform = this.transform.GetValue();

			if (transform != null)
			{
				transform.up = up.GetValue();
			}

			SetAsDone();
		}
	}

	[ScriptNode("Actions/Unity/Components/Transforms/Transform/Transform Find", "Attempts to find a child transform by a specific name.")]
	internal sealed class TransformFindScriptAction : ScriptAction
	{
		/// <summary>
		/// Transform to search.
		/// </summary>
		[ScriptPort("transform", "The transform to search the children for.")]
		private InputPort< UnityEngine.Transform > transform = new InputPort< UnityEngine.Transform >();

		/// <summary>
		/// The name of the transform to find.
		/// </summary>
		[ScriptPort("findName", "The name of the transform to find.")]
		private InputPort< string > findName = new InputPort< string >();

		/// <summary>
		/// The result of find.
		/// </summary>
		[ScriptPort("result", "The result found transform, null if none was found.")]
		private OutputPort< UnityEngine.Transform > result = new OutputPort< UnityEngine.Transform >();

		/// <summary>
		/// Callback when the action is executed.
		/// </summary>
		protected override void OnExecuted()
		{
			UnityEngine.Transform transform = this.transform.GetValue();
			string findName = this.findName.GetValue();

			if (transform != null && !String.IsNullOrEmpty(findName))
			{
				result.Value = this.FindTransform(transform, findName);
			}
			else
			{
				result.Value = null;
			}

			SetAsDone();
		}

		/// <summary>
		/// Find the transform in the object (recursive).
		/// </summary>
		/// <param name="transform">Transform to look.</param>
		/// <param name="transformName">Which to find.</param>
		/// <returns>Found transform, or null.</returns>
		private UnityEngine.Transform FindTransform(UnityEngine.Transform transform, string transformName)
		{
			int children = transform.childCount;

			for (int i = 0; i < children; ++i)
			{
				UnityEngine.Transform child = transform.GetChild(i);

				if (String.Equals(child.name, transformName))
				{
					return child;
				}
				else
				{
					UnityEngine.Transform childs = this.FindTransform(child, transformName);

					if (childs != null)
					{
						return childs;
					}
				}
			}

			return null;
		}
	}

	[ScriptNode("Actions/Unity/Components/Transforms/Transform/Interpolate Transform Pos", "Interpolates a transfrom from one position to another.")]
	internal sealed class TransformInterpolatePosScriptAction : ScriptAction
	{
		/// <summary>
		/// Transform to interpolate.
		/// </summary>
		[ScriptPort("transform", "The transform to interpolate.")]
		private InputPort< UnityEngine.Transform > transform = new InputPort< UnityEngine.Transform >();

		/// <summary>
		/// The from position.
		/// </summary>
		[ScriptPort("from", "The position to interpolate from.")]
		private InputPort< UnityEngine.Vector3 > fromPosition = new InputPort< UnityEngine.Vector3 >();

		/// <summary>
		/// The to position.
		/// </summary>
		[ScriptPort("to", "The position to interpolate to.")]
		private InputPort< UnityEngine.Vector3 > toPosition = new InputPort< UnityEngine.Vector3 >();

		/// <summary>
		/// Time to end.
		/// </summary>
		[ScriptPort("time", "The time to interpolate over."), AllowOnlyPositive]
		private InputPort< float > moveTime = new InputPort< float >(1.0f);

		/// <summary>
		/// Local position.
		/// </summary>
		[ScriptPort("local", "If the local position is interpolated (otherwise world position).")]
		private InputPort< bool > local = new InputPort< bool >(false);

		/// <summary>
		/// Animation curve used.
		/// </summary>
		[ScriptPort("animCurve", "The animation curve."), AllowNull]
		private InputPort< UnityEngine.AnimationCurve > animCurve = new InputPort<UnityEngine.AnimationCurve>(null);

		/// <summary>
		/// Temp transform.
		/// </summary>
		private UnityEngine.Transform tmpTransform = null;

		/// <summary>
		/// Temp from.
		/// </summary>
		private UnityEngine.Vector3 tmpFrom = UnityEngine.Vector3.zero;

		/// <summary>
		/// Temp to.
		/// </summary>
		private UnityEngine.Vector3 tmpTo = UnityEngine.Vector3.zero;

		/// <summary>
		/// Moving time.
		/// </summary>
		private float tmpTime = 0.0f;

		/// <summary>
		/// Use local.
		/// </summary>
		private bool tmpLocal = false;

		/// <summary>
		/// Time spent currently.
		/// </summary>
		private float timer = 0.0f;

		/// <summary>
		/// Animation curve used.
		/// </summary>
		private UnityEngine.AnimationCurve tmpCurve = null;

		/// <summary>
		/// Callback when the action is executed.
		/// </summary>
		protected override void OnExecuted()
		{
			this.tmpTransform = this.transform.GetValue();

			if (this.tmpTransform != null)
			{
				this.tmpFrom = this.fromPosition.GetValue();
				this.tmpTo = this.toPosition.GetValue();
				this.tmpTime = this.moveTime.GetValue();
				this.tmpLocal = this.local.GetValue();
				this.tmpCurve = this.animCurve.GetValue();

				this.timer = 0.0f;

				float alpha = 0.0f;

				if (this.tmpCurve != null)
				{
					alpha = UnityEngine.Mathf.Clamp01(this.tmpCurve.Evaluate(alpha));
				}

				UnityEngine.Vector3 pos = UnityEngine.Vector3.Lerp(this.tmpFrom, this.tmpTo, alpha);

				if (this.tmpLocal)
				{
					this.tmpTransform.localPosition = pos;
				}
				else
				{
					this.tmpTransform.position = pos;
				}
			}
			else
			{
				SetAsDone();
			}
		}

		/// <summary>
		/// Callback each frame.
		/// </summary>
		/// <param name="dt">Time.</param>
		public override void Update(float dt)
		{
			timer += dt;

			if (this.tmpTransform != null && timer < this.tmpTime)
			{
				float alpha = timer / this.tmpTime;

				if (this.tmpCurve != null)
				{
					alpha = UnityEngine.Mathf.Clamp01(this.tmpCurve.Evaluate(alpha));
				}

				UnityEngine.Vector3 pos = UnityEngine.Vector3.Lerp(this.tmpFrom, this.tmpTo, alpha);

				if (this.tmpLocal)
				{
					this.tmpTransform.localPosition = pos;
				}
				else
				{
					this.tmpTransform.position = pos;
				}
			}
			else
			{
				if (this.tmpTransform != null)
				{
					float alpha = 1.0f;

					if (this.tmpCurve != null)
					{
						alpha = UnityEngine.Mathf.Clamp01(this.tmpCurve.Evaluate(alpha));
					}

					UnityEngine.Vector3 pos = UnityEngine.Vector3.Lerp(this.tmpFrom, this.tmpTo, alpha);

					if (this.tmpLocal)
					{
						this.tmpTransform.localPosition = pos;
					}
					else
					{
						this.tmpTransform.position = pos;
					}
				}

				SetAsDone();
			}
		}
	}

	[ScriptNode("Actions/Unity/Components/Transforms/Transform/Interpolate Transform Rot", "Interpolates a transfrom from one rotation to another.")]
	internal sealed class TransformInterpolateRotScriptAction : ScriptAction
	{
		/// <summary>
		/// Transform to interpolate.
		/// </summary>
		[ScriptPort("transform", "The transform to interpolate.")]
		private InputPort< UnityEngine.Transform > transform = new InputPort< UnityEngine.Transform >();

		/// <summary>
		/// The from rotation.
		/// </summary>
		[ScriptPort("from", "The rotation to interpolate from.")]
		private InputPort< UnityEngine.Quaternion > fromRotation = new InputPort< UnityEngine.Quaternion >(UnityEngine.Quaternion.identity);

		/// <summary>
		/// The to rotation.
		/// </summary>
		[ScriptPort("to", "The rotation to interpolate to.")]
		private InputPort< UnityEngine.Quaternion > toRotation = new InputPort< UnityEngine.Quaternion >(UnityEngine.Quaternion.identity);

		/// <summary>
		/// Time to end.
		/// </summary>
		[ScriptPort("time", "The time to interpolate over."), AllowOnlyPositive]
		private InputPort< float > moveTime = new InputPort< float >(1.0f);

		/// <summary>
		/// Local rotation.
		/// </summary>
		[ScriptPort("local", "If the local rotation is interpolated (otherwise world rotation).")]
		private InputPort< bool > local = new InputPort< bool >(false);

		/// <summary>
		/// Animation curve used.
		/// </summary>
		[ScriptPort("animCurve", "The animation curve."), AllowNull]
		private InputPort< UnityEngine.AnimationCurve > animCurve = new InputPort<UnityEngine.AnimationCurve>(null);

		/// <summary>
		/// Temp transform.
		/// </summary>
		private UnityEngine.Transform tmpTransform = null;

		/// <summary>
		/// Temp from.
		/// </summary>
		private UnityEngine.Quaternion tmpFrom = UnityEngine.Quaternion.identity;

		/// <summary>
		/// Temp to.
		/// </summary>
		private UnityEngine.Quaternion tmpTo = UnityEngine.Quaternion.identity;

		/// <summary>
		/// Moving time.
		/// </summary>
		private float tmpTime = 0.0f;

		/// <summary>
		/// Use local.
		/// </summary>
		private bool tmpLocal = false;

		/// <summary>
		/// Time spent currently.
		/// </summary>
		private float timer = 0.0f;

		/// <summary>
		/// Animation curve used.
		/// </summary>
		private UnityEngine.AnimationCurve tmpCurve = null;

		/// <summary>
		/// Callback when the action is executed.
		/// </summary>
		protected override void OnExecuted()
		{
			this.tmpTransform = this.transform.GetValue();

			if (this.tmpTransform != null)
			{
				this.tmpFrom = this.fromRotation.GetValue();
				this.tmpTo = this.toRotation.GetValue();
				this.tmpTime = this.moveTime.GetValue();
				this.tmpLocal = this.local.GetValue();
				this.tmpCurve = this.animCurve.GetValue();

				this.timer = 0.0f;

				float alpha = 0.0f;

				if (this.tmpCurve != null)
				{
					alpha = UnityEngine.Mathf.Clamp01(this.tmpCurve.Evaluate(alpha));
				}

				UnityEngine.Quaternion rot = UnityEngine.Quaternion.Lerp(this.tmpFrom, this.tmpTo, alpha);

				if (this.tmpLocal)
				{
					this.tmpTransform.localRotation = rot;
				}
				else
				{
					this.tmpTransform.rotation = rot;
				}
			}
			else
			{
				SetAsDone();
			}
		}

		/// <summary>
		/// Callback each frame.
		/// </summary>
		/// <param name="dt">Time.</param>
		public override void Update(float dt)
		{
			timer += dt;

			if (this.tmpTransform != null && timer < this.tmpTime)
			{
				float alpha = timer / this.tmpTime;

				if (this.tmpCurve != null)
				{
					alpha = UnityEngine.Mathf.Clamp01(this.tmpCurve.Evaluate(alpha));
				}

				UnityEngine.Quaternion rot = UnityEngine.Quaternion.Lerp(this.tmpFrom, this.tmpTo, alpha);

				if (this.tmpLocal)
				{
					this.tmpTransform.localRotation = rot;
				}
				else
				{
					this.tmpTransform.rotation = rot;
				}
			}
			else
			{
				if (this.tmpTransform != null)
				{
					float alpha = 1.0f;

					if (this.tmpCurve != null)
					{
						alpha = UnityEngine.Mathf.Clamp01(this.tmpCurve.Evaluate(alpha));
					}

					UnityEngine.Quaternion rot = UnityEngine.Quaternion.Lerp(this.tmpFrom, this.tmpTo, alpha);

					if (this.tmpLocal)
					{
						this.tmpTransform.localRotation = rot;
					}
					else
					{
						this.tmpTransform.rotation = rot;
					}
				}

				SetAsDone();
			}
		}
	}

	[ScriptNode("Actions/Unity/Components/Transforms/Transform/Interpolate Transform Scale", "Interpolates a transfrom from one scale to another.")]
	internal sealed class TransformInterpolateScaleScriptAction : ScriptAction
	{
		/// <summary>
		/// Transform to interpolate.
		/// </summary>
		[ScriptPort("transform", "The transform to interpolate.")]
		private InputPort< UnityEngine.Transform > transform = new InputPort< UnityEngine.Transform >();

		/// <summary>
		/// The from scale.
		/// </summary>
		[ScriptPort("from", "The scale to interpolate from.")]
		private InputPort< UnityEngine.Vector3 > fromScale = new InputPort< UnityEngine.Vector3 >();

		/// <summary>
		/// The to scale.
		/// </summary>
		[ScriptPort("to", "The scale to interpolate to.")]
		private InputPort< UnityEngine.Vector3 > toScale = new InputPort< UnityEngine.Vector3 >();

		/// <summary>
		/// Time to end.
		/// </summary>
		[ScriptPort("time", "The time to interpolate over."), AllowOnlyPositive]
		private InputPort< float > moveTime = new InputPort< float >(1.0f);

		/// <summary>
		/// Animation curve used.
		/// </summary>
		[ScriptPort("animCurve", "The animation curve."), AllowNull]
		private InputPort< UnityEngine.AnimationCurve > animCurve = new InputPort<UnityEngine.AnimationCurve>(null);

		/// <summary>
		/// Temp transform.
		/// </summary>
		private UnityEngine.Transform tmpTransform = null;

		/// <summary>
		/// Temp from.
		/// </summary>
		private UnityEngine.Vector3 tmpFrom = UnityEngine.Vector3.zero;

		/// <summary>
		/// Temp to.
		/// </summary>
		private UnityEngine.Vector3 tmpTo = UnityEngine.Vector3.zero;

		/// <summary>
		/// Moving time.
		/// </summary>
		private float tmpTime = 0.0f;

		/// <summary>
		/// Time spent currently.
		/// </summary>
		private float timer = 0.0f;

		/// <summary>
		/// Animation curve used.
		/// </summary>
		private UnityEngine.AnimationCurve tmpCurve = null;

		/// <summary>
		/// Callback when the action is executed.
		/// </summary>
		protected override void OnExecuted()
		{
			this.tmpTransform = this.transform.GetValue();

			if (this.tmpTransform != null)
			{
				this.tmpFrom = this.fromScale.GetValue();
				this.tmpTo = this.toScale.GetValue();
				this.tmpTime = this.moveTime.GetValue();
				this.tmpCurve = this.animCurve.GetValue();

				this.timer = 0.0f;

				float alpha = 0.0f;

				if (this.tmpCurve != null)
				{
					alpha = UnityEngine.Mathf.Clamp01(this.tmpCurve.Evaluate(alpha));
				}

				UnityEngine.Vector3 scale = UnityEngine.Vector3.Lerp(this.tmpFrom, this.tmpTo, alpha);
				this.tmpTransform.localScale = scale;
			}
			else
			{
				SetAsDone();
			}
		}

		/// <summary>
		/// Callback each frame.
		/// </summary>
		/// <param name="dt">Time.</param>
		public override void Update(float dt)
		{
			timer += dt;

			if (this.tmpTransform != null && timer < this.tmpTime)
			{
				float alpha = timer / this.tmpTime;

				if (this.tmpCurve != null)
				{
					alpha = UnityEngine.Mathf.Clamp01(this.tmpCurve.Evaluate(alpha));
				}

				UnityEngine.Vector3 scale = UnityEngine.Vector3.Lerp(this.tmpFrom, this.tmpTo, alpha);
				this.tmpTransform.localScale = scale;
			}
			else
			{
				if (this.tmpTransform != null)
				{
					float alpha = 1.0f;

					if (this.tmpCurve != null)
					{
						alpha = UnityEngine.Mathf.Clamp01(this.tmpCurve.Evaluate(alpha));
					}

					UnityEngine.Vector3 scale = UnityEngine.Vector3.Lerp(this.tmpFrom, this.tmpTo, alpha);
					this.tmpTransform.localScale = scale;
				}

				SetAsDone();
			}
		}
	}

	[ScriptNode("Actions/Unity/Components/Transforms/Transform/Transform Set As First Sibling", "Sets the specified transform as the first sibling under its parent.", UnityDocsFunction="Transform.SetAsFirstSibling")]
	internal sealed class TransformSetAsFirstSiblingScriptAction : ScriptAction
	{
		/// <summary>
		/// The transform.
		/// </summary>
		[ScriptPort("transform", "The transform.")]
		private InputPort< UnityEngine.Transform > transform = new InputPort< UnityEngine.Transform >();

		/// <summary>
		/// Callback when the action is executed.
		/// </summary>
		protected override void OnExecuted()
		{
			UnityEngine.Transform transform = this.transform.GetValue();

			if (transform != null)
			{
				transform.SetAsFirstSibling();
			}

			SetAsDone();
		}
	}

	[ScriptNode("Actions/Unity/Components/Transforms/Transform/Transform Set As Last Sibling", "Sets the specified transform as the last sibling under its parent.", UnityDocsFunction="Transform.SetAsLastSibling")]
	internal sealed class TransformSetAsLastSiblingScriptAction : ScriptAction
	{
		/// <summary>
		/// The transform.
		/// </summary>
		[ScriptPort("transform", "The transform.")]
		private InputPort< UnityEngine.Transform > transform = new InputPort< UnityEngine.Transform >();

		/// <summary>
		/// Callback when the action is executed.
		/// </summary>
		protected override void OnExecuted()
		{
			UnityEngine.Transform transform = this.transform.GetValue();

			if (transform != null)
			{
				transform.SetAsLastSibling();
			}

			SetAsDone();
		}
	}
}
