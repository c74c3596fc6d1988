/*
 * Defines graph nodes that stand for a function's parameters. Each node either supplies its own
 * value through a hidden input port, or mirrors another node's input port once
 * SetOverrideInputInternal hands it one. When the function runs, OnFunctionExecutedInternal copies
 * the chosen value to the output port. The dynamic variant retypes its ports from a selectable
 * type or from the mirrored port. It also keeps a list of the nodes mirroring it, so a type change
 * re-runs OnModified on each of them. The generic variant fixes the type as T, and the sealed
 * subclasses pin T to concrete types.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CytaZa
{
	/// <summary>
	/// A base node for defining a function parameter.
	/// </summary>
	public abstract class FuncParamScriptNode : ScriptNode
	{
		public override Color BackgroundColor => new Color(0.8f, 1.0f, 0.8f, 1.0f);

		public abstract bool IsOriginal { get; }
		public abstract FuncParamScriptNode OriginalPort { get; }
		public abstract InputPort<string> NameInput { get; }
		public abstract InputPort<string> DescInput { get; }
		public abstract InputPort DefaultValueInput { get; }
		public abstract InputPort ParamInput { get; }

		/// <summary>
		/// Gives code in the assembly access to the protected hooks. The result is whatever the
		/// subclass's SetOverrideInput reports.
		/// </summary>
		internal bool SetOverrideInputInternal(InputPort input)
		{
			return SetOverrideInput(input);
		}

		internal void OnFunctionExecutedInternal()
		{
			OnFunctionExecuted();
		}

		protected abstract bool SetOverrideInput(InputPort input);
		protected abstract void OnFunctionExecuted();
	}

	/// <summary>
	/// A dynamic parameter that can be a variadic.
	/// </summary>
	[ScriptNode("Actions/CytaZa/Functions/Parameters/Dynamic Parameter", "A dynamic input parameter for a function.", AllowInStages = false)]
	internal sealed class FuncDynamicParamScriptNode : FuncParamScriptNode
	{
		/// <summary>
		/// A node is the original parameter only while it mirrors no other port. OriginalPort is
		/// the owner of the mirrored port, or null if that owner is not a parameter node.
		/// </summary>
		public override bool IsOriginal => overrideInput == null;
		public override FuncParamScriptNode OriginalPort => overrideInput != null ? overrideInput.parentNode as FuncParamScriptNode : null;

		public override InputPort<string> NameInput => name;
		public override InputPort<string> DescInput => desc;
		public override InputPort DefaultValueInput => defaultValue;
		public override InputPort ParamInput => input;
		public override InputPort[] VisibleInputPorts
		{
			get
			{
				// While an override is set, the list built in SetOverrideInput replaces this
				// node's own ports.
				if (overrideDisplayInputs == null) return base.VisibleInputPorts;
				return overrideDisplayInputs;
			}
		}

		/// <summary>
		/// While this is non-null, both the value and the type come from this port instead of the
		/// local ones.
		/// </summary>
		private DynamicInputPort overrideInput = null;
		private InputPort[] overrideDisplayInputs = null;

		/// <summary>
		/// Nodes that currently mirror one of this node's ports. The list is created on the first
		/// AddLink and set back to null when the last link is removed.
		/// </summary>
		private List<FuncDynamicParamScriptNode> linkedNodes = null;

		[StrictString]
		[ScriptPort("name", "The name of this parameter.")]
		internal InputPort<string> name = new InputPort<string>();

		[ScriptPort("desc", "The description of this parameter.")]
		internal InputPort<string> desc = new InputPort<string>();

		[AllowNull]
		[ScriptPort("defaultValue", "The default value of this parameter.")]
		private DynamicInputPort defaultValue = new DynamicInputPort();

		/// <summary>
		/// Holds the value this parameter supplies when it is not mirroring another port.
		/// </summary>
		[AllowNull]
		[ScriptPort("notdisplayed", "Not displayed.", IsVisible = false)]
		private DynamicInputPort input = new DynamicInputPort();

		[ScriptPort("inputType", "The input type of this parameter.")]
		private InputPort<System.Type> inputType = new InputPort<System.Type>();

		[ScriptPort("input", "The input parameter value for this function.")]
		private DynamicOutputPort output = new DynamicOutputPort();

		/// <summary>
		/// Bindings are turned off for the declaration ports (name, description, default value and
		/// type).
		/// </summary>
		public FuncDynamicParamScriptNode()
		{
			name.AllowBindings = false;
			desc.AllowBindings = false;
			defaultValue.AllowBindings = false;
			inputType.AllowBindings = false;
		}

		/// <summary>
		/// Unregisters from the node it mirrors, so that node stops calling OnModified on this one
		/// after it is disposed.
		/// </summary>
		protected override void OnDisposing()
		{
			if (overrideInput != null)
			{
				FuncDynamicParamScriptNode func = overrideInput.parentNode as FuncDynamicParamScriptNode;
				if (func != null) func.RemoveLink(this);
			}

			base.OnDisposing();
		}

		protected override void OnDeinit(bool stage)
		{
			if (stage)
			{
				// The hidden input is reset with SetDefaultZeroNull only on a stage deinit.
				input.SetDefaultZeroNull();
			}
			base.OnDeinit(stage);
		}

		protected override bool SetOverrideInput(InputPort input)
		{
			// Leaves the old owner's link list first. Switching from node A to node B therefore
			// never leaves this node linked to both.
			if (overrideInput != null)
			{
				FuncDynamicParamScriptNode func = overrideInput.parentNode as FuncDynamicParamScriptNode;
				if (func != null) func.RemoveLink(this);
			}

			// Only a DynamicInputPort can be mirrored. Any other port goes to the else branch and
			// clears the override.
			if (input != null && input is DynamicInputPort)
			{
				overrideInput = input as DynamicInputPort;

				FuncDynamicParamScriptNode func = overrideInput.parentNode as FuncDynamicParamScriptNode;
				if (func != null) func.AddLink(this);

				InputPort[] localInputs = base.VisibleInputPorts;
				InputPort[] overrideInputs = overrideInput.parentNode.VisibleInputPorts;

				// The display list takes its length from the owner's visible ports. Slot 0 keeps
				// this node's own first port, and every later slot is a proxy of the owner's port
				// tied to this node's stage. For example, an owner with four visible ports gives
				// one local port and three proxies.
				overrideDisplayInputs = new InputPort[overrideInputs.Length];
				for (int i = 0; i < overrideInputs.Length; ++i)
				{
					if (i == 0) // Do not create proxy.
					{
						overrideDisplayInputs[i] = localInputs[i];
					}
					else // Create proxy.
					{
						overrideDisplayInputs[i] = overrideInputs[i].CreateProxy(Stage, this);
					}
				}

				// Retypes the ports right away to the mirrored port's type and notifies linked
				// nodes.
				OnModified();
				return true;
			}
			else
			{
				overrideInput = null;
				overrideDisplayInputs = null;

				OnModified();
				// Returns true for a null argument, which is a plain reset. Returns false when a
				// non-null port of the wrong kind was rejected; the override is cleared in that
				// case too.
				return input == null;
			}
		}

		protected override void OnFunctionExecuted()
		{
			// The output gets the mirrored port's value while an override is set, otherwise the
			// hidden input's value.
			if (overrideInput == null) output.Value = input.GetValue();
			else output.Value = overrideInput.GetValue();
		}

		protected override bool EvaluateErrors(out string errorParam, out string errorText)
		{
			if (overrideInput == null)
			{
				return base.EvaluateErrors(out errorParam, out errorText);
			}
			else
			{
				// While mirroring, only the name and type ports are checked, and the base checks
				// on the other ports are skipped.
				if (EvaluateInputErrors(this, GetEvaluationPorts(), out errorParam, out errorText))
				{
					return true;
				}
				errorParam = null;
				errorText = null;
				return false;
			}
		}

		protected override bool EvaluateWarnings(out string errorParam, out string errorText)
		{
			if (overrideInput == null)
			{
				return base.EvaluateWarnings(out errorParam, out errorText);
			}
			else
			{
				// The same narrowed port set is used for warnings.
				if (EvaluateInputWarnings(GetEvaluationPorts(), out errorParam, out errorText))
				{
					return true;
				}
				errorParam = null;
				errorText = null;
				return false;
			}
		}

		private IEnumerable<InputPort> GetEvaluationPorts()
		{
			yield return name;
			yield return inputType;
		}

		/// <summary>
		/// The type comes from the mirrored port if there is one, otherwise from the inputType
		/// selection, and falls back to object when neither gives one. For example, with no
		/// override and no type chosen, the input, output and default value ports all become
		/// object-typed.
		/// </summary>
		protected override void OnModified()
		{
			System.Type type;
			if (overrideInput != null)
			{
				type = overrideInput.InputType;
			}
			else
			{
				type = inputType.GetValue();
			}

			if (type == null) type = typeof(object);
			input.ChangeType(type);
			output.ChangeType(type);
			defaultValue.ChangeType(type);

			// While mirroring, inputType's default value is kept equal to the mirrored type.
			if (overrideInput != null && type != inputType.DefaultValue)
			{
				inputType.DefaultValue = type;
			}

			// Passes the change to every node mirroring this one. Each of them re-reads its
			// mirrored port's type and then notifies its own linked nodes.
			if (linkedNodes != null)
			{
				for (int i = 0; i < linkedNodes.Count; ++i)
				{
					linkedNodes[i].OnModified();
				}
			}
		}

		private void AddLink(FuncDynamicParamScriptNode node)
		{
			// Duplicates are ignored, so repeated overrides from the same node keep a single
			// entry.
			if (linkedNodes == null) linkedNodes = new List<FuncDynamicParamScriptNode>();
			if (!linkedNodes.Contains(node))
			{
				linkedNodes.Add(node);
			}
		}

		private void RemoveLink(FuncDynamicParamScriptNode node)
		{
			if (linkedNodes != null)
			{
				linkedNodes.Remove(node);
				// The list goes back to null when empty, matching its lazy creation in AddLink.
				if (linkedNodes.Count == 0) linkedNodes = null;
			}
		}
	}

	/// <summary>
	/// A class that serves as a parameter node.
	/// </summary>
	/// <typeparam name="T">The type of data it returns.</typeparam>
	public abstract class FuncParamScriptNode<T> : FuncParamScriptNode
	{
		public override bool IsOriginal => overrideInput == null;
		public override FuncParamScriptNode OriginalPort => overrideInput != null ? overrideInput.parentNode as FuncParamScriptNode : null;

		public override InputPort<string> NameInput => name;
		public override InputPort<string> DescInput => desc;
		public override InputPort DefaultValueInput => defaultValue;
		public override InputPort ParamInput => input;
		public override InputPort[] VisibleInputPorts
		{
			get
			{
				if (overrideDisplayInputs == null) return base.VisibleInputPorts;
				return overrideDisplayInputs;
			}
		}

		/// <summary>
		/// Unlike the dynamic variant, the port type is fixed by T, so nothing is retyped when an
		/// override is set.
		/// </summary>
		private InputPort<T> overrideInput = null;
		private InputPort[] overrideDisplayInputs = null;

		[StrictString]
		[ScriptPort("name", "The name of this parameter.")]
		protected InputPort<string> name = new InputPort<string>();

		[ScriptPort("desc", "The description of this parameter.")]
		protected InputPort<string> desc = new InputPort<string>();

		[AllowNull]
		[ScriptPort("defaultValue", "The default value of this parameter.")]
		protected InputPort<T> defaultValue = new InputPort<T>();

		[AllowNull]
		[ScriptPort("notdisplayed", "The input of this parameter.", IsVisible = false)]
		protected InputPort<T> input = new InputPort<T>();

		[ScriptPort("input", "The input parameter value for this function.")]
		protected OutputPort<T> output = new OutputPort<T>();

		/// <summary>
		/// There is no type port here because T decides the type.
		/// </summary>
		public FuncParamScriptNode()
		{
			name.AllowBindings = false;
			desc.AllowBindings = false;
			defaultValue.AllowBindings = false;
		}

		protected override void OnDeinit(bool stage)
		{
			if (stage)
			{
				input.SetDefaultZeroNull();
			}
			base.OnDeinit(stage);
		}

		/// <summary>
		/// Unlike the dynamic node, this registers no link with the owner and does not call
		/// OnModified.
		/// </summary>
		protected override bool SetOverrideInput(InputPort input)
		{
			if (input != null && input is InputPort<T>)
			{
				overrideInput = input as InputPort<T>;

				InputPort[] localInputs = base.VisibleInputPorts;
				InputPort[] overrideInputs = overrideInput.parentNode.VisibleInputPorts;

				overrideDisplayInputs = new InputPort[overrideInputs.Length];
				for (int i = 0; i < overrideInputs.Length; ++i)
				{
					// Only slot 1 is proxied from the owner; every other slot keeps this node's
					// own port. With three visible ports the result is local, proxy, local.
					// localInputs is indexed up to the owner's count, so both nodes need the same
					// port layout.
					if (i != 1) // Do not create proxy.
					{
						overrideDisplayInputs[i] = localInputs[i];
					}
					else // Create proxy.
					{
						overrideDisplayInputs[i] = overrideInputs[i].CreateProxy(Stage, this);
					}
				}

				return true;
			}
			else
			{
				overrideInput = null;
				overrideDisplayInputs = null;

				// True only for a null argument; a port of another type is rejected and still
				// clears the override.
				return input == null;
			}
		}

		protected override void OnFunctionExecuted()
		{
			if (overrideInput == null) output.Value = input.GetValue();
			else output.Value = overrideInput.GetValue();
		}

		protected override bool EvaluateErrors(out string errorParam, out string errorText)
		{
			if (overrideInput == null)
			{
				return base.EvaluateErrors(out errorParam, out errorText);
			}
			else
			{
				if (EvaluateInputErrors(this, GetEvaluationPorts(), out errorParam, out errorText))
				{
					return true;
				}
				errorParam = null;
				errorText = null;
				return false;
			}
		}

		protected override bool EvaluateWarnings(out string errorParam, out string errorText)
		{
			if (overrideInput == null)
			{
				return base.EvaluateWarnings(out errorParam, out errorText);
			}
			else
			{
				if (EvaluateInputWarnings(GetEvaluationPorts(), out errorParam, out errorText))
				{
					return true;
				}
				errorParam = null;
				errorText = null;
				return false;
			}
		}

		/// <summary>
		/// Only the name is checked while mirroring, since this node has no type port.
		/// </summary>
		private IEnumerable<InputPort> GetEvaluationPorts()
		{
			yield return name;
		}
	}

	/// <summary>
	/// A parameter node for a boolean.
	/// </summary>
	[ScriptNode("Actions/CytaZa/Functions/Parameters/Boolean Parameter", "A boolean input parameter for a function.", AllowInStages = false)]
	internal sealed class FuncBoolParamScriptNode : FuncParamScriptNode<bool>
	{
	}

	/// <summary>
	/// A parameter node for an integer.
	/// </summary>
	[ScriptNode("Actions/CytaZa/Functions/Parameters/Integer Parameter", "An integer input parameter for a function.", AllowInStages = false)]
	internal sealed class FuncIntParamScriptNode : FuncParamScriptNode<int>
	{
	}

	/// <summary>
	/// A parameter node for a float.
	/// </summary>
	[ScriptNode("Actions/CytaZa/Functions/Parameters/Float Parameter", "A float input parameter for a function.", AllowInStages = false)]
	internal sealed class FuncFloatParamScriptNode : FuncParamScriptNode<float>
	{
	}

	/// <summary>
	/// A parameter node for a string.
	/// </summary>
	[ScriptNode("Actions/CytaZa/Functions/Parameters/String Parameter", "A string input parameter for a function.", AllowInStages = false)]
	internal sealed class FuncStringParamScriptNode : FuncParamScriptNode<string>
	{
	}

	/// <summary>
	/// A parameter node for a 2d vector.
	/// </summary>
	[ScriptNode("Actions/CytaZa/Functions/Parameters/Vector2 Parameter", "A 2D Vector input parameter for a function.", AllowInStages = false)]
	internal sealed class FuncVec2ParamScriptNode : FuncParamScriptNode<Vector2>
	{
	}

	/// <summary>
	/// A parameter node for a 3D vector.
	/// </summary>
	[ScriptNode("Actions/CytaZa/Functions/Parameters/Vector3 Parameter", "A 3D Vector input parameter for a function.", AllowInStages = false)]
	internal sealed class FuncVec3ParamScriptNode : FuncParamScriptNode<Vector3>
	{
	}

	/// <summary>
	/// A parameter node for actors.
	/// </summary>
	[ScriptNode("Actions/CytaZa/Functions/Parameters/Actor Parameter", "An actor input parameter for a function.", AllowInStages = false)]
	internal sealed class FuncActorParamScriptNode : FuncParamScriptNode<ScriptActor>
	{
	}

	/// <summary>
	/// A parameter node for game objects.
	/// </summary>
	[ScriptNode("Actions/CytaZa/Functions/Parameters/Game Object Parameter", "A game object input parameter for a function.", AllowInStages = false)]
	internal sealed class FuncGameObjaramScriptNode : FuncParamScriptNode<GameObject>
	{
	}

	/// <summary>
	/// A parameter node for a transform.
	/// </summary>
	[ScriptNode("Actions/CytaZa/Functions/Parameters/Transform Parameter", "A transform input parameter for a function.", AllowInStages = false)]
	internal sealed class FuncTransformParamScriptNode : FuncParamScriptNode<Transform>
	{
	}

	/// <summary>
	/// A parameter node of a generic unity object.
	/// </summary>
	[ScriptNode("Actions/CytaZa/Functions/Parameters/Object Parameter", "A unity object input parameter for a function. Has to be casted.", AllowInStages = false)]
	internal sealed class FuncUnityObjParamScriptNode : FuncParamScriptNode<UnityEngine.Object>
	{
	}

	/// <summary>
	/// A parameter node that can be a raw object.
	/// </summary>
	[ScriptNode("Actions/CytaZa/Functions/Parameters/Raw Parameter", "A raw object input parameter for a function. Can be anything. Has to be casted.", AllowInStages = false)]
	internal sealed class FuncRawObjParamScriptNode : FuncParamScriptNode<object>
	{
	}
}
