using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Sets the sorting layer name on a Canvas.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/UI/Canvas/Set/Set Canvas SortingLayerName", "Sets the sorting layer name on a Canvas.", UnityDocsFunction = "Canvas-sortingLayerName")]
    internal sealed class CanvasSetSortingLayerName : ScriptAction
    {
        protected override void OnExecuted()
        {
            Canvas canvasValue = canvas.GetValue();
            if (canvasValue != null)
            {
                canvasValue.sortingLayerName = sortingLayerName.GetValue();
            }

            // We're done!
            SetAsDone();
        }

        /// <summary>
        /// The canvas.
        /// </summary>
        [ScriptPort("canvas", "The Canvas.")]
        private InputPort<Canvas> canvas = new InputPort<Canvas>();

        /// <summary>
        /// The sorting layer name value.
        /// </summary>
        [ScriptPort("sortingLayerName", "The sorting layer name value to set for the Canvas.")]
        private InputPort<string> sortingLayerName = new InputPort<string>();
    }
}
