using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Gets the sorting layer id from a Canvas.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/UI/Canvas/Get/Get Canvas SortingLayerID", "Gets the sorting layer id from a Canvas.", UnityDocsFunction = "Canvas-sortingLayerID")]
    internal sealed class CanvasGetSortingLayerID : ScriptAction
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
                result.Value = canvasValue.sortingLayerID;
            }
            else
            {
                result.Value = 0;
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
        /// The sorting layer id of the Canvas.
        /// </summary>
        [ScriptPort("sortingLayerID", "The resulting sorting layer id from the Canvas.")]
        private OutputPort<int> result = new OutputPort<int>();
    }
}
