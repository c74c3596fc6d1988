/*
 * Loop node that walks a resizable list of item input ports, all typed to the chosen item type.
 * GatherExtraInputPorts builds the ports from itemType and itemCount, and OnModified rebuilds or
 * retypes them when those settings change. Each time onIteration reports Completed, OnNextItem
 * publishes the next index and item and triggers again. The loop ends when the list runs out or
 * BreakLoop moves the cursor to the end.
 */
using System;
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Generic/Loops/For Each", "Loops through a list of items.", Flags = ScriptNode.NodeFlags.Resizable)]
    internal sealed class ForEachScriptAction : ScriptAction, IScriptLoop
    {
        [ScriptPort("itemType", "The type to loop through.")]
        private readonly InputPort<Type> itemType = new InputPort<Type>();

        [AllowOnlyPositive(false)]
        [ScriptPort("itemCount", "The count of items to loop through.")]
        private readonly InputPort<int> itemCount = new InputPort<int>(1);

        [ScriptPort("onIteration", "Triggers on each iteration.")]
        private readonly TriggerPort onIteration = new TriggerPort();

        [ScriptPort("index", "The current iteration index (starting at 0).")]
        private readonly OutputPort<int> index = new OutputPort<int>();
        
        [ScriptPort("item", "The output item for iteration.")]
        private readonly DynamicOutputPort item = new DynamicOutputPort();
        
        /// <summary>
        /// Item ports built by GatherExtraInputPorts; null before that and after disposal.
        /// </summary>
        private DynamicInputPort[] extraInputs;
        private int currentIndex;

        /// <summary>
        /// Type and count last applied to the ports, which OnModified compares to choose between a
        /// full port reset and a retype. Counts are clamped to zero or more, so -1 makes the first
        /// comparison differ.
        /// </summary>
        private Type lastType = typeof(object);
        private int lastItemCount = -1;

        public ForEachScriptAction()
        {
            itemType.AllowBindings = false;
            itemCount.AllowBindings = false;
        }

        protected override void OnDisposing()
        {
            extraInputs = null;
            base.OnDisposing();
        }

        protected override ExtraInputPort[] GatherExtraInputPorts()
        {
            var type = itemType.GetValue();
            type = type ?? typeof(object);
            lastType = type;

            // Negative counts are clamped to zero, which gives no item ports.
            var count = Mathf.Max(itemCount.GetValue(), 0);
            lastItemCount = count;

            var ports = new ExtraInputPort[count];
            extraInputs = new DynamicInputPort[count];

            for (var i = 0; i < count; ++i)
            {
                // Ids depend only on position, so the port at a given position keeps its id when
                // the count changes.
                var guid = string.Format("param-{0}", i);
                var port = new DynamicInputPort();
                port.ChangeType(type);
                extraInputs[i] = port;
                ports[i] = new ExtraInputPort(port, string.Format("item{0}", i + 1), string.Format("Item #{0}", i + 1), guid);
            }

            return ports;
        }

        protected override void OnModified()
        {
            var type = itemType.GetValue();
            type = type ?? typeof(object);

            var count = Mathf.Max(itemCount.GetValue(), 0);
            // A count change, or no ports yet, needs a full ResetPorts. The item output is retyped
            // here only when the type also differs.
            if (lastItemCount != count || extraInputs == null)
            {
                if (type != lastType)
                {
                    item.ChangeType(type);
                }

                lastItemCount = count;
                lastType = type;
                ResetPorts();
            }
            else if (type != lastType)
            {
                lastType = type;
                for (var i = 0; i < extraInputs.Length; ++i)
                {
                    extraInputs[i].ChangeType(type);
                }
                item.ChangeType(type);
            }
        }

        protected override void OnInit(bool stage)
        {
            if (stage)
            {
                onIteration.Completed += OnNextItem;
            }
            
            base.OnInit(stage);
        }

        protected override void OnDeinit(bool stage)
        {
            if (stage)
            {
                onIteration.Completed -= OnNextItem;
            }
            
            base.OnDeinit(stage);
        }

        protected override void OnExecuted()
        {
            // With zero items the node finishes at once without firing onIteration.
            if (extraInputs == null || extraInputs.Length == 0)
            {
                SetAsDone();
                return;
            }

            currentIndex = 0;
			
            OnNextItem(onIteration);
        }
        
        private void OnNextItem(TriggerPort trigger)
        {
            // currentIndex advances before the trigger fires. With 3 items the calls publish
            // indices 0, 1 and 2, and the fourth call, after the last iteration completes, marks
            // the node done.
            if (extraInputs != null && currentIndex < extraInputs.Length)
            {
                index.Value = currentIndex;

                var input = extraInputs[currentIndex++];
                item.Value = input.GetValue();
                onIteration.Trigger(CurrentExecutor);
            }
            else
            {
                SetAsDone();
            }
        }

        /// <summary>
        /// Moves the cursor past the end. The current iteration still runs to completion, and the
        /// next OnNextItem call finishes the loop.
        /// </summary>
        public void BreakLoop()
        {
			currentIndex = extraInputs != null ? extraInputs.Length : 0;
        }
    }
}
