using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Sets the sorting order on a Canvas.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/UI/Canvas/Set/Set Canvas SortingOrder", "Sets the sorting order on a Canvas.", UnityDocsFunction = "Canvas-sortingOrder")]
    internal sealed class CanvasSetSortingOrder : ScriptAction
    {
        protected override void OnExecuted()
        {
            Canvas canvasValue = canvas.GetValue();
            if (canvasValue != null)
            {
                canvasValue.sortingOrder = sortingOrder.GetValue();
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
        /// The sorting order value.
        /// </summary>
        [ScriptPort("sortingOrder", "The sorting order value to set for the Canvas.")]
        private InputPort<int> sortingOrder = new InputPort<int>();
    }
}
