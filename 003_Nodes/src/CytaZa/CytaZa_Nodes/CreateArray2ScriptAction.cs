/*
 * Creates a typed array and fills it from one input port per element. The set of ports is rebuilt
 * whenever the length changes, and existing bindings and defaults are carried over by slot.
 * GatherExtraInputPorts builds the ports and records the type and length it used. OnModified
 * compares the current settings with those records, so it can either rebuild the ports or only
 * retype them. OnExecuted then copies each port's value into the new array.
 */
using System;
using UnityEngine;

namespace CytaZa
{

	[ScriptNode("Actions/Generic/Array/Create Array #2", "Creates a new array.", Flags = NodeFlags.DontKeepHistory)]
	sealed class CreateArray2ScriptAction : ScriptAction
	{
		[ScriptPort("elementType", "The element type.")]
		InputPort<Type> elementType = new InputPort<Type>();

		[AllowOnlyPositive(true)]
		[ScriptPort("length", "The length of the array.")]
		InputPort<int> length = new InputPort<int>();

		[ScriptPort("array", "The created array.")]
		DynamicOutputPort array = new DynamicOutputPort();

		/// <summary>
		/// These fields record the settings the current element ports were built for. A lastLength
		/// of -1 guarantees that the first modification counts as a change.
		/// </summary>
		Type lastType;
		int lastLength = -1;
		DynamicInputPort[] extraInputs;

		/// <summary>
		/// With bindings disallowed, type and length are set directly on the node, where OnModified
		/// can read them to lay out the element ports.
		/// </summary>
		public CreateArray2ScriptAction()
		{
			elementType.AllowBindings = false;
			length.AllowBindings = false;
		}

		/// <summary>
		/// Dropping the port references lets the element ports be released together with the node.
		/// </summary>
		protected override void OnDisposing()
		{
			extraInputs = null;
			base.OnDisposing();
		}

		/// <summary>
		/// Negative lengths are clamped to 0, and a null type falls back to object. For length 3,
		/// this creates ports keyed param-0 to param-2, named element0 to element2 and labelled
		/// Element #1 to Element #3, each accepting null.
		/// </summary>
		protected override ExtraInputPort[] GatherExtraInputPorts()
		{
			var type = elementType.GetValue();
			if (type == null)
				type = typeof(object);
			lastType = type;
			int lgth = Mathf.Max(length.GetValue(), 0);
			lastLength = lgth;
			var exPorts = new ExtraInputPort[lgth];
			extraInputs = new DynamicInputPort[lgth];
			for (int i = 0; i < lgth; i++)
			{
				var key = string.Format("param-{0}", i);
				var prt = new DynamicInputPort();
				prt.ChangeType(type);
				var attribs = new Attribute[]
				{
					new AllowNullAttribute()
				};
				extraInputs[i] = prt;
				exPorts[i] = new ExtraInputPort(prt, string.Format("element{0}", i),
					string.Format("Element #{0}", i + 1), key, attribs);
			}
			return exPorts;
		}

		protected override void OnModified()
		{
			var type = elementType.GetValue();
			int lgth = Mathf.Max(length.GetValue(), 0);
			// A changed length, or ports not yet built, triggers a rebuild; a changed type alone
			// only retypes the existing ports.
			if (lastLength != lgth || extraInputs == null)
			{
				// Different number of slots => recreate ports
				object[] bindings = null;
				object[] defaults = null;
				if (extraInputs != null)
				{
					// Each slot's state is saved before the rebuild: either its bound port, its
					// bound variable, or its plain default value.
					bindings = new object[extraInputs.Length];
					defaults = new object[extraInputs.Length];
					for (int i = 0; i < extraInputs.Length; i++)
					{
						var prt = extraInputs[i];
						if (prt.HasPortBound)
						{
							bindings[i] = prt.GetBoundPort();
							defaults[i] = null;
						}
						else if (prt.HasVariableBound)
						{
							bindings[i] = prt.GetBoundVariable();
							defaults[i] = null;
						}
						else
						{
							bindings[i] = null;
							defaults[i] = prt.GetDefaultValue();
						}
					}
				}
				lastLength = lgth;
				lastType = type;
				// After the reset, extraInputs holds the new ports, and saved state is restored by
				// slot index. Shrinking from 5 to 3 keeps slots 0 to 2 and drops 3 and 4; growing
				// from 3 to 5 restores 0 to 2 and leaves 3 and 4 fresh.
				ResetPorts();
				if (bindings != null || defaults != null)
				{
					for (int i = 0; i < extraInputs.Length && i < bindings.Length; i++)
					{
						if (bindings[i] != null)
						{
							if (bindings[i] is OutputPort)
								extraInputs[i].SetBoundPort(bindings[i] as OutputPort);
							else if (bindings[i] is IScriptVariable)
								extraInputs[i].SetBoundVariable(bindings[i] as IScriptVariable);
						}
						else if (defaults[i] != null)
						{
							extraInputs[i].SetDefaultValue(defaults[i]);
						}
					}
				}
				// The output port is retyped to match the element type, for example int becomes
				// int[], with object[] used when no type is set.
				if (type != null)
					array.ChangeType(type.MakeArrayType());
				else
					array.ChangeType(typeof(object[]));
			}
			// Check different type
			else if (type != lastType)
			{
				// Retyping in place keeps each port's bindings, unlike the rebuild path.
				lastType = type;
				// Change extra type
				if (extraInputs != null)
				{
					for (int i = 0; i < extraInputs.Length; i++)
					{
						extraInputs[i].ChangeType(type);
					}
				}
				if (type != null)
					array.ChangeType(type.MakeArrayType());
				else
					array.ChangeType(typeof(object[]));
			}
		}

		/// <summary>
		/// The array is created at the length input's value. The loop stops at whichever is
		/// shorter, that length or the port count, so any slots without a port keep the element
		/// type's default.
		/// </summary>
		protected override void OnExecuted()
		{
			var type = elementType.GetValue();
			if (type != null)
			{
				var length = this.length.GetValue();
				var arr = Array.CreateInstance(type, length);
				this.array.Value = arr;
				if (extraInputs != null)
				{
					for (int i = 0; i < length && i < extraInputs.Length; i++)
					{
						arr.SetValue(extraInputs[i].GetValue(), i);
					}
				}
			}
			else
			{
				array.Value = null;
			}
			SetAsDone();
		}

	}

}
