/*
 * Collects every component of a chosen type on, under or above a given component's game object and
 * publishes them on an array-typed output port. OnModified retypes the output to an array of the
 * chosen type, or of Component when none is chosen. OnExecuted runs the Unity lookup that the
 * options port selects. A missing component or type, or an unknown option, yields null rather than
 * an empty array.
 */
using System;
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Component/Get Component Components", "Returns components by type of a specific component.", UnityDocsFunction = "Component.GetComponents")]
    internal sealed class ComponentGetComponentsScriptAction : ScriptAction
    {
        /// <summary>
        /// Selects the Unity lookup: the object itself only, the object itself and its descendants,
        /// or the object itself and its ancestors.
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
        /// Its type value drives both the array element type in OnModified and the lookup in
        /// OnExecuted; the constructor turns off AllowBindings on this port.
        /// </summary>
        [ComponentType]
        [ScriptPort("componentType", "The type of the components to find.")]
        private InputPort<Type> componentType = new InputPort<Type>();

        [ScriptPort("options", "The options of component gathering.")]
        private InputPort<Options> options = new InputPort<Options>(Options.CurrentOnly);

        /// <summary>
        /// Dynamic so that its declared array type can follow componentType.
        /// </summary>
        [ScriptPort("components", "The found components.")]
        private DynamicOutputPort components = new DynamicOutputPort();

        public ComponentGetComponentsScriptAction()
        {
            this.componentType.AllowBindings = false;
        }

        protected override void OnModified()
        {
            Type componentType = this.componentType.GetValue();

            if (componentType == null)
            {
                componentType = typeof(Component);
            }

            // For example, Rigidbody becomes Rigidbody[], and no type chosen gives Component[].
            Type arrayComponentType = componentType.MakeArrayType();

            this.components.ChangeType(arrayComponentType);
        }

        protected override void OnExecuted()
        {
            Component component = this.component.GetValue();
            Options options = this.options.GetValue();
            Type componentType = this.componentType.GetValue();

            // Both inputs are required; if either one is null, the result is null.
            if (component != null && componentType != null)
            {
                if (options == Options.CurrentOnly)
                {
                    // Unity returns an empty array rather than null when nothing matches, so a
                    // null output comes only from the fallback branches below.
                    this.components.Value = component.GetComponents(componentType);
                }
                else if(options == Options.CurrentOrChild)
                {
                    // GetComponentsInChildren includes the object itself as well as its
                    // descendants, and by default skips inactive children.
                    this.components.Value = component.GetComponentsInChildren(componentType);
                }
                else if (options == Options.CurrentOrParent)
                {
                    // GetComponentsInParent includes the object itself as well as its ancestors.
                    this.components.Value = component.GetComponentsInParent(componentType);
                }
                else
                {
                    // Only reached for an Options value outside the three named members.
                    this.components.Value = null;
                }
            }
            else
            {
                this.components.Value = null;
            }

            base.SetAsDone();
        }
    }
}
