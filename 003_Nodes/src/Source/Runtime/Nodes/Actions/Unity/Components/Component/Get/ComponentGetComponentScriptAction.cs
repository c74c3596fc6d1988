/*
 * Finds one component of a chosen type on, under or above a given component's game object and
 * publishes it on an output port whose type follows the chosen type. OnModified retypes the output
 * when the node is edited and falls back to Component when no type is chosen. OnExecuted runs the
 * Unity lookup that the options port selects. A missing component or type, or an unknown option,
 * yields null.
 */
using System;
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Component/Get Component Component", "Returns a component by type of a specific component.", UnityDocsFunction = "Component.GetComponent")]
    internal sealed class ComponentGetComponentScriptAction : ScriptAction
    {
        /// <summary>
        /// Selects the Unity lookup: the object itself only, the object itself and then its
        /// children, or the object itself and then its ancestors.
        /// </summary>
        public enum Options
        {
            CurrentOnly,
            CurrentOrChild,
            CurrentOrParent
        }

        [ScriptPort("component", "The component.")]
        private InputPort<Component> component = new InputPort<Component>();

        /// <summary>
        /// Its type value drives both the output port's type in OnModified and the lookup in
        /// OnExecuted; the constructor turns off AllowBindings on this port.
        /// </summary>
        [ComponentType]
        [ScriptPort("componentType", "The type of the component to find.")]
        private InputPort<Type> componentType = new InputPort<Type>();

        [ScriptPort("options", "The options of component gathering.")]
        private InputPort<Options> options = new InputPort<Options>(Options.CurrentOnly);

        /// <summary>
        /// Dynamic so that its declared type can follow componentType; for example, choosing
        /// Rigidbody makes this a Rigidbody port.
        /// </summary>
        [ScriptPort("result", "The found component.")]
        private DynamicOutputPort result = new DynamicOutputPort();

        public ComponentGetComponentScriptAction()
        {
            this.componentType.AllowBindings = false;
        }

        /// <summary>
        /// With no type chosen, the output becomes a plain Component port, the widest type that any
        /// of the lookups can return.
        /// </summary>
        protected override void OnModified()
        {
            Type componentType = this.componentType.GetValue();

            if (componentType == null)
            {
                componentType = typeof(Component);
            }

            this.result.ChangeType(componentType);
        }

        protected override void OnExecuted()
        {
            Component component = this.component.GetValue();
            Options options = this.options.GetValue();
            Type componentType = this.componentType.GetValue();

            // Both inputs are required; if either one is null, the lookup is skipped and the
            // result is null.
            if (component != null && componentType != null)
            {
                if (options == Options.CurrentOnly)
                {
                    this.result.Value = component.GetComponent(componentType);
                }
                else if(options == Options.CurrentOrChild)
                {
                    // Unity's GetComponentInChildren checks the object itself first and then its
                    // descendants, returning the first match or null.
                    this.result.Value = component.GetComponentInChildren(componentType);
                }
                else if (options == Options.CurrentOrParent)
                {
                    // GetComponentInParent checks the object itself first and then walks up
                    // through its ancestors.
                    this.result.Value = component.GetComponentInParent(componentType);
                }
                else
                {
                    // Only reached for an Options value outside the three named members, such as
                    // one cast from an integer.
                    this.result.Value = null;
                }
            }
            else
            {
                this.result.Value = null;
            }

            base.SetAsDone();
        }
    }
}
