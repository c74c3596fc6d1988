/*
 * Script node that formats a string with a resizable list of object arguments.
 * GatherExtraInputPorts creates one untyped input port per argument, and OnModified resets the
 * ports when the argument count changes. OnExecuted collects the current argument values and
 * passes them to string.Format.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Generic/String/String Format", "Formats a string.", Flags = ScriptNode.NodeFlags.Resizable)]
    internal sealed class StringFormatScriptAction : ScriptAction
    {
        [ScriptPort("format", "The format string.")]
        private readonly InputPort<string> format = new InputPort<string>();

        [ScriptPort("argumentCount", "The argument count.")]
        private readonly InputPort<int> argumentCount = new InputPort<int>(1);
        
        [ScriptPort("result", "The result string.")]
        private readonly OutputPort<string> result = new OutputPort<string>();

        /// <summary>
        /// Argument ports in position order; the port at index i feeds placeholder {i} in the
        /// format.
        /// </summary>
        private InputPort<object>[] extraInputs;

        private int lastArgCount = -1;

        public StringFormatScriptAction()
        {
            argumentCount.AllowBindings = false;
        }

        protected override void OnDisposing()
        {
            extraInputs = null;
            
            base.OnDisposing();
        }
        
        protected override ExtraInputPort[] GatherExtraInputPorts()
        {
            // Negative argument counts are clamped to zero.
            var count = Mathf.Max(argumentCount.GetValue(), 0);
            lastArgCount = count;

            var ports = new ExtraInputPort[count];
            extraInputs = new InputPort<object>[count];

            for (var i = 0; i < count; ++i)
            {
                var guid = string.Format("param-{0}", i);
                var port = new InputPort<object>();
                extraInputs[i] = port;
                ports[i] = new ExtraInputPort(port, string.Format("arg{0}", i + 1), string.Format("Argument #{0}", i + 1), guid);
            }
            
            return ports;
        }
        
        protected override void OnModified()
        {
            var count = Mathf.Max(argumentCount.GetValue(), 0);
            // Only a count change, or ports not yet built, needs ResetPorts; the ports are
            // untyped, so nothing else has to change.
            if (lastArgCount != count || extraInputs == null)
            {
                lastArgCount = count;
                ResetPorts();
            }
        }

        protected override void OnExecuted()
        {
            var format1 = format.GetValue();

            // A null or empty format yields an empty string without reading the arguments.
            if (!string.IsNullOrEmpty(format1))
            {
                object[] args = null;

                if (extraInputs != null)
                {
                    args = new object[extraInputs.Length];
                    for (var i = 0; i < extraInputs.Length; ++i)
                    {
                        args[i] = extraInputs[i].GetValue();
                    }
                }

                // Example: "{0}-{1}" with arguments 1 and 2 gives "1-2". A placeholder index at or
                // above the argument count makes string.Format throw FormatException.
                result.Value = string.Format(format1, args);
            }
            else
            {
                result.Value = string.Empty;
            }

            SetAsDone();
        }
    }
}
