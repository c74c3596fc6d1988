using System;

namespace CytaZa
{
public class InputTunnelPort<T> : InputPort<T>, IInputLinkedPort
{
    private InputPort<T> linkedPort = null;

    public InputPort<T> LinkedPort { get { return linkedPort; } }

    public override Type InputType { get { return linkedPort.InputType; } }

    public override TypeCode InputTypeCode { get { return linkedPort.InputTypeCode; } }

    public override bool IsDynamic { get { return linkedPort.IsDynamic; } }


    // ========================================================================== //

    public InputTunnelPort(InputPort<T> linkedPort)
        : base(linkedPort.DefaultValue)
    {
        this.linkedPort = linkedPort;
        SetDefaultZeroNull();
    }

    public InputTunnelPort(InputPort<T> linkedPort, T defaultValue)
        : base(defaultValue)
    {
        this.linkedPort = linkedPort;
    }

    
    // ========================================================================== //

    public void UpdateLinkedPort()
    {
        linkedPort.DefaultValue = GetValue();
    }


    // ========================================================================== //

    /// <summary>
    /// Set the variable that this input port will get its input value from. Can be NULL if no input.
    /// </summary>
    /// <param name="variable"></param>
    public override bool SetBoundVariable( IScriptVariable variable )
    {
        System.Diagnostics.Debug.Assert(variable!=null, "InputPort should not be bound to null. Set Default Value instead.");

        if (!IsDynamic && variable is ScriptVariable<T>) {
            Variable = variable as ScriptVariable<T>;
            return true;
        } else if ( variable != null && InputType.IsAssignableFrom(variable.InputType) ) {
            VariableGeneral = variable;
            return true;
        } else if (variable != null && variable is UnknownScriptVariable) {
            // Permit unknown variables to adopt a variable from a universal node as its type.
            UnknownScriptVariable unknownVarSlot = variable as UnknownScriptVariable;
            unknownVarSlot.ChangeInputType(this.InputType);
            VariableGeneral = variable;
            return true;
        } else {
            return false;
        }
    }
    

    /// <summary>
    /// Set the node & output port that the this input port will get its input value from. Can be NULL if no input.
    /// </summary>
    /// <param name="port"></param>
    public override bool SetBoundPort( OutputPort port )
    {
        System.Diagnostics.Debug.Assert(port!=null, "InputPort should not be bound to null. Set Default Value instead.");

        if (!IsDynamic && port is OutputPort<T>) {
            Port = port as OutputPort<T>;
            return true;
        } else if ( port != null && InputType.IsAssignableFrom(port.OutputType) ) {
            PortGeneral = port;
            return true;
        } else {
            return false;
        }
    }


    /// <summary>
    /// Set the default (inline) value/reference of this port.
    /// </summary>
    /// <param name="defaultValue"></param>
    public override void SetDefaultValue( object defaultValue )
    {
        if (defaultValue != null) {
            Type type = defaultValue.GetType();
            if (defaultValue is T && InputType.IsAssignableFrom(type)) {
                DefaultValue = (T)defaultValue;
            } else {
                SetDefaultZeroNull();
            }
        } else {
            SetDefaultZeroNull();
        }
    }

    /// <summary>
    /// Set the default value to 0 or NULL (if Reference Type)
    /// </summary>
    public override void SetDefaultZeroNull()
    {
        object obj = InputType.GetDefaultValue();
        if (obj is T) {
            DefaultValue = (T)obj;
        } else {
            DefaultValue = default(T);
        }
    }

    public override bool CanBind( IScriptVariable variable )
    {
        return linkedPort.CanBind( variable );
    }

    public override bool CanBind( OutputPort port )
    {
        return linkedPort.CanBind( port );
    }
}
}
