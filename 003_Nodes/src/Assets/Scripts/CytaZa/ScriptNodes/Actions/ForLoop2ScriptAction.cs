/*
 * Loop node that drives a script integer variable the way a for statement does. OnExecuted caches
 * the variable and the comparison kind, sets the variable to initialValue and calls
 * OnNextIteration with a null trigger. Every later call comes from onIteration completing: it adds
 * step first, then compares the variable with compareValue. It then either publishes the value and
 * index and triggers again, or finishes.
 */
using System;

namespace CytaZa
{
    [ScriptNode("Actions/Generic/Loops/For Loop #2", "Performs a loop using a variable and a specified condition.")]
    internal sealed class ForLoop2ScriptAction : ScriptAction, IScriptLoop
    {
        public enum CompareTypes
        {
            LessThan,
            LessThanEquals,
            GreaterThan,
            GreaterThanEquals,
            NotEqual
        }

        [ScriptPort("variable", "The index variable.")]
        private readonly InputPort<ScriptVariable<int>> variable = new InputPort<ScriptVariable<int>>();

        [ScriptPort("initialValue", "The initial value for the variable.")]
        private readonly InputPort<int> initialValue = new InputPort<int>(0);

        [ScriptPort("compareType", "The type of comparison.")]
        private readonly InputPort<CompareTypes> compareType = new InputPort<CompareTypes>(CompareTypes.LessThan);

        [ScriptPort("compareValue", "The value to compare against.")]
        private readonly InputPort<int> compareValue = new InputPort<int>(1);

        [ScriptPort("step", "The added value to the variable each step.")]
        private readonly InputPort<int> step = new InputPort<int>(1);
        
        [ScriptPort("variableValue", "The current variable value.")]
        private readonly OutputPort<int> variableValue = new OutputPort<int>();

        [ScriptPort("index", "The current iteration index (starting at 0).")]
        private readonly OutputPort<int> index = new OutputPort<int>();
        
        [ScriptPort("onIteration", "The actions triggered when for each iteration of this loop.")]
        private readonly TriggerPort onIteration = new TriggerPort();

        /// <summary>
        /// Set by BreakLoop and checked at the start of each OnNextIteration call; cleared at each
        /// execution.
        /// </summary>
        private bool loopBreaked;
        private int iterationIndex;

        /// <summary>
        /// The variable and comparison kind are fixed when execution starts, while compareValue and
        /// step are read again on every iteration.
        /// </summary>
        private ScriptVariable<int> cachedVar;
        private CompareTypes cachedCompareType;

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
            loopBreaked = false;
            iterationIndex = 0;

            cachedVar = variable.GetValue();
            cachedCompareType = compareType.GetValue();

            // Without a variable there is nothing to count, so the node finishes at once without
            // firing onIteration.
            if (cachedVar == null)
            {
                SetAsDone();
                return;
            }

            cachedVar.Value = initialValue.GetValue();
            OnNextIteration(null);
        }

        private void OnNextIteration(TriggerPort trigger)
        {
            if (!loopBreaked)
            {
                // A null trigger marks the first pass from OnExecuted, so the initial value is
                // tested before any step is added.
                if (trigger != null)
                {
                    cachedVar.Value += step.GetValue();
                }

                var value = cachedVar.Value;
                var right = compareValue.GetValue();
                bool result = false;
                // Example: initial 0, LessThan, compare 3 and step 1 give values 0, 1, 2 with
                // indices 0, 1, 2, and the value 3 fails the test and ends the loop. With
                // NotEqual, initial 0, compare 3 and step 2, the value is always even and never
                // equals 3, so only BreakLoop ends the loop.
                switch (cachedCompareType)
                {
                    case CompareTypes.LessThan: result = value < right; break;
                    case CompareTypes.LessThanEquals: result = value <= right; break;
                    case CompareTypes.GreaterThan: result = value > right; break;
                    case CompareTypes.GreaterThanEquals: result = value >= right; break;
                    case CompareTypes.NotEqual: result = value != right; break;
                }
                
                if (result)
                {
                    variableValue.Value = value;
                    index.Value = iterationIndex++;
                    onIteration.Trigger(CurrentExecutor);
                }
                else
                {
                    SetAsDone();
                }
            }
            else
            {
                SetAsDone();
            }
        }

        public void BreakLoop()
        {
            // The current iteration still completes; the next OnNextIteration call sees the flag
            // and finishes without stepping.
            loopBreaked = true;
        }
        
        /// <summary>
        /// Gives the comparison kinds readable labels such as "A &lt; B", where A is the variable
        /// value and B is the compare value; other enums fall back to ToString.
        /// </summary>
        protected override string GetEnumString(Enum enumObj)
        {
            if (enumObj is CompareTypes)
            {
                switch ((CompareTypes)enumObj)
                {
                    case CompareTypes.LessThan: return "A < B";
                    case CompareTypes.LessThanEquals: return "A <= B";
                    case CompareTypes.GreaterThan: return "A > B";
                    case CompareTypes.GreaterThanEquals: return "A >= B";
                    case CompareTypes.NotEqual: return "A != B";
                    default: return enumObj.ToString();
                }
            }
            return enumObj.ToString();
        }
    }
}
