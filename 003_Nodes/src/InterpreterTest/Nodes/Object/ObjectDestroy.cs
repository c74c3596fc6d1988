using UnityEngine;

namespace CytaZa
{
	/// <summary>
	/// Destroys a specific object.
	/// </summary>
	[ScriptNode("Actions/Unity/Objects/Object/Object Destroy", "Destroys a specific object.", UnityDocsFunction = "Object.Destroy")]
	internal sealed class ObjectDestroyScriptAction : ScriptAction
	{
		/// <summary>
		/// The object to destroy.
		/// </summary>
		[ScriptPort("object", "The object to destroy.")] private InputPort<Object> obj = new InputPort<Object>();

		protected override void OnExecuted()
		{
			var target = obj.GetValue();
			if (target != null) { Object.Destroy(target); }
			SetAsDone();
		}
	}
}
