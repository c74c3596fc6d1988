/*
 * Builds the common behaviour of script graph nodes. Ports are found by reflection over the node's
 * fields plus the nodes added by virtual hooks, and are cached together in lazily filled arrays.
 * Parse reads a "key=value" block, creates the named node class or an unknown action/event, then
 * applies properties and ports in two passes around OnModified. Connections to other nodes'
 * outputs are queued as late bindings until LateBindings resolves them against the stage.
 * Serialize writes the same block back in a fixed order that Parse depends on. Edits notify the
 * stage and its script or library unless ignoreModifications is set, and removal notifications
 * clear inputs that point at deleted nodes, actors, variables or functions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// The base of every script node. Ports are the [ScriptPort] fields of the node class and its bases
    /// (and the extra ports a node gathers), properties its [ScriptProperty] fields. A node is read from and
    /// written to a script file as a block of "key=value" lines between "{" and "}".
    /// </summary>
    public abstract class ScriptNode : IErrorEvaluated
    {
        #region Class definitions.
        /// <summary>
        /// Bit flags, so values combine with "|". For example, AllowOnlyOne | Resizable is 1 | 16 =
        /// 17. The constructor fills them per node class, and CopyTo copies them to copies.
        /// </summary>
        [Flags]
        public enum NodeFlags
        {
            None = 0,
            AllowOnlyOne = 1 << 0,
            ExtraPorts = 1 << 1,
            IsDynamic = 1 << 2,
            HideOnFinishedTrigger = 1 << 3,
            Resizable = 1 << 4,
            HiddenInEditor = 1 << 5,
            DontKeepHistory = 1 << 6,
            AnyError = 1 << 7,
        }

        /// <summary>An input port a node adds beside its field ports.</summary>
        public sealed class ExtraInputPort
        {
            public readonly InputPort port;
            public readonly string displayName;
            public readonly string description;
            public readonly string fieldName;
            /// <summary>
            /// May be null, in which case CollectPorts keeps the port's current attributes instead
            /// of replacing them.
            /// </summary>
            public readonly Attribute[] attributes;

            public ExtraInputPort(InputPort port, string displayName, string description, string fieldName, Attribute[] attributes = null)
            {
                this.port = port;
                this.displayName = displayName;
                this.description = description;
                this.fieldName = fieldName;
                this.attributes = attributes;
            }
        }

        /// <summary>An output port a node adds beside its field ports.</summary>
        public sealed class ExtraOutputPort
        {
            public readonly OutputPort port;
            public readonly string displayName;
            public readonly string description;
            public readonly string fieldName;

            public ExtraOutputPort(OutputPort port, string displayName, string description, string fieldName)
            {
                this.port = port;
                this.displayName = displayName;
                this.description = description;
                this.fieldName = fieldName;
            }
        }

        /// <summary>A trigger port a node adds beside its field ports.</summary>
        public sealed class ExtraTriggerPort
        {
            public readonly TriggerPort port;
            public readonly string displayName;
            public readonly string description;
            public readonly string fieldName;

            public ExtraTriggerPort(TriggerPort port, string displayName, string description, string fieldName)
            {
                this.port = port;
                this.displayName = displayName;
                this.description = description;
                this.fieldName = fieldName;
            }
        }

        /// <summary>
        /// Pairs an input port with the connection text read from the file, kept until the stage
        /// can find the output that text names.
        /// </summary>
        private struct LateBinding
        {
            public InputPort port;
            public string connectString;
        }
        #endregion

        #region Private variables.
        private ScriptStage stage = null;
        private ulong id = 0UL;
        private NodeFlags flags;
        private Vector2 position = Vector2.zero;
        /// <summary>
        /// Null means "not computed yet": NodeName fills it from the node path on first use.
        /// SetCachedName and CopyExtraNodeInfo can set it directly.
        /// </summary>
        private string cachedName = null;
        private bool hasBreakpoint = false;
        /// <summary>
        /// While true, SetModifiedInternal and SetModified return at once. Parse and CopyTo raise
        /// it around their port writes so loading or copying does not mark the stage edited.
        /// </summary>
        private bool ignoreModifications = false;
        /// <summary>
        /// Recomputed from the inputs by RefreshHasSceneConnections. While false,
        /// RefreshSceneReferences skips the node entirely.
        /// </summary>
        private bool hasSceneConnections = false;

        /// <summary>
        /// All port arrays stay null until first read. Any accessor then calls CollectPorts, which
        /// fills all seven arrays (including propertyFields) in one pass, so they always describe
        /// the same gathering.
        /// </summary>
        private InputPort[] inputPorts = null;
        private OutputPort[] outputPorts = null;
        private TriggerPort[] triggerPorts = null;
        private InputPort[] visibleInputPorts = null;
        private OutputPort[] visibleOutputPorts = null;
        private TriggerPort[] visibleTriggerPorts = null;
        /// <summary>
        /// Fields the collector returned without a port attribute; these are read, written and
        /// copied as plain properties.
        /// </summary>
        private ScriptPortCollector.PortField[] propertyFields = null;

        /// <summary>
        /// Null when nothing is pending. LateBindings rebuilds it only with the entries it could
        /// not resolve.
        /// </summary>
        private List<LateBinding> lateBindings = null;
        // Output-to-variable bindings made again once the inputs are bound, as the output's type can follow them.
        private List<KeyValuePair<string, Action<OutputPort>>> lateOutputBindings = null;
        #endregion

        #region Public properties.
        public ulong ID { get { return id; } }
        public ScriptStage Stage { get { return stage; } internal set { stage = value; } }
        public ScriptLibrary Library { get { return stage != null ? stage.Library : null; } }
        public Script LinkedScript { get { return stage != null ? stage.LinkedScript : null; } }
        public IScriptExecutor LinkedExecutor { get { return LinkedScript; } }
        public NodeFlags Flags { get { return flags; } protected set { flags = value; } }
        public Vector2 Position { get { return position; } }
        public bool HasBreakpoint { get { return hasBreakpoint; } set { hasBreakpoint = value; } }
        /// <summary>
        /// Reference comparison: true only for this exact instance, not for a copy of the node.
        /// </summary>
        public bool ActiveBreakpoint { get { return ScriptDebugger.ActiveBreakpointNode == this; } }
        public bool HasSceneConnections { get { return hasSceneConnections; } }
        /// <summary>
        /// Stays true after a LateBindings pass if any input's connection text still named no
        /// output in the stage.
        /// </summary>
        internal bool HasUnresolvedBinds { get { return lateBindings != null && lateBindings.Count > 0; } }

        /// <summary>The name shown for the node: the last part of its node path, or the name the node set.</summary>
        public string NodeName
        {
            get
            {
                // Computed once. For example, a node path "Math/Add" gives "Add". A path with no
                // '/' gives LastIndexOf -1 + 1 = 0, so the whole path. A missing or empty path
                // falls back to the class name.
                if (cachedName == null)
                {
                    ScriptNodeAttribute attribute = ScriptTypeRegister.GetNodeAttribute(GetType());
                    string path = attribute != null ? attribute.NodePath : null;
                    cachedName = !string.IsNullOrEmpty(path) ? path.Substring(path.LastIndexOf('/') + 1) : GetType().Name;
                }
                return cachedName;
            }
        }

        public string SourcePath
        {
            // For example, a node with no stage and ID 0 named "Add" gives "? > Add (ID: 0)"; used
            // in logged errors and warnings.
            get { return string.Format("{0} > {1} (ID: {2})", stage != null ? stage.SourcePath : "?", NodeName, id); }
        }

        public virtual float NodeWidth { get { return 120.0f; } }
        public virtual Color Color { get { return Color.white; } }
        public virtual Color BackgroundColor { get { return Color.white; } }

        /// <summary>
        /// Reading any of these triggers the same CollectPorts, so the first access on a fresh node
        /// also wires every port's parent, name and index.
        /// </summary>
        public InputPort[] InputPorts { get { if (inputPorts == null) CollectPorts(); return inputPorts; } }
        public OutputPort[] OutputPorts { get { if (outputPorts == null) CollectPorts(); return outputPorts; } }
        public TriggerPort[] TriggerPorts { get { if (triggerPorts == null) CollectPorts(); return triggerPorts; } }
        /// <summary>
        /// Virtual, so a subclass can narrow what counts as visible; ResetOutputPortValues clears
        /// only what VisibleOutputPorts returns.
        /// </summary>
        public virtual InputPort[] VisibleInputPorts { get { if (visibleInputPorts == null) CollectPorts(); return visibleInputPorts; } }
        public virtual OutputPort[] VisibleOutputPorts { get { if (visibleOutputPorts == null) CollectPorts(); return visibleOutputPorts; } }
        public virtual TriggerPort[] VisibleTriggerPorts { get { if (visibleTriggerPorts == null) CollectPorts(); return visibleTriggerPorts; } }
        #endregion

        #region Protected properties.
        /// <summary>The type name written into the script file.</summary>
        protected virtual string NodeTypeString { get { return GetType().FullName; } }
        /// <summary>
        /// When true, the public EvaluateErrors and EvaluateWarnings report nothing without running
        /// the per-port checks.
        /// </summary>
        protected virtual bool IgnoreErrorsAndWarnings { get { return false; } }
        /// <summary>An unknown node keeps the values of its ports as the text it read.</summary>
        private bool KeepsRawValues { get { return this is UnknownScriptAction || this is UnknownScriptEvent; } }
        internal UnityEngine.Object LoggingObject { get { return stage != null ? stage.LoggingObject : null; } }
        #endregion

        protected ScriptNode()
        {
            // Flags come from the type register per class. Parse never changes them, but CopyTo
            // overwrites the copy's flags with the source's.
            flags = ScriptTypeRegister.GetNodeFlags(GetType());
        }

        #region Ports.
        /// <summary>Gathers the field ports and the extra ports, and wires them to this node.</summary>
        private void CollectPorts()
        {
            List<InputPort> inputs = new List<InputPort>();
            List<OutputPort> outputs = new List<OutputPort>();
            List<TriggerPort> triggers = new List<TriggerPort>();
            List<InputPort> visibleInputs = new List<InputPort>();
            List<OutputPort> visibleOutputs = new List<OutputPort>();
            List<TriggerPort> visibleTriggers = new List<TriggerPort>();
            List<ScriptPortCollector.PortField> properties = new List<ScriptPortCollector.PortField>();

            // The collector's order decides port order and therefore each port's portIndex.
            ScriptPortCollector.PortField[] fields = ScriptPortCollector.CollectPorts(GetType());
            for (int i = 0; i < fields.Length; i++)
            {
                ScriptPortCollector.PortField field = fields[i];
                // A field without a port attribute is taken as a property and kept for parsing,
                // serializing and copying.
                if (field.portAttribute == null)
                {
                    properties.Add(field);
                    continue;
                }

                // The port object is the field's current value. A field holding null or a non-port
                // type matches none of the branches below and yields no port.
                object value = field.fieldInfo.GetValue(this);
                // An attribute without a name shows the field name instead.
                string displayName = field.portAttribute.Name ?? field.fieldInfo.Name;
                bool visible = field.portAttribute.IsVisible;
                // Inherited attributes are included (the "true" argument). The object array is
                // cast element by element to Attribute for the port.
                Attribute[] attributes = Array.ConvertAll(field.fieldInfo.GetCustomAttributes(true), a => (Attribute)a);

                if (value is InputPort)
                {
                    InputPort port = (InputPort)value;
                    // The index is taken before Add, so it is the position in the full input
                    // array, not the visible one. The third input gets 2 even if the first is
                    // hidden.
                    WireInput(port, field.fieldInfo.Name, displayName, field.portAttribute.Description, attributes, inputs.Count);
                    inputs.Add(port);
                    // Hidden ports still go into the full arrays, so they are parsed, serialized
                    // and bound like any other.
                    if (visible) visibleInputs.Add(port);
                }
                else if (value is OutputPort)
                {
                    OutputPort port = (OutputPort)value;
                    WireOutput(port, field.fieldInfo.Name, displayName, field.portAttribute.Description, outputs.Count);
                    outputs.Add(port);
                    if (visible) visibleOutputs.Add(port);
                }
                else if (value is TriggerPort)
                {
                    TriggerPort port = (TriggerPort)value;
                    WireTrigger(port, field.fieldInfo.Name, displayName, field.portAttribute.Description, triggers.Count);
                    triggers.Add(port);
                    if (visible) visibleTriggers.Add(port);
                }
            }

            // Extra ports follow all field ports in index order and are always visible.
            ExtraInputPort[] extraInputs = GatherExtraInputPorts();
            if (extraInputs != null)
            {
                for (int i = 0; i < extraInputs.Length; i++)
                {
                    // A null entry, or one with no port, is skipped without using up an index.
                    if (extraInputs[i] == null || extraInputs[i].port == null) continue;
                    InputPort port = extraInputs[i].port;
                    WireInput(port, extraInputs[i].fieldName, extraInputs[i].displayName, extraInputs[i].description,
                        extraInputs[i].attributes ?? port.attributes, inputs.Count);
                    inputs.Add(port);
                    visibleInputs.Add(port);
                }
            }

            ExtraOutputPort[] extraOutputs = GatherExtraOutputPorts();
            if (extraOutputs != null)
            {
                for (int i = 0; i < extraOutputs.Length; i++)
                {
                    if (extraOutputs[i] == null || extraOutputs[i].port == null) continue;
                    OutputPort port = extraOutputs[i].port;
                    WireOutput(port, extraOutputs[i].fieldName, extraOutputs[i].displayName, extraOutputs[i].description, outputs.Count);
                    outputs.Add(port);
                    visibleOutputs.Add(port);
                }
            }

            ExtraTriggerPort[] extraTriggers = GatherExtraTriggerPorts();
            if (extraTriggers != null)
            {
                for (int i = 0; i < extraTriggers.Length; i++)
                {
                    if (extraTriggers[i] == null || extraTriggers[i].port == null) continue;
                    TriggerPort port = extraTriggers[i].port;
                    WireTrigger(port, extraTriggers[i].fieldName, extraTriggers[i].displayName, extraTriggers[i].description, triggers.Count);
                    triggers.Add(port);
                    visibleTriggers.Add(port);
                }
            }

            // All arrays are replaced together, so the next accessor call does not gather again.
            inputPorts = inputs.ToArray();
            outputPorts = outputs.ToArray();
            triggerPorts = triggers.ToArray();
            visibleInputPorts = visibleInputs.ToArray();
            visibleOutputPorts = visibleOutputs.ToArray();
            visibleTriggerPorts = visibleTriggers.ToArray();
            propertyFields = properties.ToArray();
        }

        /// <summary>
        /// Only inputs take attributes; outputs and triggers receive name, description, parent and
        /// index only.
        /// </summary>
        private void WireInput(InputPort port, string fieldName, string displayName, string description, Attribute[] attributes, int index)
        {
            port.parentNode = this;
            port.fieldName = fieldName;
            port.displayName = displayName ?? fieldName;
            port.Description = description;
            port.attributes = attributes;
            port.portIndex = index;
        }

        private void WireOutput(OutputPort port, string fieldName, string displayName, string description, int index)
        {
            port.parentNode = this;
            port.fieldName = fieldName;
            port.displayName = displayName ?? fieldName;
            port.Description = description;
            port.portIndex = index;
        }

        private void WireTrigger(TriggerPort port, string fieldName, string displayName, string description, int index)
        {
            port.parentNode = this;
            port.fieldName = fieldName;
            port.displayName = displayName ?? fieldName;
            port.description = description;
            port.portIndex = index;
        }

        /// <summary>Drops the gathered ports so that they (and the extra ports) are gathered again.</summary>
        protected void ResetPorts()
        {
            inputPorts = null;
            outputPorts = null;
            triggerPorts = null;
            visibleInputPorts = null;
            visibleOutputPorts = null;
            visibleTriggerPorts = null;
            // Gathers again at once rather than on next access; CreateUnknownNode depends on this
            // right after handing over its ports.
            CollectPorts();
        }

        protected virtual ExtraInputPort[] GatherExtraInputPorts() { return null; }
        protected virtual ExtraOutputPort[] GatherExtraOutputPorts() { return null; }
        protected virtual ExtraTriggerPort[] GatherExtraTriggerPorts() { return null; }
        /// <summary>
        /// CreateUnknownNode passes the ports it built from the file here before ResetPorts; the
        /// base ignores them, so only overriding nodes keep them.
        /// </summary>
        protected virtual void SetUnknownNodePorts(ExtraInputPort[] extraInputs, ExtraOutputPort[] extraOutputs, ExtraTriggerPort[] extraTriggers) { }

        /// <summary>
        /// Matches on the field name, not the display name, with an exact comparison, and returns
        /// the first match or null.
        /// </summary>
        public InputPort FindInputPort(string portName)
        {
            InputPort[] ports = InputPorts;
            for (int i = 0; i < ports.Length; i++)
            {
                if (string.Equals(ports[i].fieldName, portName)) return ports[i];
            }
            return null;
        }

        /// <summary>
        /// The base ignores expectedType and matches on the field name only; overrides get the type
        /// the caller needs.
        /// </summary>
        public virtual OutputPort FindOutputPort(string portName, Type expectedType)
        {
            OutputPort[] ports = OutputPorts;
            for (int i = 0; i < ports.Length; i++)
            {
                if (string.Equals(ports[i].fieldName, portName)) return ports[i];
            }
            return null;
        }

        public TriggerPort FindTriggerPort(string portName)
        {
            TriggerPort[] ports = TriggerPorts;
            for (int i = 0; i < ports.Length; i++)
            {
                if (string.Equals(ports[i].fieldName, portName)) return ports[i];
            }
            return null;
        }

        /// <summary>Clears the values the outputs hold after a run; a hidden output (a function's return value) keeps its value for the caller.</summary>
        protected void ResetOutputPortValues()
        {
            OutputPort[] ports = VisibleOutputPorts;
            for (int i = 0; i < ports.Length; i++)
            {
                ports[i].ResetValue();
            }
        }

        /// <summary>
        /// Creates the list on first use; entries keep their order, and the same port may be queued
        /// more than once.
        /// </summary>
        internal void AddLateBinding(InputPort port, string connectString)
        {
            if (lateBindings == null) lateBindings = new List<LateBinding>();
            lateBindings.Add(new LateBinding { port = port, connectString = connectString });
        }

        /// <summary>Binds what could not be bound while the stage was being read: input ports to outputs, triggers to actions.</summary>
        internal void LateBindings(Dictionary<ulong, ulong> idMap, bool onlyInputs)
        {
            if (lateBindings != null)
            {
                // The list is detached before the loop so unresolved entries, re-added through
                // AddLateBinding, form a fresh list. If all resolve, lateBindings stays null.
                List<LateBinding> pending = lateBindings;
                lateBindings = null;
                for (int i = 0; i < pending.Count; i++)
                {
                    // The stage resolves the connection text; the input's type is passed so the
                    // lookup can pick or shape a matching output.
                    OutputPort output = stage.FindOutputPort(pending[i].connectString, pending[i].port.InputType);
                    if (output != null)
                    {
                        pending[i].port.SetBoundPort(output);
                    }
                    else
                    {
                        AddLateBinding(pending[i].port, pending[i].connectString);
                    }
                }
            }

            // Output rebinding waits until every input is bound, since an output's type can follow
            // its inputs. If any input is still pending, the list is kept for a later call.
            if (lateOutputBindings != null && lateBindings == null)
            {
                for (int i = 0; i < lateOutputBindings.Count; i++)
                {
                    // Looked up by field name with no type, after the inputs may have rebuilt the
                    // ports. Outputs that are missing or already bound are skipped, and the list
                    // is dropped either way.
                    OutputPort output = FindOutputPort(lateOutputBindings[i].Key, null);
                    if (output != null && output.GetBoundVariable() == null) lateOutputBindings[i].Value(output);
                }
                lateOutputBindings = null;
            }

            // A caller binding only inputs leaves triggers unresolved; each trigger otherwise
            // resolves its own IDs through idMap.
            if (!onlyInputs)
            {
                TriggerPort[] ports = TriggerPorts;
                for (int i = 0; i < ports.Length; i++)
                {
                    ports[i].LateBindings(idMap);
                }
            }
        }

        /// <summary>
        /// Keyed by field name rather than the port object, so the binding still finds its port
        /// after the ports are gathered again.
        /// </summary>
        private void AddLateOutputBinding(string fieldName, Action<OutputPort> bind)
        {
            if (lateOutputBindings == null) lateOutputBindings = new List<KeyValuePair<string, Action<OutputPort>>>();
            lateOutputBindings.Add(new KeyValuePair<string, Action<OutputPort>>(fieldName, bind));
        }
        #endregion

        #region IDs.
        internal void SetID(ulong newID)
        {
            id = newID;
        }

        /// <summary>Gives the node an ID from the stage's counter when it has none.</summary>
        internal virtual void CheckIDs()
        {
            // Zero means "no ID yet". The counter is pre-incremented: a counter at 5 gives this
            // node 6 and leaves the counter at 6. Without a stage the ID stays 0.
            if (id == 0UL && stage != null)
            {
                id = ++stage.nodeIDcounter;
            }
        }
        #endregion

        #region Lifecycle.
        internal void Initialize(bool stageInit)
        {
            OnInit(stageInit);
        }

        internal void Deinitialize(bool stageInit)
        {
            OnDeinit(stageInit);
        }

        /// <summary>
        /// On stage initialisation every trigger is reset; an override that skips the base call
        /// leaves triggers as they were.
        /// </summary>
        protected virtual void OnInit(bool stage)
        {
            if (stage)
            {
                TriggerPort[] ports = TriggerPorts;
                for (int i = 0; i < ports.Length; i++) ports[i].Reset(false);
            }
        }

        protected virtual void OnDeinit(bool stage)
        {
            if (stage)
            {
                TriggerPort[] ports = TriggerPorts;
                for (int i = 0; i < ports.Length; i++) ports[i].Reset(false);
            }
        }

        internal void Dispose()
        {
            // The hook runs while the stage is still set, so it can reach Library or LinkedScript.
            // After this, those properties return null.
            OnDisposing();
            stage = null;
        }

        protected virtual void OnDisposing() { }
        #endregion

        #region Modification.
        /// <summary>Called when a port or property of the node changes.</summary>
        protected virtual void OnModified() { }

        /// <summary>
        /// The OnModified hook runs first so a node can rebuild its ports before the stage is told
        /// of the change.
        /// </summary>
        internal void SetModifiedInternal()
        {
            if (ignoreModifications) return;
            OnModified();
            SetModified();
        }

        protected void SetModified()
        {
            // Changes made while the stage is parsing or read-only, or with no stage, are not
            // reported.
            if (ignoreModifications || stage == null || stage.IsParsing || stage.IsReadOnly) return;
            stage.SetModified();
            // A stage inside a function reports to its library; otherwise the script hears of it,
            // if there is one.
            if (stage.IsInsideFunction)
            {
                stage.Library.OnEditedNode(this);
            }
            else if (stage.Script != null)
            {
                stage.Script.OnEditedNode(this);
            }
        }

        protected void SetIgnoreModifications(bool state)
        {
            ignoreModifications = state;
        }

        protected void SetCachedName(string name)
        {
            cachedName = name;
        }

        /// <summary>
        /// Unlike port edits, a move does not run OnModified; it only marks the stage changed.
        /// </summary>
        public void SetPosition(Vector2 newPosition)
        {
            position = newPosition;
            SetModified();
        }

        internal void SetHasSceneConnections()
        {
            hasSceneConnections = true;
            if (stage != null) stage.SetHasSceneConnections();
        }

        internal void RefreshHasSceneConnections()
        {
            // Recomputed from scratch: true if any input is a scene reference, and the stage then
            // refreshes its own flag from its nodes.
            hasSceneConnections = false;
            InputPort[] ports = InputPorts;
            for (int i = 0; i < ports.Length; i++)
            {
                if (ports[i].IsSceneRef) hasSceneConnections = true;
            }
            if (stage != null) stage.RefreshHasSceneConnections();
        }

        /// <summary>Looks the scene objects of scene-reference ports up again (after a scene change).</summary>
        internal void RefreshSceneReferences()
        {
            if (!hasSceneConnections) return;
            InputPort[] ports = InputPorts;
            for (int i = 0; i < ports.Length; i++)
            {
                // Only inputs holding a value are refreshed; inputs bound to a port or variable
                // keep their binding.
                if (ports[i].IsSceneRef && ports[i].HasDefaultValue)
                {
                    ports[i].SetDefaultValue(ScriptReferences.FindSceneObject(ports[i].SceneRefGuid));
                }
            }
        }

        internal string InternalGetEnumString(Enum enumObj)
        {
            return GetEnumString(enumObj);
        }

        protected virtual string GetEnumString(Enum enumObj)
        {
            // A null enum gives an empty string; subclasses can override GetEnumString to show
            // other text.
            return enumObj != null ? enumObj.ToString() : string.Empty;
        }
        #endregion

        #region Notifications from the stage.
        internal virtual void OnNodeRemoved(ScriptNode removedNode)
        {
            TriggerPort[] triggers = TriggerPorts;
            // Triggers drop the removed node only when it is an action, since only actions are
            // trigger targets here.
            ScriptAction action = removedNode as ScriptAction;
            if (action != null)
            {
                for (int i = 0; i < triggers.Length; i++) triggers[i].RemoveAction(action);
            }
            InputPort[] inputs = InputPorts;
            for (int i = 0; i < inputs.Length; i++)
            {
                OutputPort bound = inputs[i].GetBoundPort();
                // Any input fed by an output of the removed node falls back to its zero or null
                // default value.
                if (bound != null && bound.parentNode == removedNode) inputs[i].SetDefaultZeroNull();
            }
        }

        internal virtual void OnActorRemoved(ScriptActor actor)
        {
            InputPort[] inputs = InputPorts;
            for (int i = 0; i < inputs.Length; i++)
            {
                // Compared by reference with the input's held value; bound inputs are not checked.
                if (inputs[i].HasDefaultValue && inputs[i].GetDefaultValue() == actor) inputs[i].SetDefaultZeroNull();
            }
        }

        internal virtual void OnVariableRemoved(IScriptVariable variable)
        {
            InputPort[] inputs = InputPorts;
            for (int i = 0; i < inputs.Length; i++)
            {
                // Inputs are cleared both when bound to the variable and when holding it as a
                // value; outputs bound to it are unbound.
                if (inputs[i].GetBoundVariable() == variable || (inputs[i].HasDefaultValue && inputs[i].GetDefaultValue() == variable))
                    inputs[i].SetDefaultZeroNull();
            }
            OutputPort[] outputs = OutputPorts;
            for (int i = 0; i < outputs.Length; i++)
            {
                if (outputs[i].GetBoundVariable() == variable) outputs[i].SetBoundVariable(null);
            }
        }

        internal virtual void OnFunctionRemoved(ScriptFunction function)
        {
            InputPort[] inputs = InputPorts;
            for (int i = 0; i < inputs.Length; i++)
            {
                if (inputs[i].HasDefaultValue && inputs[i].GetDefaultValue() == function) inputs[i].SetDefaultZeroNull();
            }
        }

        internal virtual void OnLibraryReimport(ScriptLibrary library) { }

        /// <summary>Adds the libraries whose variables or functions this node uses.</summary>
        internal virtual void CollectDependencies(List<ScriptLibrary> dependencyList)
        {
            InputPort[] inputs = InputPorts;
            for (int i = 0; i < inputs.Length; i++)
            {
                ScriptLibrary library = null;
                IScriptVariable variable = inputs[i].GetBoundVariable() ?? inputs[i].GetDefaultValue() as IScriptVariable;
                if (variable != null && !variable.IsGlobal) library = variable.Library;
                ScriptFunction function = inputs[i].GetDefaultValue() as ScriptFunction;
                if (function != null) library = function.Library;
                if (library != null && library != Library && !dependencyList.Contains(library)) dependencyList.Add(library);
            }
        }
        #endregion

        #region Errors and warnings.
        public bool EvaluateErrors(out string errorText)
        {
            string errorParam;
            // The inner check names the failing port. For example, errorParam "Speed" with "The
            // value must be above zero." becomes "[Speed] The value must be above zero."
            if (!IgnoreErrorsAndWarnings && EvaluateErrors(out errorParam, out errorText))
            {
                if (errorParam != null) errorText = string.Format("[{0}] {1}", errorParam, errorText);
                return true;
            }
            errorText = null;
            return false;
        }

        public bool EvaluateWarnings(out string errorText)
        {
            string errorParam;
            if (!IgnoreErrorsAndWarnings && EvaluateWarnings(out errorParam, out errorText))
            {
                if (errorParam != null) errorText = string.Format("[{0}] {1}", errorParam, errorText);
                return true;
            }
            errorText = null;
            return false;
        }

        /// <summary>An input that must have a value has none, or holds a value its attributes refuse.</summary>
        protected virtual bool EvaluateErrors(out string errorParam, out string errorText)
        {
            return EvaluateInputErrors(this, InputPorts, out errorParam, out errorText);
        }

        /// <summary>An output or input bound to something that is gone.</summary>
        protected virtual bool EvaluateWarnings(out string errorParam, out string errorText)
        {
            return EvaluateInputWarnings(InputPorts, out errorParam, out errorText);
        }

        /// <summary>
        /// Only inputs holding a value are checked; bound inputs pass. The first failing port ends
        /// the search, so at most one error is reported.
        /// </summary>
        protected static bool EvaluateInputErrors(ScriptNode node, IEnumerable<InputPort> ports, out string errorParam, out string errorText)
        {
            foreach (InputPort port in ports)
            {
                if (port.HasDefaultValue)
                {
                    object value = port.GetDefaultValue();
                    // A missing value is an error only for inputs that can hold null, lack
                    // AllowNull, and are not string-typed; a string input may stay null.
                    if (value == null && port.CanBeNull && !port.HasAttribute<AllowNullAttribute>() && !(value is string) && port.InputTypeCode != TypeCode.String)
                    {
                        errorParam = port.DisplayName;
                        errorText = "The input is not set.";
                        return true;
                    }
                    AllowOnlyPositiveAttribute positive = port.GetAttribute<AllowOnlyPositiveAttribute>();
                    // Numeric inputs only: the value is converted to double, so an int 0 with
                    // allowZero false yields "must be above zero", and -1 always fails.
                    if (positive != null && value is IConvertible && port.InputTypeCode != TypeCode.String && port.InputTypeCode != TypeCode.Object)
                    {
                        double number = Convert.ToDouble(value);
                        if (number < 0 || (!positive.allowZero && number == 0))
                        {
                            errorParam = port.DisplayName;
                            errorText = positive.allowZero ? "The value cannot be negative." : "The value must be above zero.";
                            return true;
                        }
                    }
                    StrictStringAttribute strict = port.GetAttribute<StrictStringAttribute>();
                    string text = value as string;
                    if (strict != null && !string.IsNullOrEmpty(text))
                    {
                        // Each character is looked up in the allowed set, and the first one
                        // missing is named in the message.
                        char[] allowed = strict.GetAllowedCharacters();
                        for (int i = 0; i < text.Length; i++)
                        {
                            if (Array.IndexOf(allowed, text[i]) < 0)
                            {
                                errorParam = port.DisplayName;
                                errorText = string.Format("The character '{0}' is not allowed.", text[i]);
                                return true;
                            }
                        }
                    }
                }
            }
            errorParam = null;
            errorText = null;
            return false;
        }

        /// <summary>
        /// Warns when the bound output has no owner or its owner sits in another stage than this
        /// node.
        /// </summary>
        protected bool EvaluateInputWarnings(IEnumerable<InputPort> ports, out string errorParam, out string errorText)
        {
            foreach (InputPort port in ports)
            {
                OutputPort bound = port.GetBoundPort();
                if (bound != null && (bound.parentNode == null || bound.parentNode.Stage != stage))
                {
                    errorParam = port.DisplayName;
                    errorText = "The input is bound to a port of another stage.";
                    return true;
                }
            }
            errorParam = null;
            errorText = null;
            return false;
        }

        protected void LogError(string message)
        {
            Debug.LogError(string.Format("[CytaZa] {0}\nSource: {1}", message, SourcePath), LoggingObject);
            // In the editor with break-on-error on, the error also stops at this node, passing the
            // action's callstack when the node is an action.
            if (ScriptDebugger.BreakOnError && Application.isEditor)
            {
                ScriptAction action = this as ScriptAction;
                ScriptDebugger.OnEnterBreakpoint(this, action != null ? action.callstack : null, null);
            }
        }

        protected void LogWarning(string message)
        {
            Debug.LogWarning(string.Format("[CytaZa] {0}\nSource: {1}", message, SourcePath), LoggingObject);
        }
        #endregion

        #region Copying.
        /// <summary>Creates a copy of this node in another stage, with the same ID, values and bindings.</summary>
        public virtual ScriptNode CreateCopy(ScriptStage stage)
        {
            // The "true" argument lets a non-public parameterless constructor be used. The stage
            // is set before CopyTo so the copy resolves its library against the new stage.
            ScriptNode node = (ScriptNode)Activator.CreateInstance(GetType(), true);
            node.Stage = stage;
            CopyTo(stage, node, true, true);
            return node;
        }

        public virtual void CopyTo(ScriptStage stage, ScriptNode node, bool copyInfo = true, bool copyPorts = true)
        {
            if (copyInfo)
            {
                node.id = id;
                node.position = position;
                node.hasBreakpoint = hasBreakpoint;
                node.flags = flags;
                node.CopyExtraNodeInfo(this);
                // Property values are copied by reflection, so reference-type values end up shared
                // between the two nodes.
                ScriptPortCollector.PortField[] properties = PropertyFields;
                for (int i = 0; i < properties.Length; i++)
                {
                    properties[i].fieldInfo.SetValue(node, properties[i].fieldInfo.GetValue(this));
                }
            }

            if (copyPorts)
            {
                // The copy's own setting is saved and restored at the end, so port writes here do
                // not report edits.
                bool ignore = node.ignoreModifications;
                node.ignoreModifications = true;

                InputPort[] inputs = InputPorts;
                InputPort[] copied = new InputPort[inputs.Length];
                for (int i = 0; i < inputs.Length; i++)
                {
                    // Ports are matched by field name; a source port with no counterpart on the
                    // copy is skipped and recorded as null.
                    InputPort target = node.FindInputPort(inputs[i].fieldName);
                    if (target != null) CopyInputPort(stage, node, inputs[i], target);
                    copied[i] = target;
                }
                // Extra ports can depend on the values just copied; those made since are copied too.
                node.OnModified();
                for (int i = 0; i < inputs.Length; i++)
                {
                    InputPort target = node.FindInputPort(inputs[i].fieldName);
                    // A second copy is made where the lookup now returns a different or new port,
                    // or where the target holds a value that may have been retyped. Unchanged
                    // bound ports are not copied twice.
                    if (target != null && (target != copied[i] || target.HasDefaultValue))
                        CopyInputPort(stage, node, inputs[i], target);
                }

                OutputPort[] outputs = OutputPorts;
                for (int i = 0; i < outputs.Length; i++)
                {
                    // The output's type is passed so an overriding FindOutputPort can choose or
                    // make a matching port.
                    OutputPort target = node.FindOutputPort(outputs[i].fieldName, outputs[i].OutputType);
                    if (target != null) outputs[i].CopyTo(stage, target);
                    OutputPort source = outputs[i];
                    // A variable-bound output is rebound again after the copy's inputs bind, since
                    // its type can change. The lambda captures this iteration's source.
                    if (source.HasVariableBound) node.AddLateOutputBinding(source.fieldName, output => source.CopyTo(stage, output));
                }

                TriggerPort[] triggers = TriggerPorts;
                for (int i = 0; i < triggers.Length; i++)
                {
                    TriggerPort target = node.FindTriggerPort(triggers[i].fieldName);
                    if (target != null) triggers[i].CopyTo(stage, target);
                }

                node.ignoreModifications = ignore;
                // Scene connections are recomputed from the copied inputs and the result is passed
                // to the stage.
                node.RefreshHasSceneConnections();
            }
        }

        /// <summary>Copies an input's value or binding, and the scene object it refers to, so that the copy refreshes it on a scene change.</summary>
        private static void CopyInputPort(ScriptStage stage, ScriptNode node, InputPort from, InputPort to)
        {
            // The scene GUID is copied as well, so the copy can find its scene object again after
            // a scene change.
            from.CopyTo(stage, node, to);
            if (from.IsSceneRef) to.SetSceneReference(from.SceneRefGuid);
        }

        protected virtual void CopyExtraNodeInfo(ScriptNode fromNode)
        {
            // The base carries over only the cached name; overrides should call it to keep a
            // custom name.
            cachedName = fromNode.cachedName;
        }

        private ScriptPortCollector.PortField[] PropertyFields
        {
            get { if (propertyFields == null) CollectPorts(); return propertyFields; }
        }
        #endregion

        #region Parsing.
        /// <summary>
        /// Reads a node from the lines after its opening "{" up to its closing "}". A node whose class is
        /// missing is read as an unknown action or event that keeps its type and ports.
        /// </summary>
        internal static ScriptNode Parse(ScriptStage stage, TextReader reader, bool editorScript)
        {
            Dictionary<string, string> properties = new Dictionary<string, string>();
            List<string> keys = new List<string>();
            string line, position = null, typeName = null;
            while ((line = reader.ReadLine()) != null)
            {
                // The closing brace ends the block; opening braces and lines without '=' (or
                // starting with it) are skipped.
                if (line.Length > 0 && line[0] == '}') break;
                if (line.Length > 0 && line[0] == '{') continue;
                int split = line.IndexOf('=');
                if (split <= 0) continue;
                // Splits at the first '=', so values may themselves contain '='. For example,
                // "pos=(1,2)" gives key "pos" and value "(1,2)".
                string key = line.Substring(0, split);
                // The node's class comes first; a port of the node named "type" (Resources nodes) is written after it.
                if (key == "type" && typeName == null) { typeName = line.Substring(split + 1); continue; }
                // A key seen twice keeps its last value in the dictionary but appears twice in
                // keys.
                properties[key] = line.Substring(split + 1);
                keys.Add(key);
                // The node's place comes first; a port of the node named "pos" (Camera, Rigidbody nodes...) is written after it.
                if (key == "pos" && position == null) position = properties[key];
            }

            // With no type line the block is consumed and no node is made.
            if (typeName == null) return null;

            ScriptNode node;
            Type nodeType = ScriptTypeRegister.FindType(typeName);
            // The named type is used only if it is a concrete ScriptNode; anything else becomes an
            // unknown node.
            if (nodeType != null && typeof(ScriptNode).IsAssignableFrom(nodeType) && !nodeType.IsAbstract)
            {
                node = (ScriptNode)Activator.CreateInstance(nodeType, true);
            }
            else
            {
                node = CreateUnknownNode(typeName, properties, keys);
            }

            node.stage = stage;
            ulong nodeID;
            string value;
            // A missing or unreadable ID leaves 0, so CheckIDs can give one from the stage counter
            // later.
            if (properties.TryGetValue("id", out value) && ulong.TryParse(value, out nodeID)) node.id = nodeID;
            // Only a value starting with "(" is read as a Vector2; a result of another type leaves
            // the position at zero.
            if (position != null && position.StartsWith("("))
            {
                object pos = ScriptUtility.ParseValue(node, stage.Library, "pos", position, typeof(Vector2), false, editorScript, null);
                if (pos is Vector2) node.position = (Vector2)pos;
            }
            if (properties.TryGetValue("breakpoint", out value)) node.hasBreakpoint = value == "1";

            // Modifications are ignored while ports are set. Triggers are parsed with delayed
            // binding, as the actions they name may not be read yet.
            node.ignoreModifications = true;
            node.ParseProperties(stage, properties, true);
            node.ignoreModifications = false;
            return node;
        }

        /// <summary>An unknown node keeps every port the file names: triggers, bound inputs and outputs, values.</summary>
        private static ScriptNode CreateUnknownNode(string typeName, Dictionary<string, string> properties, List<string> keys)
        {
            // An "event" key (written only for events) decides between an unknown event and an
            // unknown action.
            bool isEvent = properties.ContainsKey("event");
            ScriptNode node = isEvent ? (ScriptNode)new UnknownScriptEvent(typeName) : new UnknownScriptAction(typeName);

            List<ExtraInputPort> inputs = new List<ExtraInputPort>();
            List<ExtraTriggerPort> triggers = new List<ExtraTriggerPort>();
            HashSet<string> known = new HashSet<string>();
            ScriptPortCollector.PortField[] fields = ScriptPortCollector.CollectPorts(node.GetType());
            // Field names of the unknown class itself are excluded, so its own ports are not
            // duplicated as extras.
            for (int i = 0; i < fields.Length; i++) known.Add(fields[i].fieldInfo.Name);

            for (int i = 0; i < keys.Count; i++)
            {
                string key = keys[i];
                if (known.Contains(key) || IsReservedKey(key)) continue;
                string text = properties[key];
                // "T:" lines become triggers, "O:" lines make no port here, and every other key
                // becomes a dynamic input holding the text.
                if (text.StartsWith("T:"))
                {
                    triggers.Add(new ExtraTriggerPort(new TriggerPort(), key, string.Empty, key));
                }
                else if (text.StartsWith("O:"))
                {
                    // Outputs are made when another node binds to them (see FindOutputPort).
                }
                else
                {
                    inputs.Add(new ExtraInputPort(new DynamicInputPort(), key, string.Empty, key));
                }
            }
            // Ports keep the file's key order. Outputs are passed as null.
            node.SetUnknownNodePorts(inputs.ToArray(), null, triggers.ToArray());
            node.ResetPorts();
            return node;
        }

        private static bool IsReservedKey(string key)
        {
            // These keys describe the node itself and never become ports of an unknown node.
            return key == "type" || key == "id" || key == "pos" || key == "breakpoint" || key == "event";
        }

        /// <summary>Sets the ports and properties from the values read from the file.</summary>
        protected virtual void ParseProperties(ScriptStage stage, Dictionary<string, string> properties, bool delaybindTriggers)
        {
            ScriptPortCollector.PortField[] propFields = PropertyFields;
            for (int i = 0; i < propFields.Length; i++)
            {
                FieldInfo field = propFields[i].fieldInfo;
                // The file key is the property's custom name when set, otherwise the field name.
                string key = propFields[i].propAttribute.CustomName ?? field.Name;
                string text;
                if (properties.TryGetValue(key, out text))
                {
                    object value = ScriptUtility.ParseValue(this, stage.Library, key, text, field.FieldType, false, stage.IsEditorScript, null);
                    // A null parse result leaves a value-type field unchanged; reference-type
                    // fields take the null.
                    if (value != null || !field.FieldType.IsValueType) field.SetValue(this, value);
                }
            }

            // Records each port already applied and the type it had then, so the second pass
            // redoes only new or retyped ports.
            Dictionary<object, Type> applied = new Dictionary<object, Type>();
            ApplyPortValues(stage, properties, applied, delaybindTriggers);
            // Extra ports may depend on the values just read (argument counts, types...): ports it makes anew or retypes are read again.
            OnModified();
            ApplyPortValues(stage, properties, applied, delaybindTriggers);
        }

        private void ApplyPortValues(ScriptStage stage, Dictionary<string, string> properties, Dictionary<object, Type> applied, bool delaybindTriggers)
        {
            TriggerPort[] triggers = TriggerPorts;
            for (int i = 0; i < triggers.Length; i++)
            {
                string text;
                // Triggers are applied once each; a stored "T:" prefix is stripped before the ID
                // list is parsed.
                if (!applied.ContainsKey(triggers[i]) && properties.TryGetValue(triggers[i].fieldName, out text))
                {
                    applied[triggers[i]] = null;
                    if (text.StartsWith("T:")) text = text.Substring(2);
                    triggers[i].Parse(stage, text, delaybindTriggers);
                }
            }

            OutputPort[] outputs = OutputPorts;
            for (int i = 0; i < outputs.Length; i++)
            {
                string text;
                Type appliedType;
                // An output is applied when new, or when its type changed since the first pass,
                // and only if the file names it.
                if ((!applied.TryGetValue(outputs[i], out appliedType) || appliedType != outputs[i].OutputType) && properties.TryGetValue(outputs[i].fieldName, out text))
                {
                    applied[outputs[i]] = outputs[i].OutputType;
                    if (text.StartsWith("O:")) text = text.Substring(2);
                    IScriptVariable variable = ScriptUtility.FindVariableReference(stage, text);
                    if (variable != null)
                    {
                        outputs[i].SetBoundVariable(variable);
                        // The variable is also queued for rebinding by field name once inputs
                        // bind, in case the output is rebuilt or retyped.
                        AddLateOutputBinding(outputs[i].fieldName, output => output.SetBoundVariable(variable));
                    }
                }
            }

            InputPort[] inputs = InputPorts;
            for (int i = 0; i < inputs.Length; i++)
            {
                string text;
                Type appliedType;
                // Skips inputs already applied with their current type, or absent from the file.
                // For example, an input retyped by OnModified from object to float is parsed
                // again.
                if ((applied.TryGetValue(inputs[i], out appliedType) && appliedType == inputs[i].InputType) || !properties.TryGetValue(inputs[i].fieldName, out text)) continue;
                applied[inputs[i]] = inputs[i].InputType;
                ParseInputPort(stage, inputs[i], text);
            }
        }

        private void ParseInputPort(ScriptStage stage, InputPort port, string text)
        {
            ulong nodeID;
            string portName;
            // "@" marks a variable binding, except on inputs whose type is itself a variable,
            // which parse the text as a value.
            if (text.StartsWith("@") && !typeof(IScriptVariable).IsAssignableFrom(port.InputType))
            {
                IScriptVariable variable = ScriptUtility.FindVariableReference(stage, text);
                if (variable != null) port.SetBoundVariable(variable);
                else Debug.LogErrorFormat(LoggingObject, "[CytaZa] Unable to find variable [{0}] for input [{1}].\nSource: {2}", text.Substring(1), port.DisplayName, SourcePath);
            }
            else if (ScriptUtility.ParseConnectionString(text, out nodeID, out portName))
            {
                // Connections are queued, not bound, as the named node may not have been read yet.
                AddLateBinding(port, text);
            }
            else if (KeepsRawValues)
            {
                // Unknown nodes keep the exact text so Serialize can write it back unchanged.
                port.SetDefaultValue(text);
            }
            else
            {
                Guid refGuid;
                object value = ScriptUtility.ParseValue(this, stage.Library, port.fieldName, text, port.InputType, false, stage.IsEditorScript, null);
                // For a scene reference, the GUID is kept beside the value so
                // RefreshSceneReferences can look the object up again.
                if (ScriptUtility.IsSceneReference(text, out refGuid))
                {
                    port.SetDefaultValue(value);
                    port.SetSceneReference(refGuid);
                }
                else
                {
                    port.SetDefaultValue(value);
                }
            }
        }
        #endregion

        #region Serializing.
        /// <summary>Writes the node as a block of "key=value" lines between "{" and "}".</summary>
        internal void Serialize(TextWriter writer, bool unsetModified)
        {
            // The order matters: Parse takes the first "type" and "pos" lines as the node's own,
            // so ports named "type" or "pos" must come later.
            writer.WriteLine("{");
            writer.WriteLine("type=" + NodeTypeString);
            writer.WriteLine("id=" + id.ToString());
            writer.WriteLine("pos=" + ScriptUtility.SerializeValue(position));
            if (this is ScriptEvent) writer.WriteLine("event=1");
            if (hasBreakpoint) writer.WriteLine("breakpoint=1");

            ScriptPortCollector.PortField[] properties = PropertyFields;
            for (int i = 0; i < properties.Length; i++)
            {
                FieldInfo field = properties[i].fieldInfo;
                object value = field.GetValue(this);
                object skipValue = properties[i].propAttribute.DontSerializeWhenValue;
                // A property equal to its "don't serialize" value is left out, and loading then
                // leaves the field as constructed.
                if (skipValue != null && Equals(skipValue, value)) continue;
                WriteProperty(writer, properties[i].propAttribute.CustomName ?? field.Name, ScriptUtility.SerializeValue(value));
            }

            foreach (KeyValuePair<string, object> pair in GetExtraSerializedProperties())
            {
                WriteProperty(writer, pair.Key, ScriptUtility.SerializeValue(pair.Value));
            }

            TriggerPort[] triggers = TriggerPorts;
            for (int i = 0; i < triggers.Length; i++)
            {
                string ids = triggers[i].ToString();
                // Triggers with no targets are left out, except on unknown nodes, which write an
                // empty "T:" so CreateUnknownNode makes the trigger again.
                if (ids.Length > 0 || this is UnknownScriptAction || this is UnknownScriptEvent) WriteProperty(writer, triggers[i].fieldName, "T:" + ids);
            }

            OutputPort[] outputs = OutputPorts;
            for (int i = 0; i < outputs.Length; i++)
            {
                IScriptVariable variable = outputs[i].GetBoundVariable();
                if (variable != null) WriteProperty(writer, outputs[i].fieldName, "O:" + ScriptUtility.GetVariableReference(Library, variable));
            }

            InputPort[] inputs = InputPorts;
            for (int i = 0; i < inputs.Length; i++)
            {
                InputPort port = inputs[i];
                // Precedence is bound port, then bound variable, then scene reference, then plain
                // value; only the first that applies is written.
                if (port.HasPortBound)
                {
                    WriteProperty(writer, port.fieldName, port.GetBoundPort().ConnectString);
                }
                else if (port.HasVariableBound)
                {
                    WriteProperty(writer, port.fieldName, ScriptUtility.GetVariableReference(Library, port.GetBoundVariable()));
                }
                else if (port.IsSceneRef)
                {
                    WriteProperty(writer, port.fieldName, ScriptUtility.SceneRefPrefix + port.SceneRefGuid.ToString());
                }
                else
                {
                    object value = port.GetDefaultValue();
                    if (KeepsRawValues && value is string) WriteProperty(writer, port.fieldName, (string)value);
                    else if (value != null || port.GetOriginalValue() != null) WriteProperty(writer, port.fieldName, ScriptUtility.SerializeValue(value, Library));
                }
            }

            writer.WriteLine("}");
        }

        private static void WriteProperty(TextWriter writer, string key, string value)
        {
            writer.Write(key);
            writer.Write('=');
            // Only the value is escaped; the key is written as is.
            writer.WriteLine(ScriptUtility.EscapeLine(value));
        }

        /// <summary>Extra values a node writes beside its ports and properties.</summary>
        protected virtual IEnumerable<KeyValuePair<string, object>> GetExtraSerializedProperties()
        {
            // Extra pairs are written after the property fields and before the ports; the base
            // adds none.
            yield break;
        }
        #endregion

        public override string ToString()
        {
            return NodeName;
        }
    }
}
