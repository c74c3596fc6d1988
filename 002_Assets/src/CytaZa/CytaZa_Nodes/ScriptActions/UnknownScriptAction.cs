using System;
using System.Collections.Generic;
using System.Linq;

namespace CytaZa
{
    /// <summary>
    /// Stands in for an action whose type can't be resolved. The Gather methods return the arrays
    /// given to SetUnknownNodePorts as they are, so null means no extra ports of that kind.
    /// </summary>
    internal sealed class UnknownScriptAction : ScriptAction
    {
        protected override string NodeTypeString
        {
            get { return nodeType; }
        }

        private string nodeType = null;

        private ExtraInputPort[] extraInputs = null;
        private ExtraOutputPort[] extraOutputs = null;
        private ExtraTriggerPort[] extraTriggers = null;

        private UnknownScriptAction()
        {
            Flags |= NodeFlags.IsDynamic;
            nodeType = String.Empty;
            SetCachedName(string.Format("UNK[{0}]", nodeType));
        }

        internal UnknownScriptAction(string nodeType)
        {
            Flags |= NodeFlags.IsDynamic;
            this.nodeType = nodeType;
            SetCachedName(string.Format("UNK[{0}]", nodeType));
        }

        protected override ExtraInputPort[] GatherExtraInputPorts()
        {
            return extraInputs;
        }

        protected override ExtraOutputPort[] GatherExtraOutputPorts()
        {
            return extraOutputs;
        }

        protected override ExtraTriggerPort[] GatherExtraTriggerPorts()
        {
            return extraTriggers;
        }

        protected override void SetUnknownNodePorts(ExtraInputPort[] extraInputs, ExtraOutputPort[] extraOutputs, ExtraTriggerPort[] extraTriggers)
        {
            this.extraInputs = extraInputs;
            this.extraOutputs = extraOutputs;
            this.extraTriggers = extraTriggers;
        }

        protected override void OnExecuted()
        {
            LogError(string.Format("Executed Unknown Action [{0}].", nodeType));

            // we're done
            SetAsDone();
        }

        /// <summary>
        /// Always reports an error, with no parameter named.
        /// </summary>
        protected override bool EvaluateErrors(out string errorParam, out string errorText)
        {
            errorParam = null;
            errorText = string.Format("Unknown Action [{0}].", nodeType);
            return true;
        }

        protected override void CopyExtraNodeInfo(ScriptNode fromNode)
        {
            base.CopyExtraNodeInfo(fromNode);
            var unk = fromNode as UnknownScriptAction;
            if (unk != null)
            {
                nodeType = unk.NodeTypeString;
                SetCachedName(string.Format("UNK[{0}]", nodeType));
            }
        }

        public override OutputPort FindOutputPort(string portName, Type expectedType)
        {
            var outputPort = base.FindOutputPort(portName, expectedType);
            if (outputPort != null)
            {
                // HACK: Fix output values data type; if the value has been passed to an input port before we knew its expected type (or an unknown action was before it)
                // the value would be stored as object when we'd want it to be as the expected type
                if (expectedType != null && !expectedType.IsAssignableFrom(outputPort.OutputType) && outputPort.OutputType.IsAssignableFrom(expectedType))
                {
                    var dynamic = outputPort as DynamicOutputPort;
                    if (dynamic != null)
                        dynamic.ChangeType(expectedType);
                }

                return outputPort;
            }

            IScriptVariable boundVariable = null;

            // move the input port, if one exists, over to the new output port for continuity
            if (extraInputs != null)
            {
                for (int i = 0; i < extraInputs.Length; ++i)
                {
                    if (String.Equals(extraInputs[i].fieldName, portName))
                    {
                        boundVariable = extraInputs[i].port.GetBoundVariable();
                        var inputList = new List<ExtraInputPort>(extraInputs);
                        inputList.RemoveAt(i);
                        extraInputs = inputList.ToArray();
                        break;
                    }
                }
            }

            // the output port doesn't exist yet, so we need to create it as a dynamic output port
            var dynamicOutputPort = new DynamicOutputPort();
            dynamicOutputPort.parentNode = this;
            if (expectedType != null)
                dynamicOutputPort.ChangeType(expectedType);

            if (boundVariable != null)
            {
                // check if we need to correct the type of the new port now
                if (expectedType == null || (!boundVariable.InputType.IsAssignableFrom(expectedType) && expectedType.IsAssignableFrom(boundVariable.InputType)))
                    dynamicOutputPort.ChangeType(boundVariable.InputType);

                dynamicOutputPort.SetBoundVariable(boundVariable);
            }

            var extraOut = new ExtraOutputPort(dynamicOutputPort, portName, String.Empty, portName);

            var outList = new List<ExtraOutputPort>();
            if (extraOutputs != null)
                outList.AddRange(extraOutputs);
            outList.Add(extraOut);
            extraOutputs = outList.ToArray();

            // Runs last, once both port arrays hold their final contents.
            ResetPorts();

            return dynamicOutputPort;
        }
    }
}
