/*
 * Stands in for an event node whose type cannot be resolved, and always reports an error naming
 * that type. It keeps whatever extra input, output and trigger ports are passed to
 * SetUnknownNodePorts and returns them from the Gather methods. When another node asks for an
 * output by name that is not there, it creates that output on demand.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace CytaZa
{
	/// <summary>
	/// This node is used when the node specified is missing.
	/// It will show an error to let the user know there is a missing node, and trigger in its case a port system which will figure out
	/// inputs and outputs on its own.
	/// </summary>
	internal sealed class UnknownScriptEvent : ScriptEvent
	{
		protected override string NodeTypeString => nodeType;

		private string nodeType = null;
		private ScriptNode.ExtraInputPort[] extraInputs = null;
		private ScriptNode.ExtraOutputPort[] extraOutputs = null;
		private ScriptNode.ExtraTriggerPort[] extraTriggers = null;

		/// <summary>
		/// Both constructors flag the node as dynamic and cache a display name of the form
		/// UNK[type]; a type name Foo gives UNK[Foo].
		/// </summary>
		private UnknownScriptEvent()
		{
			Flags |= NodeFlags.IsDynamic;

			nodeType = string.Empty;
			SetCachedName(string.Format("UNK[{0}]", nodeType));
		}

		internal UnknownScriptEvent(string nodeType)
		{
			Flags |= NodeFlags.IsDynamic;

			this.nodeType = nodeType;
			SetCachedName(string.Format("UNK[{0}]", nodeType));
		}

		protected override ScriptNode.ExtraInputPort[] GatherExtraInputPorts()
		{
			return extraInputs;
		}

		protected override ScriptNode.ExtraOutputPort[] GatherExtraOutputPorts()
		{
			return extraOutputs;
		}

		protected override ScriptNode.ExtraTriggerPort[] GatherExtraTriggerPorts()
		{
			return extraTriggers;
		}

		protected override void SetUnknownNodePorts(ScriptNode.ExtraInputPort[] extraInputs, ScriptNode.ExtraOutputPort[] extraOutputs, ScriptNode.ExtraTriggerPort[] extraTriggers)
		{
			this.extraInputs = extraInputs;
			this.extraOutputs = extraOutputs;
			this.extraTriggers = extraTriggers;
		}

		protected override bool EvaluateErrors(out string errorParam, out string errorText)
		{
			errorParam = null;
			errorText = string.Format("Unknown Event [{0}].", nodeType);
			return true;
		}

		protected override void CopyExtraNodeInfo(ScriptNode fromNode)
		{
			base.CopyExtraNodeInfo(fromNode);

			UnknownScriptEvent e = fromNode as UnknownScriptEvent;
			if (e != null)
			{
				// Carries the missing type name over from a copied unknown event and rebuilds the
				// display name.
				nodeType = e.NodeTypeString;
				SetCachedName(string.Format("UNK[{0}]", nodeType));
			}
		}

		public override OutputPort FindOutputPort(string portName, Type expectedType)
		{
			OutputPort returnValue = base.FindOutputPort(portName, expectedType);
			if (returnValue != null)
			{
				// An existing dynamic port is narrowed when the requested type is a subtype of its
				// current type. For example, an object-typed port requested as string becomes
				// string-typed.
				if (expectedType != null && !expectedType.IsAssignableFrom(returnValue.OutputType) && returnValue.OutputType.IsAssignableFrom(expectedType))
				{
					DynamicOutputPort dynOut = returnValue as DynamicOutputPort;
					if (dynOut != null) dynOut.ChangeType(expectedType);
				}
				return returnValue;
			}

			// Find a fitting value for this.
			IScriptVariable boundVariable = null;
			// When no output matches, an extra input with the same field name is taken over. Its
			// bound variable is kept and the input is removed, so the name moves from the input
			// side to the output side.
			if (extraInputs != null)
			{
				for (int i = 0; i < extraInputs.Length; ++i)
				{
					if (string.Equals(extraInputs[i].fieldName, portName))
					{
						boundVariable = extraInputs[i].port.GetBoundVariable();
						List<ExtraInputPort> list = new List<ExtraInputPort>(extraInputs);
						list.RemoveAt(i);
						extraInputs = list.ToArray();
						break;
					}
				}
			}

			DynamicOutputPort res = new DynamicOutputPort();
			res.parentNode = this;

			if (expectedType != null)
			{
				res.ChangeType(expectedType);
			}

			if (boundVariable != null)
			{
				// The variable's type is used when no type was requested, or when it is narrower
				// than the requested type.
				if (expectedType == null || (!boundVariable.InputType.IsAssignableFrom(expectedType) && expectedType.IsAssignableFrom(boundVariable.InputType)))
				{
					res.ChangeType(boundVariable.InputType);
				}
				res.SetBoundVariable(boundVariable);
			}

			// The new port is appended to the extra outputs, which GatherExtraOutputPorts returns,
			// before ResetPorts rebuilds the ports.
			ExtraOutputPort newExtraOutput = new ExtraOutputPort(res, portName, string.Empty, portName);

			List<ExtraOutputPort> newList = new List<ExtraOutputPort>();
			if (extraOutputs != null) newList.AddRange(extraOutputs);
			newList.Add(newExtraOutput);
			extraOutputs = newList.ToArray();

			// Force refresh the port system.
			ResetPorts();
			return res;
		}
	}
}
