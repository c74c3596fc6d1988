namespace CytaZa
{
    /// <summary>
    /// Parses a string into a type. We need to specialize this for each type.
    /// </summary>
    public abstract class ParseScriptAction<T> : ScriptAction
    {
        /// <summary>
        /// The input string.
        /// </summary>
        [ScriptPort("string", "The string to parse.")]
        InputPort<string> str = new InputPort<string>();

        /// <summary>
        /// If the parsing was successful.
        /// </summary>
        [ScriptPort("successful", "If the parsing was successful.")]
        OutputPort<bool> successful = new OutputPort<bool>();

        /// <summary>
        /// The output value.
        /// </summary>
        [ScriptPort("result", "The parsed result.")]
        OutputPort<T> result = new OutputPort<T>();

        /// <summary>
        /// Overridable parser.
        /// </summary>
        /// <param name="str"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        protected abstract bool Parse(string str, out T result);

        /// <summary>
        /// Called when the link is executed.
        /// </summary>
        protected override void OnExecuted()
        {
            string strValue = str.GetValue();
            if(!string.IsNullOrEmpty(strValue))
            {
                T resultValue;
                successful.Value = Parse(strValue, out resultValue);
                result.Value = resultValue;
            }
            else
            {
                successful.Value = false;
                result.Value = default(T);
            }

            SetAsDone();
        }
    }
}
