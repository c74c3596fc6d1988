/*
 * Base for actions whose extra input, output and trigger ports are built at run time. The desired
 * counts and value types come from virtual properties, which by default read the default values of
 * ports a subclass designates. The Gather methods create that many ports, record the count and
 * type used, and keep each port in an array so subclass code can reach it by index. OnModified
 * compares the current settings with the recorded ones: a count change calls ResetPorts, while a
 * type change alone retypes the existing ports in place.
 */
using System;

using UnityEngine;

#pragma warning disable 649

namespace CytaZa
{
	public abstract class DynamicScriptAction : ScriptAction
	{
		protected virtual int DesiredInputCount
		{
			// Only the default value is read, which is why the constructor turns off bindings on
			// this port.
			get { return DesiredInputCountPort != null ? DesiredInputCountPort.DefaultValue : 0; }
		}
		protected virtual InputPort<int> DesiredInputCountPort
		{
			get { return null; }
		}
		protected virtual Type DesiredInputType
		{
			get
			{
				InputPort inputPort = DesiredInputTypePort;
				
				// An InputPort<Type> holds the wanted type as its default value, and any other
				// port lends its own value type, so an InputPort<float> yields float. With no
				// port, the type is object.
				if (inputPort is InputPort<Type>)
					return (inputPort as InputPort<Type>).DefaultValue;
				else if (inputPort != null)
					return inputPort.GetValueType();
				else return typeof(object);
			}
		}
		protected virtual InputPort DesiredInputTypePort
		{
			get { return null; }
		}
		protected virtual int DesiredOutputCount
		{
			get { return DesiredOutputCountPort != null ? DesiredOutputCountPort.DefaultValue : 0; }
		}
		protected virtual InputPort<int> DesiredOutputCountPort
		{
			get { return null; }
		}
		protected virtual Type DesiredOutputType
		{
			get
			{
				InputPort inputPort = DesiredOutputTypePort;

				if (inputPort is InputPort<Type>)
					return (inputPort as InputPort<Type>).DefaultValue;
				else if (inputPort != null)
					return inputPort.GetValueType();
				else return typeof(object);
			}
		}
		protected virtual InputPort DesiredOutputTypePort
		{
			get { return null; }
		}
		protected virtual int DesiredTriggerCount
		{
			get { return 0; }
		}
		
		protected DynamicInputPort[] dynamicInputs = null;
		protected DynamicOutputPort[] dynamicOutputs = null;
		protected TriggerPort[] dynamicTriggers = null;
		
		/// <summary>
		/// These start at -1 so that no clamped count, which is at least 0, can match them before
		/// the first Gather.
		/// </summary>
		private int lastInputCount = -1;
		private int lastOutputCount = -1;
		private Type lastInputType = null;
		private Type lastOutputType = null;
		
		public DynamicScriptAction()
		{
			// The virtual port properties are called from the constructor. C# runs a subclass's
			// field initializers before this base constructor, so ports declared with initializers
			// already exist here.
			Flags |= NodeFlags.IsDynamic;
			
			InputPort<int> desiredInputPort = DesiredInputCountPort;
			
			if (desiredInputPort != null)
			{
				desiredInputPort.AllowBindings = false;
			}
			
			desiredInputPort = DesiredOutputCountPort;
			
			if (desiredInputPort != null)
			{
				desiredInputPort.AllowBindings = false;
			}
			
			InputPort typeInputPort = DesiredInputTypePort;
			
			if (typeInputPort != null)
			{
				typeInputPort.AllowBindings = false;
			}
			
			typeInputPort = DesiredOutputTypePort;
			
			if (typeInputPort != null)
			{
				typeInputPort.AllowBindings = false;
			}
		}
		
		protected override void OnDisposing()
		{
			// Drops the references to the generated ports before base disposal.
			dynamicInputs = null;
			dynamicOutputs = null;
			dynamicTriggers = null;
			
			base.OnDisposing();
		}
		
		protected override ExtraInputPort[] GatherExtraInputPorts()
		{
			// Negative counts clamp to zero, so a default value of -3 yields an empty array rather
			// than an exception.
			int inputCount = Mathf.Max(DesiredInputCount, 0);
			lastInputCount = inputCount;
			
			lastInputType = DesiredInputType;
			if (lastInputType == null) lastInputType = typeof(object);
			
			ExtraInputPort[] inputPorts = new ExtraInputPort[inputCount];
			dynamicInputs = new DynamicInputPort[inputCount];
			
			for (int i = 0; i < inputCount; i++)
			{
				// Keys are zero-based while names from OnSetupInput are one-based: index 0 gets
				// key param-0, name input1 and description Input #1.
				string key = string.Format("param-{0}", i);
				DynamicInputPort inputPort = new DynamicInputPort();
				string name, desc; OnSetupInput(i, inputPort, out name, out desc);
				dynamicInputs[i] = inputPort;
				
				inputPorts[i] = new ExtraInputPort(inputPort, name, desc, key);
			}
			
			return inputPorts;
		}
		
		protected override ExtraOutputPort[] GatherExtraOutputPorts()
		{
			int outputCount = Mathf.Max(DesiredOutputCount, 0);
			lastOutputCount = outputCount;
			
			lastOutputType = DesiredOutputType;
			if (lastOutputType == null) lastOutputType = typeof(object);
			
			ExtraOutputPort[] outputPorts = new ExtraOutputPort[outputCount];
			dynamicOutputs = new DynamicOutputPort[outputCount];
			
			for (int i = 0; i < outputCount; i++)
			{
				string key = string.Format("return-{0}", i);
				DynamicOutputPort outputPort = new DynamicOutputPort();
				string name, desc; OnSetupOutput(i, outputPort, out name, out desc);
				dynamicOutputs[i] = outputPort;
				outputPorts[i] = new ExtraOutputPort(outputPort, name, desc, key);
			}

			return outputPorts;
		}
		
		protected override ExtraTriggerPort[] GatherExtraTriggerPorts()
		{
			int triggerCount = Mathf.Max(DesiredTriggerCount, 0);
			ExtraTriggerPort[] triggers = new ExtraTriggerPort[triggerCount];
			dynamicTriggers = new TriggerPort[triggerCount];
			
			for (int i = 0; i < triggerCount; i++)
			{
				string key = string.Format("trigger-{0}", i);
				TriggerPort triggerPort = new TriggerPort();
				string name, desc; OnSetupTrigger(i, triggerPort, out name, out desc);
				dynamicTriggers[i] = triggerPort;
				triggers[i] = new ExtraTriggerPort(triggerPort, name, desc, key);
			}
			
			return triggers;
		}
		
		protected virtual void OnSetupInput(int index, DynamicInputPort inputPort, out string portName, out string portDescription)
		{
			portName = string.Format("input{0}", index + 1);
			portDescription = string.Format("Input #{0}", index + 1);
			// This relies on lastInputType, which GatherExtraInputPorts sets before calling here.
			// Overrides that do not call the base must set the port type themselves if they need
			// one.
			inputPort.ChangeType(lastInputType);
		}

		protected virtual void OnSetupOutput(int index, DynamicOutputPort outputPort, out string portName, out string portDescription)
		{
			portName = string.Format("output{0}", index + 1);
			portDescription = string.Format("Output #{0}", index + 1);
			outputPort.ChangeType(lastOutputType);
		}

		protected virtual void OnSetupTrigger(int index, TriggerPort triggerPort, out string portName, out string portDescription)
		{
			portName = string.Format("onEvent{0}", index + 1);
			portDescription = string.Format("Event #{0}", index + 1);
		}

		protected override void OnModified()
		{
			int inputCount = Mathf.Max(DesiredInputCount, 0);
			int outputCount = Mathf.Max(DesiredOutputCount, 0);
			
			// A count change rebuilds the ports through ResetPorts. Type changes are applied only
			// when both counts match, by retyping the ports already held in the arrays.
			if (inputCount != lastInputCount || outputCount != lastOutputCount)
			{
				lastInputCount = inputCount;
				lastOutputCount = outputCount;
				ResetPorts();
			}
			else
			{
				Type inputType = DesiredInputType;
				Type outputType = DesiredOutputType;

				if (inputType != lastInputType)
				{
					lastInputType = inputType;

					for (int i = 0; i < dynamicInputs.Length; i++)
					{
						dynamicInputs[i].ChangeType(inputType);
					}
				}

				if (outputType != lastOutputType)
				{
					lastOutputType = outputType;

					for (int i = 0; i < dynamicOutputs.Length; i++)
					{
						dynamicOutputs[i].ChangeType(outputType);
					}
				}
			}
		}
	}
}
