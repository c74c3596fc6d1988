/*
 * Node that finds one Unity object of a chosen type and outputs it on a dynamic port. OnModified
 * sets the port type to the chosen type, or to Object when none is set. OnExecuted searches only
 * when the type derives from Object and outputs null otherwise.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace CytaZa
{
	/// <summary>
	/// Returns an object of a given type.
	/// </summary>
	[ScriptNode("Actions/Unity/Objects/Object/Object Find Object Of Type", "Returns a list of all objects of a given type.", UnityDocsFunction = "Object.FindObjectOfType")]
	internal sealed class ObjectFindObjectOfTypeScriptAction : ScriptAction
	{
		/// <summary>
		/// The object type.
		/// </summary>
		[ScriptPort("objectType", "The object type.")] [TypeFilter(AllowArrayTypes = false, SubclassType = typeof(Object), IncludeSubclassType = true)]
		private InputPort<Type> objectType = new InputPort<Type>() { AllowBindings = false };

		/// <summary>
		/// The found object, if any object was found.
		/// </summary>
		[ScriptPort("result", "The found object, if any object was found.")] private DynamicOutputPort result = new DynamicOutputPort();

		protected override void OnModified()
		{
			var oType = objectType.GetValue();
			if (oType != null) { result.ChangeType(oType); }
			else { result.ChangeType(typeof(Object)); }
		}

		protected override void OnExecuted()
		{
			var targetType = objectType.GetValue();
			// IsSubclassOf is false for Object itself, so selecting the Object type outputs null
			// here.
			if (targetType != null && targetType.IsSubclassOf(typeof(UnityEngine.Object)))
			{
				result.Value = Object.FindObjectOfType(targetType);
			}
			else
			{
				result.Value = null;
			}
			SetAsDone();
		}
	}
}
