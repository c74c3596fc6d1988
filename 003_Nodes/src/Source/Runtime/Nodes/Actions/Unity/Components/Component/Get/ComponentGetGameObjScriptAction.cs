/*
 * Publishes the game object that a component is attached to, or null when no component is
 * supplied.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Component/Get Component GameObject", "Returns the game object of a specific component.", UnityDocsFunction = "Component-gameObject")]
    internal sealed class ComponentGetGameObjScriptAction : ScriptAction
    {
        [ScriptPort("component", "The component.")]
        private InputPort<Component> component = new InputPort<Component>();

        [ScriptPort("gameObject", "The game object.")]
        private OutputPort<GameObject> gameObject = new OutputPort<GameObject>();

        protected override void OnExecuted()
        {
            Component component = this.component.GetValue();

            // A destroyed component also counts as null under Unity's overloaded comparison, so it
            // never reaches the gameObject access.
            if (component != null)
            {
                this.gameObject.Value = component.gameObject;
            }
            else
            {
                this.gameObject.Value = null;
            }

            // Reached on both branches, after the output has been written.
            base.SetAsDone();
        }
    }
}
