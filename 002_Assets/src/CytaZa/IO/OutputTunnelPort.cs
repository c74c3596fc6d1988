using System;

namespace CytaZa
{
	/*
	 * This port is used for generators to present a read-only port.
	 * This simply links with the 'LinkedPort' and receives the value
	 * of the linked port.
	 */
	
	public class OutputTunnelPort<T> : OutputPort<T>
	{
		private OutputPort<T> linkedPort = null;
		
		/// <summary>
		/// The port this port proxies.
		/// </summary>
		public OutputPort<T> LinkedPort { get { return linkedPort; } }
		
		/// <summary>
		/// These members delegate to linkedPort, so they need a non-null link and cannot be used
		/// after ResetInternals.
		/// </summary>
		public override Type OutputType { get { return linkedPort.OutputType; } }
		public override TypeCode OutputTypeCode { get { return linkedPort.OutputTypeCode; } }
		
		/// <summary>
		/// Returns true if this or the proxied port is dynamically typed.
		/// </summary>
		public override bool IsDynamic { get { return linkedPort.IsDynamic; } }
		
		/// <summary>
		/// Creates an OutputTunnelPort that proxies a specified OutputPort.
		/// </summary>
		public OutputTunnelPort(OutputPort<T> linkedPort)
		{
			this.linkedPort = linkedPort;
		}
		
		public override bool SetBoundVariable(IScriptVariable variable)
		{
			// A null variable fails this test and falls through to the null branch, which clears
			// the binding.
			if (!IsDynamic && variable is ScriptVariable<T>)
			{
				Variable = variable as ScriptVariable<T>;
				return true;
			}
			else if (variable != null && CanBind(variable))
			{
				VariableGeneral = variable;
				return true;
			}
			else if (variable != null && variable is UnknownScriptVariable)
			{
				UnknownScriptVariable u_variable = variable as UnknownScriptVariable;
				// An unknown variable takes the proxied port's output type.
				u_variable.ChangeInputType(OutputType);
				VariableGeneral = variable;
				return true;
			}
			else if (variable == null)
			{
				VariableGeneral = null;
				return true;
			}
			return false;
		}
		public override bool CanBind(IScriptVariable variable)
		{
			return linkedPort.CanBind(variable);
		}
		
		internal override void ResetInternals()
		{
			base.ResetInternals();
			// Cleared after the base reset, which leaves this proxy unusable until relinked.
			linkedPort = null;
		}
	}
}
