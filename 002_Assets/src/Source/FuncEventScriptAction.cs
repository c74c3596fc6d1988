/*
 * Entry node of a function stage that fires its trigger port when executed and finishes when that
 * trigger completes. SetOverrideEvent can point a node at another event node. The node then fires
 * that node's trigger, shows input ports built from its own ports and the other node's, and checks
 * only its name port for errors and warnings. Before triggering, it tells the stage's function
 * that an event ran. With no trigger to fire, it finishes at once.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace CytaZa
{
	[ScriptNode("Actions/CytaZa/Functions/Function Event", "An event for a function.", AllowInStages = false)]
	internal sealed class FuncEventScriptAction : ScriptAction
	{
		public bool IsOriginal
		{
			get { return overrideEvent == null; }
		}
		public FuncEventScriptAction OriginalEvent
		{
			get { return overrideEvent; }
		}

		public override Color BackgroundColor
		{
			// The colour is a fixed teal unless a breakpoint is active, in which case the base
			// colour is used.
			get { return !ActiveBreakpoint ? new Color(0.5f, 0.88f, 0.8f, 1f) : base.BackgroundColor; }
		}

		private FuncEventScriptAction overrideEvent = null;
		private InputPort[] overrideDisplayInputs = null;
		private TriggerPort triggerPort = null;
		[StrictString(true, true, false, false, false)]
		[ScriptPort("name", "The name of this return port.")]
		private InputPort<string> name = new InputPort<string>();
		[ScriptPort("desc", "The description of this return port.")]
		private InputPort<string> desc = new InputPort<string>();
		
		public FuncEventScriptAction()
		{
			name.AllowBindings = false;
			desc.AllowBindings = false;
		}

		public override InputPort[] VisibleInputPorts
		{
			get
			{
				if (overrideDisplayInputs == null)
					return base.VisibleInputPorts;
				else return overrideDisplayInputs;
			}
		}

		internal void SetOverrideEvent(FuncEventScriptAction eventNode)
		{
			if (eventNode != null)
			{
				overrideEvent = eventNode;
				// The display list is as long as the other node's. Index 1 holds a proxy of the
				// other node's port, owned by this node, and every other index holds this node's
				// own port at the same position.
				InputPort[] myInputPorts = base.VisibleInputPorts;
				InputPort[] otherInputPorts = overrideEvent.VisibleInputPorts;
				overrideDisplayInputs = new InputPort[otherInputPorts.Length];

				for (int i = 0; i < otherInputPorts.Length; i++)
				{
					if (i == 1)
					{
						overrideDisplayInputs[i] = otherInputPorts[i].CreateProxy(Stage, this);
					}
					else
					{
						overrideDisplayInputs[i] = myInputPorts[i];
					}
				}
			}
			else
			{
				overrideEvent = null;
				overrideDisplayInputs = null;
			}
		}

		internal void SetTrigger(TriggerPort triggerPort)
		{
			this.triggerPort = triggerPort;
		}

		protected override void OnInit(bool stage)
		{
			// OnInit subscribes to whichever trigger applies at init time, and OnDeinit
			// unsubscribes from whichever applies then. Calling SetOverrideEvent or SetTrigger
			// between the two leaves the handler attached to the earlier port.
			if (stage)
			{
				if (overrideEvent != null)
				{
					if (overrideEvent.triggerPort != null)
						overrideEvent.triggerPort.Completed += OnTriggerCompleted;
				}
				else if (triggerPort != null) triggerPort.Completed += OnTriggerCompleted;
			}
			
			base.OnInit(stage);
		}

		protected override void OnDeinit(bool stage)
		{
			if (stage)
			{
				if (overrideEvent != null)
				{
					if (overrideEvent.triggerPort != null)
						overrideEvent.triggerPort.Completed -= OnTriggerCompleted;
				}
				else if (triggerPort != null) triggerPort.Completed -= OnTriggerCompleted;
			}
			
			base.OnDeinit(stage);
		}

		protected override void OnExecuted()
		{
			ScriptFunction function = Stage.Function;

			if (function != null)
			{
				function.OnEventExecuted();
			}

			if (overrideEvent != null)
			{
				if (overrideEvent.triggerPort != null)
				{
					overrideEvent.triggerPort.Trigger(CurrentExecutor);
				}
				else
				{ 
					SetAsDone();
				}
			}
			else if (triggerPort != null)
			{
				triggerPort.Trigger(CurrentExecutor);
			}
			else
			{
				SetAsDone();
			}
		}

		private void OnTriggerCompleted(TriggerPort trigger)
		{
			// Completions that arrive while this node is not executing are ignored. The original
			// node and the nodes overriding it can all subscribe to the same trigger.
			if (!IsExecuting) return;
			SetAsDone();
		}

		protected override bool EvaluateErrors(out string errorParam, out string errorText)
		{
			if (overrideEvent == null)
			{
				return base.EvaluateErrors(out errorParam, out errorText);
			}
			else
			{
				// With an override, only the name port is checked for input errors. Unlike
				// EvaluateWarnings, triggers are not evaluated here.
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
			if (overrideEvent == null)
			{
				return base.EvaluateWarnings(out errorParam, out errorText);
			}
			else
			{
				if (EvaluateInputWarnings(GetEvaluationPorts(), out errorParam, out errorText)) return true;
				if (EvaluateTriggers(out errorParam, out errorText)) return true;
				
				errorParam = null;
				errorText = null;
				return false;
			}
		}
		
		private IEnumerable<InputPort> GetEvaluationPorts()
		{
			yield return name;
		}
		
		private void DummyMethod()
		{
			name.Equals(null);
			desc.Equals(null);
		}
	}
}
