/*
 * Provides the abstract base for a node's output port. It holds the output type, the owning node
 * and the names used for connection strings and the editor, keeps the list of input ports linked
 * to it, and builds a cached tooltip. Subclasses supply value access, variable binding, reset, and
 * proxy and tunnel creation. CopyTo uses those binding methods to rebind a copied port's variable
 * inside a target stage. The tooltip text and its format string are generated lazily as a pair and
 * cleared whenever the description changes.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace CytaZa
{
/// <summary>
/// Output port interface for a specific value type.
/// </summary>
public abstract class OutputPort
{
// ========================================================================== //

    protected Type outputType = null;
    /// <summary>
    /// Filled in the constructor from outputType through Type.GetTypeCode, so it always matches the
    /// type given at construction.
    /// </summary>
    protected TypeCode outputTypeCode = TypeCode.Empty;

    // The parent graph node that this output port lives in.
    internal ScriptNode parentNode = null;
    // The index, based on parent node for reflection access.
    internal int portIndex = 0;
    // The name of the output port. 
    internal string fieldName = null;
    // The name of the output port, to be displayed in a GUI editing tool.
    internal string displayName = null;
    
    private string description = null;

    /// <summary>
    /// Stays null while no input port is linked. AddLink creates the list and RemoveLink sets it
    /// back to null when the last link goes, so null means zero links.
    /// </summary>
    protected List<InputPort> linkedInputList = null;

    /// <summary>
    /// tooltip and tooltipFormat are set together by GenerateTooltip and cleared together by
    /// ResetTooltip, so reading either one rebuilds both.
    /// </summary>
    private string tooltip = null;
    private string tooltipFormat = null;

    // ========================================================================== //

    public virtual Type OutputType { get { return outputType; } }
    
    public virtual TypeCode OutputTypeCode { get { return outputTypeCode; } }
    
    public ScriptNode ParentNode { get { return parentNode; } }
    
    public int PortIndex { get { return portIndex; } }

    public string FieldName { get { return fieldName; } }
    
    public string DisplayName { get { return displayName; } }
    
    public string ConnectString { get { return ScriptUtility.GetConnectionString(parentNode, fieldName); } }

    public string Description {
        get { return description; }
        // Clearing the cache here makes the next Tooltip or GetValueTooltip call include the new
        // description.
        internal set {
            description = value;
            ResetTooltip();
        }
    }

    public string Tooltip {
        get {
            if (tooltip == null) GenerateTooltip();
            return tooltip;
        }
    }
    
    public int LinkCount { get { return linkedInputList != null ? linkedInputList.Count : 0; } }

    /// <summary>
    /// Returns null, not an empty sequence, when nothing is linked, so callers that enumerate it
    /// must check for null first.
    /// </summary>
    public IEnumerable<InputPort> Links { get { return linkedInputList; } }

    public virtual bool IsDynamic { get { return false; } }

    public abstract bool HasVariableBound { get; }

    // ========================================================================== //

    public OutputPort(Type outputType)
    {
        this.outputType = outputType;
        this.outputTypeCode = Type.GetTypeCode(outputType);
    }


// ========================================================================== //

    public abstract object GetValue();
    
    public abstract IScriptVariable GetBoundVariable();
    
    public abstract bool SetBoundVariable( IScriptVariable variable );
    
    /// <summary>
    /// Can this be bound to a variable.
    /// </summary>
    /// <param name="variable"></param>
    /// <returns></returns>
    public abstract bool CanBind(IScriptVariable variable);

    public string GetValueString()
    {
        return ScriptUtility.GetValueString(GetValue());
    }

    public string GetValueTooltip()
    {
        if (tooltipFormat == null) GenerateTooltip();
        string valueString = GetValueString();
        // tooltipFormat is the tooltip text with its braces doubled, followed by a "{0}" slot, so
        // only the value string is inserted. For example, the tooltip "Name: A{x}" becomes "Name:
        // A{{x}}\nValue: {0}"; formatted with "5", this gives "Name: A{x}\nValue: 5".
        return string.Format(tooltipFormat, valueString);
    }


    // ========================================================================== //

    /// <summary>
    /// Reset the port down to it's original state (before any assigned values.)
    /// </summary>
    public abstract void SetDefaultValue();

    public abstract void Reset(bool setModified);

    public abstract void ResetValue();
    
    public abstract OutputPort CreateProxy(ScriptStage stage);

    public abstract OutputPort CreateTunnel(ScriptStage stage);

    /// <summary>
    /// Does nothing unless a variable is bound. A local variable is looked up by name in the target
    /// stage, a global one is bound as it is, and any other variable is resolved by library path in
    /// the stage's library. A failed lookup logs an error and leaves the target port unbound.
    /// </summary>
    public virtual void CopyTo(ScriptStage stage, OutputPort port) {
        if (HasVariableBound) {
            IScriptVariable var = GetBoundVariable();
            if (var.IsLocal) {
                IScriptVariable target = stage.FindVariable(var.Name);
                if (target != null) {
                    port.SetBoundVariable(target);
                } else {
                    UnityEngine.Debug.LogErrorFormat(parentNode.LoggingObject,
                        "[CytaZa] Failed to find local variable during output port copy. Output [{0}] variable [{1}]",
                        displayName, var.Name);
                }
            } else if (var.IsGlobal) {
                port.SetBoundVariable(var);
            } else {
                ScriptLibrary lib = stage.Library;
                // The path is built from this node's library, and the lookup then runs against the
                // target stage's library.
                string varPath = ScriptUtility.GetLibraryPath(parentNode.Library, var, false);
                IScriptVariable target = lib.FindVariable(varPath);
                if (target != null) {
                    port.SetBoundVariable(target);
                } else {
                    UnityEngine.Debug.LogErrorFormat(parentNode.LoggingObject,
                        "[CytaZa] Failed to find variable during output port copy. Output [{0}] variable [{1}]",
                        displayName, varPath);
                }
            }
        } 
    }

    public abstract void UpdateTunnelValue();

    internal abstract void ResetInternals();

// ========================================================================== //
    
    
    /// <summary>
    /// Used by other input ports to link to this port
    /// </summary>
    /// <param name="inputPort"></param>
    internal void AddLink(InputPort inputPort)
    {
        if (linkedInputList == null) linkedInputList = new List<InputPort>();
        linkedInputList.Add(inputPort);
    }

    /// <summary>
    /// Removing of an InputPort linked to this port.
    /// </summary>
    /// <param name="inputPort"></param>
    internal void RemoveLink(InputPort inputPort)
    {
        if (linkedInputList != null) {
            linkedInputList.Remove(inputPort);
            // Dropping the empty list keeps the rule that null means no links, which LinkCount and
            // Links rely on.
            if (linkedInputList.Count == 0) {
                linkedInputList = null;
            }
        }
    }

    protected void ClearLinks()
    {
        if (linkedInputList != null) {
            linkedInputList.Clear();
            linkedInputList = null;
        }
    }


    // ========================================================================== //

    protected void ResetTooltip()
    {
        tooltip = null;
        tooltipFormat = null;
    }

    private void GenerateTooltip()
    {
        StringBuilder tooltipSb = new StringBuilder();
        tooltipSb.Append("Name: ");
        tooltipSb.Append(displayName);
        tooltipSb.Append('\n');
        tooltipSb.Append("Type: ");
        tooltipSb.Append(OutputType.FullName);
        if (!string.IsNullOrEmpty(description)) {
            tooltipSb.Append("\nDescription: ");
            tooltipSb.Append(description);
        }
        if (HasVariableBound) {
            IScriptVariable variable = GetBoundVariable();
            tooltipSb.Append("\nBound Variable: ");
            // The library name is added as a prefix only when the variable belongs to a library
            // other than the node's own.
            if (variable.Library != null && variable.Library != parentNode.Library) {
                tooltipSb.Append(variable.Library.Name);
                tooltipSb.Append('.');
            }
            tooltipSb.Append(variable.Name);
        }
        tooltip = tooltipSb.ToString();
        // Braces in the tooltip are doubled so they are not read as format slots. This outer
        // Format turns "{{0}}" into the "{0}" slot that GetValueTooltip fills later.
        tooltipFormat = String.Format("{0}\nValue: {{0}}", tooltip.Replace("{", "{{").Replace("}", "}}"));
    }
}
}
