using UnityEngine;

namespace CytaZa
{
	/// <summary>
	/// Returns the instance ID of a specific object.
	/// </summary>
	[ScriptNode("Actions/Unity/Objects/Object/Get/Get Object InstanceID", "Returns the instance ID of a specific object.", UnityDocsFunction = "Object.GetInstanceID")]
	internal sealed class ObjectGetInstanceIDScriptAction : ScriptAction
	{
		/// <summary>
		/// The object to get the instance ID from.
		/// </summary>
		[ScriptPort("object", "The object to get the instance ID from.")] private InputPort<Object> obj = new InputPort<Object>();

		/// <summary>
		/// The instance ID of the object.
		/// </summary>
		[ScriptPort("instanceID", "The instance ID of the object.")] private OutputPort<int> result = new OutputPort<int>();

		protected override void OnExecuted()
		{
			var target = obj.GetValue();
			if (target != null) { result.Value = target.GetInstanceID(); }
			else { result.Value = 0; }
			SetAsDone();
		}
	}
}
