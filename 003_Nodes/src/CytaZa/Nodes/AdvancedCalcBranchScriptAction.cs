/*
 * Runs a calculation node's result through a two-way branch: a positive result sets boolResult to
 * true and fires onTrue, and any other result sets it to false and fires onFalse. The isExecuting
 * flag blocks a second branch from starting while one is still running. The node is marked done
 * only when the fired trigger reports completion.
 */
namespace CytaZa
{
    /// <summary>
    /// Performs an advanced calculation for values and branches.
    /// </summary>
    abstract class AdvancedCalcBranchScriptAction<T> : AdvancedCalcScriptAction<T>
    {
        [ScriptPort("onTrue", "The actions triggered if the boolean result is true.")]
        TriggerPort onTrue = new TriggerPort();
        [ScriptPort("onFalse", "The actions triggered if the boolean result is false.")]
        TriggerPort onFalse = new TriggerPort();

        [ScriptPort("boolResult", "The boolean result of this calculation.")]
        OutputPort<bool> boolResult = new OutputPort<bool>();

        /// <summary>
        /// Set when a branch fires and cleared when its trigger completes, so an ExecuteOnTrue or
        /// ExecuteOnFalse call made in between does nothing.
        /// </summary>
        bool isExecuting = false;

        protected override void OnInit(bool stage)
        {
            // Both triggers share one completion handler, so whichever branch ran is the one that
            // ends the node.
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

        /// <summary>
        /// Sets boolResult before triggering, so actions on the onTrue path already read true.
        /// </summary>
        protected void ExecuteOnTrue()
        {
            if (isExecuting == false)
            {
                isExecuting = true;
                boolResult.Value = true;
                onTrue.Trigger(CurrentExecutor);
            }
        }

        protected void ExecuteOnFalse()
        {
            if (isExecuting == false)
            {
                isExecuting = true;
                boolResult.Value = false;
                onFalse.Trigger(CurrentExecutor);
            }
        }

        /// <summary>
        /// Finishing the branch clears the guard before SetAsDone, so the node can branch again on
        /// its next run.
        /// </summary>
        void OnTriggerCompleted(TriggerPort port)
        {
            isExecuting = false;
            SetAsDone();
        }
    }
}
