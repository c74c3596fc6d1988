using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Sets if the Canvas Renderer is a mask.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Renderer/CanvasRenderer/Set/Set CanvasRenderer IsMask", "Sets if the Canvas Renderer is a mask.", UnityDocsFunction = "CanvasRenderer-isMask")]
    internal sealed class CanvasRendererSetIsMask : ScriptAction
    {
        protected override bool EvaluateWarnings(out string errorParam, out string errorText)
        {
            if (base.EvaluateWarnings(out errorParam, out errorText)) return true;

            errorParam = null;
            errorText = "This is no longer supported in Unity.";
            return true;
        }

        protected override void OnExecuted()
        {
            SetAsDone();
        }

        /// <summary>
        /// The Canvas Renderer.
        /// </summary>
        [ScriptPort("canvasRenderer", "The Canvas Renderer.")]
        private InputPort<CanvasRenderer> canvasRenderer = new InputPort<CanvasRenderer>();

        /// <summary>
        /// The is mask value to set for the Canvas Renderer.
        /// </summary>
        [ScriptPort("isMask", "The is mask value to set for the Canvas Renderer.")]
        private InputPort<bool> isMask = new InputPort<bool>();
    }
}
