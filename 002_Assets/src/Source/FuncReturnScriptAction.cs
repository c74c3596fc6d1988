/*
 * Abstract base for function return nodes. Subclasses expose the name, description and return
 * ports and the link to an original node. The node is drawn pink when no breakpoint is active.
 */
using UnityEngine;

namespace CytaZa
{
	public abstract class FuncReturnScriptAction : ScriptAction
	{
		public abstract bool IsOriginal { get; }
		public abstract FuncReturnScriptAction OriginalPort { get; }
		public abstract InputPort<string> NameInput { get; }
		public abstract InputPort<string> DescInput { get; }
		public abstract OutputPort ReturnOutput { get; }

		public override Color BackgroundColor
		{
			get { return !ActiveBreakpoint ? new Color(1f, 0.5f, 1f, 1f) : base.BackgroundColor; }
		}

		/// <summary>
		/// Gives internal code a way to call the protected SetOverrideOutput hook.
		/// </summary>
		internal bool SetOverrideOutputInternal(OutputPort output)
		{
			return SetOverrideOutput(output);
		}

		protected abstract bool SetOverrideOutput(OutputPort output);
	}
}
