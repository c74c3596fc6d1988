using System;

namespace CytaZa
{
	public class DynamicOutputPort : OutputPort<object>
	{
		private bool isDynamicArray = false;
		
		private Type dynamicType = typeof(object);
		private TypeCode dynamicTypeCode = TypeCode.Object;
		
		/// <summary>
		/// True if the output-port represents an array of items.
		/// </summary>
		public bool IsDynamicArray { get { return isDynamicArray; } }
		
		/// <summary>
		/// Checks the Type of what object represents by other means, like the properties
		/// attributes from a function's return value. This property allows the implementation
		/// to supply such information without forcing the port's instance type to be a specific type.
		/// </summary>
		public override Type OutputType { get { return dynamicType; } }
		/// <summary>
		/// Checks the TypeCode of what object represents. This may supply more optimal code pathways
		/// by not checking the Type's TypeCode every output operation.
		/// </summary>
		public override TypeCode OutputTypeCode { get { return dynamicTypeCode; } }
		/// <summary>
		/// Returns true to mark the port as being dynamically typed. This
		/// prevents the port from being bound to variables. The OutputPort
		/// still serves other purposes like the VMProgram's singular data-flow.
		/// </summary>
		public override bool IsDynamic { get { return true; } }
		
		public DynamicOutputPort()
		{
			isDynamicArray = false;
		}
		public DynamicOutputPort(bool isArray)
		{
			isDynamicArray = isArray;
		}
		
		public void ChangeType(Type newType)
		{
			// Null and the current type are ignored, so rebinding and clearing only run on a real
			// type change.
			if (newType != null && newType != dynamicType)
			{
				dynamicType = newType;
				dynamicTypeCode = Type.GetTypeCode(newType);
				
				ResetTooltip();
				
				// compatibility checks for variables and input ports
				if (VariableGeneral != null)
				{
					// A bound variable that no longer fits the new type is dropped.
					if (!CanBind(VariableGeneral)) VariableGeneral = null;
				}
				
				// The cached value may belong to the old type, so it is cleared.
				val = null;
				
				if (linkedInputList != null)
				{
					// Iterates a copy, so rebinding inputs inside the loop cannot disturb the
					// iteration.
					InputPort[] inputs = linkedInputList.ToArray();
					for (int a = 0; a < inputs.Length; a++)
					{
						if (!inputs[a].CanBind(this))
						{
							// Inputs that cannot accept the new type fall back to their own
							// default value.
							object defValue = inputs[a].GetDefaultValue();
							inputs[a].SetDefaultValue(defValue);
						}
						else
						{
							// Compatible inputs are zeroed first, then rebound so they pick up the
							// new type.
							inputs[a].SetDefaultZeroNull();
							inputs[a].SetBoundPort(this);
						}
					}
				}
			}
		}
		
		public override bool SetBoundVariable(IScriptVariable variable)
		{
			if (variable != null && dynamicType.IsAssignableFrom(variable.InputType))
			{
				VariableGeneral = variable;
				return true;
			}
			else if (variable != null && variable is UnknownScriptVariable)
			{
				// An unknown variable adopts this port's type and always binds.
				UnknownScriptVariable u_variable = variable as UnknownScriptVariable;
				u_variable.ChangeInputType(dynamicType);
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
			// Expects a non-null variable, since its InputType is read directly.
			return dynamicType.IsAssignableFrom(variable.InputType);
		}
		
		public override void SetDefaultValue()
		{
			Value = dynamicType.GetDefaultValue();
		}
		
		public override void CopyTo(ScriptStage stage, OutputPort port)
		{
			DynamicOutputPort dyn = port as DynamicOutputPort;
			
			if (dyn != null)
			{
				// The target takes this type first, so the base copy runs against a matching type.
				dyn.ChangeType(dynamicType);
			}
			
			base.CopyTo(stage, port);
		}
	}
}
