/*
 * Routes the flow to one of several trigger paths by matching an input value against caseCount
 * case values. Its extra input and trigger ports are rebuilt when the case count changes. The case
 * inputs are retyped to follow the input's value type, and one more trigger, onOther, runs when no
 * case matches. Execution fires the first matching trigger, and the node finishes only when that
 * trigger reports completion. The subscribedTriggers flag records whether the trigger handlers are
 * attached, and OnInit and OnDisposing both check it.
 */
using System;
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Switching to a path depending on value.
    /// </summary>
    [ScriptNode("Actions/Logics/Switch", "Switching to a path depending on value.", Flags=ScriptNode.NodeFlags.ExtraPorts)]
    internal sealed class SwitchScriptAction : ScriptAction
    {
        [ScriptPort("input", "The input.")]
        InputPort<object> input = new InputPort<object>();
        [AllowOnlyPositive(false)]
        [ScriptPort("caseCount", "The count of cases to use.")]
        InputPort<int> caseCount = new InputPort<int>(1);

        /// <summary>
        /// OnInit, OnDeinit, OnDisposing and the trigger-gathering method read or set this flag to
        /// decide whether the completion handlers must be added or removed.
        /// </summary>
        bool subscribedTriggers = false;

        /// <summary>
        /// extraInputs[i] and extraTriggers[i] belong to the same case. The trigger array has one
        /// more slot, for the default.
        /// </summary>
        DynamicInputPort[] extraInputs = null;
        TriggerPort[] extraTriggers = null;
        TriggerPort defaultTrigger = null;

        Type lastType = typeof(object);
        /// <summary>
        /// Starts at -1, which never equals a count clamped to zero or more, so the first
        /// OnModified always rebuilds the ports.
        /// </summary>
        int lastCaseCount = -1;

        public SwitchScriptAction()
        {
            caseCount.AllowBindings = false;
        }

        /// <summary>
        /// Completion handlers are removed only if the flag says they are attached.
        /// </summary>
        protected override void OnDisposing()
        {
            // Disposes dynamic ports
            extraInputs = null;

            // Disposes subscribed triggers
            if (extraTriggers != null)
            {
                if (subscribedTriggers)
                {
                    for (int e = 0; e < extraTriggers.Length; e++)
                        extraTriggers[e].Completed -= OnTriggerCompleted;
                }
                extraTriggers = null;
            }
            defaultTrigger = null;
            base.OnDisposing();
        }

        protected override void OnInit(bool stage)
        {
            // Resubscribes the extra triggers if they already exist but are not subscribed.
            if (extraTriggers != null && !subscribedTriggers)
            {
                subscribedTriggers = true;
                for (int e = 0; e < extraTriggers.Length; e++)
                    extraTriggers[e].Completed += OnTriggerCompleted;
            }

            base.OnInit(stage);
        }

        protected override void OnDeinit(bool stage)
        {
            // Only clears the flag; the next OnInit then subscribes the existing triggers again.
            subscribedTriggers = false;

            base.OnDeinit(stage);
        }

        protected override ExtraInputPort[] GatherExtraInputPorts()
        {
            // The type and count are stored so a later OnModified sees these ports as current and
            // does not rebuild them at once.
            Type inputType = input.GetValueType();
            lastType = inputType;

            // A negative count is clamped, so -3 gives zero case inputs.
            int countInput = Mathf.Max(caseCount.GetValue(), 0);
            lastCaseCount = countInput;

            var extraPorts = new ExtraInputPort[countInput];
            extraInputs = new DynamicInputPort[countInput];
            for (int i = 0; i < countInput; i++)
            {
                // Each case gets a shown name from one ("case1") and an id from zero ("param-0").
                string paramName = string.Format("param-{0}", i);
                var extraIn = new DynamicInputPort();
                extraIn.ChangeType(inputType);
                extraInputs[i] = extraIn;

                extraPorts[i] = new ExtraInputPort(extraIn, string.Format("case{0}", i + 1), string.Format("Case #{0}", i + 1), paramName);
            }
            
            return extraPorts;
        }

        protected override ExtraTriggerPort[] GatherExtraTriggerPorts()
        {
            // Unsubscribes the previously created triggers
            if (extraTriggers != null)
            {
                for (int e = 0; e < extraTriggers.Length; e++)
                    extraTriggers[e].Completed -= OnTriggerCompleted;
            }
            defaultTrigger = null;

            int countInput = Mathf.Max(caseCount.GetValue(), 0);

            // With a count of 2, this gives onCase1, onCase2 and then onOther at index 2.
            var extraPorts = new ExtraTriggerPort[countInput + 1];
            extraTriggers = new TriggerPort[countInput + 1];
            for (int i = 0; i < countInput; i++)
            {
                string paramName = string.Format("trigger-{0}", i);
                var trigger = new TriggerPort();
                extraTriggers[i] = trigger;
                trigger.Completed += OnTriggerCompleted;

                extraPorts[i] = new ExtraTriggerPort(trigger, string.Format("onCase{0}", i + 1), string.Format("The actions triggered if case #{0} match.", i + 1), paramName);
            }

            // Default trigger is the last one
            defaultTrigger = new TriggerPort();
            extraTriggers[countInput] = defaultTrigger;
            defaultTrigger.Completed += OnTriggerCompleted;
            extraPorts[countInput] = new ExtraTriggerPort(defaultTrigger, "onOther", "The actions triggered if no other case match.", "trigger-default");

            subscribedTriggers = true;
            return extraPorts;
        }

        /// <summary>
        /// A changed count, or ports never built, triggers a full ResetPorts. A changed input type
        /// alone only retypes the existing case inputs, keeping their ports.
        /// </summary>
        protected override void OnModified()
        {
            Type inputType = input.GetValueType();
            int countInput = Mathf.Max(caseCount.GetValue(), 0);

            if (lastCaseCount != countInput || extraInputs == null)
            {
                lastCaseCount = countInput;
                lastType = inputType;
                ResetPorts();
            }
            else if (inputType != lastType)
            {
                lastType = inputType;
                for (int i = 0; i < extraInputs.Length; i++)
                    extraInputs[i].ChangeType(inputType);
            }
        }

        protected override void OnExecuted()
        {
            // object.Equals handles nulls, so a null input matches a null case value.
            object val = input.GetValue();
            bool match = false;
            // The first match wins, so with input 3 and cases 1, 3, 3, only onCase2 fires.
            for (int e = 0; e < extraInputs.Length; e++)
            {
                object extraVal = extraInputs[e].GetValue();
                if (object.Equals(val, extraVal))
                {
                    match = true;
                    extraTriggers[e].Trigger(CurrentExecutor);
                    break;
                }
            }

            if (!match)
            {
                // The node finishes now only when there is no default trigger. Otherwise it
                // finishes when the trigger completes.
                if (defaultTrigger != null)
                    defaultTrigger.Trigger(CurrentExecutor);
                else
                    SetAsDone();
            }
        }

        /// <summary>
        /// Every case trigger and the default share this handler, so whichever path ran ends the
        /// node.
        /// </summary>
        void OnTriggerCompleted(TriggerPort port)
        {
            SetAsDone();
        }
    }
}
