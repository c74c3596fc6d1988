using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Gets the sorting layer name from a Canvas.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/UI/Canvas/Get/Get Canvas SortingLayerName", "Gets the sorting layer name from a Canvas.", UnityDocsFunction = "Canvas-sortingLayerName")]
    internal sealed class CanvasGetSortingLayerName : ScriptAction
    {
        /// <summary>
        /// OnExecuted, the action does stuff now!
        /// </summary>
        protected override void OnExecuted()
        {
            Canvas canvasValue = canvas.GetValue();

            // Get result
            if (canvasValue != null)
            {
                result.Value = canvasValue.sortingLayerName;
            }
            else
            {
                result.Value = null;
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
        /// The sorting layer name of the Canvas.
        /// </summary>
        [ScriptPort("sortingLayerName", "The resulting sorting layer name from the Canvas.")]
        private OutputPort<string> result = new OutputPort<string>();
    }
}
