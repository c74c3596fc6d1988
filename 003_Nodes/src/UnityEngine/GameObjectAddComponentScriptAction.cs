using System;
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Creates a game component by type and adds it to a specific game object.
    /// </summary>
    [ScriptNode("Actions/Unity/Objects/Game Object/Get/GameObject Add Component", "Creates a component by type and adds it to a specific game object.", UnityDocsFunction = "GameObject.AddComponent")]
    internal sealed class GameObjectAddComponentScriptAction : ScriptAction
    {
        /// <summary>
        /// OnModified is invoked when our ports modify.
        /// </summary>
        protected override void OnModified()
        {
            component.ChangeType(componentType.GetValue());
        }

        /// <summary>
        /// OnExecuted, the action does stuff now!
        /// </summary>
        protected override void OnExecuted()
        {
            GameObject objectValue = gameObject.GetValue();
            if (objectValue != null)
            {
                Type t = componentType.GetValue();

                // Make sure type is not null
                if (t != null)
                {
                    component.Value = objectValue.AddComponent(t);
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
        [ScriptPort("componentType", "The type of the component.")]
        private InputPort<Type> componentType = new InputPort<Type>();

        /// <summary>The component gotten.</summary>
        [ScriptPort("component", "The created component.")]
        private DynamicOutputPort component = new DynamicOutputPort();

        /// <summary>
        /// Constructor.
        /// </summary>
        public GameObjectAddComponentScriptAction()
        {
            componentType.AllowBindings = false;
        }
    }
}
