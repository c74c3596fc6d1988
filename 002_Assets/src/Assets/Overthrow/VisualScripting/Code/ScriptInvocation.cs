/*
 * Runs one copy of a script function on behalf of C# code and hands back its results. The
 * invocation holds the copy and queues the trigger ports the running graph hands it. It drains
 * that queue on each update, and once the copy stops executing it reads the function's return
 * ports into a result array. Instances are recycled through a static pool guarded by a lock: Get
 * reuses or creates one, SetFunction resets it, and Release disposes the function and puts the
 * instance back. PreRelease marks an invocation nobody will read, so OnInvokationDone releases it
 * instead of keeping results.
 */
using System.Collections.Generic;
using CytaZa;

namespace CytaZa
{
	// This is an object that you use to invoke a function from C# code.
	public class ScriptInvocation : IScriptExecutor
	{
		/// <summary>
		/// True when no function is held, or when the held function has stopped executing.
		/// </summary>
		public bool Finished	{ get { return (this.function != null ? !this.function.IsExecuting : true); } }
		/// <summary>
		/// Results are captured lazily on first access; until the function finishes the array stays
		/// null, so this reports 0.
		/// </summary>
		public int ResultCount	{ get { if (this.results == null) GetFunctionResults(); return (this.results != null ? this.results.Length : 0); } }
		public object Result	{ get { if (this.results == null) GetFunctionResults(); return (this.results != null && this.results.Length > 0) ? this.results[0] : 0; } }
		public object[] Results	{ get { if (this.results == null) GetFunctionResults(); return this.results; } }

		private ScriptInvocation(ScriptFunction function)
		{
			SetFunction(function);
		}

		private void SetFunction(ScriptFunction function)
		{
			this.function = function;
			this.results = null;
			this.releaseWhenFinished = false;
			this.triggerQueue.Clear();
		}

		private void GetFunctionResults()
		{
			// Reading before the function finishes leaves results null, so a later read tries
			// again.
			if (!Finished)
				return;

			ScriptFunction.ReturnPort[] returnPorts = this.function.ReturnPorts;
			if (returnPorts != null)
			{
				this.results = new object[returnPorts.Length];
				for (int i = 0; i < returnPorts.Length; ++i)
				{
					this.results[i] = returnPorts[i].OutputPort.GetValue();
				}
			}
			else
			{
				this.results = new object[0];
			}
		}

		public void ExecuteTriggers()
		{
			try
			{
				// Each trigger is removed only after it is processed, so triggers queued during
				// processing run afterwards in first-in, first-out order.
				while (this.triggerQueue.Count > 0 && !ScriptDebugger.IsBreakpointPause)
				{
					TriggerPort triggerPort = this.triggerQueue.Peek();
					triggerPort.ProcessTriggers(this);

					// If this thread wants to break, we'll retain this in the queue
					// to be processed next.
					if (ScriptDebugger.IsBreakpointPause)
					{
						break;
					}
					// Guarded because processing a trigger may have emptied the queue.
					if (this.triggerQueue.Count > 0)
						this.triggerQueue.Dequeue();
				}
			}
			catch (OverthrowException oe)
			{
				// Callers see the wrapped inner exception rather than the wrapper.
				throw oe.InnerException;
			}
		}

		public void PreRelease()
		{
			// The flag is set first so that, if execution is still running, OnInvokationDone
			// releases the instance later.
			this.releaseWhenFinished = true;
			if (Finished)
			{
				Release();
			}
		}

		public void Release()
		{
			if (this.function != null)
			{
				this.function.Dispose();
				this.function = null;
			}
			this.results = null;
			this.triggerQueue.Clear();
			lock (s_pool)
			{
				s_pool.Enqueue(this);
			}
		}

		public object GetResult(int index)
		{
			if (this.results == null) GetFunctionResults();
			if (this.results != null && index >= 0 && index < this.results.Length)
			{
				return this.results[index];
			}
			return null;
		}
		public T GetResult<T>(int index)
		{
			if (this.results == null) GetFunctionResults();
			if (this.results != null && index >= 0 && index < this.results.Length && this.results[index] is T)
			{
				// A stored value of another type yields default(T): a boxed float read as int
				// returns 0.
				return (T)this.results[index];
			}
			return default(T);
		}

		internal void OnInvokationDone()
		{
			if (this.releaseWhenFinished)
			{
				Release();
			}
			else
			{
				// Results must be captured before Dispose, because they are read from the
				// function's output ports.
				if (this.results == null) GetFunctionResults();
				if (this.function != null)
				{
					this.function.Dispose();
					this.function = null;
				}
				this.triggerQueue.Clear();
			}
		}

		// Used internally to update the executor.
		internal void Update(float dt)
		{
			this.function.Update(dt);
			ExecuteTriggers();
		}

		/// <summary>
		/// The pool is locked because instances may be got and released from different threads; a
		/// new instance is built outside the lock.
		/// </summary>
		internal static ScriptInvocation Get(ScriptFunction function)
		{
			lock (s_pool)
			{
				if (s_pool.Count > 0)
				{
					var task = s_pool.Dequeue();
					task.SetFunction(function);
					return task;
				}
			}
			return new ScriptInvocation(function);
		}

		void IScriptExecutor.AddTriggerToQueue(TriggerPort trigger)
		{
			this.triggerQueue.Enqueue(trigger);
		}

		private ScriptFunction function = null;

		private object[] results = null;
		private bool releaseWhenFinished = false;
		private Queue<TriggerPort> triggerQueue = new Queue<TriggerPort>();

		private static Queue<ScriptInvocation> s_pool = new Queue<ScriptInvocation>();
	}
}
