/*
 * An input port whose accepted type is chosen at run time rather than by its generic argument.
 * Values are held as Object, while InputType and InputTypeCode report the current dynamic type.
 * Binding and default-value setters check assignability against that type. ChangeType retypes the
 * port and replaces any binding or inline value that no longer fits with the type's default.
 * CopyTo gives the target port this port's type before the base copy runs.
 */
using System;

namespace CytaZa
{
public class DynamicInputPort : InputPort<Object>
{
    private bool isDynamicArray = false;
    /// <summary>
    /// Starting at Object lets any variable, port or value fit until ChangeType narrows the type.
    /// </summary>
    private Type dynamicType = typeof(Object);
    private TypeCode dynamicTypeCode = TypeCode.Object;

    /// <summary>
    /// Set only by the constructor and only reported here.
    /// </summary>
    public bool IsDynamicArray { get { return isDynamicArray; } }

    public override Type InputType { get { return dynamicType; } }

    public override TypeCode InputTypeCode { get { return dynamicTypeCode; } }

    public override bool IsDynamic { get { return true; } }

    public DynamicInputPort()
    {
        isDynamicArray = false;
    }

    public DynamicInputPort(bool isArray)
    {
        isDynamicArray = isArray;
    }

    
// ========================================================================== //

    public override bool CanBind( IScriptVariable variable )
    {
        // Unlike the base class, the exact ScriptVariable<Object> type is not accepted on its own;
        // only assignability from the variable's type counts.
        return (dynamicType.IsAssignableFrom(variable.InputType));
    }

    public override bool CanBind( OutputPort port )
    {
        return (dynamicType.IsAssignableFrom(port.OutputType));
    }


// ========================================================================== //

    public void ChangeType( Type newType )
    {
        // A null type, or the type already in use, leaves the port unchanged.
        if (newType != null && newType != dynamicType) {
            dynamicType = newType;
            dynamicTypeCode = Type.GetTypeCode(newType);
            ResetTooltip();

            if (VariableGeneral != null) {
                if (!CanBind(VariableGeneral)) {
                    // SetDefaultZeroNull assigns DefaultValue. Its setter runs ResetPort, which
                    // also removes the variable binding that no longer fits.
                    SetDefaultZeroNull();
                }
            } else if (PortGeneral != null) {
                if (!CanBind(PortGeneral)) {
                    SetDefaultZeroNull();
                }
            } else {
                // With no binding, an inline value is cleared when its runtime type is not
                // assignable. A null value is also replaced when the new type is a value type,
                // such as moving from Object with null to int.
                Object value = DefaultValue;
                if (value != null && !dynamicType.IsAssignableFrom(value.GetType())) {
                    // The scene reference is removed before the value is cleared.
                    if (IsSceneRef) {
                        RemoveSceneReference();
                    }
                    SetDefaultZeroNull();
                } else if (value == null && dynamicType.IsValueType) {
                    SetDefaultZeroNull();
                }
            }
        }
    }

    public override bool SetBoundVariable( IScriptVariable variable )
    {
        System.Diagnostics.Debug.Assert(variable!=null, "InputPort should not be bound to null. Set Default Value instead.");

        // The check uses the current dynamic type, not typeof(Object).
        if ( variable != null && dynamicType.IsAssignableFrom(variable.InputType) ) {
            VariableGeneral = variable;
            return true;
        } else if (variable != null && variable is UnknownScriptVariable) {
            // Permit unknown variables to adopt a variable from a universal node as its type.
            UnknownScriptVariable unknownVarSlot = variable as UnknownScriptVariable;
            // The unknown variable is retyped to this port's current type before it is bound.
            unknownVarSlot.ChangeInputType(this.InputType);
            VariableGeneral = variable;
            return true;
        } else {
            return false;
        }
    }

    public override bool SetBoundPort( OutputPort port )
    {
        System.Diagnostics.Debug.Assert(port!=null, "InputPort should not be bound to null. Set Default Value instead.");

        if ( port != null && dynamicType.IsAssignableFrom(port.OutputType) ) {
            PortGeneral = port;
            return true;
        } else {
            return false;
        }
    }

    public override void SetDefaultValue( object defaultValue )
    {
        if (defaultValue != null) {
            Type type = defaultValue.GetType();
            if (dynamicType.IsAssignableFrom(type)) {
                // Only values assignable to the current type are stored; null or unassignable
                // values fall through to the type's default.
                DefaultValue = defaultValue;
            } else {
                SetDefaultZeroNull();
            }
        } else {
            SetDefaultZeroNull();
        }
    }

    public override void SetDefaultZeroNull()
    {
        // GetDefaultValue is asked of the dynamic type, not of Object, so a value-type port gets
        // that type's default rather than null.
        DefaultValue = dynamicType.GetDefaultValue();
    }


// ========================================================================== //

    public override void CopyTo( ScriptStage stage, ScriptNode node, InputPort port )
    {
        DynamicInputPort dynamicPort = port as DynamicInputPort;
        if (dynamicPort != null) {
            // The target is retyped first, so it holds the same type as this port when the base
            // copy runs.
            dynamicPort.ChangeType(dynamicType);
        }
        base.CopyTo(stage, node, port);
    }
}
}
