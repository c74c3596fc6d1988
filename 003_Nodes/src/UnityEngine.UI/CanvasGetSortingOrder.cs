using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Gets the sorting order from a Canvas.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/UI/Canvas/Get/Get Canvas SortingOrder", "Gets the sorting order from a Canvas.", UnityDocsFunction = "Canvas-sortingOrder")]
    internal sealed class CanvasGetSortingOrder : ScriptAction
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
                result.Value = canvasValue.sortingOrder;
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
        /// The sorting order of the Canvas.
        /// </summary>
        [ScriptPort("sortingOrder", "The resulting sorting order from the Canvas.")]
        private OutputPort<int> result = new OutputPort<int>();
    }
}
