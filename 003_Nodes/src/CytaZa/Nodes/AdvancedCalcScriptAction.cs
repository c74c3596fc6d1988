/*
 * Provides the shared base for expression nodes: an expression input, an inputCount port that sets
 * how many dynamic inputs exist, and a typed result output. Each dynamic input is named with a
 * letter that matches its position. The subclasses store input i at variable index i.
 */
namespace CytaZa
{
    /// <summary>
    /// Performs an advanced calculation for values.
    /// </summary>
    abstract class AdvancedCalcScriptAction<T> : DynamicScriptAction<T, T>
    {
        /// <summary>
        /// Tells the dynamic base class which port gives the wanted number of inputs.
        /// </summary>
        protected override InputPort<int> DesiredInputCountPort { get { return inputCount; } }

        [ScriptPort("expression", "The expression.")]
        protected InputPort<ScriptExpression> expression = new InputPort<ScriptExpression>();
        [ScriptPort("inputCount", "The count of inputs for the calculation.")]
        InputPort<int> inputCount = new InputPort<int>();

        [ScriptPort("result", "The result of the calculation.")]
        protected OutputPort<T> result = new OutputPort<T>();

        protected override void OnSetupInput(int index, InputPort<T> inputPort, out string portName, out string portDescription)
        {
            // Letters run from 'A', so index 0 gives "A" and index 2 gives "C".
            char ascii = (char)('A' + index);

            portName = ascii.ToString();
            // Shown numbers start at one, so index 2 is described as "Input #3 (C)".
            portDescription = string.Format("Input #{0} ({1})", index + 1, ascii);
        }
    }
}
