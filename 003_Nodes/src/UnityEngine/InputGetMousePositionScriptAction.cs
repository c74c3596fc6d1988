using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Input/Input Get Mouse Pos", "Returns the current mouse/touch position.", UnityDocsFunction = "Input-mousePosition")]
    internal sealed class InputGetMousePositionScriptAction : ScriptAction
    {
        /// <summary>
        /// OnExecuted, the action does stuff now!
        /// </summary>
        protected override void OnExecuted()
        {
            // Do stuff
            mousePosition.Value = Input.mousePosition;

            // We're done!
            SetAsDone();
        }

        /// <summary>The value we want to get.</summary>
        [ScriptPort("mousePosition", "The mouse/touch position.")]
        private OutputPort<Vector3> mousePosition = new OutputPort<Vector3>();
    }
}
