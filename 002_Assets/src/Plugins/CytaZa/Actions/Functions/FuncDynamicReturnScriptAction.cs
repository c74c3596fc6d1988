using System;
using System.Collections.Generic;

namespace CytaZa
{
    /// <summary>
    /// The output return of this function.
    /// </summary>
    [ScriptNode(nodePath: "Actions/CytaZa/Functions/Returns/Dynamic Return", nodeDesc: "A dynamic output return for a function.", AllowInStages = false)]
    sealed internal class FuncDynamicReturnScriptAction : FuncReturnScriptAction
    {
        /// <summary>
        /// If this is not an override output.
        /// </summary>
        public override bool IsOriginal
        {
            get
            {
                return overrideOutput == null;
            }
        }

        /// <summary>
        /// Sets the node to be controlled by another return output in the stage (basically copying it).
        /// </summary>
        public override FuncReturnScriptAction OriginalPort
        {
            get
            {
                return overrideOutput != null ? overrideOutput.parentNode as FuncReturnScriptAction : null;
            }
        }

        /// <summary>
        /// The name input of this node.
        /// </summary>
        public override InputPort<string> NameInput { get { return name; } }

        /// <summary>
        /// The description input of this node.
        /// </summary>
        public override InputPort<string> DescInput { get { return desc; } }

        /// <summary>
        /// The return output of this node.
        /// </summary>
        public override OutputPort ReturnOutput { get { return output; } }

        /// <summary>
        /// The visible input ports depends on if we do normal input collection or copy input ports from original node.
        /// </summary>
        public override InputPort[] VisibleInputPorts
        {
            get
            {
                if(overrideDisplayInputs == null) return base.VisibleInputPorts;
                else return overrideDisplayInputs;
            }
        }

        DynamicOutputPort overrideOutput = null;
        InputPort[] overrideDisplayInputs = null;

        /// <summary>
        /// The name of this parameter.
        /// </summary>
        [StrictString(true, true, false, false, false)]
        [ScriptPort("name", "The name of this return port.")]
        internal InputPort<string> name = new InputPort<string>();

        /// <summary>
        /// The optional description of this parameter.
        /// </summary>
        [ScriptPort("desc", "The description of this return port.")]
        internal InputPort<string> desc = new InputPort<string>();

        /// <summary>
        /// The output type of this function.
        /// </summary>
        [ScriptPort("outputType", "The output type of this parameter.")]
        InputPort<System.Type> inputType = new InputPort<System.Type>();

        /// <summary>
        /// The output value of this function.
        /// </summary>
        [AllowNull]
        [ScriptPort("output", "The output return value for this function.")]
        DynamicInputPort input = new DynamicInputPort();

        /// <summary>
        /// The output port of this node (not visible in Inspector).
        /// </summary>
        [ScriptPort("notdisplayed", "Not displayed.", IsVisible = false)]
        DynamicOutputPort output = new DynamicOutputPort();

        /// <summary>
        /// Constructor.
        /// </summary>
        public FuncDynamicReturnScriptAction()
        {
            // Bindings are not allowed for these input values...
            name.AllowBindings = false;
            desc.AllowBindings = false;

            inputType.AllowBindings = false;
        }

        /// <summary>
        /// Called when the node is being disposed.
        /// </summary>
        protected override void OnDisposing()
        {
            if(overrideOutput != null)
            {
                FuncDynamicReturnScriptAction givenNode = overrideOutput.parentNode as FuncDynamicReturnScriptAction;
                if(givenNode != null)
                {
                    givenNode.RemoveLink(this);
                }
            }

            base.OnDisposing();
        }

        /// <summary>
        /// Sets override output.
        /// </summary>
        /// <param name="output"></param>
        /// <returns></returns>
        protected override bool SetOverrideOutput(OutputPort output)
        {
            // Dereference old...
            if (overrideOutput != null)
            {
                FuncDynamicReturnScriptAction givenNode = overrideOutput.parentNode as FuncDynamicReturnScriptAction;
                if (givenNode != null)
                {
                    givenNode.RemoveLink(this);
                }
            }

            if (output != null && output is DynamicOutputPort)
            {
                overrideOutput = output as DynamicOutputPort;
                FuncDynamicReturnScriptAction givenNode = overrideOutput.parentNode as FuncDynamicReturnScriptAction;
                if (givenNode != null)
                {
                    givenNode.AddLink(this);
                }

                // Note: We do this for shared display (to see in inspector), but we still have own instances for value etc....
                InputPort[] vis = base.VisibleInputPorts;
                InputPort[] visGiven = overrideOutput.parentNode.VisibleInputPorts;
                overrideDisplayInputs = new InputPort[visGiven.Length];
                for (int i = 0; i < visGiven.Length; i++)
                {
                    if(i < 1 || i > 2)
                    {
                        overrideDisplayInputs[i] = vis[i];
                    }
                    else
                    {
                        overrideDisplayInputs[i] = visGiven[i].CreateProxy(Stage, this);
                    }
                }

                OnModified();

                return true;
            }
            else
            {
                overrideOutput = null;
                overrideDisplayInputs = null;
                OnModified();
                return output == null;
            }
        }

        /// <summary>
        /// Setting the output value.
        /// </summary>
        protected override void OnExecuted()
        {
            if(overrideOutput == null)
            {
                output.Value = input.GetValue();
                output.UpdateTunnelValue();
            }
            else
            {
                overrideOutput.Value = input.GetValue();
                overrideOutput.UpdateTunnelValue();
            }

            SetAsDone();
        }

        /// <summary>
        /// Evaluates that we have a name (if we have a fixed output type).
        /// </summary>
        /// <param name="errorParam"></param>
        /// <param name="errorText"></param>
        /// <returns></returns>
        protected override bool EvaluateErrors(out string errorParam, out string errorText)
        {
            if (overrideOutput == null)
            {
                // If not overriden we need name...
                return base.EvaluateErrors(out errorParam, out errorText);
            }
            else
            {
                // Only evaluate input so far...
                if (EvaluateInputErrors(this, GetEvaluationPorts(), out errorParam, out errorText)) return true;
                else
                {
                    errorParam = null;
                    errorText = null;
                    return false;
                }
            }
        }

        /// <summary>
        /// Evaluates that we have an output.
        /// </summary>
        /// <param name="errorParam"></param>
        /// <param name="errorText"></param>
        /// <returns></returns>
        protected override bool EvaluateWarnings(out string errorParam, out string errorText)
        {
            if (overrideOutput == null)
            {
                // If not overriden we need name (and we dont have an output port)...
                return base.EvaluateWarnings(out errorParam, out errorText);
            } 
            else
            {
                // Only evaluate input if overriden...
                if (EvaluateInputWarnings(GetEvaluationPorts(), out errorParam, out errorText)) return true;
                else if (EvaluateTriggers(out errorParam, out errorText)) return true;
                else
                {
                    errorParam = null;
                    errorText = null;
                    return false;
                }
            }
        }

        IEnumerable<InputPort> GetEvaluationPorts()
        {
            yield return name;
            yield return inputType;
            yield return input;
        }

        /// <summary>
        /// Updates type.
        /// </summary>
        protected override void OnModified()
        {
            Type outputType;
            if(overrideOutput != null)
            {
                outputType = overrideOutput.OutputType;
            }
            else
            {
                outputType = inputType.GetValue();
            }

            if (outputType == null) outputType = typeof(object);

            input.ChangeType(outputType);
            output.ChangeType(outputType);

            // Don't want to modify with inputs to this...
            if(overrideOutput != null && outputType != inputType.DefaultValue)
            {
                inputType.DefaultValue = outputType;
            }

            // Tell all clones.
            if(linkedNodes != null)
            {
                for (int i = 0; i < linkedNodes.Count; i++)
                {
                    linkedNodes[i].OnModified();
                }
            }
        }

        /// <summary>
        /// Adds link to {node}.
        /// </summary>
        void AddLink(FuncDynamicReturnScriptAction node)
        {
            if (linkedNodes == null) linkedNodes = new List<FuncDynamicReturnScriptAction>();
            if (!linkedNodes.Contains(node))
            {
                linkedNodes.Add(node);
            }
        }

        /// <summary>
        /// Removes link to {node}.
        /// </summary>
        void RemoveLink(FuncDynamicReturnScriptAction node)
        {
            if (linkedNodes != null)
            {
                linkedNodes.Remove(node);
                if (linkedNodes.Count == 0) linkedNodes = null;
            }
        }
        List<FuncDynamicReturnScriptAction> linkedNodes = null;
    }
}
