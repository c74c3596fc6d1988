using System;
namespace CytaZa
{
// ========================================================================== //
// Input Port Tunnel Types
// ========================================================================== //

/// <summary>
/// An InputPort that acts as a proxy to another input port. It can be set to be
/// dynamically bound to another port at any time.
/// </summary>
public class InputProxyPort<T> : InputPort<T>
{
    private InputPort<T> linkedPort = null;

    public InputPort<T> LinkedPort { get { return linkedPort; } }

    public override ScriptVariable<T> Variable {
        get { return linkedPort.Variable; }
        set { linkedPort.Variable = value; }
    }

    public override IScriptVariable VariableGeneral {
        get { return linkedPort.VariableGeneral; }
        set { linkedPort.VariableGeneral = value; }
    }

    public override OutputPort<T> Port {
        get { return linkedPort.Port; }
        set { linkedPort.Port = value; }
    }

    public override OutputPort PortGeneral {
        get { return linkedPort.PortGeneral; }
        set { linkedPort.PortGeneral = value; }
    }

    public override T DefaultValue {
        get { return linkedPort.DefaultValue; }
        set { linkedPort.DefaultValue = value; }
    }

    public override T OriginalValue { get { return linkedPort.OriginalValue; } }


    // ========================================================================== //

    public override bool HasVariableBound { get { return linkedPort.HasVariableBound; } }

    public override bool HasPortBound { get { return linkedPort.HasPortBound; } }

    public override bool HasDefaultValue { get { return linkedPort.HasDefaultValue; } }

    public override Type InputType { get { return linkedPort.InputType; } }
    
    public override TypeCode InputTypeCode { get { return linkedPort.InputTypeCode; } }

    public override bool IsDynamic { get { return linkedPort.IsDynamic; } }

    // ========================================================================== //

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="linkedPort"></param>
    public InputProxyPort(InputPort<T> linkedPort)
        : base(linkedPort.DefaultValue)
    {
        this.linkedPort = linkedPort;
    }


// ========================================================================== //

    /// <summary>
    /// Get the bound variable of the port.
    /// </summary>
    /// <returns></returns>
    public override IScriptVariable GetBoundVariable()
    {
        return linkedPort.GetBoundVariable();
    }

    /// <summary>
    /// Get the bound output port of the port.
    /// </summary>
    /// <returns></returns>
    public override OutputPort GetBoundPort()
    {
        return linkedPort.GetBoundPort();
    }

    /// <summary>
    /// Get the default value of the port.
    /// </summary>
    /// <returns></returns>
    public override object GetDefaultValue()
    {
        return linkedPort.GetDefaultValue();
    }

    /// <summary>
    /// Set the variable that this input port will get its input value from. Can be NULL if no input.
    /// </summary>
    /// <param name="variable"></param>
    public override bool SetBoundVariable( IScriptVariable variable )
    {
        return linkedPort.SetBoundVariable( variable );
    }
    
    /// <summary>
    /// Set the node & output port that the this input port will get its input value from. Can be NULL if no input.
    /// </summary>
    /// <param name="port"></param>
    public override bool SetBoundPort( OutputPort port )
    {
        return linkedPort.SetBoundPort( port );
    }
    
    /// <summary>
    /// Set the default (inline) value/reference of this port.
    /// </summary>
    /// <param name="defaultValue"></param>
    public override void SetDefaultValue( object defaultValue )
    {
        linkedPort.SetDefaultValue( defaultValue );
    }

    /// <summary>
    /// Set the default value to 0 or NULL (if Reference Type)
    /// </summary>
    public override void SetDefaultZeroNull()
    {
        linkedPort.SetDefaultZeroNull();
    }


    // ========================================================================== //

    /// <summary>
    /// Can this be bound to a variable.
    /// </summary>
    /// <param name="variable"></param>
    /// <returns></returns>
    public override bool CanBind(IScriptVariable variable)
    {
        return linkedPort.CanBind(variable);
    }

    /// <summary>
    /// Can this be bound to a port.
    /// </summary>
    /// <param name="port"></param>
    /// <returns></returns>
    public override bool CanBind(OutputPort port)
    {
        return linkedPort.CanBind(port);
    }


    // ========================================================================== //
    
    public override string ToString()
    {
        return linkedPort.ToString();
    }}
}
