/*
 * Base class for array nodes that keeps their dynamic ports typed to match the connected array or
 * the selected element type. Each time the node is modified, it works out an array type and an
 * element type. Ports flagged as dynamic arrays take the array type, and the other dynamic ports
 * take the element type.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CytaZa
{

	abstract class ArrayScriptAction : ScriptAction
	{
		/// <summary>
		/// The array input's type wins; the type input is the fallback, and object is the final
		/// default. For an int[] input, elemType is int, the type input's default becomes int,
		/// plain dynamic ports become int, and dynamic-array ports become int[].
		/// </summary>
		protected override void OnModified()
		{
			var arrInput = FindArrayInput();
			var typeInput = FindTypeInput();
			var dynInputs = FindDynamicInputs();
			var dynOutputs = FindDynamicOutputs();
			Type arrType = null;
			Type elemType = null;

			if (arrInput != null)
			{
				arrType = arrInput.GetValueType();
				if (arrType != null && arrType.IsArray)
				{
					elemType = arrType.GetElementType();
					// Update type input if needed
					if (typeInput != null && typeInput.DefaultValue != (object)elemType)
					{
						// Writing the default only when it differs avoids needless changes to the
						// type input on every modification.
						typeInput.DefaultValue = elemType;
					}
				}
				else
				{
					// The array input exists but has no array type yet, so the type input decides.
					// If that is also unset, ports fall back to object and object[].
					Type type = typeInput?.GetValue();
					if (type != null)
					{
						arrType = type.MakeArrayType();
						elemType = type;
					}
					else
					{
						arrType = typeof(object[]);
						elemType = typeof(object);
					}
				}
			}
			else if (typeInput != null)
			{
				Type type = typeInput.GetValue();
				if (type != null)
				{
					arrType = type.MakeArrayType();
					elemType = type;
				}
				else
				{
					arrType = typeof(object[]);
					elemType = typeof(object);
				}
			}
			// Both types stay null only when the node has neither an array input nor a type input;
			// in that case every dynamic port keeps its current type.
			if (arrType != null || elemType != null)
			{
				foreach (var dynInput in dynInputs)
				{
					if (dynInput.IsDynamicArray)
					{
						if (arrType != null)
							dynInput.ChangeType(arrType);
					}
					else if (elemType != null)
					{
						dynInput.ChangeType(elemType);
					}
				}
				foreach (var dynOutput in dynOutputs)
				{
					if (dynOutput.IsDynamicArray)
					{
						if (arrType != null)
							dynOutput.ChangeType(arrType);
					}
					else if (elemType != null)
					{
						dynOutput.ChangeType(elemType);
					}
				}
			}
		}

		InputPort<Array> FindArrayInput() => FindInputPorts<InputPort<Array>>().FirstOrDefault();
		InputPort<Type> FindTypeInput() => FindInputPorts<InputPort<Type>>().FirstOrDefault();
		IEnumerable<DynamicInputPort> FindDynamicInputs() => FindInputPorts<DynamicInputPort>();
		IEnumerable<DynamicOutputPort> FindDynamicOutputs() => FindOutputPorts<DynamicOutputPort>();
		/// <summary>
		/// Filters InputPorts lazily by runtime type, so each Find call re-scans the port list.
		/// </summary>
		IEnumerable<T> FindInputPorts<T>() where T : InputPort
		{
			foreach (var port in InputPorts)
			{
				if (port is T)
					yield return (T)port;
			}
		}
		IEnumerable<T> FindOutputPorts<T>() where T : OutputPort
		{
			foreach (var port in OutputPorts)
			{
				if (port is T)
					yield return (T)port;
			}
		}

	}

}
