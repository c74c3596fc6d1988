/*
 * Runs one copy of a script function for each array element, starting all copies at once and
 * finishing only when none is still executing. Each copy is made for the current stage's script
 * and receives the shared argument, its index and its element through the function's parallel
 * parameter node. Update advances the running copies every tick, and finishing disposes them.
 */
using System;
using UnityEngine;

namespace CytaZa
{

	[ScriptNode("Actions/CytaZa/Functions/Parallel Function",
		"Executes a function once per item in array, executing in parallel with each other.")]
	sealed class ParallelFunctionScriptAction : ScriptAction
	{
		[ScriptPort("function", "The function to execute.")]
		InputPort<ScriptFunction> function = new InputPort<ScriptFunction>();

		[AllowNull]
		[ScriptPort("commonArg", "The common argument used for every function execute.")]
		InputPort<object> commonArg = new InputPort<object>();

		[ScriptPort("items", "The items to use as arguments for each function execute.")]
		InputPort<Array> items = new InputPort<Array>();

		/// <summary>
		/// Holds one function copy per item while a parallel run is in progress, and null
		/// otherwise.
		/// </summary>
		ScriptFunction[] functions;

		/// <summary>
		/// Leftover copies from an earlier run are disposed whenever the node is initialized or
		/// deinitialized.
		/// </summary>
		protected override void OnInit(bool stage)
		{
			DisposeFunctions();
			base.OnInit(stage);
		}

		protected override void OnDeinit(bool stage)
		{
			DisposeFunctions();
			base.OnDeinit(stage);
		}

		void DisposeFunctions()
		{
			if (functions != null)
			{
				for (int i = 0; i < functions.Length; i++)
				{
					functions[i].Dispose();
				}
				functions = null;
			}
		}

		protected override void OnExecuted()
		{
			var fn = function.GetValue();
			var itms = items.GetValue();
			if (fn != null && itms != null && itms.Length > 0)
			{
				// Separate copies are needed because each run needs its own parameter values and
				// execution state. For three items, three copies are created, and copy i receives
				// index i and items[i].
				functions = new ScriptFunction[itms.Length];
				// Create function copies
				for (int i = 0; i < functions.Length; i++)
				{
					functions[i] = fn.CreateCopy(Stage.LinkedScript);
				}

				IScriptExecutor exec = CurrentExecutor;
				object cArg = commonArg.GetValue();

				// Execute functions
				for (int i = 0; i < functions.Length; i++)
				{
					// A function without a parallel parameter node still runs, but receives no
					// per-item values.
					var parNode = functions[i].InternalStage.FindNodeOfType<ParallelParameterScriptNode>();
					if (parNode != null)
					{
						parNode.UpdateParameters(cArg, i, itms.GetValue(i));
					}
					// All copies are started in this loop before any of them is updated, so they
					// progress side by side.
					functions[i].Execute(exec, callstack);
				}
			}
			else
			{
				// With no function or no items there is nothing to wait for, so the node finishes
				// immediately.
				SetAsDone();
			}
		}

		public override void Update(float dt)
		{
			if (functions != null)
			{
				bool allDone = true;
				// Only copies still executing are advanced. The node finishes on the first tick
				// where none of them is running.
				for (int i = 0; i < functions.Length; i++)
				{
					if (functions[i].IsExecuting)
					{
						allDone = false;
						functions[i].Update(dt);
					}
				}
				if (allDone)
				{
					OnFinished();
				}
			}
			else
			{
				OnFinished();
			}
		}

		/// <summary>
		/// The node is marked done before the copies are disposed and the array is cleared.
		/// </summary>
		void OnFinished()
		{
			SetAsDone();
			DisposeFunctions();
		}

	}

}
