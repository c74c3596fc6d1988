/*
 * Node that gathers all Unity objects of a chosen type into an array whose element type matches
 * that type. OnModified and OnExecuted apply the same check: the type must derive from Object or
 * be Object itself. Because of this, the port's array type and the array it produces agree.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace CytaZa
{
	/// <summary>
	/// Returns a list of all objects of a given type.
	/// </summary>
	[ScriptNode("Actions/Unity/Objects/Object/Object Find Objects Of Type", "Returns a list of all objects of a given type.", UnityDocsFunction = "Object.FindObjectsOfType")]
	internal sealed class ObjectFindObjectsOfTypeScriptAction : ScriptAction
	{
		/// <summary>
		/// Cached handle that lets Object itself pass the type check, since IsSubclassOf rejects a
		/// type compared with itself.
		/// </summary>
		private static RuntimeTypeHandle objTypeHandle = typeof(Object).TypeHandle;

		/// <summary>
		/// The object type.
		/// </summary>
		[ScriptPort("objectType", "The object type.")] [TypeFilter(AllowArrayTypes = false, SubclassType = typeof(Object), IncludeSubclassType = true)]
		private InputPort<Type> objectType = new InputPort<Type>() { AllowBindings = false };

		/// <summary>
		/// The found objects, if any objects were found.
		/// </summary>
		[ScriptPort("result", "The found objects, if any objects were found.")] private DynamicOutputPort result = new DynamicOutputPort();

		protected override void OnModified()
		{
			var targetType = objectType.GetValue();
			// Any other type, or none, falls back to Object, and the port then becomes an array,
			// e.g. Light gives Light[].
			var type = (targetType != null && (targetType.IsSubclassOf(typeof(Object)) || targetType.TypeHandle.Equals(objTypeHandle))) ? targetType : typeof(Object);
			type = type.MakeArrayType();
			result.ChangeType(type);
		}

		protected override void OnExecuted()
		{
			var targetType = objectType.GetValue();
			if (targetType != null && (targetType.IsSubclassOf(typeof(Object)) || targetType.TypeHandle.Equals(objTypeHandle)))
			{
				var objs = Object.FindObjectsOfType(targetType);
				if (objs != null)
				{
					// FindObjectsOfType returns Object[], so its items are copied into an array
					// created with the target type, giving for example a real Light[] that matches
					// the port type.
					var array = Array.CreateInstance(targetType, objs.Length);
					for (int i = 0; i < objs.Length; i++) { array.SetValue(objs[i], i); }
					result.Value = array;
				}
				else
				{
					result.Value = null;
				}
			}
			else
			{
				result.Value = null;
			}
			SetAsDone();
		}
	}
}
