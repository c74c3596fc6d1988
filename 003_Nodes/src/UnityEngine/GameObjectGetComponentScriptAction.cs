using System;
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Returns a game component by type on a specific game object.
    /// </summary>
    [ScriptNode("Actions/Unity/Objects/Game Object/Get/Get GameObject Component", "Returns a component by type on a specific game object.", UnityDocsFunction = "GameObject.GetComponent")]
    internal sealed class GameObjectGetComponentScriptAction : ScriptAction
    {
        /// <summary>
        /// OnModified is invoked when our ports modify.
        /// </summary>
        protected override void OnModified()
        {
            // Get the options to do things
            Type type = componentType.GetValue();
            if (type == null)
            {
                type = typeof(Component);
            }

            component.ChangeType(type);
        }

        /// <summary>
        /// Options on how to get the component.
        /// </summary>
        public enum Options
        {
            /// <summary>GetComponent.</summary>
            CurrentOnly,

            /// <summary>GetComponentInChildren.</summary>
            CurrentOrChild,

            /// <summary>GetComponentInParent.</summary>
            CurrentOrParent,
        }

        /// <summary>
        /// OnExecuted, the action does stuff now!
        /// </summary>
        protected override void OnExecuted()
        {
            GameObject objectValue = gameObject.GetValue();
            Options optionsToUse = options.GetValue();
            Type t = componentType.GetValue();
            if (objectValue != null && t != null)
            {
                if (optionsToUse == Options.CurrentOnly)
                {
                    component.Value = objectValue.GetComponent(t);
                }
                else if (optionsToUse == Options.CurrentOrChild)
                {
                    component.Value = objectValue.GetComponentInChildren(t);
                }
                else if (optionsToUse == Options.CurrentOrParent)
                {
                    component.Value = objectValue.GetComponentInParent(t);
                }
                else
                {
                    component.Value = null;
                }
            }
            else
            {
                component.Value = null;
            }

            // We're done!
            SetAsDone();
        }

        /// <summary>The game object.</summary>
        [ScriptPort("gameObject", "The game object.")]
        private InputPort<GameObject> gameObject = new InputPort<GameObject>();

        /// <summary>The type of the component.</summary>
        [ComponentType]
        [ScriptPort("componentType", "The type of the component to find.")]
        private InputPort<Type> componentType = new InputPort<Type>();

        /// <summary>The options on how gathering works.</summary>
        [ScriptPort("options", "The options of component gathering.")]
        private InputPort<Options> options = new InputPort<Options>(Options.CurrentOnly);

        /// <summary>The component gotten.</summary>
        [ScriptPort("component", "The found component.")]
        private DynamicOutputPort component = new DynamicOutputPort();

        /// <summary>
        /// Constructor.
        /// </summary>
        public GameObjectGetComponentScriptAction()
        {
            componentType.AllowBindings = false;
        }
    }
}
