using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Sets the sorting layer id on a Canvas.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/UI/Canvas/Set/Set Canvas SortingLayerID", "Sets the sorting layer id on a Canvas.", UnityDocsFunction = "Canvas-sortingLayerID")]
    internal sealed class CanvasSetSortingLayerID : ScriptAction
    {
        protected override void OnExecuted()
        {
            Canvas canvasValue = canvas.GetValue();
            if (canvasValue != null)
            {
                canvasValue.sortingLayerID = sortingLayerID.GetValue();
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
        /// The sorting layer id value.
        /// </summary>
        [ScriptPort("sortingLayerID", "The sorting layer id value to set for the Canvas.")]
        private InputPort<int> sortingLayerID = new InputPort<int>();
    }
}
