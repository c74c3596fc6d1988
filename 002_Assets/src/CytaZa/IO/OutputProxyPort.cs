using System;

namespace CytaZa
{
	/*
	 * This port is used for generators to present a write-able port.
	 * This simply links with the 'LinkedPort' and passes the value
	 * and variable through the linked port.
	 */
	
	public class OutputProxyPort<T> : OutputPort<T>
	{
		private OutputPort<T> linkedPort = null;

		/// <summary>
		/// The port this port proxies.
		/// </summary>
		public OutputPort<T> LinkedPort { get { return linkedPort; } }
		
		public override Type OutputType { get { return linkedPort.OutputType; } }
		public override TypeCode OutputTypeCode { get { return linkedPort.OutputTypeCode; } }
		
		/// <summary>
		/// The Value of proxied port.
		/// </summary>
		public override T Value
		{
			get { return linkedPort.Value; }
			set { linkedPort.Value = value; }
		}
		/// <summary>
		/// A ScriptVariable that is combined with the proxied port.
		/// </summary>
		public override ScriptVariable<T> Variable
		{
			get { return linkedPort.Variable; }
			set { linkedPort.Variable = value; }
		}
		/// <summary>
		/// A ScriptVariable that is combined with the proxied port.
		/// </summary>
		public override IScriptVariable VariableGeneral
		{
			get { return linkedPort.VariableGeneral; }
			set { linkedPort.VariableGeneral = value; }
		}
		/// <summary>
		/// Returns true if this or the proxied port is dynamically typed.
		/// </summary>
		public override bool IsDynamic { get { return linkedPort.IsDynamic; } }
		/// <summary>
		/// Returns true if a variable is bound to the proxied port.
		/// </summary>
		public override bool HasVariableBound { get { return linkedPort.HasVariableBound; } }
		
		/// <summary>
		/// Creates an OutputProxyPort that proxies a specified OutputPort.
		/// </summary>
		public OutputProxyPort(OutputPort<T> linkedPort)
		{
			this.linkedPort = linkedPort;
		}
		
		public override object GetValue() { return linkedPort.GetValue(); }
		
		public override IScriptVariable GetBoundVariable() { return linkedPort.GetBoundVariable(); }
		public override bool SetBoundVariable(IScriptVariable variable) { return linkedPort.SetBoundVariable(variable); }
		public override bool CanBind(IScriptVariable variable) { return linkedPort.CanBind(variable); }
		
		public override void Reset(bool setModified)
		{
			linkedPort.Reset(setModified);
		}
		public override void ResetValue()
		{
			linkedPort.ResetValue();
		}
		
		internal override void ResetInternals()
		{
			base.ResetInternals();
			linkedPort = null;
		}
		
		public override string ToString()
		{
			return linkedPort.ToString();
		}
	}
}
