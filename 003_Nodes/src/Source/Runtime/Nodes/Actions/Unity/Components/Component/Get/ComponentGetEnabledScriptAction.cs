/*
 * Reports whether a component is enabled. Behaviour, Collider and Renderer each declare their own
 * enabled property rather than sharing one, so each type is tested and cast separately. Any other
 * component type reports true, and a missing component reports false.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Component/Get Component Enabled", "Returns the enabled state of a specific component.", UnityDocsFunction = "Behaviour-enabled")]
    internal sealed class ComponentGetEnabledScriptAction : ScriptAction
    {
        [ScriptPort("component", "The component to get the enabled state from.")]
        private InputPort<Component> component = new InputPort<Component>();

        [ScriptPort("enabled", "The enabled state (true = on, false = off).")]
        private OutputPort<bool> enabled = new OutputPort<bool>();

        protected override void OnExecuted()
        {
            Component component = this.component.GetValue();

            if (component != null)
            {
                // Behaviour covers scripts and most built-in behaviours such as lights and
                // cameras.
                if (component is Behaviour)
                {
                    this.enabled.Value = (component as Behaviour).enabled;
                }
                else if (component is Collider)
                {
                    this.enabled.Value = (component as Collider).enabled;
                }
                else if (component is Renderer)
                {
                    this.enabled.Value = (component as Renderer).enabled;
                }
                else
                {
                    // Any other component, such as a Transform, has no enabled flag and is
                    // reported as enabled.
                    this.enabled.Value = true;
                }
            }
            else
            {
                // A missing or destroyed component reports false, unlike the true given for types
                // that have no flag.
                this.enabled.Value = false;
            }

            base.SetAsDone();
        }
    }
}
