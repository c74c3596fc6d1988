/*
 * Starts the flow of a function. OnExecuteFunction copies the caller's callstack into this node's
 * own callstack, pushes this node on top, then raises the event with the executor and the caller's
 * callstack. OnInit with stage set caches the automaticExit input. When the event's flow finishes,
 * a true cached value marks the stage's function as done.
 */
using System;
using UnityEngine;

namespace CytaZa
{
	[ScriptNode("Events/Entrypoint/Function Entrypoint", "The entrypoint for a function.", AllowInStages = false, Flags = ScriptNode.NodeFlags.AllowOnlyOne)]
	internal sealed class FunctionEntryScriptEvent : ScriptEvent
	{
		public override float NodeWidth
		{
			get
			{
				return 190.0f;
			}
		}

		[ScriptPort("automaticExit", "If this function should automatically exit when the entire flow has finished executing.\nIt's usually something you would want.")]
		private InputPort<bool> automaticExit = new InputPort<bool>(false);

		internal ScriptCallstack callstack = new ScriptCallstack();
		/// <summary>
		/// Read at finish instead of the port. It stays true until OnInit caches the input, even
		/// though the port itself defaults to false.
		/// </summary>
		private bool cachedAutomaticExit = true;

		public bool AutomaticExit
		{
			get
			{
				return automaticExit.GetValue();
			}
		}

		public FunctionEntryScriptEvent()
		{
			automaticExit.AllowBindings = false;
		}

		protected override void OnInit(bool stage)
		{
			if(stage)
			{
				cachedAutomaticExit = automaticExit.GetValue();
			}

			base.OnInit(stage);
		}

		protected override void OnEventExecutionFinished()
		{
			if(cachedAutomaticExit)
			{
				Stage.Function.SetAsDone();
			}
		}

		internal void OnExecuteFunction(IScriptExecutor executor, ScriptCallstack callstack)
		{
			this.callstack.Copy(callstack);
			this.callstack.Push(this);

			OnEventOccured(executor, callstack);
		}
	}
}
