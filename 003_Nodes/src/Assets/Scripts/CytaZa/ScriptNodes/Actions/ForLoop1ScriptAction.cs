/*
 * Counting loop node. OnExecuted caches runCount and starts at index 0, and each time onIteration
 * reports Completed, OnNextIteration publishes the next index and triggers again until runCount
 * iterations have run.
 */
namespace CytaZa
{
    [ScriptNode("Actions/Generic/Loops/For Loop #1", "Performs a loop over a specified amount of runs.", OldClassFullName = "CytaZa.ForLoopScriptAction")]
    internal sealed class ForLoop1ScriptAction : ScriptAction, IScriptLoop
    {
        [AllowOnlyPositive(false)]
        [ScriptPort("runCount", "The amount of runs for this variable.")]
        private readonly InputPort<int> runCount = new InputPort<int>(1);

        [ScriptPort("index", "The current iteration index (starting at 0).")]
        private readonly OutputPort<int> index = new OutputPort<int>();
        
        [ScriptPort("onIteration", "The actions triggered when for each iteration of this loop.")]
        private readonly TriggerPort onIteration = new TriggerPort();

        private int iterationIndex;
        /// <summary>
        /// The run count is read once per execution, so changing the port during the loop does not
        /// change its length.
        /// </summary>
        private int cachedRunCount;

        protected override void OnInit(bool stage)
        {
            if (stage)
            {
                onIteration.Completed += OnNextIteration;
            }
            
            base.OnInit(stage);
        }

        protected override void OnDeinit(bool stage)
        {
            if (stage)
            {
                onIteration.Completed -= OnNextIteration;
            }
            
            base.OnDeinit(stage);
        }
        
        protected override void OnExecuted()
        {
            iterationIndex = 0;
            cachedRunCount = runCount.GetValue();
            
            OnNextIteration(onIteration);
        }

        private void OnNextIteration(TriggerPort trigger)
        {
            // A run count of zero or less ends the loop on the first call; with 3, the indices
            // published are 0, 1 and 2.
            if (iterationIndex < cachedRunCount)
            {
                index.Value = iterationIndex++;
                onIteration.Trigger(CurrentExecutor);
            }
            else
            {
                SetAsDone();
            }
        }
        
        /// <summary>
        /// Jumps the counter to the end, so the next completion finishes the loop instead of
        /// starting another iteration.
        /// </summary>
        public void BreakLoop()
        {
            iterationIndex = cachedRunCount;
        }
    }
}
