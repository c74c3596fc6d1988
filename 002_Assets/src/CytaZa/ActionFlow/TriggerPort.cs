using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace CytaZa
{
	/*
	 * This represents the Trigger system used for function calling and execution order.
	 * Used very similarly to the UDK's "Kismet" system. Each ScriptAction can have
	 * a set of these ports to call and control each port's behaviour independently.
	 */
	
	public class TriggerPort
	{
		private class DelayedBind
		{
			public ulong nodeID;
			
			public DelayedBind(ulong nodeID)
			{
				this.nodeID = nodeID;
			}
		}
		
		/// <summary>
		/// A callback for when the port's processing queue has completed.
		/// </summary>
		public delegate void CompletedCallback(TriggerPort trigger);
		
		private CompletedCallback completedInvoker;
		
		internal ScriptNode parentNode = null;
		internal int portIndex = 0;
		
		internal string fieldName = null;
		internal string displayName = null;
		internal string description = null;
		private string tooltip = null;
		
		private List<ScriptAction> triggerActions = new List<ScriptAction>();
		private List<DelayedBind> delayedBinds = null;
		
		/// <summary>
		/// A processing state used by the port and VM.
		/// </summary>
		private bool isProcessing = false;
		
		/// <summary>
		/// Used to pause and resume the port's processing state-machine.
		/// </summary>
		private int abortedAtIndex = 0;
		private int waitingExecutes = 0;
		
		private ScriptCallstack callstack = null;
		
		/// <summary>
		/// The ScriptNode that is the container of the port.
		/// </summary>
		public ScriptNode ParentNode { get { return parentNode; } }
		
		/// <summary>
		/// An identifier-friendly name of the port.
		/// </summary>
		public string FieldName { get { return fieldName; } }
		/// <summary>
		/// A human-readable name of the port.
		/// </summary>
		public string DisplayName { get { return displayName; } }
		
		/// <summary>
		/// The identifier-like connection string used by events and functions.
		/// </summary>
		public string ConnectString { get { return ScriptUtility.GetConnectionString(parentNode, fieldName); } }
		
		/// <summary>
		/// A human-readable description of the port.
		/// </summary>
		public string Description { get { return description; } }
		/// <summary>
		/// Returns a human-readable description of this port.
		/// </summary>
		public string Tooltip
		{
			get
			{
				if (tooltip == null) GenerateTooltip();
				return tooltip;
			}
		}
		
		/// <summary>
		/// Returns how many trigger actions this one will fire
		/// when triggered.
		/// </summary>
		public int TriggerCount { get { return triggerActions.Count; } }
		/// <summary>
		/// The port's collection of actions to fire off when triggered.
		/// </summary>
		public IEnumerable<ScriptAction> TriggerActions { get { return triggerActions; } }
		/// <summary>
		/// Returns true if the trigger has been somewhat fired
		/// but hasn't completed execution.
		/// </summary>
		public bool IsProcessing { get { return isProcessing; } }
		/// <summary>
		/// Returns true after the port's processing queue has completed.
		/// </summary>
		public bool IsCompleted { get { return !isProcessing; } }
		
		/// <summary>
		/// Called each time the port finishes processing all of
		/// its connected actions, from start to finish.
		/// </summary>
		public event CompletedCallback Completed
		{
			add { completedInvoker += value; }
			remove { completedInvoker -= value; }
		}
		
		/// <summary>
		/// Adds a ScriptAction that will execute when the trigger is fired.
		/// </summary>
		public void AddAction(ScriptAction action)
		{
			if (action != parentNode && !triggerActions.Contains(action))
			{
				triggerActions.Add(action);
				action.RegisterTrigger(this);
				
				parentNode.SetModifiedInternal();
			}
		}
		/// <summary>
		/// Removes a ScriptAction that was previously attached.
		/// </summary>
		public void RemoveAction(ScriptAction action)
		{
			if (triggerActions.Remove(action))
			{
				action.UnregisterTrigger(this);
				parentNode.SetModifiedInternal();
			}
		}
		/// <summary>
		/// Removes all attached ScriptAction instances from the trigger.
		/// </summary>
		public void ClearActions()
		{
			for (int a = 0; a < triggerActions.Count; a++)
			{
				triggerActions[a].UnregisterTrigger(this);
			}
			triggerActions.Clear();
			
			if (delayedBinds != null)
			{
				delayedBinds.Clear();
				delayedBinds = null;
			}
			
			parentNode.SetModifiedInternal();
		}
		
		internal void LateBindings(Dictionary<ulong, ulong> idMap = null)
		{
			if (delayedBinds != null)
			{
				foreach (var bind in delayedBinds)
				{
					ulong nodeID = bind.nodeID;
					
					// if we have an ID-map: remap the nodeID
					if (idMap != null)
					{
						if (!idMap.TryGetValue(nodeID, out nodeID)) continue;
					}
					
					ScriptNode nd = parentNode.Stage.FindNode(nodeID);
					
					if (nd != null)
					{
						ScriptAction act = nd as ScriptAction;
						if (act != null)
						{
							triggerActions.Add(act);
							act.RegisterTrigger(this);
						}
						else
						{
							UnityEngine.Debug.LogErrorFormat(parentNode.LoggingObject,
																"Failed to bind trigger [{0}] to node [{1}] during late trigger bindings (reason: node is not action).",
																displayName, nd.ID);
						}
					}
					else
					{
						UnityEngine.Debug.LogErrorFormat(parentNode.LoggingObject,
															"Failed to bind trigger [{0}] to node [{1}] during late trigger bindings (reason: node not found).",
															displayName, nodeID);
					}
				}
				
				delayedBinds.Clear();
				delayedBinds = null;
			}
		}
		
		internal void ProcessTriggers(IScriptExecutor executor)
		{
			int start = abortedAtIndex;
			abortedAtIndex = 0;
			
			for (int i = start; i < triggerActions.Count; i++)
			{
				triggerActions[i].Execute(executor, this, callstack);
				
				if (ScriptDebugger.IsBreakpointPause)
				{
					abortedAtIndex = i+1;
					
					return;
				}
			}
		}
		private void GenerateTooltip()
		{
			var builder = new StringBuilder();
			
			builder.Append("Name: ");
			builder.Append(displayName);
			
			if (!string.IsNullOrEmpty(description))
			{
				builder.Append("\nDescription: ");
				builder.Append(description);
			}
			
			tooltip = builder.ToString();
		}
		
		/// <summary>
		/// Fires off the trigger and the actions added to this trigger.
		/// Returns false if trigger is already firing.
		/// </summary>
		public bool Trigger(IScriptExecutor executor)
		{
			if (!isProcessing)
			{
				// if no trigger actions attached, instantly process as completed
				if (triggerActions.Count > 0)
				{
					isProcessing = true;
					if (callstack == null)
					{
						ScriptAction act = parentNode as ScriptAction;
						if (act != null)
						{
							callstack = act.callstack;
						}
						else
						{
							FunctionEntryScriptEvent evt = parentNode as FunctionEntryScriptEvent;
							if (evt != null)
							{
								callstack = evt.callstack;
							}
							else
							{
								// shouldn't actually happen?
								callstack = new ScriptCallstack();
								callstack.Push(parentNode);
							}
						}
					}
					
					waitingExecutes = triggerActions.Count;

					// add this trigger to the pending-queue for the system to process
					executor.AddTriggerToQueue(this);
				}
				else
				{
					isProcessing = true;
					OnCompleted();
				}

				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// Fires off the trigger, the actions added to this trigger, and waits till completion.
		/// Only useful if used within a Unity coroutine and does nothing otherwise.
		/// </summary>
		public IEnumerator TriggerRoutine(IScriptExecutor executor)
		{
			if (Trigger(executor))
			{
				while (isProcessing)
					yield return null;
			}
		}
		
		internal void TriggerAction_Executed(ScriptAction action)
		{
			waitingExecutes--;
			
			if (waitingExecutes <= 0)
			{
				OnCompleted();
			}
		}
		
		private void OnCompleted()
		{
			if (isProcessing)
			{
				isProcessing = false;
				
				ScriptAction action = parentNode as ScriptAction;
				
				if (action != null)
				{
					action.TriggerPort_Completed(this);
				}
				else
				{
					ScriptEvent evtAction = parentNode as ScriptEvent;
					if (evtAction != null)
					{
						evtAction.TriggerPort_Completed(this);
					}
				}
				
				var invoker = completedInvoker;
				if (invoker != null) invoker(this);
			}
		}
		
		/// <summary>
		/// Resets the trigger's runtime processing state.
		/// </summary>
		public void Reset(bool resetInvoker)
		{
			isProcessing = false;
			
			abortedAtIndex = 0;
			waitingExecutes = 0;
			
			if (resetInvoker)
			{
				completedInvoker = null;
			}
		}
		
		/// <summary>
		/// Parses a data line into a script-trigger system and hooks up the
		/// actions that it gets. This is used when reloading a script.
		/// </summary>
		public void Parse(ScriptStage stage, string text, bool delayBind = false)
		{
			triggerActions.Clear();
			
			if (string.IsNullOrEmpty(text)) return;
			
			string[] parts = text.Split(new char[]{ ',' }, StringSplitOptions.RemoveEmptyEntries);
			
			for (int i = 0; i < parts.Length; i++)
			{
				ulong nodeID;
				if (ulong.TryParse(parts[i], out nodeID))
				{
					ScriptNode nd = delayBind == false ? stage.FindNode(nodeID) : null;
					
					if (nd != null)
					{
						ScriptAction act = nd as ScriptAction;
						if (act != null)
						{
							triggerActions.Add(act);
							act.RegisterTrigger(this);
						}
					}
					else
					{
						if (delayedBinds == null) delayedBinds = new List<DelayedBind>();
						delayedBinds.Add(new DelayedBind(nodeID));
					}
				}
			}
		}
		
		/// <summary>
		/// Pipes out this trigger port's action collection into another port.
		/// Used when copying nodes and connections, or getting connections
		/// of a node before a rebuild to restore them afterward.
		/// </summary>
		public void CopyTo(ScriptStage stage, TriggerPort trigger)
		{
			if (trigger.delayedBinds != null)
			{
				trigger.delayedBinds.Clear();
				trigger.delayedBinds = null;
			}
			
			trigger.triggerActions.Capacity = triggerActions.Count;
			for (int i = 0; i < triggerActions.Count; i++)
			{
				ulong nodeID = triggerActions[i].ID;
				ScriptNode nd = stage.FindNode(nodeID);
				
				if (nd != null)
				{
					ScriptAction act = nd as ScriptAction;
					if (act != null)
					{
						trigger.triggerActions.Add(act);
						act.RegisterTrigger(trigger);
					}
				}
				else
				{
					if (trigger.delayedBinds == null) trigger.delayedBinds = new List<DelayedBind>();
					trigger.delayedBinds.Add(new DelayedBind(nodeID));
				}
			}
			
			if (delayedBinds != null)
			{
				if (trigger.delayedBinds == null) trigger.delayedBinds = new List<DelayedBind>(delayedBinds.Count);
				for (int i = 0; i < delayedBinds.Count; i++)
				{
					trigger.delayedBinds.Add(new DelayedBind(delayedBinds[i].nodeID));
				}
			}
		}
		
		/// <summary>
		/// Used primarily by the Save/Reload system to
		/// write out the trigger's ScriptAction collection on
		/// a single line of ID-like texts.
		/// </summary>
		public override string ToString()
		{
			var build = new StringBuilder();
			
			for (int i = 0; i < triggerActions.Count; i++)
			{
				if (i > 0) build.Append(',');
				build.Append(triggerActions[i].ID);
			}
			
			return build.ToString();
		}
	}
}
