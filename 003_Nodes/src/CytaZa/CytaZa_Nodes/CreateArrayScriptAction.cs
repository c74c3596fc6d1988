/*
 * Creates an empty array of a chosen element type and length, with every element left at the
 * type's default. The output port is retyped on each modification to match, and a null type
 * outputs null.
 */
using System;

namespace CytaZa
{

	[ScriptNode("Actions/Generic/Array/Create Array #1", "Creates a new array.")]
	sealed class CreateArrayScriptAction : ScriptAction
	{
		[ScriptPort("elementType", "The element type.")]
		InputPort<Type> elementType = new InputPort<Type>();

		[AllowOnlyPositive(true)]
		[ScriptPort("length", "The length of the array.")]
		InputPort<int> length = new InputPort<int>();

		[ScriptPort("array", "The created array.")]
		DynamicOutputPort array = new DynamicOutputPort();

		public CreateArrayScriptAction()
		{
			// Only the element type is locked against bindings, so the output type can be known
			// when the node is modified; the length may still come from a binding.
			elementType.AllowBindings = false;
		}

		protected override void OnModified()
		{
			var type = elementType.GetValue();
			if (type != null)
				array.ChangeType(type.MakeArrayType());
			else
				array.ChangeType(typeof(object[]));
		}

		protected override void OnExecuted()
		{
			var type = elementType.GetValue();
			if (type != null)
			{
				// A length of 4 with type float gives a float[4] of zeros.
				int length = this.length.GetValue();
				array.Value = Array.CreateInstance(type, length);
			}
			else
			{
				array.Value = null;
			}
			SetAsDone();
		}

	}

}
