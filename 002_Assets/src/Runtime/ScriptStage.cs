using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// A script stage contains a list of nodes and variables for a given named
    /// stage. A script file can have any amount of stages in it.
    /// </summary>
    public sealed class ScriptStage : IDisposable
    {
        // A struct used only for checking for unconnected action loops.
        private struct ActionTrigger
        {
            public TriggerPort trigger;
            public ScriptAction action;

            public ActionTrigger(TriggerPort trigger, ScriptAction action)
            {
                this.trigger = trigger;
                this.action = action;
            }
        }



        // The parent script that this stage belongs to.
        private Script parentScript = null;

        // Only for the function stages. References the parent function.
        private ScriptFunction parentFunction = null;

        // Is this currently in parsing mode?
        private bool isParsing = false;

        // Index of the stage in the script.
        private int stageIndex = 0;

        // The name of this stage.
        private string stageName = null;

        // A description for this stage.
        private string stageDescription = null;

        // The full source path of this stage.
        private string sourcePath = null;

        // Has the stage been modified since the last save?
        private bool isModified = false;

        // Ignoring modification requests by the nodes.
        private bool ignoreModifications = false;

        // Some nodes reference scene objects, such as actors and other scripts.
        private bool hasSceneConnections = false;

        // The script stage is currently active in runtime.
        private bool scriptActive = false;

        // The script stage has initialized and is updating.
        private bool stageActive = false;

        // The node id counter. Used when creating new nodes. This is set to
        // the highest ID that a node has in the stage.
        internal ulong nodeIDcounter = 0UL;

        // List of nodes in this stage.
        private List<ScriptNode> scriptNodes = new List<ScriptNode>();

        // List of dynamic events.
        private List<ScriptEvent> scriptEvents = new List<ScriptEvent>();

        // List of dynamic actions.
        private List<ScriptAction> scriptActions = new List<ScriptAction>();

        // List of comments in this stage.
        private List<ScriptComment> scriptComments = new List<ScriptComment>();

        // Used for fast lookup of nodes via IDs that were given to them
        // when deserializing this stage.
        private Dictionary<ulong, ScriptNode> scriptNodeByID
            = new Dictionary<ulong, ScriptNode>();

        // List of variables that were defined in this stage.
        private Dictionary<string, IScriptVariable> variables
            = new Dictionary<string, IScriptVariable>();

        // Storing default values of variables for script initializations.
        // This is generated lazily.
        private Dictionary<IScriptVariable, object> variableDefaultValues = null;

        // The root of the variable data folders.
        private VariableScriptFolder variableRoot = new VariableScriptFolder();

        // Cache of actor events.
        private ActorEventScriptEvent[] cachedActorEvents = null;

        // Cache of actor any events.
        private ActorAnyEventScriptEvent[] cachedActorAnyEvents = null;

        /// <summary>
        /// Bitmask of can have max 64 sublists. Which lists have events in
        /// them? Used for fast lookup to avoid allocations.
        /// </summary>
        private ulong actorEventsMask = 0;

        // Cache of actor non-custom event types. Used for fast lookup
        // instead of using Dictionary.
        private ActorEventScriptEvent[][] cachedActorSharedEvents = null;

        // One or more nodes in the stage has unresolved binds to other nodes
        // or variables. This happens if a node references a function class
        // that is not loaded yet.
        private bool hasUnresolvedBinds = false;

        // Cache of script message events.
        private ScriptMessageScriptEvent[] cachedScriptMessageEvents = null;

        /// <summary>
        /// The parent script that the stage belongs to. Returns null if
        /// this is a function stage.
        /// </summary>
        public Script Script { get { return parentScript; } }

        /// <summary>
        /// The linked script for this stage. For function stages, this
        /// returns the script that the function belongs to.
        /// </summary>
        public Script LinkedScript
        {
            get
            {
                // For function stages parentScript holds function.Script, so the function is only
                // consulted when that value is null.
                if (parentScript != null)
                    return parentScript;
                else if (parentFunction != null)
                    return parentFunction.LinkedScript;
                else
                {
                    Debug.LogError("[CYTAZA] Stage missing parent script or function. " +
                        "Stage name: " + stageName, LoggingObject);
                    return null;
                }
            }
        }

        /// <summary>
        /// Is this stage a function stage?
        /// </summary>
        public bool IsInsideFunction { get { return (parentFunction != null); } }

        /// <summary>
        /// The function script can be queried if this is a function stage.
        /// </summary>
        public ScriptFunction Function { get { return parentFunction; } }

        /// <summary>
        /// The library that this stage belongs to.
        /// </summary>
        public ScriptLibrary Library
        {
            get
            {
                // After Dispose both parents are null, and this getter throws. The same holds for
                // IsReadOnly, IsEditorScript and LoggingObject.
                return (parentScript != null) ?
                    parentScript.Library :
                    parentFunction.Library;
            }
        }

        /// <summary>
        /// Is this stage disposed and removed from any script?
        /// </summary>
        public bool IsDisposed
        {
            get { return ((parentScript == null) && (parentFunction == null)); }
        }

        /// <summary>
        /// Does this stage belong to a read only library/script?
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return (parentScript != null) ?
                    parentScript.IsReadOnly :
                    parentFunction.Library.IsReadOnly;
            }
        }

        /// <summary>
        /// Does this stage belong to a editor-only script/library?
        /// </summary>
        public bool IsEditorScript
        {
            get
            {
                return (parentScript != null) ?
                    parentScript.IsEditorScript :
                    parentFunction.Library.IsEditorLib;
            }
        }

        /// <summary>
        /// Index of the stage in the script.
        /// </summary>
        public int StageIndex
        {
            get { return stageIndex; }
            internal set { stageIndex = value; }
        }

        /// <summary>
        /// The name of this stage.
        /// </summary>
        public string StageName { get { return stageName; } }

        /// <summary>
        /// If this stage contains a description for it.
        /// </summary>
        public string StageDescription { get { return stageDescription; } }

        /// <summary>
        /// Gets the parent source path followed by the stage or function
        /// stage name.
        /// </summary>
        public string SourcePath
        {
            get
            {
                if (sourcePath == null)
                {
                    // Cached after first use and cleared by Rename. A stage named Main gives
                    // "<parent path> > STAGE[Main]"; a function stage gives "FUNC[Main]".
                    if (parentFunction != null)
                        sourcePath = string.Format("{0} > FUNC[{1}]",
                            parentFunction.SourcePath, stageName);
                    else
                        sourcePath = string.Format("{0} > STAGE[{1}]",
                            parentScript.SourcePath, stageName);
                }

                return sourcePath;
            }
        }

        /// <summary>
        /// Is the script active in runtime?
        /// </summary>
        public bool ScriptActive { get { return scriptActive; } }

        /// <summary>
        /// Is this stage activated?
        /// </summary>
        public bool StageActive { get { return stageActive; } }

        /// <summary>
        /// Some nodes reference scene objects, such
        /// as actors and other scripts.
        /// </summary>
        public bool HasSceneConnections { get { return hasSceneConnections; } }

        /// <summary>
        /// Amount of nodes in this stage.
        /// </summary>
        public int NodeCount { get { return scriptNodes.Count; } }

        /// <summary>
        /// An iterator over all of the nodes in this stage.
        /// </summary>
        public IEnumerable<ScriptNode> Nodes { get { return scriptNodes; } }

        /// <summary>
        /// Amount of comments in this stage.
        /// </summary>
        public int CommentCount { get { return scriptComments.Count; } }

        /// <summary>
        /// An iterator over all of the comments in this stage.
        /// </summary>
        public IEnumerable<ScriptComment> Comments { get { return scriptComments; } }

        /// <summary>
        /// Amount of variables in this stage.
        /// </summary>
        public int VariableCount { get { return variables.Count; } }

        /// <summary>
        /// An iterator over all of the instances of  IScriptVariable in
        /// this stage.
        /// </summary>
        public IEnumerable<IScriptVariable> Variables { get { return variables.Values; } }

        /// <summary>
        /// An iterator over all of the key names to values of
        /// IScriptVariable in this stage. Returns SCR variable name
        /// as key, not the folder path name, even if moved to a folder.
        /// </summary>
        public IEnumerable<string> VariableNames { get { return variables.Keys; } }

        /// <summary>
        /// The root of the variable data folders.
        /// </summary>
        public VariableScriptFolder VariableRoot { get { return variableRoot; } }

        /// <summary>
        /// Is the script parser loading this stage at the moment?
        /// </summary>
        internal bool IsParsing { get { return isParsing; } }

        /// <summary>
        /// One or more nodes in the stage has unresolved binds to other nodes
        /// or variables. This happens if a node references a function class
        /// that is not loaded yet.
        /// </summary>
        internal bool HasUnresolvedBinds { get { return hasUnresolvedBinds; } }

        /// <summary>
        /// An object reference that logging calls can use to do logging
        /// on the inspector.
        /// </summary>
        internal UnityEngine.Object LoggingObject
        {
            get
            {
                // Requires a parent script or function; on a disposed stage this throws.
                return (parentScript != null) ?
                    parentScript.internalAsset :
                    parentFunction.Library.internalAsset;
            }
        }



        /// <summary>
        /// Parent script should be provided.
        /// </summary>
        public ScriptStage(Script parentScript, int stageIndex, string stageName)
        {
            this.parentScript = parentScript;
            this.parentFunction = null;
            this.stageIndex = stageIndex;
            this.stageName = stageName;
            this.stageDescription = null;
        }

        /// <summary>
        /// This is for function stages.
        /// </summary>
        public ScriptStage(ScriptFunction function, int stageIndex, string stageName)
        {
            // The function's Script is stored as parentScript, so a function stage can have a
            // non-null Script. The getters prefer it whenever it is set.
            this.parentScript = function.Script;
            this.parentFunction = function;
            this.stageIndex = stageIndex;
            this.stageName = stageName;
            this.stageDescription = null;
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);

            // Dispose all of the nodes.
            CleanUp();

            // Both parents end up null, which is what IsDisposed checks.
            parentScript   = null;
            parentFunction = null;
        }

        /// <summary>
        /// Use with caution! Cleans the stage and removes all nodes, variables
        /// and comments from it.
        /// </summary>
        public void CleanUp()
        {
            for (int i = 0; i < scriptNodes.Count; i++)
            {
                scriptNodes[i].Dispose();
            }

            // The ID counter restarts from zero once all nodes are gone.
            nodeIDcounter = 0;

            scriptNodes.Clear();
            scriptEvents.Clear();
            scriptActions.Clear();
            scriptComments.Clear();
            scriptNodeByID.Clear();

            // Unbind the parent library.
            foreach (KeyValuePair<string, IScriptVariable> pair in variables)
            {
                // Variables are detached from the library before the dictionary is cleared.
                pair.Value.Library = null;
            }

            variables.Clear();

            // The defaults dictionary is emptied but kept. After CleanUp, InitializeStage resets
            // no variables until the next Parse fills it again.
            if (variableDefaultValues != null)
            {
                variableDefaultValues.Clear();
            }

            // Nulling the caches makes the next send rebuild them from the current events.
            cachedActorEvents        = null;
            cachedActorAnyEvents     = null;
            actorEventsMask          = 0;
            cachedActorSharedEvents  = null;
            cachedScriptMessageEvents = null;
        }

        /// <summary>
        /// Only the first call after a clear propagates to the parent. Later calls return at once
        /// until Parse, CopyTo or Serialize with unsetModified clears isModified.
        /// </summary>
        internal void SetModified()
        {
            if (isModified || ignoreModifications)
                return;

            isModified = true;

            // Function stages report to their function, all other stages to their script.
            if (parentFunction != null)
                parentFunction.SetModified();
            else
                parentScript.SetModified();
        }

        /// <summary>
        /// While set, SetModified does nothing at all, including the propagation to the parent.
        /// </summary>
        internal void SetIgnoreModified(bool state)
        {
            ignoreModifications = state;
        }

        internal void SetParsing(bool state)
        {
            // The state is set even when it already matches; the log is the only difference.
            if (isParsing == state)
                Debug.LogError("Setting parsing state to already existing state. " +
                    "This is a faulty behaviour.", LoggingObject);

            isParsing = state;
        }

        internal void SetHasSceneConnections()
        {
            if (!hasSceneConnections)
            {
                hasSceneConnections = true;
            }
        }

        internal void RefreshHasSceneConnections()
        {
            // Recomputed from scratch; SetHasSceneConnections can only ever set the flag.
            hasSceneConnections = false;

            for (int i = 0; i < scriptNodes.Count; i++)
            {
                if (scriptNodes[i].HasSceneConnections)
                {
                    hasSceneConnections = true;
                    break;
                }
            }
        }

        internal void OnActorRemoved(ScriptActor actor)
        {
            for (int i = 0; i < scriptNodes.Count; i++)
            {
                scriptNodes[i].OnActorRemoved(actor);
            }
        }

        internal void OnVariableRemoved(IScriptVariable variable)
        {
            for (int i = 0; i < scriptNodes.Count; i++)
            {
                scriptNodes[i].OnVariableRemoved(variable);
            }
        }

        internal void OnFunctionRemoved(ScriptFunction function)
        {
            // Must be cloned, the collection can be modified.
            ScriptNode[] nodes = scriptNodes.ToArray();

            for (int i = 0; i < nodes.Length; i++)
            {
                ScriptNode sn = nodes[i];
                sn.OnFunctionRemoved(function);
            }
        }

        internal void OnFunctionChanged(ScriptFunction function)
        {
            // Only function nodes linked to this exact function are notified.
            ScriptFunctionNode[] nodes = FindNodesOfType<ScriptFunctionNode>();
            for (int i = 0; i < nodes.Length; i++)
            {
                if (nodes[i].Function == function)
                {
                    nodes[i].OnFunctionChanged();
                }
            }
        }

        internal void OnRenamedFunction(ScriptFunction function)
        {
            ScriptFunctionNode[] nodes = FindNodesOfType<ScriptFunctionNode>();
            for (int i = 0; i < nodes.Length; i++)
            {
                if (nodes[i].Function == function)
                {
                    nodes[i].OnRenamedFunction();
                }
            }
        }

        internal void OnDelayedFunctionLoad(ScriptFunctionNode funcNode)
        {
            if (hasUnresolvedBinds)
            {
                // The flag is cleared first and set again if any retried node is still unresolved.
                // It ends true only while something remains unbound.
                hasUnresolvedBinds = false;

                for (int i = 0; i < scriptNodes.Count; i++)
                {
                    if (scriptNodes[i].HasUnresolvedBinds)
                    {
                        scriptNodes[i].LateBindings(null, true);

                        // Is the node still unresolved?
                        if (hasUnresolvedBinds == false &&
                            scriptNodes[i].HasUnresolvedBinds)
                            hasUnresolvedBinds = true;
                    }
                }
            }
        }

        internal void OnLibraryReimport(ScriptLibrary library)
        {
            for (int i = 0; i < scriptNodes.Count; i++)
            {
                scriptNodes[i].OnLibraryReimport(library);
            }
        }

        /// <summary>
        /// Note about library links: sometimes you can load a script without
        /// loading the other library the node may be pointing to, but this has
        /// to be done relatively early, because another script might be loading
        /// at the same time before all of the details have been set.
        ///
        /// This is done only for function class nodes.
        /// </summary>
        internal void ResolveLibraryLinks()
        {
            // Only function nodes among the actions are handled. One whose link is still null
            // after resolving is skipped.
            for (int i = 0; i < scriptActions.Count; i++)
            {
                ScriptFunctionNode sf = scriptActions[i] as ScriptFunctionNode;

                if (sf != null)
                {
                    if (sf.Function == null)
                    {
                        sf.ResolveFunctionLink();
                    }

                    // If it's not null now, it was successfully connected.
                    if (sf.Function != null)
                    {
                        // Resolve linked library nodes.
                        // NOTE: This recursive calls itself.
                        sf.Function.ResolveLibraryLinks();
                    }
                }
            }
        }

        internal void AddNode(ScriptNode node)
        {
            // AddNode tracks the highest ID, but it neither registers the node in the ID map nor
            // marks the stage modified. FindNode and GetNodeByID will not return the node until
            // UpdateNodeMapping runs.
            scriptNodes.Add(node);

            if (node is ScriptEvent)
            {
                scriptEvents.Add(node as ScriptEvent);
            }

            if (node is ScriptAction)
            {
                scriptActions.Add(node as ScriptAction);
            }

            if (node.ID > nodeIDcounter)
                nodeIDcounter = node.ID;

            if (parentFunction != null)
            {
                // Return, parameter and function-event nodes define the function's ports, so
                // adding or removing one refreshes the ports and reports the function as updated.
                // CreateNode and RemoveNode do the same.
                if (node is FuncReturnScriptAction ||
                    node is FuncParamScriptNode ||
                    node is FuncEventScriptAction)
                {
                    parentFunction.UpdateFunctionPorts();
                    ScriptModifications.UpdatedFunction(parentFunction);
                }
            }
        }

        private void CollectActorEvents()
        {
            cachedActorEvents   = FindEventsOfType<ActorEventScriptEvent>();
            cachedActorAnyEvents = FindEventsOfType<ActorAnyEventScriptEvent>();

            if (cachedActorEvents != null && cachedActorEvents.Length > 0)
            {
                actorEventsMask = 0;
                // One sublist per shared event index. The count must stay at or below 64, because
                // each index is also a bit in actorEventsMask. For example, index 3 sets bit 0x8.
                int subLists = ScriptActorEvents.SharedExtraCount;
                cachedActorSharedEvents = new ActorEventScriptEvent[subLists][];
                List<ActorEventScriptEvent>[] eventLists =
                    new List<ActorEventScriptEvent>[subLists];

                for (int i = 0; i < cachedActorEvents.Length; i++)
                {
                    string name     = cachedActorEvents[i].EventNameValue;
                    int eventIndex  = ScriptActorEvents.GetIndex(name);

                    // Master events return -1.
                    if (eventIndex == -1)
                        continue;


                    if (eventLists[eventIndex] == null)
                        eventLists[eventIndex] = new List<ActorEventScriptEvent>();

                    actorEventsMask |= (1UL << eventIndex);

                    eventLists[eventIndex].Add(cachedActorEvents[i]);
                }

                for (int i = 0; i < subLists; i++)
                {
                    if (eventLists[i] != null)
                    {
                        cachedActorSharedEvents[i] = eventLists[i].ToArray();
                    }
                    else
                    {
                        cachedActorSharedEvents[i] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Sends an actor event to this stage. For internal use only.
        /// </summary>
        internal bool SendActorEvent(

                ScriptActor actor,
                string eventName,
                int argumentInt,
                float argumentFloat,
                object argumentRaw)

        {
            // The caches are built on the first send and then kept. FindEventsOfType returns an
            // empty array rather than null, so event nodes added or removed later are only picked
            // up after CleanUp resets the caches to null.
            if (cachedActorEvents == null)
            {
                CollectActorEvents();
            }

            // It still may be null if no scripts are loaded in this scene.
            bool result = false;
            ActorEventScriptEvent[] e = cachedActorEvents;
            ActorAnyEventScriptEvent[] e2;

            // If it didn't do anything, return false.

            if (e != null && e.Length != 0)
            {
                for (int i = 0; i < e.Length; i++)
                {
                    // The non-short-circuit |= makes every listener run, even after an earlier one
                    // has returned true.
                    result |= e[i].OnActorEvent(

                        actor, eventName, argumentInt, argumentFloat, argumentRaw);
                }
            }

            e2 = cachedActorAnyEvents;
            if (e2 != null && e2.Length != 0)
            {
                for (int i = 0; i < e2.Length; i++)
                {
                    result |= e2[i].OnActorEvent(

                        actor, eventName, argumentInt, argumentFloat, argumentRaw);
                }
            }

            return result;
        }

        /// <summary>
        /// Sends an actor event to this stage. For internal use only.
        /// </summary>
        internal bool SendActorEvent(

                ScriptActor actor,
                int eventIndex,
                int argumentInt,
                float argumentFloat,
                object argumentRaw)

        {
            if (cachedActorEvents == null)
            {
                CollectActorEvents();
            }

            // It still may be null if no scripts are loaded in this scene.
            if (eventIndex < 0 || eventIndex >= ScriptActorEvents.SharedExtraCount)
                return false;

            // Indices outside the shared sublists have already returned above, before the mask
            // shift and the sublist lookup.
            bool result = false;
            ActorEventScriptEvent[] e = null;

            // Mask bits are only set for sublists that received at least one event. A clear bit
            // therefore also keeps cachedActorSharedEvents from being read when it was never
            // built.
            if ((actorEventsMask & (1UL << eventIndex)) != 0)
                e = cachedActorSharedEvents[eventIndex];
            ActorAnyEventScriptEvent[] e2;

            // If it didn't do anything, return false.

            if (e != null && e.Length != 0)
            {
                for (int i = 0; i < e.Length; i++)
                {
                    // Listeners from the indexed sublist receive a null event name. Only the
                    // any-event listeners below get the resolved name.
                    result |= e[i].OnActorEvent(

                        actor, null, argumentInt, argumentFloat, argumentRaw);
                }
            }

            e2 = cachedActorAnyEvents;

            if (e2 != null && e2.Length != 0)
            {
                // The name is looked up once, and only when there are any-event listeners to
                // receive it.
                string eventName = ScriptActorEvents.GetName(eventIndex);

                for (int i = 0; i < e2.Length; i++)
                {
                    result |= e2[i].OnActorEvent(

                        actor, eventName, argumentInt, argumentFloat, argumentRaw);
                }
            }
            return result;
        }

        private void CollectScriptMessageEvents()
        {
            // Find all ScriptMessageScriptEvent nodes.
            cachedScriptMessageEvents = FindEventsOfType<ScriptMessageScriptEvent>();
        }

        /// <summary>
        /// Sends a script message to this stage. For internal use only.
        /// Returns true if at least one event node handled it.
        /// </summary>
        internal bool SendScriptMessage(string message, params object[] arguments)
        {
            // Built once, like the actor event caches, and only rebuilt after CleanUp sets it back
            // to null.
            if (cachedScriptMessageEvents == null)
                CollectScriptMessageEvents();

            if (cachedScriptMessageEvents != null && cachedScriptMessageEvents.Length > 0)
            {
                bool result = false;
                for (int i = 0; i < cachedScriptMessageEvents.Length; i++)
                    result |= cachedScriptMessageEvents[i].Invoke(message, arguments);
                return result;
            }

            return false;
        }

        /// <summary>
        /// Renames the stage name.
        /// </summary>
        public void Rename(string newName)
        {
            stageName = newName;
            sourcePath = null;

            SetModified();
        }

        public void SetDescription(string description)
        {
            stageDescription = description;
            SetModified();
        }

        internal void InitializeScript()
        {
            scriptActive = true;

            for (int i = 0; i < scriptNodes.Count; i++)
            {
                ScriptNode node = scriptNodes[i];
                node.Initialize(false);
            }
        }

        internal void InitializeStage(IScriptExecutor executor)
        {
            stageActive = true;

            // Reset the variables to their default values.
            if (variableDefaultValues != null)
            {
                // Only variables that existed at the end of Parse or CopyTo have stored defaults.
                // Variables created afterwards are not reset here.
                foreach (KeyValuePair<IScriptVariable, object> pair in variableDefaultValues)
                {
                    IScriptVariable sv = pair.Key;
                    object def = ScriptUtility.CopyVariableValueIfNecessary(pair.Value);
                    sv.SetValue(def);
                }
            }

            for (int i = 0; i < scriptNodes.Count; i++)
            {
                ScriptNode node = scriptNodes[i];
                node.Initialize(true);
            }

            // Send a notification to the entrypoint event.
            StageEntrypointScriptEvent entrypoint =
                FindEventOfType<StageEntrypointScriptEvent>();

            // The entrypoint is notified last, after the variables are reset and every node is
            // initialised for the stage. If several entrypoint events exist, only the first one
            // found is notified.
            if (entrypoint != null)
            {
                entrypoint.OnStageInitialized(executor);
            }
        }

        internal void DeinitializeScript()
        {
            scriptActive = false;

            for (int i = 0; i < scriptNodes.Count; i++)
            {
                ScriptNode node = scriptNodes[i];
                node.Deinitialize(false);
            }
        }

        internal void DeinitializeStage()
        {
            stageActive = false;

            for (int i = 0; i < scriptNodes.Count; i++)
            {
                ScriptNode node = scriptNodes[i];
                node.Deinitialize(true);
            }
        }

        /// <summary>
        /// Evaluate this stage for any errors. Intended for editor use
        /// only.
        /// </summary>
        public bool EvaluateErrors(out ScriptErrorLevel errorLevel, out string errorText, out ScriptNode errorNode)
        {
            // The return value, not errorLevel, says whether a problem was found; with no problem,
            // errorLevel is still Error. Checks stop at the first problem, in this order:
            // entrypoint, exit node, flow, single-instance nodes.
            string scriptType = null;
            errorNode = null;

            if (parentFunction != null)
            {
                scriptType = "Function";

                FunctionEntryScriptEvent[] entry = FindNodesOfType<FunctionEntryScriptEvent>();
                if (entry == null || entry.Length == 0)
                {
                    errorLevel = ScriptErrorLevel.Error;
                    errorText = "Function needs entrypoint event node.";
                    return true;
                }

                // Only the first entry node's AutomaticExit setting is consulted.
                FunctionEntryScriptEvent entrypoint = entry[0];

                bool automaticExit = entrypoint.AutomaticExit;

                if (!automaticExit)
                {
                    FunctionExitScriptAction exitNode = FindNodeOfType<FunctionExitScriptAction>();
                    if (exitNode == null)
                    {
                        // A missing exit node is only a warning, and it is reported before any
                        // flow error is checked.
                        errorLevel = ScriptErrorLevel.Warning;
                        errorText  = "Function does not have an exit node.";
                        return true;
                    }
                }
            }
            else
            {
                scriptType = "Stage";

                StageEntrypointScriptEvent[] entry = FindNodesOfType<StageEntrypointScriptEvent>();
                if (entry == null || entry.Length == 0)
                {
                    errorLevel = ScriptErrorLevel.Error;
                    errorText = "Stage needs entrypoint event node.";
                    return true;
                }
            }

            // Check for errors in flow of actions.
            if (EvaluateFlowErrors(out errorText, out errorNode))
            {
                errorLevel = ScriptErrorLevel.Error;
                return true;
            }

            for (int i = 0; i < scriptNodes.Count; i++)
            {
                Type nodeType = scriptNodes[i].GetType();
                ScriptNode.NodeFlags flags = ScriptTypeRegister.GetNodeFlags(nodeType);

                if ((flags & ScriptNode.NodeFlags.AllowOnlyOne) == ScriptNode.NodeFlags.AllowOnlyOne)
                {
                    // Exact type only, so a subclass of a single-instance node does not count as a
                    // duplicate.
                    ScriptNode[] nodes = FindNodesOfType(nodeType, false);
                    if (nodes != null && nodes.Length > 1)
                    {
                        string nodeName = scriptNodes[i].NodeName;

                        string nodeType2 = "node";
                        if (scriptNodes[i] is ScriptAction)
                        {
                            nodeType2 = "action";
                        }
                        else if (scriptNodes[i] is ScriptEvent)
                        {
                            nodeType2 = "event";
                        }

                        // Warning instead of error.
                        errorLevel = ScriptErrorLevel.Warning;
                        errorText =
                            string.Format("{0} only allows for one '{1}' {2} at once.",
                            scriptType, nodeName, nodeType2);

                        // The second instance in list order is reported, and the first is left as
                        // the accepted one.
                        errorNode = nodes[1];
                        return true;
                    }
                }
            }

            // No errors found.
            errorLevel = ScriptErrorLevel.Error;
            errorText = null;
            return false;
        }

        private bool EvaluateFlowErrors(out string errorText, out ScriptNode errorNode)
        {
            // Reset all flow index tags in actions.
            for (int i = 0; i < scriptActions.Count; i++)
            {
                ScriptAction sa = scriptActions[i];
                sa.TempFlowIndex = -1;
                sa.TempVisitIndex = -1;
                sa.TempLoopEvaluated = false;
            }

            // Assign flow IDs for all actions that are bound to the
            // execution flow from events. If a node is found in
            // multiple flows, there is a flow error.

            int flowIndex = 0;
            // Passed by ref through every flow walk, so each loop check gets its own visit mark
            // and TempVisitIndex never has to be reset between checks.
            int visitIndex = 0;

            for (int i = 0; i < scriptEvents.Count; i++)
            {
                ScriptEvent se = scriptEvents[i];

                TriggerPort[] ports = se.VisibleTriggerPorts;

                // The flow index advances per trigger port, not per event. With one event that has
                // two visible ports and another that has one, the flows are numbered 0, 1 and 2.
                // An action reachable from both ports of the same event therefore counts as used
                // in two flows.
                for (int a = 0; a < ports.Length; a++, flowIndex++)
                {
                    if (EvaluateFlowErrors(ports[a], flowIndex, ref visitIndex,
                        out errorText, out errorNode))
                    {
                        return true;
                    }
                }
            }

            // Loop through all actions that have the 'ExecuteOnAll'
            // execute mode. Their input triggers must all be connected
            // to nodes in the same execution flow, otherwise there will
            // be an evaluation error.
            for (int aidx = 0; aidx < scriptActions.Count; aidx++)
            {
                ScriptAction sa = scriptActions[aidx];

                // Links whose parent is an event fail the cast below and are skipped, so only
                // upstream actions are checked. An upstream action still at -1 was not reached
                // from any event trigger in the pass above, so this action could never get all of
                // its inputs.
                if (sa.ExecuteMode == ScriptAction.ExecuteModes.ExecuteOnAll &&
                    sa.TriggerLinkCount > 0)
                {
                    IEnumerable<TriggerPort> inPorts = sa.TriggerLinks;

                    foreach (TriggerPort tp in inPorts)
                    {
                        ScriptAction inAction = tp.parentNode as ScriptAction;
                        if (inAction != null)
                        {
                            // FlowIndex must have been set or this is an error!
                            if (inAction.TempFlowIndex == -1)
                            {
                                errorText = string.Format(
                                    "This action is waiting for at least one action that will never " +
                                    "execute. Problem node: {0} (ID: {1})", inAction.NodeName, inAction.ID);

                                errorNode = sa;
                                return true;
                            }
                        }
                    }
                }
            }

            errorText = null;
            errorNode = null;
            return false;
        }

        private bool EvaluateFlowErrors(
            TriggerPort entryTrigger,
            int flowIndex,
            ref int visitIndex,
            out string errorText,
            out ScriptNode errorNode)
        {
            Queue<TriggerPort> ports = new Queue<TriggerPort>();
            Queue<ScriptAction> actionQueue = new Queue<ScriptAction>();

            // Start gathering from the given trigger.
            ports.Enqueue(entryTrigger);

            while (ports.Count > 0)
            {
                TriggerPort port = ports.Dequeue();

                // Skip if not connected to anything.
                if (port.TriggerCount == 0)
                {
                    continue;
                }

                IEnumerable<ScriptAction> actions = port.TriggerActions;

                foreach (ScriptAction sa in actions)
                {
                    // A tagged action belongs either to this flow, reached again through a merge
                    // or a cycle, or to an earlier flow. In both cases its ports are not enqueued
                    // again, which keeps the walk finite on cyclic graphs.
                    if (sa.TempFlowIndex != -1)
                    {
                        if (sa.TempFlowIndex == flowIndex)
                        {
                            // This node was encountered before on this
                            // flow execution stream evaluation. It could
                            // be an acceptable condition if its a looping
                            // node, otherwise there could be some bad logic
                            // design in the execution stream.
                            //
                            // We check for this by traversing all of this
                            // nodes children and checking if there is a path
                            // where they eventually lead back to this node.
                            //
                            // If we find such nodes, this is an error condition.
                            if (IsNodeLooping(sa, actionQueue, visitIndex++))
                            {
                                errorText = "This node is causing a loop in the flow. This is not " +
                                    "allowed. To create looping behaviours, please refer to using " +
                                    "the built-in nodes for this.";
                                errorNode = sa;
                                return true;
                            }

                            // Skip further processing because it was 'flow bound'.
                            continue;
                        }
                        else
                        {
                            // Error: A node was used in another execution stream.
                            errorText =
                                "This node is being used in more than one flow.";
                            errorNode = sa;
                            return true;
                        }
                    }

                    sa.TempFlowIndex = flowIndex;

                    TriggerPort[] newPorts = sa.VisibleTriggerPorts;

                    for (int i = 0; i < newPorts.Length; i++)
                    {
                        ports.Enqueue(newPorts[i]);
                    }
                }
            }

            // No errors occurred.
            errorText = null;
            errorNode = null;
            return false;
        }

        private bool IsNodeLooping(ScriptAction firstAction,
            Queue<ScriptAction> actionQueue, int visitIndex)
        {
            // Each action is loop-checked at most once per evaluation. Any later hit in the same
            // flow is treated as not looping.
            if (firstAction.TempLoopEvaluated)
                return false;

            firstAction.TempLoopEvaluated = true;

            // The queue is reused to avoid an allocation per check. It is emptied first because an
            // earlier check may have returned with items still queued.
            actionQueue.Clear();
            actionQueue.Enqueue(firstAction);

            while (actionQueue.Count > 0)
            {
                ScriptAction sa = actionQueue.Dequeue();

                // No trigger connections?
                if (sa.TriggerLinkCount == 0)
                {
                    continue;
                }

                // TriggerLinks are the ports that trigger this action, so the walk moves upstream.
                // Reaching the start action again means it can trigger itself.
                IEnumerable<TriggerPort> triggers = sa.TriggerLinks;

                if (triggers != null)
                {
                    foreach (TriggerPort tp in triggers)
                    {
                        ScriptAction saLink = tp.parentNode as ScriptAction;

                        if (saLink != null)
                        {
                            // Is this the node we started from?
                            if (saLink == firstAction)
                            {
                                return true;
                            }

                            // This is a visit array, to avoid clearing it
                            // between test runs.
                            if (saLink.TempVisitIndex == visitIndex)
                            {
                                continue;
                            }

                            // Marking with this check's unique visitIndex instead of a bool lets
                            // the next check reuse the field without clearing it.
                            saLink.TempVisitIndex = visitIndex;

                            // Add to queue for further evaluation.
                            actionQueue.Enqueue(saLink);
                        }
                    }
                }
            }

            return false;
        }


        /// <summary>
        /// Search all nodes in this stage and make sure all scene references
        /// are still valid. Does the null check for every node, thus making it
        /// impossible to store references in the stage in any other way. 
        /// </summary>
        public void RefreshSceneReferences()
        {
            for (int i = 0; i < scriptNodes.Count; i++)
            {
                scriptNodes[i].RefreshSceneReferences();
            }
        }

        /// <summary>
        /// Updates all script events in this script stage.
        /// </summary>
        public void Update(float dt)
        {
            // An inactive stage updates nothing.
            if (stageActive)
            {
                // Notify events about this update.
                for (int i = 0; i < scriptEvents.Count; i++)
                {
                    // Each event is wrapped on its own, so an exception in one is logged and the
                    // remaining events still update this frame.
                    try
                    {
                        scriptEvents[i].Update(dt);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogException(ex);
                    }

                    // Breakpoint when updating?
                    if (ScriptDebugger.IsBreakpointPause)
                    {
                        // A breakpoint hit during an event ends the frame, including all action
                        // updates. This method does not replay the skipped nodes later.
                        break;
                    }
                }

                // Breakpoint?
                if (ScriptDebugger.IsBreakpointPause)
                {
                    return;
                }


                // Update all actions that may be processing. This must be
                // done after updating the events.

                for (int i = 0; i < scriptActions.Count; i++)
                {
                    ScriptAction sa = scriptActions[i];

                    // Only actions that have started and not yet finished receive updates.
                    if (sa.IsExecuting && !sa.IsDone)
                    {
                        try
                        {
                            sa.Update(dt);
                        }
                        catch (Exception ex)
                        {
                            Debug.LogException(ex);
                        }
                    }

                    // Breakpoint when updating?
                    if (ScriptDebugger.IsBreakpointPause)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Creates a new node of this type. Adds it to the internal list.
        /// </summary>
        public ScriptNode CreateNode(Type nodeType)
        {
            // Read-only stages get null, and every CreateNode overload passes that null on.
            if (IsReadOnly)
                return null;

            // nodeType must derive from ScriptNode and have a public parameterless constructor.
            // Otherwise the cast yields null, and the next line throws.
            ScriptNode node = Activator.CreateInstance(nodeType) as ScriptNode;
            node.Stage = this;

            // The ID is checked before the node is mapped because the map is keyed by it.
            // Dictionary.Add throws if that ID is already present.
            node.CheckIDs();

            scriptNodes.Add(node);
            scriptNodeByID.Add(node.ID, node);

            if (node is ScriptEvent)
            {
                scriptEvents.Add(node as ScriptEvent);
            }

            if (node is ScriptAction)
            {
                scriptActions.Add(node as ScriptAction);
            }

            if (parentFunction != null)
            {
                if (node is FuncReturnScriptAction ||
                    node is FuncParamScriptNode ||
                    node is FuncEventScriptAction)
                {
                    parentFunction.UpdateFunctionPorts();
                    ScriptModifications.UpdatedFunction(parentFunction);
                }
            }

            SetModified();
            return node;
        }

        /// <summary>
        /// Creates a new node of this type. Adds it to the internal list.
        /// </summary>
        public ScriptNode CreateNode(Type nodeType, Vector2 position)
        {
            ScriptNode node = CreateNode(nodeType);
            if (node != null)
                node.SetPosition(position);
            return node;
        }

        /// <summary>
        /// Creates a new node of this type. Adds it to the internal list.
        /// </summary>
        public T CreateNode<T>() where T : ScriptNode
        {
            return CreateNode(typeof(T)) as T;
        }

        /// <summary>
        /// Creates a new node of this type. Adds it to the internal list.
        /// </summary>
        public T CreateNode<T>(Vector2 position) where T : ScriptNode
        {
            T node = CreateNode<T>();
            if (node != null)
                node.SetPosition(position);
            return node;
        }

        /// <summary>
        /// Removes a node from this stage. Recursively through all
        /// of the nodes, removed links are cleaned from the nodes.
        /// </summary>
        public void RemoveNode(ScriptNode node)
        {
            if (IsReadOnly)
                return;

            // The node leaves every list and the ID map before the remaining nodes are told, so
            // OnNodeRemoved is never called on the removed node itself.
            scriptNodes.Remove(node);

            if (node is ScriptEvent)
                scriptEvents.Remove(node as ScriptEvent);

            if (node is ScriptAction)
                scriptActions.Remove(node as ScriptAction);

            scriptNodeByID.Remove(node.ID);

            if (parentFunction != null)
            {
                if (node is FuncReturnScriptAction ||
                    node is FuncParamScriptNode ||
                    node is FuncEventScriptAction)
                {
                    parentFunction.UpdateFunctionPorts();
                    ScriptModifications.UpdatedFunction(parentFunction);
                }
            }

            for (int i = 0; i < scriptNodes.Count; i++)
            {
                scriptNodes[i].OnNodeRemoved(node);
            }

            // Recomputed from the remaining nodes, because the removed node may have been the only
            // one with scene references.
            RefreshHasSceneConnections();
            // Disposed last, after the other nodes have had the chance to drop their links to it.
            node.Dispose();

            SetModified();
        }

        /// <summary>
        /// Returns the node at this index in the stage. If out of range,
        /// returns null.
        /// </summary>
        public ScriptNode GetNode(int nodeIndex)
        {
            if (nodeIndex >= 0 && nodeIndex < scriptNodes.Count)
                return scriptNodes[nodeIndex];
            return null;
        }

        /// <summary>
        /// Uses a Dictionary to look up a node by its ID.
        /// </summary>
        public ScriptNode GetNodeByID(ulong nodeID)
        {
            ScriptNode node;
            if (scriptNodeByID.TryGetValue(nodeID, out node))
                return node;
            return null;
        }

        internal void AddComment(ScriptComment comment)
        {
            scriptComments.Add(comment);
        }

        public ScriptComment CreateComment(CommentType commentType, string commentText,
            Vector2 position)
        {
            ScriptComment comment = null;

            // Only Box is handled; any other comment type returns null.
            switch (commentType)
            {
                case CommentType.Box:
                    comment = CreateCommentBox(commentText, position);
                    break;
            }

            if (comment != null)
            {
                // Comments created through this method start unlocked. Calling CreateCommentBox
                // directly leaves IsLocked as the constructor set it.
                comment.IsLocked = false; // Unlock all new comments.
            }

            return comment;
        }

        public ScriptComment CreateCommentBox(string commentText, Vector2 position)
        {
            ScriptCommentBox comment = new ScriptCommentBox(this, commentText,
                position, ScriptCommentBox.DefaultSize);

            scriptComments.Add(comment);

            SetModified();
            return comment;
        }

        public void RemoveComment(ScriptComment comment)
        {
            scriptComments.Remove(comment);
            SetModified();
        }

        /// <summary>
        /// Creates a variable with this name.
        /// </summary>
        public ScriptVariable<T> CreateVariable<T>(string variablePath,
            string variableName)
        {
            return CreateVariable(typeof(T), variablePath, variableName)
                as ScriptVariable<T>;
        }

        /// <summary>
        /// Creates a variable with this name and input type.
        /// </summary>
        public IScriptVariable CreateVariable(Type inputType, string variablePath,
            string variableName)
        {
            if (!Library.CanEdit)
                return null;

            // Names are unique per stage, so an existing name returns null and nothing changes.
            // The key is the variable name, not its folder path.
            if (!variables.ContainsKey(variableName))
            {
                // Normalize the variable folder path length.
                if (variablePath != null)
                {
                    // Empty segments are dropped, so "/ui//hud/" becomes "ui/hud". A path made
                    // only of slashes becomes empty and is then stored as null.
                    string[] folderNames = variablePath.Split(
                        new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                    variablePath = string.Join("/", folderNames);
                }

                if (variablePath != null && variablePath.Length == 0)
                    variablePath = null;


                Type variableType = typeof(ScriptVariable<>).MakeGenericType(
                    new Type[] { inputType } );

                // Built by reflection with (name, path, true), so ScriptVariable<T> needs a public
                // constructor with that signature.
                IScriptVariable newVariable = (Activator.CreateInstance(variableType,
                    new object[] { variableName, variablePath, true }) as IScriptVariable);
                newVariable.Library = Library;

                variables.Add(variableName, newVariable);
                variableRoot.AddItem(variablePath, newVariable);
                SetModified();
                return newVariable;
            }
            else
                return null;
        }

        public void RemoveVariable(string variableName)
        {
            if (!Library.CanEdit)
                return;

            IScriptVariable var;
            if (variables.TryGetValue(variableName, out var))
            {
                variables.Remove(variableName);
                variableRoot.RemoveItemFromAny(var);
                ScriptModifications.RemoveVariable(var);
                SetModified();
            }
        }

        public void RenameVariable(IScriptVariable variable, string newName)
        {
            if (IsReadOnly)
                return;

            // Returns without change when newName equals the current name. The variable must
            // belong to this stage. The old key is removed before Name changes because the
            // dictionary is keyed by name.
            if (!variables.ContainsKey(newName))
            {
                this.variables.Remove(variable.Name);

                variable.Name = newName;

                variables.Add(variable.Name, variable);

                SetModified();
            }
        }

        public void MoveVariable(IScriptVariable variable, string newPath)
        {
            if (IsReadOnly)
                return;

            // Normalize the variable folder path length.
            if (newPath != null)
            {
                string[] folderNames = newPath.Split(
                    new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                newPath = string.Join("/", folderNames);
            }

            if (newPath != null && newPath.Length == 0)
                newPath = null;

            // The variable is removed from whichever folder holds it before Path changes. It is
            // then added under the normalised new path.
            variableRoot.RemoveItemFromAny(variable);
            variable.Path = newPath;
            variableRoot.AddItem(newPath, variable);
            SetModified();
        }

        public bool VariableExists(string variableName)
        {
            return variables.ContainsKey(variableName);
        }

        public IScriptVariable FindVariable(string variableName)
        {
            IScriptVariable var;
            if (variables.TryGetValue(variableName, out var))
                return var;
            else
                return null;
        }

        public ScriptVariable<T> FindVariable<T>(string variableName)
        {
            IScriptVariable var;
            if (variables.TryGetValue(variableName, out var))
            {
                return var as ScriptVariable<T>;
            }
            return null;
        }

        /// <summary>
        /// An iterator of variables that match this input type.
        /// </summary>
        public IEnumerable<IScriptVariable> GetVariablesWithInput(Type inputType)
        {
            // IsAssignableFrom also covers the equal case, so an inputType of object matches every
            // variable. The result is lazy, and changing variables while enumerating it throws
            // InvalidOperationException.
            foreach (KeyValuePair<string, IScriptVariable> pair in variables)
            {
                // If the input type is the same as the expected input, or
                // is inherited by the expected input, then return it.
                if (pair.Value.InputType == inputType ||
                    inputType.IsAssignableFrom(pair.Value.InputType))
                {
                    yield return pair.Value;
                }
            }
        }

        /// <summary>
        /// An iterator of variable names that match this input type.
        /// </summary>
        public IEnumerable<string> GetVariableNamesWithInput(Type inputType)
        {
            IEnumerable<IScriptVariable> variables = GetVariablesWithInput(inputType);

            foreach (var variable in variables)
            {
                yield return variable.Name;
            }
        }

        /// <summary>
        /// Finds all variables that match this type. For classes: returns all
        /// derived classes as well, for interfaces: returns all classes that
        /// implement the interface as well.
        /// </summary>
        public IEnumerable<IScriptVariable> GetVariablesWithType(Type variableType)
        {
            // Generic types match the variable's own type or its subclasses. Interfaces match
            // every variable without a check. Any other type yields nothing.
            if (variableType.IsGenericType)
            {
                foreach (KeyValuePair<string, IScriptVariable> pair in variables)
                {
                    // If the variable type is the same as the expected type, or
                    // is derived from the expected type, then return it.
                    Type valueType = pair.Value.GetType();
                    if (valueType == variableType ||
                        valueType.IsSubclassOf(variableType))
                    {
                        yield return pair.Value;
                    }
                }
            }
            else if (variableType.IsInterface)
            {
                foreach (KeyValuePair<string, IScriptVariable> pair in variables)
                {
                    // Because the really complicated generic type check
                    // requires knowing the template generic parameter, this
                    // checks all variables that implement this interface.
                    yield return pair.Value;
                }
            }
        }

        /// <summary>
        /// An iterator of variable names that match this type.
        /// </summary>
        public IEnumerable<string> GetVariableNamesWithType(Type variableType)
        {
            IEnumerable<IScriptVariable> variables = GetVariablesWithType(variableType);

            foreach (var variable in variables)
            {
                yield return variable.Name;
            }
        }

        /// <summary>
        /// Find the node with this global ID. Returns null if not found.
        /// </summary>
        public ScriptNode FindNode(ulong nodeID)
        {
            ScriptNode node;

            if (scriptNodeByID.TryGetValue(nodeID, out node))
                return node;

            return null;
        }

        /// <summary>
        /// Finds the first node of this given type.
        /// </summary>
        public T FindNodeOfType<T>() where T : ScriptNode
        {
            for (int i = 0; i < scriptNodes.Count; i++)
            {
                T node = scriptNodes[i] as T;
                if (node != null)
                {
                    return node;
                }
            }

            return null;
        }

        /// <summary>
        /// Finds all of the nodes of this given type.
        /// </summary>
        public T[] FindNodesOfType<T>() where T : ScriptNode
        {
            List<T> nodes = new List<T>();

            for (int i = 0; i < scriptNodes.Count; i++)
            {
                // The 'as' cast also matches subclasses of T.
                T node = scriptNodes[i] as T;
                if (node != null)
                {
                    nodes.Add(node);
                }
            }

            return nodes.ToArray();
        }

        /// <summary>
        /// Finds all of the nodes of this given type. If allowSubclasses is
        /// false, then will only find nodes that are directly of this type,
        /// not inherited nodes.
        /// </summary>
        public ScriptNode[] FindNodesOfType(Type nodeType, bool allowSubclasses=false)
        {
            RuntimeTypeHandle typeHandle = nodeType.TypeHandle;
            List<ScriptNode> nodes = new List<ScriptNode>();

            for (int i = 0; i < scriptNodes.Count; i++)
            {
                Type t = scriptNodes[i].GetType();
                RuntimeTypeHandle nodeTypeHandle = t.TypeHandle;

                // Exact type match, with subclasses only when allowSubclasses is true.
                // FindNodesOfType<T> uses a cast instead and always includes subclasses.
                if (typeHandle.Equals(nodeTypeHandle))
                {
                    nodes.Add(scriptNodes[i]);
                }
                else if (allowSubclasses && t.IsSubclassOf(nodeType))
                {
                    nodes.Add(scriptNodes[i]);
                }
            }

            return nodes.ToArray();
        }

        /// <summary>
        /// Finds the first node of this given type.
        /// </summary>
        public T FindEventOfType<T>() where T : ScriptEvent
        {
            for (int i = 0; i < scriptEvents.Count; i++)
            {
                T node = scriptEvents[i] as T;
                if (node != null)
                {
                    return node;
                }
            }

            return null;
        }

        /// <summary>
        /// Finds all of the events of this given type.
        /// </summary>
        public T[] FindEventsOfType<T>() where T : ScriptEvent
        {
            List<T> nodes = new List<T>();

            for (int i = 0; i < scriptEvents.Count; i++)
            {
                T node = scriptEvents[i] as T;
                if (node != null)
                {
                    nodes.Add(node);
                }
            }

            return nodes.ToArray();
        }

        /// <summary>
        /// Tries to find an input port with this connection string in the
        /// correct format: 123_PortName
        /// </summary>
        public InputPort FindInputPort(string connectString)
        {
            ScriptNode node;
            string portName;

            if (FindConnectPort(connectString, out node, out portName))
            {
                return node.FindInputPort(portName);
            }

            return null;
        }

        /// <summary>
        /// Tries to find an output port with this connection string in the
        /// correct format: 123_PortName
        /// </summary>
        public OutputPort FindOutputPort(string connectString, Type expectedType)
        {
            ScriptNode node;
            string portName;

            if (FindConnectPort(connectString, out node, out portName))
            {
                return node.FindOutputPort(portName, expectedType);
            }

            return null;
        }

        /// <summary>
        /// Tries to find a trigger port with this connection string in the
        /// correct format: 123_PortName
        /// </summary>
        public TriggerPort FindTriggerPort(string connectString)
        {
            ScriptNode node;
            string portName;

            if (FindConnectPort(connectString, out node, out portName))
            {
                return node.FindTriggerPort(portName);
            }

            return null;
        }

        private bool FindConnectPort(string connectString,
            out ScriptNode node, out string portName)
        {
            ulong nodeID;
            // "123_PortName" gives node ID 123 and port name "PortName". If that ID is not in the
            // map, false is returned.
            if (ScriptUtility.ParseConnectionString(connectString, out nodeID,
                out portName))
            {
                node = FindNode(nodeID);
                if (node != null)
                {
                    return true;
                }
            }
            else
            {
                node = null;
            }

            return false;
        }

        /// <summary>
        /// Finds an actor from the parent script.
        /// </summary>
        public ScriptActor FindActor(string actorName)
        {
            // Returns null whenever no parent script is set.
            if (parentScript != null)
                return parentScript.FindActor(actorName);
            return null;
        }

        internal void UpdateNodeMapping()
        {
            scriptNodeByID.Clear();

            for (int i = 0; i < scriptNodes.Count; i++)
            {
                ScriptNode node = scriptNodes[i];

                if (!scriptNodeByID.ContainsKey(node.ID))
                {
                    scriptNodeByID.Add(node.ID, node);
                }
                else
                {
                    // When two nodes share an ID, the first in list order keeps it. The later one
                    // is reset to 0 and given a new ID by CheckIDs. For example, with two nodes at
                    // ID 7, the second one is renumbered.
                    node.SetID(0);
                    node.CheckIDs();
                    Debug.LogError("[CYTAZA] Two nodes were parsed with "+
                        "the same ID. This could cause this script/library to become " +
                        "broken. A new ID has been assigned.\nSource: "
                        + node.SourcePath, LoggingObject);
                }
            }
        }

        /// <summary>
        /// Reads all of the text lines until it reaches the end of the
        /// script stage, then stops reading.
        /// </summary>
        /// <param name="reader">Text stream.</param>
        public void Parse(TextReader reader)
        {
            // Lists, ID map, variables and folders are all emptied first, so Parse replaces the
            // stage content rather than merging into it.
            isParsing = true;
            // Keeping isModified true for the whole parse makes SetModified return early. Anything
            // touched while loading therefore never flags the parent script or function. The flag
            // is cleared again at the end.
            isModified = true;
            hasSceneConnections = false;

            scriptNodes.Clear();
            scriptEvents.Clear();
            scriptActions.Clear();
            scriptComments.Clear();
            scriptNodeByID.Clear();
            variables.Clear();
            variableRoot.Clean();
            nodeIDcounter = 0UL;

            bool wasNode = false;
            bool parsingDescription = false;

            // Read once and passed to every variable and node parsed below.
            bool editorScript = IsEditorScript;

            // Read lines until the end of the stage.
            while (true)
            {
                // A stream that ends without an end tag finishes the stage with whatever was read.
                string line = reader.ReadLine();

                // End of stream.
                if (line == null)
                    break;

                // Script node to be parsed.
                if (!wasNode)
                {
                    // Description, variable and comment lines are only recognised before the first
                    // line that starts with '{'. From then on, each line read here is either an
                    // end tag or the opening line of a node. It is consumed here, and
                    // ScriptNode.Parse reads the rest of that node from the same reader.
                    if (line.Length > 0 && line[0] == '{')
                    {
                        wasNode = true;
                    }
                    else
                    {
                        // Other data.
                        if (line.StartsWith("<description>"))
                        {
                            parsingDescription = true;
                            continue;
                        }
                        else if (line.StartsWith("</description>"))
                        {
                            parsingDescription = false;
                            continue;
                        }
                        else if (parsingDescription)
                        {
                            if (stageDescription != null)
                            {
                                stageDescription = stageDescription + "\n" + line;
                            }
                            else
                            {
                                stageDescription = line;
                            }

                            continue;
                        }

                        // Variables
                        if (line.StartsWith("<localvar name=\""))
                        {
                            // 16 is the length of the matched `<localvar name="` prefix, so
                            // variable parsing starts at the name.
                            ScriptUtility.ParseVariableFromFile(Library, line, 16,
                                variableRoot, variables, true, editorScript);
                            continue;
                        }

                        // Comments
                        if (line.StartsWith("<comment type="))
                        {
                            // The reader is passed on so a comment can span several lines.
                            ScriptComment comment = ScriptComment.Parse(this, line, reader);
                            if (comment != null)
                            {
                                scriptComments.Add(comment);
                            }
                            continue;
                        }

                        // Either end tag finishes the stage, whether or not this is a function
                        // stage.
                        if (line.StartsWith("</stage>") || line.StartsWith("</function>"))
                        {
                            break;
                        }

                        continue;
                    }
                }
                else
                {
                    // "</stage>" is 8 characters long, the shortest end tag accepted.
                    if (line.Length >= 8 &&
                        (line.StartsWith("</stage>") || line.StartsWith("</function>")))
                    {
                        break;
                    }
                }

                // If a node fails to parse, the error is logged and reading carries on with the
                // next line.
                ScriptNode node = ScriptNode.Parse(this, reader, editorScript);

                if (node != null)
                {
                    scriptNodes.Add(node);

                    if (node is ScriptEvent)
                    {
                        scriptEvents.Add(node as ScriptEvent);
                    }

                    if (node is ScriptAction)
                    {
                        scriptActions.Add(node as ScriptAction);
                    }

                    if (node.ID > nodeIDcounter)
                        nodeIDcounter = node.ID;

                    // Map by ID only the nodes that had an ID to store.
                    if (node.ID != 0)
                    {
                        // Nodes parsed with ID 0 are left out here. They are mapped after
                        // CheckIDs, when UpdateNodeMapping runs.
                        if (!scriptNodeByID.ContainsKey(node.ID))
                        {
                            scriptNodeByID.Add(node.ID, node);
                        }
                        else
                        {
                            Debug.LogWarningFormat("The node ID [{0}] was " +
                                "already taken during stage copy.", node.ID);
                        }
                    }
                }
                else
                {
                    Debug.LogError("Unable to parse a script node!\nSource: "
                        + SourcePath, LoggingObject);
                }
            }

            // Make sure that all of the actions, events and other nodes have some
            // kind of ID so that they can be saved and referenced correctly in
            // the library file.
            for (int i = 0; i < scriptNodes.Count; i++)
            {
                scriptNodes[i].CheckIDs();
            }

            // Every node gets an ID and the ID map is rebuilt before LateBindings runs, because
            // links are restored from the parsed IDs. A node missing from the map could not be
            // linked to.
            UpdateNodeMapping();

            // Make sure that all of the links to other nodes have been assigned
            // from the parsed integers.
            hasUnresolvedBinds = false;
            // hasUnresolvedBinds ends true if any node could not bind yet. OnDelayedFunctionLoad
            // retries those nodes later.
            for (int i = 0; i < scriptNodes.Count; i++)
            {
                scriptNodes[i].LateBindings(null, false);

                // Check if this node is connected to a scene object.
                if (!hasSceneConnections && scriptNodes[i].HasSceneConnections)
                {
                    hasSceneConnections = true;
                }

                if (!hasUnresolvedBinds && scriptNodes[i].HasUnresolvedBinds)
                {
                    hasUnresolvedBinds = true;
                }
            }

            // Set all variables default values. This is shared across all library
            // instances of the script.
            if (variableDefaultValues == null)
                variableDefaultValues = new Dictionary<IScriptVariable, object>(variables.Count);
            else
                variableDefaultValues.Clear();

            foreach (KeyValuePair<string, IScriptVariable> pair in variables)
            {
                // Defaults are snapshots of the values right after parsing. They are keyed by
                // variable instance, so renaming a variable keeps its default.
                object defaultValue = pair.Value.GetValue();
                variableDefaultValues.Add(pair.Value, defaultValue);
            }

            isModified = false;
            isParsing = false;
        }

        internal void Serialize(ScriptWriter writer, bool unsetModified)
        {
            // Save stage description.
            if (stageDescription != null && stageDescription.Length > 0)
            {
                // Serialize writes description, variables, comments and then nodes, which is the
                // order Parse expects. Parse stops recognising description, variable and comment
                // lines once the first node line has been read.
                writer.WriteLine("<description>");
                writer.WriteLine(stageDescription);
                writer.WriteLine("</description>");
            }

            // Save variables.
            foreach (KeyValuePair<string, IScriptVariable> pair in variables)
            {
                ScriptUtility.SerializeVariableIntoFile(writer, "localvar", pair.Value);
            }

            // Save comments.
            for (int i = 0; i < scriptComments.Count; i++)
            {
                scriptComments[i].Serialize(writer, unsetModified);
            }

            // Save all of the nodes.
            for (int i = 0; i < scriptNodes.Count; i++)
            {
                scriptNodes[i].Serialize(writer, unsetModified);
            }

            if (unsetModified)
            {
                isModified = false;
            }
        }

        /// <summary>
        /// Copies the state of this script stage into the target instance.
        /// Does not change the script/function link.
        /// </summary>
        internal void CopyTo(ScriptStage newStage)
        {
            newStage.stageDescription = this.stageDescription;
            // The copy runs in parsing mode with isModified raised, so SetModified calls made
            // while copying return early and do not flag the parent.
            newStage.isParsing = true;
            
            // It's modified, because it's still a different instance.
            newStage.isModified = true;

            newStage.hasSceneConnections = this.hasSceneConnections;
            newStage.scriptActive = false;
            newStage.stageActive = false;

            // Carries the highest ID over so the copy starts from the same counter.
            newStage.nodeIDcounter = this.nodeIDcounter;

            // Duplicate variables.
            foreach (KeyValuePair<string, IScriptVariable> pair in variables)
            {
                // Precondition: newStage has no variables or nodes yet. Dictionary.Add throws on a
                // name that is already present, and the CheckIDs loop below indexes
                // newStage.scriptNodes with this stage's count.
                IScriptVariable variable = pair.Value.CreateCopy(newStage.Library);
                newStage.variables.Add(pair.Key, variable);

                // The folder tree is filled only in the editor. Elsewhere the copy has its
                // variables but an empty VariableRoot.
                if (Application.isEditor)
                {
                    newStage.variableRoot.AddItem(variable.Path, variable);
                }
            }

            // Preallocating the lists avoids regrowth while the nodes are copied.
            newStage.scriptNodes.Capacity  = scriptNodes.Count;
            newStage.scriptEvents.Capacity = scriptEvents.Count;
            newStage.scriptActions.Capacity = scriptActions.Count;

            for (int i = 0; i < scriptNodes.Count; i++)
            {
                ScriptNode node = scriptNodes[i].CreateCopy(newStage);

                newStage.scriptNodes.Add(node);

                if (node.ID != 0)
                {
                    if (!newStage.scriptNodeByID.ContainsKey(node.ID))
                    {
                        newStage.scriptNodeByID.Add(node.ID, node);
                    }
                    else
                    {
                        Debug.LogWarningFormat("The node ID [{0}] was " +
                            "already taken during stage copy.", node.ID);
                    }
                }

                ScriptEvent evt = node as ScriptEvent;
                if (evt != null)
                {
                    newStage.scriptEvents.Add(evt);
                }

                ScriptAction action = node as ScriptAction;
                if (action != null)
                {
                    newStage.scriptActions.Add(action);
                }
            }

            // Check IDs first, because they are required for node connections.
            for (int i = 0; i < scriptNodes.Count; i++)
            {
                newStage.scriptNodes[i].CheckIDs();
            }

            newStage.UpdateNodeMapping();

            // Make links connect to the correct nodes.
            newStage.hasUnresolvedBinds = false;
            for (int i = 0; i < newStage.scriptNodes.Count; i++)
            {
                newStage.scriptNodes[i].LateBindings(null, false);

                // Check if this node is connected to a scene object.
                if (!newStage.hasSceneConnections && newStage.scriptNodes[i].HasSceneConnections)
                {
                    newStage.hasSceneConnections = true;
                }

                if (!newStage.hasUnresolvedBinds && newStage.scriptNodes[i].HasUnresolvedBinds)
                {
                    newStage.hasUnresolvedBinds = true;
                }
            }

            // Defaults are keyed by variable instance, so they are remapped by name onto the
            // copies created above. The stored default values are reused as they are.
            if (variableDefaultValues != null)
            {
                Dictionary<IScriptVariable, object> varDefaults =
                    new Dictionary<IScriptVariable, object>(variableDefaultValues.Count);

                foreach (KeyValuePair<IScriptVariable, object> pair in variableDefaultValues)
                {
                    IScriptVariable var;
                    if (newStage.variables.TryGetValue(pair.Key.Name, out var))
                    {
                        varDefaults.Add(var, pair.Value);
                    }
                }

                newStage.variableDefaultValues = varDefaults;
            }
            else
            {
                newStage.variableDefaultValues = null;
            }

            newStage.isParsing = false;

            // The cloned stage is not modified, since it's a new stage.
            newStage.isModified = false;
        }
    }
}
