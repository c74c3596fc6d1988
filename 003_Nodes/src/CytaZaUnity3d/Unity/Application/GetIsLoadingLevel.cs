/*
 * Always outputs false, and through EvaluateWarnings always reports a warning: the base warning if
 * there is one, otherwise its own fixed text.
 */
namespace CytaZa
{
	[ScriptNode("Actions/Unity/Application/Get/Get IsLoadingLevel", "Returns if the application is currently loading a new level.", UnityDocsFunction = "Application-isLoadingLevel")]
	sealed class ApplicationGetIsLoadingLevel : ScriptAction
	{
		[ScriptPort("isLoadingLevel", "If a new level is being loaded right now.")]
		OutputPort<bool> result = new OutputPort<bool>();

		protected override void OnExecuted()
        {
			// This is a fixed value; no Unity state is read here.
			result.Value = false;
            SetAsDone();
        }

        protected override bool EvaluateWarnings(out string errorParam, out string errorText)
        {
            // A warning from the base class takes priority over this node's own text.
            if (base.EvaluateWarnings(out errorParam, out errorText))
                return true;

            // The message has no port name attached, and returning true means the warning is
            // reported on every evaluation.
            errorParam = null;
            errorText = "This node will always return false because it's no longer supported in Unity 5.";
            return true;
        }
    }
}
