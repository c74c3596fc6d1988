/*
 * Writes the bool from UnityEngine.Application.HasProLicense to the result port and calls
 * SetAsDone in the same call.
 */
namespace CytaZa
{
    [ScriptNode("Actions/Unity/Application/Has Pro License", "Returns whether the application was built using a Pro License.", UnityDocsFunction = "Application.HasProLicense")]
    sealed class ApplicationCallHasProLicense : ScriptAction
    {
        [ScriptPort("result", "If the application was built using a Pro License.")]
        OutputPort<bool> result = new OutputPort<bool>();

        protected override void OnExecuted()
        {
            // The value comes from Unity at run time and does not depend on any input port.
            result.Value = UnityEngine.Application.HasProLicense();
            SetAsDone();
        }
    }
}
