/*
 * A generic node input port that takes its value from a bound script variable, a bound output
 * port, or an inline default value. Each binding setter and the DefaultValue setter first call
 * ResetPort, which clears both bindings, unlinks from output ports and restores originalValue. As
 * a result, at most one source is active. Typed fields hold bindings of exactly type T for direct
 * reads, and the general fields hold every binding; GetValue checks them in that order and falls
 * back to the default. ToString caches a display string and rebuilds it when the name of a
 * referenced variable or object changes. CreateProxy and CreateTunnel build wrapper ports that
 * copy this port's attributes.
 */
using System;
using System.Text;
using System.Diagnostics;

using UnityEngine;

namespace CytaZa
{
/// <summary>
/// Class used for input ports of nodes. The port can be bound to a variable, simple value, or an output port.
/// </summary>
/// <typeparam name="T"></typeparam>
public class InputPort<T> : InputPort
{
    /// <summary>
    /// Fixed by the constructor. ResetPort, ResetToOriginal and IsSetOrNonZero all compare against
    /// it or restore it.
    /// </summary>
    private readonly T originalValue;

// ========================================================================== //

    public virtual ScriptVariable<T> Variable {
        get { return variable; }
        set {
            if (variable != value) {
                // Clearing first removes any port binding and restores the original default, so a
                // variable and a port are never bound together.
                ResetPort();
                // Reset Aux Values
                IsSceneRef = false;
                
                variable = value;
                // Both fields are set, so GetValue takes the typed fast path and HasVariableBound
                // sees the binding. Assigning null leaves the port unbound, with the default reset
                // to originalValue.
                generalVariable = value;
                
                if (parentNode != null) parentNode.SetModifiedInternal();
            }
        }
    }

    public virtual IScriptVariable VariableGeneral {
        get { return generalVariable; }
        set {
            if (generalVariable != value) {
                // An exact ScriptVariable<T> goes through Variable, so the typed field is filled
                // too.
                if (value is ScriptVariable<T>) {
                    Variable = value as ScriptVariable<T>;
                } else {
                    // Other variables are stored only in the general field, and GetValue then
                    // reads them by casting.
                    ResetPort();
                    // Reset Aux Values
                    IsSceneRef = false;

                    generalVariable = value;

                    if (parentNode != null) parentNode.SetModifiedInternal();
                }
            }
        }
    }

    public virtual OutputPort<T> Port {
        get { return port; }
        set {
            if (port != value) {
                ResetPort();
                // Reset Aux Values
                IsSceneRef = false;
                
                port = value;
                generalPort = value;
                if (port != null) {
                    // The output port is told about this link; ResetPort undoes it with RemoveLink
                    // when the binding changes.
                    port.AddLink(this);
                }
                
                if (parentNode != null) parentNode.SetModifiedInternal();
            }
        }
    }

    public virtual OutputPort PortGeneral {
        get { return generalPort; }
        set {
            if (generalPort != value) {
                if (value is OutputPort<T>) {
                    Port = value as OutputPort<T>;
                } else {
                    ResetPort();
                    // Reset Aux Values
                    IsSceneRef = false;

                    generalPort = value;
                    // Non-T ports are linked the same way, so RemoveLink in ResetPort still
                    // reaches them.
                    if (generalPort != null) {
                        generalPort.AddLink(this);
                    }
                    if (parentNode != null) parentNode.SetModifiedInternal();
                }
            }
        }
    }

    public virtual T DefaultValue {
        get { return defaultValue; }
        set {
            // ResetPort runs on every assignment, even with an unchanged value. Setting a default
            // therefore always drops any variable or port binding.
            ResetPort();
            defaultValue = value;
            if (parentNode != null) {
                parentNode.SetModifiedInternal();
            }
        }
    }

    public virtual T OriginalValue { get { return originalValue; } }

    public override bool HasVariableBound { get { return generalVariable != null; } }

    public override bool HasPortBound { get { return generalPort != null; } }

    /// <summary>
    /// True whenever nothing is bound, even if the stored default is null.
    /// </summary>
    public override bool HasDefaultValue { get { return generalVariable == null && generalPort == null; } }

    public override bool CanBeNull {
        // For example, string and class or interface types can be null, but int and struct types
        // cannot.
        get { return (inputTypeCode == TypeCode.String) ||
            (inputTypeCode == TypeCode.Object && (inputType.IsClass || inputType.IsInterface));
        }
    }

    // ========================================================================== //
    
    private ScriptVariable<T> variable = null;
    /// <summary>
    /// Non-null whenever the typed variable field is non-null, because the Variable setter assigns
    /// both fields and ResetPort clears both.
    /// </summary>
    private IScriptVariable generalVariable = null;
    
    private OutputPort<T> port = null;
    private OutputPort generalPort = null;
    
    private T defaultValue = default(T);

    /// <summary>
    /// Together with oldNameValue, this caches ToString output between calls.
    /// </summary>
    private string cachedString = null;
    private string oldNameValue = null;

    // ========================================================================== //

    /// <summary>
    /// Constructor
    /// </summary>
    public InputPort()
    : base(typeof(T))
    {
        originalValue = default(T);
    }

    public InputPort(T defaultValue)
    : base(typeof(T))
    {
        // The starting value also becomes the value that ResetPort and ResetToOriginal restore.
        this.defaultValue = defaultValue;
        originalValue = defaultValue;
    }

    public static implicit operator T(InputPort<T> inputPort)
    {
        // Reading a port as T evaluates its current source; a null port reference throws
        // NullReferenceException.
        return inputPort.GetValue();
    }

    // ========================================================================== //

    /// <summary>
    /// Get the value of the port
    /// </summary>
    /// <returns></returns>
    public T GetValue()
    {
        // Typed bindings are checked first and need no cast. General bindings are read as object
        // and checked with "is T".
        if (variable != null) {
            return variable.Value;
        } else if (port != null) {
            return port.Value;
        } else if (generalVariable != null) {
            object obj = generalVariable.GetValue();
            // A value of another type silently yields default(T). For example, an int port reading
            // a string-valued variable gets 0.
            if (obj is T) return (T)obj;
            else return default(T);
        } else if (generalPort != null) {
            object obj = generalPort.GetValue();
            if (obj is T) return (T)obj;
            else return default(T);
        } else {
            // Used only when no binding of either kind is present.
            return defaultValue;
        }
    }

    /// <summary>
    /// Get the debug string of the value in the port.
    /// </summary>
    /// <returns></returns>
    public override string GetValueString()
    {
        // Formats whatever GetValue currently resolves to, so a bound source is evaluated here
        // too.
        return ScriptUtility.GetValueString(GetValue());
    }


    // ========================================================================== //

    /// <summary>
    /// Get the bound variable of the port.
    /// </summary>
    /// <returns></returns>
    public override IScriptVariable GetBoundVariable()
    {
        // The general field covers both typed and untyped variable bindings.
        return generalVariable;
    }

    /// <summary>
    /// Get the bound output port of the port.
    /// </summary>
    /// <returns></returns>
    public override OutputPort GetBoundPort()
    {
        return generalPort;
    }

    /// <summary>
    /// Get the default value of the port.
    /// </summary>
    /// <returns></returns>
    public override object GetDefaultValue()
    {
        // While a binding is active, this holds originalValue, because binding ran ResetPort.
        return defaultValue;
    }

    /// <summary>
    /// Get the original default value of the port.
    /// </summary>
    /// <returns></returns>
    public override object GetOriginalValue()
    {
        return originalValue;
    }


    // ========================================================================== //

    /// <summary>
    /// Set the variable that this input port will get its input value from. Can be NULL if no input.
    /// </summary>
    /// <param name="variable"></param>
    public override bool SetBoundVariable( IScriptVariable variable )
    {
        System.Diagnostics.Debug.Assert(variable!=null, "InputPort should not be bound to null. Set Default Value instead.");
        
        // An exact ScriptVariable<T> takes the typed path. Assignable types use the general path,
        // and UnknownScriptVariable is retyped to this port's type and then bound.
        if (!IsDynamic && variable is ScriptVariable<T>) {
            Variable = variable as ScriptVariable<T>;
            return true;
        } else if ( variable != null && inputType.IsAssignableFrom(variable.InputType) ) {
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

        // An exact OutputPort<T> takes the typed path; other assignable port types are bound
        // through PortGeneral.
        if (!IsDynamic && port is OutputPort<T>) {
            Port = port as OutputPort<T>;
            return true;
        } else if ( port != null && inputType.IsAssignableFrom(port.OutputType) ) {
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
        // Null or a value of another type becomes default(T). For example, an int port given the
        // string "5" stores 0.
        if ( defaultValue is T ) {
            DefaultValue = (T)defaultValue;
        } else {
            DefaultValue = default(T);
        }
    }

    public override void ResetToOriginal()
    {
        // Like any DefaultValue assignment, this also drops bindings.
        DefaultValue = originalValue;
    }

    /// <summary>
    /// Set the default value to 0 or NULL (if Reference Type)
    /// </summary>
    public override void SetDefaultZeroNull()
    {
        DefaultValue = default(T);
    }


    // ========================================================================== //

    /// <summary>
    /// Can this be bound to a variable.
    /// </summary>
    /// <param name="variable"></param>
    /// <returns></returns>
    public override bool CanBind(IScriptVariable variable)
    {
        // Accepts the exact generic variable type or any variable whose type is assignable to this
        // port's input type.
        return (variable is ScriptVariable<T> || inputType.IsAssignableFrom(variable.InputType));
    }

    /// <summary>
    /// Can this be bound to a port.
    /// </summary>
    /// <param name="port"></param>
    /// <returns></returns>
    public override bool CanBind(OutputPort port)
    {
        return (port is OutputPort<T> || inputType.IsAssignableFrom(port.OutputType));
    }

    /// <summary>
    /// Is this input port set (either has variable, port, default value, or a non-zero original value)
    /// </summary>
    /// <returns></returns>
    public override bool IsSet()
    {
        // For value-type T, the boxed default is never null, so an int port always counts as set.
        return (generalVariable != null || generalPort != null || (object)defaultValue != null);
    }

    /// <summary>
    /// Is this input port set (either has variable, port, default value, or a non-zero original value)
    /// </summary>
    /// <returns></returns>
    public override bool IsSetOrNonZero()
    {
        if (IsSet()) {
            if (HasDefaultValue) {
                // Without a binding, this is true only when the default differs from
                // originalValue. For example, an int port with original 0 returns true for 5 and
                // false for 0.
                return !Equals(defaultValue, originalValue);
            }
            return true;
        }
        return false;
    }

    // ========================================================================== //

    /// <summary>
    /// Create a proxy port that links to this port. Actual values come from this port.
    /// Calls to SetBoundVariable, SetBoundPort, SetDefaultValue will internally call those
    /// functions on this port.
    /// </summary>
    /// <returns></returns>
    public override InputPort CreateProxy(ScriptStage stage, ScriptNode parentNode)
    {
        // The proxy forwards value reads and writes to this port; only its name, description,
        // parent node and attributes are its own.
        InputProxyPort<T> port = new InputProxyPort<T>(this);
        // Copy Input Port Attributes
        port.fieldName = fieldName;
        port.displayName = displayName;
        port.Description = Description;
        port.parentNode = parentNode;
        port.attributes = attributes;
        port.AllowBindings = AllowBindings;
        port.AllowDefaultValue = AllowDefaultValue;
        return port;
    }

    /// <summary>
    /// Creates a tunnel port that gets input from this port. Can be changed after
    /// the tunnel is created. Value gets updated by an external call to UpdateTunnelValue.
    /// </summary>
    /// <returns></returns>
    public override InputPort CreateTunnel(ScriptStage stage, ScriptNode parentNode)
    {
        // The tunnel keeps its own value and pushes it into this port's DefaultValue when
        // UpdateLinkedPort is called.
        InputTunnelPort<T> port = new InputTunnelPort<T>(this);
        // Copy Input Port Attributes
        port.fieldName = fieldName;
        port.displayName = displayName;
        port.Description = Description;
        port.parentNode = parentNode;
        port.attributes = attributes;
        port.AllowBindings = AllowBindings;
        port.AllowDefaultValue = AllowDefaultValue;
        return port;
    }

    /// <summary>
    /// Create a tunnel port that gets input from this port, using the given
    /// value as its default value.
    /// </summary>
    /// <returns></returns>
    public override InputPort CreateTunnel(ScriptStage stage, ScriptNode parentNode, object defaultValue)
    {
        // A value that is not a T falls back to default(T).
        T tunnelDefaultValue = default(T);
        if (defaultValue is T) {
            tunnelDefaultValue = (T)defaultValue;
        }
        InputTunnelPort<T> port = new InputTunnelPort<T>(this, tunnelDefaultValue);
        // Copy Input Port Attributes
        port.fieldName = fieldName;
        port.displayName = displayName;
        port.Description = Description;
        port.parentNode = parentNode;
        port.attributes = attributes;
        return port;
    }


    // ========================================================================== //

    private void ResetPort()
    {
        // The cache is dropped because the displayed source is about to change.
        cachedString = null;
        
        variable = null;
        generalVariable = null;

        if (this.port != null) {
            // Both port fields are unlinked, so neither output port keeps this input in its links.
            this.port.RemoveLink(this);
            this.port = null;
        }
        if (this.generalPort != null) {
            this.generalPort.RemoveLink(this);
            this.generalPort = null;
        }
        // Unbinding leaves the original value in place, not the last inline value.
        defaultValue = originalValue;
        ResetTooltip();
    }


    // ========================================================================== //

    public override string ToString()
    {
        // The cache is rebuilt only when a referenced name differs from the one last seen, because
        // renaming an object does not go through this port's setters.
        if (defaultValue != null) {
            if (defaultValue is UnityEngine.Object) {
                UnityEngine.Object o = defaultValue as UnityEngine.Object;
                // Unity's overloaded equality treats destroyed objects as null, so a destroyed
                // reference clears the cache.
                if (o != null) {
                    if (!String.Equals(o.name, oldNameValue)) {
                        oldNameValue = o.name;
                        cachedString = null;
                    }
                } else {
                    oldNameValue = null;
                    cachedString = null;
                }
            } else if (defaultValue is ScriptFunction) {
                ScriptFunction func = defaultValue as ScriptFunction;
                if (!String.Equals(func.Name, oldNameValue)) {
                    oldNameValue = func.Name;
                    cachedString = null;
                }
            } else if (defaultValue is IScriptVariable) {
                IScriptVariable var = defaultValue as IScriptVariable;
                if (!String.Equals(var.Name, oldNameValue)) {
                    oldNameValue = var.Name;
                    cachedString = null;
                }
            } else if (defaultValue is ScriptActor) {
                ScriptActor actor = defaultValue as ScriptActor;
                if (!String.Equals(actor.Name, oldNameValue)) {
                    oldNameValue = actor.Name;
                    cachedString = null;
                }
            }
        } else if (generalVariable != null) {
             // Renaming a bound variable also changes the display text.
             if (!String.Equals(generalVariable.Name, oldNameValue)) {
                oldNameValue = generalVariable.Name;
                cachedString = null;
            }
        }
        if (cachedString == null)
            cachedString = GenerateString();
        return cachedString;
    }

    private string GenerateString()
    {
        if (HasDefaultValue) {
            if (inputType.IsEnum) {
                // Enum text comes from the parent node's InternalGetEnumString.
                return string.Format("{0}[{1}]", displayName, parentNode.InternalGetEnumString(defaultValue as Enum));

            } else if (defaultValue is string) {
                string str = defaultValue as String;
                // Strings under 16 characters show in full. Longer ones keep 13 characters plus
                // "...", so a 20-character string displays as 16 characters.
                if (str.Length < 16) return string.Format("{0}[{1}]", displayName, str);
                else return string.Format("{0}[{1}...]", displayName, str.Substring(0, 13));
            } else if (defaultValue is char) {
                char c = Convert.ToChar(defaultValue);
                // Control characters are escaped so the label stays on one line, and '\0' shows as
                // empty brackets.
                if (c == '\n') return (displayName + "[\\n]");
                else if (c == '\r') return (displayName + "[\\r]");
                else if (c == '\t') return (displayName + "[\\t]");
                else if (c == '\0') return (displayName + "[]");
                else return (displayName + "[" + defaultValue.ToString() + "]");
            } else if (defaultValue is AnimationCurve) return (displayName + "[~]");
            // Unity Specialized Types
            else if (defaultValue is UnityEngine.Object) {
                // A destroyed or missing Unity object shows empty brackets.
                if (defaultValue as UnityEngine.Object != null)
                    return string.Format("{0}[{1}]", displayName, (defaultValue as UnityEngine.Object).name);
                else return (displayName + "[]");
            } else if (defaultValue is int) {
                // Ints marked with GameObjLayerAttribute show the layer name instead of the
                // number.
                if (this.HasAttribute<GameObjLayerAttribute>())
                    return (displayName + "[" + LayerMask.LayerToName(Convert.ToInt32(defaultValue)) + "]");
                else
                    return (displayName + "[" + defaultValue.ToString() + "]");
            } else if (defaultValue is LayerMask) {
                int mask = (int)(LayerMask)Convert.ChangeType(defaultValue, typeof(LayerMask));
                if (mask == 0) return (displayName + "[None]");
                else {
                    StringBuilder sb = new StringBuilder();
                    // Each set bit from 0 to 31 adds its layer name. For example, mask 5 has bits
                    // 0 and 2 set, so it lists the names of layers 0 and 2, separated by a comma.
                    for (int i = 0; i < 32;++i) {
                        if ((mask & (1 << i)) != 0 ) {
                            if (sb.Length > 0) sb.Append(",");
                            sb.Append(LayerMask.LayerToName(i));
                        }
                    }
                    return (displayName + "[" + sb.ToString() + "]");
                }

            } else if (defaultValue is Color) {
                Color col = (Color)Convert.ChangeType(defaultValue, typeof(Color));
                // Five exact colors get names; others show as #AARRGGBB with alpha first. For
                // example, (r=1, g=0.5, b=0, a=1) gives #FFFF8000, since 0.5×255 rounds to 128
                // (0x80).
                if (col == Color.black) return (displayName + "[Black]");
                else if (col == Color.blue) return (displayName + "[Blue]");
                else if (col == Color.green) return (displayName + "[Green]");
                else if (col == Color.red) return (displayName + "[Red]");
                else if (col == Color.white) return (displayName + "[White]");
                else return (displayName + String.Format("[#{0:X2}{1:X2}{2:X2}{3:X2}]",
                    Mathf.RoundToInt(col.a * 255.0f), 
                    Mathf.RoundToInt(col.r * 255.0f), 
                    Mathf.RoundToInt(col.g * 255.0f),
                    Mathf.RoundToInt(col.b * 255.0f)));
            } else if (defaultValue is Matrix4x4) {
                return (displayName + "[Matrix4x4]");
            }

            // Extra Types
            else if (defaultValue is IScriptVariable) {
                IScriptVariable variable = defaultValue as IScriptVariable;
                if (variable.IsGlobal) {
                    return (displayName + "[" + variable.Name + "]");
                } else {
                    // A local variable from another library is marked with '*'.
                    if (parentNode.Library == variable.Library)
                        return displayName + "[" + variable.Name + "]";
                    else
                        return displayName + "[*" + variable.Name + "]";
                }
            } else if (defaultValue is Type) {
                Type type = defaultValue as Type;
                TypeCode typeCode = Type.GetTypeCode(type);
                // Enums show their type name. Types with a primitive TypeCode, and arrays of such
                // elements, show the short name from ScriptUtility; other types show Type.Name.
                if (type.IsEnum) {
                    return displayName + "[" + type.Name + "]";
                } else if (typeCode != TypeCode.Object) {
                    return displayName + "[" + ScriptUtility.GetVarTypeShortName(type) + "]";
                } else {
                    if (type.IsArray) {
                        Type elT = type.GetElementType();
                        TypeCode elTypeCode = Type.GetTypeCode(elT);
                        if (elTypeCode != TypeCode.Object)
                            return displayName + "[" + ScriptUtility.GetVarTypeShortName(type) + "]";
                    }
                    return displayName + "[" + type.Name + "]";
                }
            } else if (defaultValue == null) {
                // A null scene reference shows "<not_set>" so it is not mistaken for an empty
                // value.
                if (IsSceneRef) return displayName + "[<not_set>]";
                else return displayName + "[]";
            } else {
                return displayName + "[" + defaultValue.ToString() + "]";
            }
        } else if (generalVariable != null) {
            if (generalVariable.IsGlobal) {
                return displayName + "=" + generalVariable.Name;
            } else {
                // A local variable from another library is shown by its LibraryPath rather than
                // its bare name.
                if (parentNode.Library == generalVariable.Library)
                    return displayName + "=" + generalVariable.Name;
                else
                    return displayName + "=" + generalVariable.LibraryPath;
            }
        } else {
            // Port bindings show only the port's display name.
            return displayName;
        }
    }
}
}
