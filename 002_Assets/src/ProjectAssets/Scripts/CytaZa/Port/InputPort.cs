using System;
using System.Linq;
using System.Text;
using UnityEngine;


namespace CytaZa
{
    /// <summary>
    /// Base class to represent a typed input port on a ScriptNode. It can be bound to variable or output port
    /// but always contains a default value. Default values can still be null reference so not all types it can
    /// contain a value type.
    /// </summary>
    public abstract class InputPort
    {
        /// <summary>
        /// Set only in the constructor. Subclasses can also override InputType and InputTypeCode.
        /// </summary>
        protected System.Type inputType = null;
        /// <summary>
        /// Cached from inputType in the constructor, so the VM can compare type codes without
        /// calling GetTypeCode each time.
        /// </summary>
        protected System.TypeCode inputTypeCode = System.TypeCode.Empty;

        private bool allowBinding = true;
        private bool allowDefaultValue = true;

        // Parent node this port resides on
        internal ScriptNode parentNode = null;

        // Port index
        internal int portIndex = 0;

        // Name of the field of this port. Multiple nodes can have different port display names, but same field name.
        internal string fieldName = null;

        // Field name is a identifier in code, but the display name can be changed
        internal string displayName = null;

        // Some more information about the port and how it works.
        private string description = null;

        // If this port has any attributes applied, this will have them. Null if none.
        internal System.Attribute[] attributes = null;

        // If this port acts as a scene object reference, and the GUID identifying that reference.
        private bool isSceneRef = false;
        /// <summary>
        /// Stays Empty until a scene reference is set on a port whose library is not read-only, or
        /// a GUID is supplied during deserialization.
        /// </summary>
        private System.Guid sceneRefGuid = System.Guid.Empty;

        // Cached tooltip text and the format used for the value tooltip.
        private string tooltip = null;
        /// <summary>
        /// The cached tooltip text with '{' and '}' doubled and a trailing "{0}" placeholder for
        /// the value. Because of this, GetValueTooltip can refresh only the value without
        /// rebuilding the rest.
        /// </summary>
        private string tooltipFormat = null;

        /// <summary>
        /// The type this port is configured to output. Reaching outside this class will need to be casted, but
        /// useful for type matching.
        /// </summary>
        public virtual System.Type InputType { get { return inputType; } }

        /// <summary>
        /// The type code version of the type being held. This is cached to avoid expensive calls to GetTypeCode
        /// within the VM when type checking.
        /// </summary>
        public virtual System.TypeCode InputTypeCode { get { return inputTypeCode; } }

        /// <summary>
        /// True if the value of this port comes from a bound variable.
        /// </summary>
        public abstract bool HasVariableBound { get; }

        /// <summary>
        /// True if the value of this port comes from a bound output port.
        /// </summary>
        public abstract bool HasPortBound { get; }

        /// <summary>
        /// True if the value of this port comes from its default value.
        /// </summary>
        public abstract bool HasDefaultValue { get; }

        /// <summary>
        /// Reference types can safely be null so it doesn't always mean a port wasn't connected
        /// to anything. Where a value of null would ordinarily throw a script exception, this
        /// property will let you know that if the input port was left with null, it was on purpose.
        /// </summary>
        public abstract bool CanBeNull { get; }

        /// <summary>
        /// The ScriptNode this port belongs to.
        /// </summary>
        public ScriptNode ParentNode { get { return parentNode; } }

        /// <summary>
        /// The current index of this port, with 0 being the first port on a node.
        /// </summary>
        public int PortIndex { get { return portIndex; } }

        /// <summary>
        /// The name used for getting it's value/connecting/etc.. Could be overloaded by just the display name (ie. ATan),
        /// or different to the display name for base ports (Detail_Input, Detail_Output).
        /// </summary>
        public string FieldName { get { return fieldName; } }

        /// <summary>
        /// The name of this port as displayed in CytaZa Editor. Could be duplicate to other ports on a different node
        /// or the same port, but it's automated working is determined at a base class level, rather than the port level.
        /// Make sure you also set the field name :)
        /// </summary>
        public string DisplayName { get { return displayName; } }

        /// <summary>
        /// This port's unique connection string without any "Connections." prefix.
        /// </summary>
        public string ConnectString { get { return ScriptUtility.GetConnectionString(parentNode, fieldName); } }

        /// <summary>
        /// Extra details about the port, what it does, etc.
        /// </summary>
        public string Description
        {
            get { return description; }
            internal set
            {
                // The description is part of both cached tooltip strings, so they must be dropped
                // here or they would keep the old text.
                description = value;
                ResetTooltip();
            }
        }

        /// <summary>
        /// When selected in the inspector, this will advise people on the port's current value state, ie. Value, Bound Port, Bound Variable.
        /// Up to each port type to display the Value correctly.
        /// </summary>
        public string Tooltip
        {
            get
            {
                // Built lazily and kept until ResetTooltip. Any value line is captured when the
                // tooltip is generated, so later value changes do not appear here until a reset.
                if (tooltip == null)
                    GenerateTooltip();

                return tooltip;
            }
        }

        /// <summary>
        /// Attributes from the node class that created this object.
        /// </summary>
        public System.Attribute[] Attributes
        {
            get { return attributes; }
        }

        /// <summary>
        /// This port requires a unique value at load/compress operations, and will be written
        /// as connection guid rather than connection path. Set SceneRefGuid using SetSceneReference
        /// which handles read-only and unique GUID requests.
        /// </summary>
        public bool IsSceneRef
        {
            get { return isSceneRef; }
            protected set
            {
                // Acts only on a real change, so the parent node is notified once per transition.
                if (isSceneRef != value)
                {
                    isSceneRef = value;

                    // A port not yet attached to a node still records the flag. The parent's
                    // scene-connection state is only updated once a parent exists.
                    if (parentNode != null)
                    {
                        // Quicker to set it true if a scene ref is being set, and then
                        // only iterate through other ports if it is set to false
                        if (isSceneRef)
                            parentNode.SetHasSceneConnections();
                        else
                            parentNode.RefreshHasSceneConnections();
                    }
                }
            }
        }

        /// <summary>
        /// A unique value for when this port is a scene ref, a unqiue value will be requested on
        /// load and stored when conected, and then re-used at compression/load time.
        /// </summary>
        public System.Guid SceneRefGuid { get { return sceneRefGuid; } }

        /// <summary>
        /// Designates whether this port can be bound by a user (ie. drag-n-drop) or will be contained
        /// within the script as a static value as specified on the definition. Default value on
        /// construction is true.
        /// 
        /// Setting to false will clear any connection data.
        /// </summary>
        public bool AllowBindings
        {
            get { return allowBinding; }
            set
            {
                // Only a change from true to false has side effects. Enabling bindings never
                // touches the current value.
                if (allowBinding != value)
                {
                    allowBinding = value;

                    if (! allowBinding)
                    {
                        // The port is reset to a zero or null default only when it is actually
                        // bound. An unbound port keeps whatever default it already had.
                        if (GetBoundPort() != null || GetBoundVariable() != null)
                            SetDefaultZeroNull();
                    }
                }
            }
        }

        /// <summary>
        /// Designates whether this port can have a default value. Several cases require a node to
        /// be set to null where a default "0" value has been entered. Default value on construction is true.
        /// </summary>
        public bool AllowDefaultValue
        {
            get { return allowDefaultValue; }
            set { allowDefaultValue = value; }
        }

        /// <summary>
        /// Is this port a dynamic array. Short for IsArray && allows the user to edit elements.
        /// </summary>
        public virtual bool IsDynamic { get { return false; } }

        /// <summary>
        /// Is this port an array of values rather than a single value?
        /// </summary>
        public virtual bool IsArray { get { return false; } }


        public InputPort(System.Type inputType)
        {
            this.inputType = inputType;
            // Type.GetTypeCode returns TypeCode.Empty for a null type, Object for non-primitive
            // classes, and the underlying integral code for enums.
            this.inputTypeCode = System.Type.GetTypeCode(inputType);
        }


        /// <summary>
        /// The value that will be gettable from this port. If a variable or port is bound, that will
        /// be used for the output type, otherwise the default value 
        /// </summary>
        public System.Type GetValueType()
        {
            // If bound to a port, that will be the type returned
            OutputPort outputPort = GetBoundPort();

            // The priority here is port, then variable, then default value. GetRawValue checks the
            // variable before the port.
            if (outputPort != null)
                return outputPort.OutputType;
            
            // Or if bound to a variable
            IScriptVariable variable = GetBoundVariable();

            if (variable != null)
                return variable.InputType;
            
            // Or using the port default value
            object defaultValue = GetDefaultValue();

            // A null default gives no type at all, so a reference-type port left null returns null
            // here rather than inputType.
            if (defaultValue != null)
                return defaultValue.GetType();

            // Every check returned null, seems this port has no value at all, odd.
            return null;
        }

        /// <summary>
        /// Returns the value based on priority of the port being bound to a variable, or a port, or
        /// just the identified default value.
        /// </summary>
        public object GetRawValue()
        {
            IScriptVariable variable = GetBoundVariable();
            OutputPort port = GetBoundPort();

            // The priority here is variable, then port, then default value. Both bindings are
            // fetched first, but only one is used.
            if (variable != null)
                return variable.GetValue();

            if (port != null)
                return port.GetValue();

            return GetDefaultValue();
        }


        #region Value Null/Set Checks

        /// <summary>
        /// Returns a string value representing the current value this port contains. Node it
        /// will not return any kind of special identifier for bound variables.
        /// </summary>
        public abstract string GetValueString();

        /// <summary>
        /// An abstract implementation of GetValueString with extra information such as bound types,
        /// variables, raw data, etc.
        /// </summary>
        public string GetValueTooltip()
        {
            // Also fills tooltip as a side effect, because GenerateTooltip sets both cached
            // strings together.
            if (tooltipFormat == null)
                GenerateTooltip();

            string portValue = GetValueString();

            // Cached format is a per-port basis
            return string.Format(tooltipFormat, portValue);
        }

        /// <summary>
        /// Call this whenever a name, description or binding changes, since both cached strings
        /// depend on them.
        /// </summary>
        protected void ResetTooltip()
        {
            tooltip = null;
            tooltipFormat = null;
        }

        private void GenerateTooltip()
        {
            // Determine unique tooltip from core properties, that change occassionaly when connections/values are changed
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.Append("Name: ");
            sb.Append(displayName);

            sb.Append('\n');
            sb.Append("Type: ");
            sb.Append(this.InputType.FullName);

            if (!string.IsNullOrEmpty(description))
            {
                sb.Append("\nDescription: ");
                sb.Append(description);
            }

            if (this.HasPortBound)
            {
                OutputPort port = GetBoundPort();
                sb.Append("\nBound Port: ");
                sb.Append(port.displayName);
            }
            else if (this.HasVariableBound)
            {
                IScriptVariable variable = GetBoundVariable();
                sb.Append("\nBound Variable: ");

                // Path of variables only needed for library functions
                if (variable.Library != null && variable.Library != parentNode.Library)
                {
                    sb.Append(variable.Library.Name);
                    sb.Append('.');
                }

                sb.Append(variable.Name);
            }

            // This will only alert a small change in the value itself (hence the format for value) without
            // rebuilding the entire method if only the value needs to change
            tooltipFormat = string.Format("{0}\nValue: {{0}}", sb.ToString().Replace("{", "{{").Replace("}", "}}"));

            // Tooltip shows a value line only when the default value is in use, while
            // GetValueTooltip always adds one.
            if (this.HasDefaultValue)
            {
                sb.Append("\nValue: ");
                sb.Append(GetValueString());
            }

            tooltip = sb.ToString();
        }


        /// <summary>
        /// Safely obtains the bound value as an object so we can do null reference checks, in a format
        /// that is guaranteed to have options to cast it to your relevant type (ie. object).
        /// 
        /// Will return an object even if it's a value type, except if the value is not set at all.
        /// </summary>
        public abstract object GetOriginalValue();

        /// <summary>
        /// Will return true if the port has any kind of reference provided to the object. Either from
        /// a variable, a bound port or a default value. It doesn't check if the value references an uninitialized
        /// object, just ensures the reference isn't null.
        /// 
        /// If you're doing a null check within a script, it's more likely that you really want to use IsSetOrNonZero
        /// instead.
        /// </summary>
        public abstract bool IsSet();

        /// <summary>
        /// Will return true if the port has any kind of reference provided to the object. Either from a variable,
        /// a bound port or a default value. Additional check if the value references an uninitialized object, or a
        /// value type of 0.
        /// </summary>
        public abstract bool IsSetOrNonZero();


        /// <summary>
        /// Post-compress, the variable link will be lost, so this doubles as an accessor
        /// within the VM for speed.
        /// </summary>
        public abstract IScriptVariable GetBoundVariable();

        /// <summary>
        /// Post-compress, the port link will be changed over to direct indexes, so this doubles
        /// as an accessor within the VM for speed.
        /// </summary>
        public abstract OutputPort GetBoundPort();

        /// <summary>
        /// Even if a port is bound to a variable or port, it will still have a default value that
        /// is accessible as part of the base class.
        /// </summary>
        public abstract object GetDefaultValue();


        /// <summary>
        /// Alternative to CopyTo for variables and ports, where a default value is just a data-only
        /// type so can be copied across.
        /// </summary>
        public virtual void CopyTo(ScriptStage stage, ScriptNode node, InputPort port)
        {
            // Port
            if (HasPortBound)
            {
                // Since ports are part of the same node, and that will be
                // copied, we need to pass back the stage for it to
                OutputPort outputPort = GetBoundPort();
                // The lookup in the target stage goes by connection string and type, not by object
                // identity, because the bound port belongs to the source stage.
                string portPath = outputPort.ConnectString;

                OutputPort foundPort = stage.FindOutputPort(portPath, outputPort.OutputType);

                // It's possible the port being bound to hasn't been copied
                // yet (ie. lower in the iteration than this node), in which
                // case we can't resolve the port being bound yet.
                if (foundPort != null)
                {
                    port.SetBoundPort(foundPort);
                }
                else
                {
                    // The path is recorded so the binding can be resolved after the owning node
                    // has been copied.
                    node.AddLateBinding(port, portPath);
                }
            }

            // Variable
            else if (HasVariableBound)
            {
                IScriptVariable myVariable = GetBoundVariable();

                // Different names are used for identification
                if (myVariable.IsLocal)
                {
                    // Local variables are matched by plain name within the stage. If the lookup
                    // fails, an error is logged and the target port is left unbound.
                    IScriptVariable updatedPortVariable = stage.FindVariable(myVariable.Name);

                    if (updatedPortVariable != null)
                    {
                        port.SetBoundVariable(updatedPortVariable);
                    }
                    else
                    {
                        Debug.LogErrorFormat(parentNode.LoggingObject,
                            "[CytaZa] Failed to find local variable during input port copy. Input [{0}] variable [{1}]",
                            this.displayName, myVariable.Name);
                    }
                }
                else if (myVariable.IsGlobal)
                {
                    // These will be the same instance of the variable, since it's
                    // shared
                    port.SetBoundVariable(myVariable);
                }
                else
                {
                    // A library variable, can be rebound since the library
                    // will already be an unique instance for the stage
                    ScriptLibrary library = stage.Library;

                    // This will get a full library path, even from base libraries
                    string fullVariablePath = ScriptUtility.GetLibraryPath(parentNode.Library, myVariable, false);
                    // Library variables are looked up by full path in the stage's own library
                    // instance, so the copy binds to that stage's variable and not the source's.
                    IScriptVariable updatedPortVariable = library.FindVariable(fullVariablePath);

                    if (updatedPortVariable != null)
                    {
                        port.SetBoundVariable(updatedPortVariable);
                    }
                    else
                    {
                        Debug.LogErrorFormat(parentNode.LoggingObject,
                            "[CytaZa] Failed to find variable during input port copy. Input [{0}] variable [{1}]",
                            this.displayName, fullVariablePath);
                    }
                }
            }

            // Default value
            else
            {
                object portDefaultValue = GetDefaultValue();

                // Defaults that reference variables, functions or actors are remapped into the
                // target stage. Any other default value is passed to SetDefaultValue as it is.
                if (portDefaultValue is IScriptVariable)
                {
                    IScriptVariable variable = portDefaultValue as IScriptVariable;

                    if (variable.IsLocal)
                    {
                        // When the lookup fails, the new default becomes null after the error is
                        // logged.
                        portDefaultValue = stage.FindVariable(variable.Name);

                        if (portDefaultValue == null)
                        {
                            Debug.LogErrorFormat(parentNode.LoggingObject,
                                "[CytaZa] Failed to find local variable during input port copy. Input [{0}] variable [{1}]",
                                this.displayName, variable.Name);
                        }
                    }
                    else if (variable.IsGlobal)
                    {
                        // Singleton between stages
                        // do nothing
                    }
                    else
                    {
                        ScriptLibrary library = stage.Library;

                        // This will get a full library path, even from base libraries
                        string fullVariablePath = ScriptUtility.GetLibraryPath(parentNode.Library, variable, false);
                        portDefaultValue = library.FindVariable(fullVariablePath);

                        if (portDefaultValue == null)
                        {
                            Debug.LogErrorFormat(parentNode.LoggingObject,
                                "[CytaZa] Failed to find variable during input port copy. Input [{0}] variable [{1}]",
                                this.displayName, fullVariablePath);
                        }
                    }
                }
                else if (portDefaultValue is ScriptFunction)
                {
                    ScriptFunction function = portDefaultValue as ScriptFunction;

                    // This will get a full library path, even from base libraries
                    string fullFunctionPath = ScriptUtility.GetLibraryPath(parentNode.Library, function, false);
                    // On failure the copied default is null, just as with the variable lookups
                    // above.
                    portDefaultValue = stage.Library.FindFunction(fullFunctionPath);

                    if (portDefaultValue == null)
                    {
                        Debug.LogErrorFormat(parentNode.LoggingObject,
                            "[CytaZa] Failed to find function during input port copy. Input [{0}] function [{1}]",
                            this.displayName, fullFunctionPath);
                    }
                }
                else if (portDefaultValue is ScriptActor)
                {
                    ScriptActor actor = portDefaultValue as ScriptActor;

                    // This could be null for libraries loaded directly, or since there's
                    // no reason for a library to reference actors (at this point)
                    if (stage.Script != null)
                    {
                        // Actors are matched by name on the stage's script. A blueprint with no
                        // actor of that name leaves the default null.
                        portDefaultValue = stage.Script.FindActor(actor.Name);

                        // This will occur if the script is compiled, but no actor exists from the blueprint
                        if (portDefaultValue == null)
                        {
                            Debug.LogErrorFormat(parentNode.LoggingObject,
                                "[CytaZa] Failed to find actor during input port copy. Input [{0}] actor [{1}]",
                                this.displayName, actor.Name);
                        }
                    }
                    else
                    {
                        // Logically should never happen
                        portDefaultValue = null;

                        Debug.LogErrorFormat(parentNode.LoggingObject,
                            "[CytaZa] Unable to find actor where there is no parent script! Function name: {0}",
                            stage.Function.Name);
                    }
                }

                // This isn't using IObjectNullable to call ResetToOriginal because those object
                // values may need to be updated, not just reset in their new state.
                port.SetDefaultValue(portDefaultValue);
            }
        }

        #endregion


        #region Lazy Loading

        /// <summary>
        /// On compress, remove connection GUID from editor.
        /// </summary>
        internal void RemoveSceneReference()
        {
            if (IsSceneRef)
            {
                // The flag is cleared first so the parent node re-scans its ports for remaining
                // scene connections.
                IsSceneRef = false;

                // The GUID is released to ScriptManager only for writable libraries, which are the
                // only ones that request one in SetSceneReference. It is cleared either way.
                if (!parentNode.Library.IsReadOnly)
                    ScriptManager.ReleaseSceneReferenceGUID(sceneRefGuid);

                sceneRefGuid = System.Guid.Empty;
            }
        }

        /// <summary>
        /// When a connection/default value is made to a new scene object reference; it basically
        /// locks the connection in until it can't safely be changed (in case of referencing scene objects).
        /// This is also used on deserialization.
        /// </summary>
        internal void SetSceneReference()
        {
            // This does nothing if the port is already a scene reference, so an existing GUID is
            // never replaced.
            if (!IsSceneRef)
            {
                IsSceneRef = true;

                // For a read-only library the flag is set, but the GUID is left unchanged and no
                // new one is requested.
                if (!parentNode.Library.IsReadOnly)
                    sceneRefGuid = ScriptManager.GetNewSceneRefGUID();
            }
        }

        /// <summary>
        /// When a connection/default value is made to a new scene object reference; it basically
        /// locks the connection in until it can't safely be changed (in case of referencing scene objects).
        /// 
        /// This version allows to the guid to specified, though is only used on deseralization
        /// as a last attempt to restore the port to a known scene reference GUID.
        /// </summary>
        internal void SetSceneReference(System.Guid refGuid)
        {
            if (!IsSceneRef)
            {
                IsSceneRef = true;

                // Last attempt to re-use the same GUID (by the user),
                // also ensures old GUIDs can't be accidentally used.
                if (refGuid != System.Guid.Empty)
                {
                    // A read-only library keeps the supplied GUID without registering it. A
                    // writable library keeps it only if RegisterSceneReferenceGUID returns true,
                    // and otherwise gets a new GUID.
                    sceneRefGuid = parentNode.Library.IsReadOnly || ScriptManager.RegisterSceneReferenceGUID(refGuid) ?
                        refGuid : ScriptManager.GetNewSceneRefGUID();
                }
                else
                {
                    // With an Empty GUID this behaves the same as the parameterless overload.
                    if (!parentNode.Library.IsReadOnly)
                        sceneRefGuid = ScriptManager.GetNewSceneRefGUID();
                }
            }
        }

        #endregion


        /// <summary>
        /// Returns the first attribute of the given type applied to this port, or null if none.
        /// </summary>
        public T GetAttribute<T>() where T : System.Attribute
        {
            // Returns the first match in array order. The "is" test also matches subclasses of T.
            if (attributes != null)
            {
                for (int i = 0; i < attributes.Length; i++)
                {
                    if (attributes[i] is T)
                    {
                        return attributes[i] as T;
                    }
                }
            }

            // default(T) is null, since T is constrained to a reference type.
            return default(T);
        }

        /// <summary>
        /// Test if the ports has an attribute type, without attempting to return it.
        /// </summary>
        public bool HasAttribute<T>() where T : System.Attribute
        {
            if (attributes != null)
            {
                for (int i = 0; i < attributes.Length; i++)
                {
                    if (attributes[i] is T)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        // Sets the default value to zero or null
        public abstract void SetDefaultZeroNull();

        // Can value from variable be bound
        public abstract bool CanBind(IScriptVariable variable);

        // Can value from port be bound
        public abstract bool CanBind(OutputPort port);

        // Binds a variable to this port
        public abstract bool SetBoundVariable(IScriptVariable variable);

        // Resets the port to its original value
        public abstract void ResetToOriginal();

        // Allows node ports to be duplicated
        public abstract InputPort CreateProxy(ScriptStage stage, ScriptNode parentNode);

        // Binds an output port to this port
        public abstract bool SetBoundPort(OutputPort port);

        // The default value, not any linked variable or port
        public abstract void SetDefaultValue(object defaultValue);

        // Creates a tunnel port for the given stage and node
        public abstract InputPort CreateTunnel(ScriptStage stage, ScriptNode parentNode);
        /// <summary>
        /// Same as the overload above, but the tunnel starts with the given default value.
        /// </summary>
        public abstract InputPort CreateTunnel(ScriptStage stage, ScriptNode parentNode, object defaultValue);
    }
}
