/*
 * Publishes the Transform of the game object that a component belongs to, or null when no
 * component is supplied.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Component/Get Component Transform", "Returns the transform of a specific component.", UnityDocsFunction = "Component-transform")]
    internal sealed class ComponentGetTransformScriptAction : ScriptAction
    {
        [ScriptPort("component", "The component.")]
        private InputPort<Component> component = new InputPort<Component>();

        [ScriptPort("transform", "The transform.")]
        private OutputPort<Transform> transform = new OutputPort<Transform>();

        protected override void OnExecuted()
        {
            Component component = this.component.GetValue();

            // A destroyed component also counts as null under Unity's overloaded comparison, so it
            // never reaches the transform access.
            if (component != null)
            {
                this.transform.Value = component.transform;
            }
            else
            {
                this.transform.Value = null;
            }

            // Reached on both branches, after the output has been written.
            base.SetAsDone();
        }
    }
}
