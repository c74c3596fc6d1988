#pragma warning disable 0109
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CytaZa
{
	public abstract class ScriptAction : ScriptNode
	{
		#region Class definitions.
		public enum ExecuteModes
		{
			ExecuteOnAny,       //Executed whenever any TriggerPort connected execute.
			ExecuteOnAll,       //Execute when all TriggerPorts connected has been executed at least once.
			Disabled,           //Never executes or accept executions. Will auto-finish.
		}
		public delegate void ExecutedCallback(ScriptAction action);
		#endregion
		#region Private static variables.
		private static readonly Color ExecutingColor = new Color(1f, 0.8f, 0.8f, 1.0f);
		private static readonly Color HasExecutedColor = new Color(0.5f, 0.5f, 1.0f, 1.0f);
		private static readonly Color BreakpointColor = new Color(1, 0.29f, 0.29f, 1.0f);
		private static readonly Color NormalColor = new Color(1f, 1f, 1f, 1.0f);
		private static readonly Color DisabledColor = new Color(1f, 1f, 1f, 0.35f);
		#endregion
		#region Public static properties.
		#endregion
		#region Public properties.
		public bool IsExecuting { get { return isExecuting; } }
		public IScriptExecutor CurrentExecutor { get { return scriptExecutor; } }
		public bool IsDone { get { return isDone; } }
		public bool HasExecutedOnce { get { return hasExecutedOnce; } }
		/// <summary>
		/// This is true only while ExecuteOnAll is collecting triggers. The list is set to null
		/// once the action fires.
		/// </summary>
		public bool IsWaitingForTriggers { get { return executedTriggers != null && executedTriggers.Count > 0; } }
		public ExecuteModes ExecuteMode { get { return executeMode; } set { executeMode = value; SetModified(); } }
		public virtual bool CanRepeat { get { return true; } }
		public bool HideOnFinishedTrigger { get { return (Flags & NodeFlags.HideOnFinishedTrigger) != 0; } }
		
		public override Color Color
		{
			get
			{
				// Executed actions draw at half alpha, unless they sit at an active breakpoint.
				if(executeMode == ExecuteModes.Disabled) return DisabledColor;
				else
					return (hasExecutedOnce && !ActiveBreakpoint ?
						new Color(1f, 1f, 1f, 0.5f) : //Transparent icons to reflect that it was executed.
						new Color(1f, 1f, 1f, 1f));
			}
		}
		public override Color BackgroundColor
		{
			get
			{
				return ActiveBreakpoint? BreakpointColor :
					   isExecuting ? ExecutingColor :
					   hasExecutedOnce ? HasExecutedColor :
					   NormalColor;
			}
		}
		/// <summary>How many TriggerPorts are attached to this action.</summary>
		public int TriggerLinkCount { get { return registeredTriggers != null ? registeredTriggers.Count : 0; } }
		/// <summary>TriggerPorts attached to this action.</summary>
		public IEnumerable<TriggerPort> TriggerLinks { get { return registeredTriggers; } }
		#endregion
		#region Protected properties.
		/// <summary>
		/// Disabled actions report no errors or warnings.
		/// </summary>
		protected override bool IgnoreErrorsAndWarnings { get { return executeMode == ExecuteModes.Disabled; } }
		protected ScriptCallstack Callstack { get { return callstack; } }
		#endregion
		#region Explicit variables ( are all serialized ).
		/// <summary>
		/// The default mode is not written when serializing.
		/// </summary>
		[ScriptProperty(DontSerializeWhenValue = ExecuteModes.ExecuteOnAny)]
		private ExecuteModes executeMode = ExecuteModes.ExecuteOnAny;

		[ScriptPort("onFinished", "The actions triggered when this action has finished executing.")]
		private TriggerPort onFinished = new TriggerPort();
		#endregion
		#region Private (non-serialized) variables.
		private bool isExecuting = false;
		private bool hasExecutedOnce = false;
		private bool isDone = false;
		/// <summary>TriggerPorts attached to this action.</summary>
		private List<TriggerPort> registeredTriggers = null;
		/// <summary> If we are waiting for all nodes to execute, this will contain the list of triggers that has been executed.</summary>
		private List<TriggerPort> executedTriggers = null;
		/// <summary>How many TriggerPorts are we waiting on?</summary>
		private int waitingTriggerCompletes = 0;
		private IScriptExecutor scriptExecutor = null;
		internal int TempFlowIndex { get; set; }
		internal int TempVisitIndex { get; set; }
		internal bool TempLoopEvaluated { get; set; }
		internal ScriptCallstack callstack = new ScriptCallstack();
		#endregion
		#region Public  functions.
		#endregion
		#region Private static functions.
		#region Constructors.
		#endregion
		#region Serialization.
		#endregion
		#endregion
		#region Public events.
		/// <summary>Called after this action has been executed. Will also get called for disabled actions.</summary>
		public event ExecutedCallback Executed { add{ executedInvoker += value; } remove{ executedInvoker -= value; } }
		private ExecutedCallback executedInvoker;
		#endregion
		#region Internal functions.
		internal void Execute(IScriptExecutor executor, TriggerPort trigger, ScriptCallstack callstack)
		{
			if(!Stage.StageActive) return;

			// A null trigger skips the ExecuteOnAll bookkeeping and runs the action directly,
			// whatever the mode.
			if(executeMode == ExecuteModes.ExecuteOnAny || trigger == null) //Simply execute on any trigger.
			{
				if(!isExecuting && (!hasExecutedOnce || CanRepeat))
				{
					if(Application.isEditor && HasBreakpoint)
					{
						ScriptDebugger.OnEnterBreakpoint(this, callstack, ()=>
						{                       //Execute after breakpoint release.
							ExecuteNow(executor, callstack);
						});
					}
					else
						ExecuteNow(executor, callstack);
				}
				else if(isExecuting) //Overflow executing.
				{
					// OverthrowException is rethrown unchanged. Any other exception is logged so
					// one faulty action does not abort the caller.
					try { OnOverflowExecute(); }
					catch(OverthrowException) { throw; }
					catch(Exception e)
					{
						Debug.LogError("Exception overflow-executing a ScriptAction ["+GetType().Name+"]!");
						Debug.LogException(e);
					}
				}
			}
			else if(executeMode == ExecuteModes.ExecuteOnAll)
			{
				if(!isExecuting && (!hasExecutedOnce || CanRepeat) && registeredTriggers != null)
				{
					if(executedTriggers == null) executedTriggers = new List<TriggerPort>();
					if(executedTriggers.Contains(trigger) == false)
					{
						executedTriggers.Add(trigger);
						// Fires once the number of distinct triggers seen reaches the registered
						// count. With 3 registered ports, the third distinct one runs the action.
						// A repeat of an already-seen trigger never counts twice.
						if(executedTriggers.Count >= registeredTriggers.Count)
						{ //All triggers has been executed, execute action.
							executedTriggers.Clear();
							executedTriggers = null;
							if(Application.isEditor && HasBreakpoint)
							{
								ScriptDebugger.OnEnterBreakpoint(this, callstack, ()=>
								{                       //Execute after breakpoint release.
									ExecuteNow(executor, callstack);
								});
							}
							else ExecuteNow(executor, callstack);
						}
					}
				}
			}
			else if(executeMode == ExecuteModes.Disabled) //Disabled just mimic finished execution.
			{
				// Pretends to have started so that SetAsDone takes its isExecuting branch. This
				// fires onFinished and the Executed event without running OnExecuted.
				isExecuting = true;
				isDone = false;
				scriptExecutor = executor;
				SetAsDone();
			}
			else
			{
				LogError("Invalid script action execute mode: "+executeMode);
			}
		}
		private void ExecuteNow(IScriptExecutor executor, ScriptCallstack callstack)
		{
			// These flags must be set before OnExecuted, because an action may call SetAsDone
			// synchronously from inside it, and SetAsDone only finishes when isExecuting is true.
			isExecuting = true;
			isDone = false;
			scriptExecutor = executor;
			// The caller's stack is copied and then this action is pushed, so later nodes see the
			// full path leading here.
			this.callstack.Copy(callstack);
			this.callstack.Push(this);
			try { OnExecuted(); }
			catch(OverthrowException) { throw; }
			catch(Exception e)
			{
				LogError("Exception executing a ScriptAction ["+GetType().Name+"]!");
				Debug.LogException(e);
				// In the editor the action stops at a breakpoint and only finishes when released.
				// In a build it finishes at once so that downstream actions still run.
				if(Application.isEditor)
				{
					HasBreakpoint = true;
					//Enter breakpoint after exception was thrown.
					ScriptDebugger.OnEnterBreakpoint(this, this.callstack, SetAsDone);
				}
				else //In build, make sure we don't freeze.
				{
					SetAsDone();
				}
			}
		}
		public virtual void Update(float dt) {}
		public virtual void UpdateInactive(float dt) {}
		/// <summary>Returns true if the action is waiting for the specified trigger to execute.</summary>
		public bool IsWaitingForTrigger(TriggerPort trigger)
		{
			if(executedTriggers != null)
			{
				return !executedTriggers.Contains(trigger);
			}
			return false;
		}
		#endregion
		#region Protected functions.
		/// <summary>Called when this action has been executed.</summary>
		protected abstract void OnExecuted();
		/// <summary>Called when this action is executing while executed again. Called in the same frame Execute was called.</summary>
		protected virtual void OnOverflowExecute() {}
		private void SetExecutionFinished()
		{
			// The isExecuting check makes finishing happen at most once per execution. It runs
			// from SetAsDone or from the last TriggerPort_Completed, whichever comes first.
			if(isExecuting)
			{
				isExecuting = false;
				hasExecutedOnce = true;
				//Trigger all output triggers for this action.
				if(registeredTriggers != null)
				{
					for(int i=0; i<registeredTriggers.Count; i++)
						registeredTriggers[i].TriggerAction_Executed(this);
				}
				// Output port values are reset before the Executed event is raised.
				ResetOutputPortValues();
				if(executedInvoker != null) executedInvoker(this);
			}
		}

		/// <summary>Call when execution is completed.</summary>
		protected void SetAsDone()
		{
			// Guards against a second call. Only the first call triggers onFinished and counts
			// pending ports.
			if(!isDone) //Kicks in if this function is called twice by mistake.
			{
				isDone = true;
				if(isExecuting)
				{
					// onFinished is triggered first so its connected actions start. Trigger ports
					// that are still incomplete then delay finishing.
					onFinished.Trigger(scriptExecutor);
					//Check if any triggers are executing.
					bool anyExecuting = false;
					TriggerPort[] triggerPorts = TriggerPorts;
					// This counter is decremented in TriggerPort_Completed. When it reaches zero,
					// SetExecutionFinished runs.
					waitingTriggerCompletes = 0;
					if(triggerPorts != null)
					{
						for(int i=0; i<triggerPorts.Length; i++)
						{
							if(triggerPorts[i].IsCompleted == false)
							{
								anyExecuting = true;
								waitingTriggerCompletes++;
							}
						}
					}
					// With no pending ports, the action finishes now. Otherwise it finishes later
					// through TriggerPort_Completed.
					if(anyExecuting == false)
					{
						SetExecutionFinished();
					}
				}
			}
		}
		protected override void OnInit(bool stage)
		{
			isExecuting = false;
			hasExecutedOnce = false;
			isDone = false;
			waitingTriggerCompletes = 0;
			executedTriggers = null;
			if(callstack != null)
			{
				callstack.Clear();
			}
			base.OnInit(stage);
		}
		protected override void OnDeinit(bool stage)
		{
			isExecuting = false;
			hasExecutedOnce = false;
			isDone = false;
			waitingTriggerCompletes = 0;
			base.OnDeinit(stage);
		}
		#endregion

		#region Public / internal overrides.
		public override void CopyTo(ScriptStage stage, ScriptNode node, bool copyInfo = true, bool copyPorts = true)
		{
			ScriptAction action = node as ScriptAction;
			if(action != null)
			{
				// Only the execute mode is copied here. Ports and other data are left to the base
				// class.
				if(copyInfo)
				{
					action.executeMode = executeMode;
				}
			}
			base.CopyTo(stage, node, copyInfo, copyPorts);
		}
		#endregion

		#region Op.
		protected override bool EvaluateWarnings(out string errorParam, out string errorText)
		{
			if(base.EvaluateWarnings(out errorParam, out errorText)) return true;
			if(EvaluateTriggers(out errorParam, out errorText)) return true;
			return false;
		}
		protected bool EvaluateTriggers(out string errorParam, out string errorText)
		{
			if(registeredTriggers == null || registeredTriggers.Count == 0)
			{
				errorParam = null;
				errorText = "The action is never executed.";
				return true;
			}
			else
			{
				errorParam = null;
				errorText = null;
				return false;
			}
		}
		#endregion
		#region Overrides.
		#endregion
		#region Internal functions.
		/// <summary>Only internal version to register new trigger.</summary>
		internal void RegisterTrigger(TriggerPort trigger)
		{
			if(registeredTriggers == null) registeredTriggers = new List<TriggerPort>();
			// Duplicates are ignored, so the ExecuteOnAll threshold counts each port once.
			if(!registeredTriggers.Contains(trigger))
			{
				registeredTriggers.Add(trigger);
			}
		}
		/// <summary>Only internal version to unregister trigger.</summary>
		internal void UnregisterTrigger(TriggerPort trigger)
		{
			if(registeredTriggers != null)
			{
				registeredTriggers.Remove(trigger);
				// An empty list becomes null, so TriggerLinkCount returns 0 and EvaluateTriggers
				// reports that the action is never executed.
				if(registeredTriggers.Count == 0) registeredTriggers = null;
			}
		}
		internal override void OnNodeRemoved(ScriptNode removedNode)
		{
			base.OnNodeRemoved(removedNode);
			if(registeredTriggers != null)
			{
				// Drops every trigger port of the removed node from this action's registrations.
				TriggerPort[] ports = removedNode.TriggerPorts;
				for(int i=0; i<ports.Length; i++)
				{
					UnregisterTrigger(ports[i]);
				}
			}
		}
		internal void TriggerPort_Completed(TriggerPort trigger)
		{
			// Completions are ignored unless SetAsDone has run and the action is still executing.
			if(isDone && isExecuting) //We are finishing and waiting for all trigger ports to complete to finish.
			{
				waitingTriggerCompletes--;
				// The check uses <= so that extra completions below zero still finish the action
				// only once, because SetExecutionFinished is guarded.
				if(waitingTriggerCompletes <= 0) //All ports are done, we can finish our execution.
					SetExecutionFinished();
			}
		}
		#endregion
	}
}
