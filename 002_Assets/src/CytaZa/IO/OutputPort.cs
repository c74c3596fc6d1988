/*
 * Holds a typed output value for a script node and can mirror each write through the Value setter
 * into a bound variable, either a matching ScriptVariable<T> or any IScriptVariable whose input
 * type accepts the output type. Changing the binding through Variable or VariableGeneral clears
 * the cached display string, resets the tooltip and marks the parent node modified. A tunnel port
 * made by CreateTunnel gets the current value only when UpdateTunnelValue is called, and
 * ResetInternals drops that link. ToString builds and caches a "name->variable" label.
 */
using System;

namespace CytaZa
{
	public class OutputPort<T> : OutputPort
	{
		/// <summary>
		/// When a ScriptVariable&lt;T&gt; is bound both fields hold it; any other variable sets
		/// only generalVariable, so variable being non-null means the typed path is available.
		/// </summary>
		private ScriptVariable<T> variable = null;
		private IScriptVariable generalVariable = null;
		
		protected T val;
		
		private OutputPort<T> tunnelPort = null;
		
		private string cachedString = null;
		private string oldNameValue = null;
		
		/// <summary>
		/// The Value of the output port.
		/// </summary>
		public virtual T Value
		{
			get { return val; }
			set
			{
				val = value;
				
				// The typed variable wins; otherwise the value is handed over as an object through
				// SetValue.
				if (variable != null) variable.Value = val;
				else if (generalVariable != null) generalVariable.SetValue(val);
			}
		}
		/// <summary>
		/// A ScriptVariable that is combined with the output port.
		/// </summary>
		public virtual ScriptVariable<T> Variable
		{
			get { return variable; }
			set
			{
				if (variable != value)
				{
					variable = value;
					generalVariable = value;
					
					cachedString = null;
					ResetTooltip();
					
					parentNode.SetModifiedInternal();
				}
			}
		}
		/// <summary>
		/// A ScriptVariable that is combined with the output port.
		/// </summary>
		public virtual IScriptVariable VariableGeneral
		{
			get { return generalVariable; }
			set
			{
				if (generalVariable != value)
				{
					// Typed variables go through Variable so both fields stay in step; any other
					// kind clears variable so the Value setter writes only through
					// generalVariable.
					if (value is ScriptVariable<T>) Variable = value as ScriptVariable<T>;
					else
					{
						variable = null;
						generalVariable = value;
						
						cachedString = null;
						ResetTooltip();
						parentNode.SetModifiedInternal();
					}
				}
			}
		}
		/// <summary>
		/// Returns true if a variable is bound to the port.
		/// </summary>
		public override bool HasVariableBound
		{
			get { return generalVariable != null; }
		}
		
		public OutputPort() : base(typeof(T))
		{ }
		
		public override object GetValue() { return val; }
		
		public override IScriptVariable GetBoundVariable() { return generalVariable; }
		/// <summary>
		/// Tries in order: an exact ScriptVariable&lt;T&gt; unless the port is dynamic, a variable
		/// whose InputType accepts outputType, an UnknownScriptVariable that is first retyped to
		/// outputType, and null, which unbinds. Any other variable returns false and leaves the
		/// current binding as it is.
		/// </summary>
		public override bool SetBoundVariable(IScriptVariable variable)
		{
			if (!IsDynamic && variable is ScriptVariable<T>)
			{
				Variable = variable as ScriptVariable<T>;
				return true;
			}
			else if (variable != null && variable.InputType.IsAssignableFrom(outputType))
			{
				VariableGeneral = variable;
				return true;
			}
			else if (variable != null && variable is UnknownScriptVariable)
			{
				UnknownScriptVariable u_variable = variable as UnknownScriptVariable;
				u_variable.ChangeInputType(outputType);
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
			// Unlike SetBoundVariable, this neither checks IsDynamic nor accepts an
			// UnknownScriptVariable by retyping it; only an exact type or an already compatible
			// input type counts.
			return variable is ScriptVariable<T> || variable.InputType.IsAssignableFrom(outputType);
		}
		
		/// <summary>
		/// Goes through the Value setter, so a bound variable is also set to default(T).
		/// </summary>
		public override void SetDefaultValue() { Value = default(T); }
		
		/// <summary>
		/// Clears value and binding, and before ClearLinks severs the connections gives each linked
		/// input its own default value.
		/// </summary>
		public override void Reset(bool setModified)
		{
			// reset values
			val = default(T);
			variable = null;
			generalVariable = null;
			
			cachedString = null;
			
			if (setModified) parentNode.SetModifiedInternal();
			
			// reset inputs
			if (linkedInputList != null)
			{
				InputPort[] inputs = linkedInputList.ToArray();
				for (int a = 0; a < inputs.Length; a++)
				{
					object defValue = inputs[a].GetDefaultValue();
					inputs[a].SetDefaultValue(defValue);
				}
			}
			
			ClearLinks();
		}
		/// <summary>
		/// Unlike Reset, keeps the binding and links and does not write to the bound variable; only
		/// the local value and cached label are cleared.
		/// </summary>
		public override void ResetValue()
		{
			val = default(T);
			cachedString = null;
		}
		
		/// <summary>
		/// The proxy forwards value and variable access back to this port, so no reference to it is
		/// kept here, unlike the tunnel.
		/// </summary>
		public override OutputPort CreateProxy(ScriptStage stage)
		{
			var proxy = new OutputProxyPort<T>(this);
			proxy.fieldName = fieldName;
			proxy.displayName = displayName;
			proxy.Description = Description;
			
			return proxy;
		}
		public override OutputPort CreateTunnel(ScriptStage stage)
		{
			var tunnel = new OutputTunnelPort<T>(this);
			tunnel.fieldName = fieldName;
			tunnel.displayName = displayName;
			tunnel.Description = Description;
			
			// Only the most recent tunnel is remembered; UpdateTunnelValue pushes val into it.
			tunnelPort = tunnel;
			
			return tunnel;
		}
		public override void UpdateTunnelValue()
		{
			if (tunnelPort != null)
			{
				tunnelPort.Value = val;
			}
		}
		
		internal override void ResetInternals()
		{
			tunnelPort = null;
		}
		
		public override string ToString()
		{
			if (generalVariable != null)
			{
				// Binding changes clear cachedString in the setters; this check also catches a
				// rename of the already bound variable, which the setters cannot see.
				if (!string.Equals(generalVariable.Name, oldNameValue))
				{
					oldNameValue = generalVariable.Name;
					cachedString = null;
				}
			}
			
			if (cachedString == null) cachedString = GenerateString();
			return cachedString;
		}
		private string GenerateString()
		{
			if (generalVariable != null)
			{
				if (generalVariable.IsGlobal)
				{
					// global variables do not specify a library
					return displayName + "->" + generalVariable.Name;
				}
				else
				{
					// For example, port "Out" bound to "Score" in the node's own library gives
					// "Out->Score"; from another library it gives "Out->" followed by the
					// variable's LibraryPath.
					if (parentNode.Library == generalVariable.Library)
						return displayName + "->" + generalVariable.Name;
					else
						return displayName + "->" + generalVariable.LibraryPath;
				}
			}
			else
			{
				return displayName;
			}
		}
	}
}
