/*
 * Loop node that keeps firing onIteration while the condition input reads false. In once-per-frame
 * mode, a completed iteration only sets nextIterationReady, and the next Update call tests the
 * condition and triggers again. Otherwise OnNextItem retriggers directly from the completion
 * callback. BreakLoop sets forceFinish, which both paths check before starting another iteration.
 * EvaluateErrors reports an error for a setup that can never stop.
 */
using System.Collections.Generic;

namespace CytaZa
{
    [ScriptNode("Actions/Generic/Loops/While Not Loop", "Performs a while loop while a condition is false.")]
    internal sealed class WhileNotLoopScriptAction : ScriptAction, IScriptLoop
    {
        [ScriptPort("condition", "While condition is false, the loop will keep running.")]
        private readonly InputPort<bool> condition = new InputPort<bool>(true);

        [ScriptPort("oncePerFrame", "Performs one iteration per frame rather than all at once. Prevents game freeze.")]
        private readonly InputPort<bool> oncePerFrame = new InputPort<bool>(true);

        [ScriptPort("onIteration", "The actions triggered when for each iteration of this loop.")]
        private readonly TriggerPort onIteration = new TriggerPort();

        /// <summary>
        /// Mode copied from oncePerFrame at execution, so changing the port while the loop runs has
        /// no effect until the next execution.
        /// </summary>
        private bool tmpOncePerFrame;
        /// <summary>
        /// Set when an iteration completes in once-per-frame mode and consumed by the next Update
        /// call.
        /// </summary>
        private bool nextIterationReady;
        /// <summary>
        /// Set by BreakLoop. Both flags are cleared on init, on deinit and at each execution, so no
        /// stale state carries over.
        /// </summary>
        private bool forceFinish;
        
        protected override void OnInit(bool stage)
        {
            nextIterationReady = false;
            forceFinish = false;
            
            if (stage)
            {
                onIteration.Completed += OnNextItem;
            }

            base.OnInit(stage);
        }

        protected override void OnDeinit(bool stage)
        {
            nextIterationReady = false;
            forceFinish = false;
            
            if (stage)
            {
                onIteration.Completed -= OnNextItem;
            }

            base.OnDeinit(stage);
        }

        protected override void OnExecuted()
        {
            tmpOncePerFrame = oncePerFrame.GetValue();
            
            nextIterationReady = false;
            forceFinish = false;
            
            if (tmpOncePerFrame)
            {
                // If the condition is already true, no iteration runs and the node finishes at
                // once.
                if (!condition.GetValue())
                {   
                    onIteration.Trigger(CurrentExecutor);
                }
                else
                {
                    SetAsDone();
                }
            }
            else
            {
                // In immediate mode the first check and trigger go through OnNextItem, the same
                // path later completions use.
                OnNextItem(onIteration);
            }
        }
        
        public override void Update(float dt)
        {
            // Update acts only after an iteration has completed in once-per-frame mode. The flag
            // is cleared first, so one completion starts at most one new iteration.
            if (tmpOncePerFrame && nextIterationReady)
            {
                nextIterationReady = false;

                if (!forceFinish && !condition.GetValue())
                {
                    onIteration.Trigger(CurrentExecutor);
                }
                else
                {
                    SetAsDone();
                }
            }
            
            base.Update(dt);
        }

        private void OnNextItem(TriggerPort trigger)
        {
            if (!forceFinish && !condition.GetValue())
            {
                // In immediate mode every iteration starts from inside the previous one's
                // completion, so nothing waits for a later Update while the condition stays false.
                if (!tmpOncePerFrame)
                {
                    onIteration.Trigger(CurrentExecutor);
                }
                else
                {
                    nextIterationReady = true;
                }
                
            }
            else
            {
                SetAsDone();
            }
        }
        
        protected override bool EvaluateErrors(out string errorParam, out string errorText)
        {
            // The error applies only when condition holds a default value of false and
            // oncePerFrame holds a default value of false, and no break or pause action is
            // reachable from onIteration.
            if (condition.HasDefaultValue && !condition.DefaultValue)
            {
                if ((oncePerFrame.HasDefaultValue && !oncePerFrame.DefaultValue) 
                    && !FindBreakAction(onIteration.TriggerActions)
                    && !FindPauseAction(onIteration.TriggerActions))
                {
                    errorParam = string.Empty;
                    errorText = "The loop will never break and will lock Unity forever until exit. Add a pause action to prevent this or set the oncePerFrame port to true.";
                    return true;
                }
            }
            return base.EvaluateErrors(out errorParam, out errorText);
        }

        /// <summary>
        /// Depth-first search through the actions fired by onIteration and, recursively, through
        /// every trigger port of each of those actions; returns true at the first
        /// BreakLoopScriptAction found.
        /// </summary>
        private bool FindBreakAction(IEnumerable<ScriptAction> actions)
        {
            if (actions != null)
            {
                foreach (var action in actions)
                {
                    if (action is BreakLoopScriptAction)
                    {
                        return true;
                    }
                    var ports = action.TriggerPorts;
                    if (ports != null)
                    {
                        for (var i = 0; i < ports.Length; ++i)
                        {
                            if (FindBreakAction(ports[i].TriggerActions))
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }
        
        /// <summary>
        /// Same search as FindBreakAction, but it stops at a PauseScriptAction or a
        /// PauseFramesScriptAction.
        /// </summary>
        private bool FindPauseAction(IEnumerable<ScriptAction> actions)
        {
            if (actions != null)
            {
                foreach (var action in actions)
                {
                    if (action is PauseScriptAction)
                    {
                        return true;
                    }
                    if (action is PauseFramesScriptAction)
                    {
                        return true;
                    }
                    var ports = action.TriggerPorts;
                    if (ports != null)
                    {
                        for (var i = 0; i < ports.Length; ++i)
                        {
                            if (FindPauseAction(ports[i].TriggerActions))
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Takes effect at the next completion or Update check; the iteration in progress is not
        /// cut short.
        /// </summary>
        public void BreakLoop()
        {
            forceFinish = true;
        }
    }
}
