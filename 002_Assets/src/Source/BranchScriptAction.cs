/*
 * Base for actions that branch. A subclass calls ExecuteOnTrue or ExecuteOnFalse, which store the
 * outcome in the result output and fire the matching trigger port. The node is marked done only
 * when that trigger's Completed event arrives.
 */
namespace CytaZa
{
	public abstract class BranchScriptAction : ScriptAction
	{
		[ScriptPort("onTrue", "The actions triggered if the result is true.")]
		private TriggerPort onTrue = new TriggerPort();
		[ScriptPort("onFalse", "The actions triggered if the result is false.")]
		private TriggerPort onFalse = new TriggerPort();
		[ScriptPort("result", "The result of the branching.")]
		private OutputPort<bool> result = new OutputPort<bool>();
		
		/// <summary>
		/// Blocks a second branch while one is running. It is cleared when a trigger completes and
		/// on staged init and deinit.
		/// </summary>
		private bool isExecuting = false;
		
		protected override void OnInit(bool stage)
		{
			if (stage)
			{
				onTrue.Completed += OnTriggerCompleted;
				onFalse.Completed += OnTriggerCompleted;
				isExecuting = false;
			}
			
			base.OnInit(stage);
		}
		
		protected override void OnDeinit(bool stage)
		{
			if (stage)
			{
				onTrue.Completed -= OnTriggerCompleted;
				onFalse.Completed -= OnTriggerCompleted;
				isExecuting = false;
			}
			
			base.OnDeinit(stage);
		}
		
		protected void ExecuteOnTrue()
		{
			if (!isExecuting)
			{
				isExecuting = true;
				result.Value = true;
				onTrue.Trigger(CurrentExecutor);
			}
		}
		
		protected void ExecuteOnFalse()
		{
			if (!isExecuting)
			{
				isExecuting = true;
				result.Value = false;
				onFalse.Trigger(CurrentExecutor);
			}
		}
		
		/// <summary>
		/// Both triggers share this handler, so whichever branch ran finishes the node.
		/// </summary>
		private void OnTriggerCompleted(TriggerPort port)
		{
			isExecuting = false;
			SetAsDone();
		}
	}
}
