/*
 * Forces every canvas to update its content immediately through Canvas.ForceUpdateCanvases when
 * the node executes. It has no ports, and completion is reported only after the update call
 * returns.
 */
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Action Node CanvasCallForceUpdateCanvases.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/UI/Canvas/Canvas Force Update Canvases", "Force all canvases to update their content.",
        UnityDocsFunction = "Canvas.ForceUpdateCanvases")]
    internal sealed class CanvasCallForceUpdateCanvases : ScriptAction
    {
        /// <summary>
        /// Raises the executed event.
        /// </summary>
        protected override void OnExecuted()
        {
            Canvas.ForceUpdateCanvases();
            SetAsDone();
        }
    }
}
