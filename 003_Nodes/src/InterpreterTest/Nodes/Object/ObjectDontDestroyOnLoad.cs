using UnityEngine;

namespace CytaZa
{
	/// <summary>
	/// Makes an object target not be destroyed automatically when loading a new scene.
	/// </summary>
	[ScriptNode("Actions/Unity/Objects/Object/Object DontDestroyOnLoad", "Makes an object target not be destroyed automatically when loading a new scene.", UnityDocsFunction = "Object.DontDestroyOnLoad")]
	internal sealed class ObjectDontDestroyOnLoadScriptAction : ScriptAction
	{
		/// <summary>
		/// The object target.
		/// </summary>
		[ScriptPort("target", "The object target.")] private InputPort<Object> target = new InputPort<Object>();

		protected override void OnExecuted()
		{
			var targetObj = target.GetValue();
			if (targetObj != null) { Object.DontDestroyOnLoad(targetObj); }
			SetAsDone();
		}
	}
}
