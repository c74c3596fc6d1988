/*
 * Sets the enabled flag on a Behaviour, Collider or Renderer from the bool input, which defaults
 * to true. Components of any other type, and a missing component, are left unchanged, and the node
 * completes either way.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Component/Set Component Enabled", "Sets the enabled state of a specific component.", UnityDocsFunction = "Behaviour-enabled")]
    internal sealed class ComponentSetEnabledScriptAction : ScriptAction
    {
        [ScriptPort("component", "The component to set the enabled state of.")]
        private InputPort<Component> component = new InputPort<Component>();

        /// <summary>
        /// Defaults to true, so an unconnected input turns the component on.
        /// </summary>
        [ScriptPort("enabled", "The enabled state (true = on, false = off).")]
        private InputPort<bool> enabled = new InputPort<bool>(true);

        protected override void OnExecuted()
        {
            Component component = this.component.GetValue();
            // Read before the null check, so the input is read even when no component is supplied.
            bool enabled = this.enabled.GetValue();

            if (component != null)
            {
                // Each of the three types declares its own enabled property, so each is tested and
                // cast separately; a component matching none of them falls through untouched.
                if (component is Behaviour)
                {
                    (component as Behaviour).enabled = enabled;
                }
                else if (component is Collider)
                {
                    (component as Collider).enabled = enabled;
                }
                else if (component is Renderer)
                {
                    (component as Renderer).enabled = enabled;
                }
            }

            // Called on every path, including unsupported component types.
            base.SetAsDone();
        }
    }
}
