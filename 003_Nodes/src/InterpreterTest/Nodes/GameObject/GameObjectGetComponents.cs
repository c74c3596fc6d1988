/*
 * Script action node that collects every component of a chosen type from an input game object,
 * optionally also searching its children or parents, and exposes them on a dynamic output port.
 * OnModified retypes that port to an array of the selected type. OnExecuted reads the three
 * inputs, runs the matching Unity lookup, writes the array or null, then calls SetAsDone.
 */
using System;
using UnityEngine;

namespace CytaZa
{
	/// <summary>
	/// Returns components by type on a specific game object.
	/// </summary>
	[ScriptNode("Actions/Unity/Objects/Game Object/Get/Get GameObject Components", "Returns components by type on a specific game object.", UnityDocsFunction = "GameObject.GetComponents")]
	internal sealed class GameObjectGetComponentsScriptAction : ScriptAction
	{
		/// <summary>
		/// Picks which Unity lookup OnExecuted runs: GetComponents, GetComponentsInChildren or
		/// GetComponentsInParent, in that order.
		/// </summary>
		public enum Options
		{
			CurrentOnly = 0,
			CurrentOrChild = 1,
			CurrentOrParent = 2
		}

		/// <summary>
		/// The game object.
		/// </summary>
		[ScriptPort("gameObject", "The game object.")] private InputPort<GameObject> gameObject = new InputPort<GameObject>();

		/// <summary>
		/// The type of the components to find.
		/// </summary>
		[ScriptPort("componentType", "The type of the components to find.")]
		[ComponentType] private InputPort<Type> componentType = new InputPort<Type>() { AllowBindings = false };

		/// <summary>
		/// The options of component gathering.
		/// </summary>
		[ScriptPort("options", "The options of component gathering.")]
		private InputPort<Options> options = new InputPort<Options>(Options.CurrentOnly);

		/// <summary>
		/// The found components.
		/// </summary>
		[ScriptPort("components", "The found components.")]
		private DynamicOutputPort components = new DynamicOutputPort();

		protected override void OnModified()
		{
			// With no type chosen the port falls back to Component[]; choosing Rigidbody, for
			// example, makes the port type Rigidbody[].
			var cType = componentType.GetValue() ?? typeof(Component);
			var aType = cType.MakeArrayType();
			components.ChangeType(aType);
		}

		protected override void OnExecuted()
		{
			var target = gameObject.GetValue();
			var option = options.GetValue();
			var cType = componentType.GetValue();

			// A missing object or a missing type leaves the output null instead of calling Unity.
			if (target != null && cType != null)
			{
				switch (option)
				{
					case Options.CurrentOnly: components.Value = target.GetComponents(cType); break;
					case Options.CurrentOrChild: components.Value = target.GetComponentsInChildren(cType); break;
					case Options.CurrentOrParent: components.Value = target.GetComponentsInParent(cType); break;
					// Only reached by an integer cast into the enum outside the three named
					// options.
					default: components.Value = null; break;
				}
			}
			else
			{
				components.Value = null;
			}

			SetAsDone();
		}
	}
}
