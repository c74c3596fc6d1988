/*
 * Generic counterpart of the dynamic action base. Every generated input is an InputPort<TIn> and
 * every output an OutputPort<TOut>, so the type arguments fix the port types and only the counts
 * vary. Counts come from virtual properties, which by default read the default values of
 * designated ports whose bindings the constructor disables. The Gather methods build the ports,
 * record the counts and store the ports in arrays for subclass use. OnModified calls ResetPorts
 * only when a clamped count differs from the recorded one.
 */
using System;

using UnityEngine;

namespace CytaZa
{
	public abstract class DynamicScriptAction<TIn, TOut> : ScriptAction
	{
		protected virtual int DesiredInputCount
		{
			get { return DesiredInputCountPort != null ? DesiredInputCountPort.DefaultValue : 0; }
		}
		protected virtual InputPort<int> DesiredInputCountPort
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
		protected virtual int DesiredTriggerCount
		{
			get { return 0; }
		}
		
		protected InputPort<TIn>[] dynamicInputs = null;
		protected OutputPort<TOut>[] dynamicOutputs = null;
		protected TriggerPort[] dynamicTriggers = null;
		
		private int lastInputCount = -1;
		/// <summary>
		/// -1 cannot equal a clamped count, so an OnModified before the first Gather always resets.
		/// </summary>
		private int lastOutputCount = -1;
		
		public DynamicScriptAction()
		{
			// Subclass field initializers have already run when this base constructor executes, so
			// overridden port properties can return initialized ports here.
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
		}
		
		protected override void OnDisposing()
		{
			dynamicInputs = null;
			dynamicOutputs = null;
			dynamicTriggers = null;
			
			base.OnDisposing();
		}
		
		protected override ExtraInputPort[] GatherExtraInputPorts()
		{
			// The count is clamped at zero, so a desired count of -2 produces no ports.
			int inputCount = Mathf.Max(DesiredInputCount, 0);
			lastInputCount = inputCount;
			
			ExtraInputPort[] inputPorts = new ExtraInputPort[inputCount];
			dynamicInputs = new InputPort<TIn>[inputCount];
			
			for (int i = 0; i < inputCount; i++)
			{
				// Each port gets a zero-based key beside a one-based name, for example param-0
				// with input1.
				string key = string.Format("param-{0}", i);
				InputPort<TIn> inputPort = new InputPort<TIn>();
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
			
			ExtraOutputPort[] outputPorts = new ExtraOutputPort[outputCount];
			dynamicOutputs = new OutputPort<TOut>[outputCount];
			
			for (int i = 0; i < outputCount; i++)
			{
				string key = string.Format("return-{0}", i);
				OutputPort<TOut> outputPort = new OutputPort<TOut>();
				string name, desc; OnSetupOutput(i, outputPort, out name, out desc);
				dynamicOutputs[i] = outputPort;
				outputPorts[i] = new ExtraOutputPort(outputPort, name, desc, key);
			}

			return outputPorts;
		}
		
		protected override ExtraTriggerPort[] GatherExtraTriggerPorts()
		{
			// The trigger count is not recorded, so OnModified does not rebuild when only it
			// changes.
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
		
		/// <summary>
		/// The default only names the port. Unlike the non-generic base there is no type to apply,
		/// since TIn fixes it.
		/// </summary>
		protected virtual void OnSetupInput(int index, InputPort<TIn> inputPort, out string portName, out string portDescription)
		{
			portName = string.Format("input{0}", index + 1);
			portDescription = string.Format("Input #{0}", index + 1);
		}

		protected virtual void OnSetupOutput(int index, OutputPort<TOut> outputPort, out string portName, out string portDescription)
		{
			portName = string.Format("output{0}", index + 1);
			portDescription = string.Format("Output #{0}", index + 1);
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
			
			// Either count differing is enough. Going from 2 inputs to 3 with outputs unchanged
			// still calls ResetPorts and records both counts.
			if (inputCount != lastInputCount || outputCount != lastOutputCount)
			{
				lastInputCount = inputCount;
				lastOutputCount = outputCount;
				ResetPorts();
			}
		}
	}
}
