/*
 * Reacts to named messages on a script component. Invoke returns false and changes nothing unless
 * the name equals the messageName input; on a match it fills the outputs and raises the event. Up
 * to three arguments are exposed through outputs typed by the arg type inputs, with object
 * standing in for an unset type. OnModified retypes those outputs when the node is edited.
 */
using System;

namespace CytaZa
{
	[ScriptNode("Events/CytaZa/Script Message Event", "An event that occurs when a message is received on a specified script component.")]
	internal sealed class ScriptMessageScriptEvent : ScriptEvent
	{
		[StrictString(true, true, false, false, false, ExtraCharacters = "_")]
		[ScriptPort("messageName", "The message name to listen for.")]
		private InputPort<string> messageName = new InputPort<string>("OnMessage");

		[AllowNull]
		[ScriptPort("arg1Type", "The type of the first argument.")]
		private InputPort<Type> arg1Type = new InputPort<Type>();

		[AllowNull]
		[ScriptPort("arg2Type", "The type of the second argument.")]
		private InputPort<Type> arg2Type = new InputPort<Type>();

		[AllowNull]
		[ScriptPort("arg3Type", "The type of the third argument.")]
		private InputPort<Type> arg3Type = new InputPort<Type>();

		[ScriptPort("arg1", "The first argument.")]
		private DynamicOutputPort arg1 = new DynamicOutputPort();

		[ScriptPort("arg2", "The second argument.")]
		private DynamicOutputPort arg2 = new DynamicOutputPort();

		[ScriptPort("arg3", "The third argument.")]
		private DynamicOutputPort arg3 = new DynamicOutputPort();

		[ScriptPort("args", "The argument array.")]
		private OutputPort<object[]> args = new OutputPort<object[]>();

		public ScriptMessageScriptEvent()
		{
			arg1Type.AllowBindings = false;
			arg2Type.AllowBindings = false;
			arg3Type.AllowBindings = false;
		}

		/// <summary>
		/// Keeps the output port types in step with the type inputs, using the same null-to-object
		/// rule that Invoke applies when it checks the arguments.
		/// </summary>
		protected override void OnModified()
		{
			Type arg1Type = this.arg1Type.GetValue();
			Type arg2Type = this.arg2Type.GetValue();
			Type arg3Type = this.arg3Type.GetValue();

			arg1.ChangeType(arg1Type != null ? arg1Type : typeof(object));
			arg2.ChangeType(arg2Type != null ? arg2Type : typeof(object));
			arg3.ChangeType(arg3Type != null ? arg3Type : typeof(object));
		}

		public bool Invoke(string messageName, object[] args)
		{
			// string.Equals compares ordinally and case-sensitively, so "onmessage" does not match
			// the default "OnMessage".
			if(!string.Equals(messageName, this.messageName.GetValue())) return false;

			Type arg1Type = this.arg1Type.GetValue();
			Type arg2Type = this.arg2Type.GetValue();
			Type arg3Type = this.arg3Type.GetValue();

			if(arg1Type == null) arg1Type = typeof(object);
			if(arg2Type == null) arg2Type = typeof(object);
			if(arg3Type == null) arg3Type = typeof(object);

			// An argument is passed on only if it is present, non-null and an instance of the
			// declared type. For example, with arg1Type int and args {"5"}, the string is not
			// assignable, so arg1 becomes null. A null or shorter array sets the later outputs to
			// null.
			if(arg1Type != null && args != null && args.Length > 0 && args[0] != null && arg1Type.IsAssignableFrom(args[0].GetType())) arg1.Value = args[0]; else arg1.Value = null;
			if(arg2Type != null && args != null && args.Length > 1 && args[1] != null && arg2Type.IsAssignableFrom(args[1].GetType())) arg2.Value = args[1]; else arg2.Value = null;
			if(arg3Type != null && args != null && args.Length > 2 && args[2] != null && arg3Type.IsAssignableFrom(args[2].GetType())) arg3.Value = args[2]; else arg3.Value = null;

			// The array is exposed as given, null included, so entries past the third remain
			// reachable.
			this.args.Value = args;

			OnEventOccured();

			// True means only that the name matched and the event was raised; arguments that
			// failed the type check do not change the result.
			return true;
		}
	}
}
