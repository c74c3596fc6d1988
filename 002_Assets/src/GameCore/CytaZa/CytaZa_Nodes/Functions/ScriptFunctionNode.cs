/*
 * Runs a script function as a node in a stage. The node binds to a ScriptFunction by name, and its
 * Gather methods build extra input, output and trigger ports from the function's parameters,
 * return ports and event ports. Binding happens in ParseProperties, or later in
 * ResolveFunctionLink when the function wasn't parsed yet; meanwhile the raw properties wait in
 * cachedProperties. Only a node holding its own copy of the function, marked by functionIsCopy and
 * subscribed to Executed, can run it. The node finishes when that copy raises Executed or Update
 * sees it no longer executing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CytaZa
{
    internal class ScriptFunctionNode : ScriptAction
    {
        /// <summary>
        /// Prefixed to the display name when the bound function lives in a different library than
        /// this node, see UpdateCachedName.
        /// </summary>
        private const string ExternalFunctionPrefix = "<< ";
        private static readonly Color NormalColor = new Color(0.4f, 0.8f, 1f, 1f);

        public ScriptFunction Function
        {
            get { return function; }
            // Assigning here neither changes Executed/EventExecuted subscriptions nor
            // functionIsCopy; it refreshes funcName so saving and later lookups follow the new
            // function, then rebuilds ports. Assigning null also nulls funcName, so the node shows
            // "[Unknown Function]".
            set
            {
                function = value;
                UpdateCachedName(function);
                if (function != null)
                    funcName = function.Name;
                else
                    funcName = null;
                UpdateCachedName(function);
                ResetPorts();
                SetModified();
            }
        }

        public override Color BackgroundColor
        {
            // Execution state (running, already run, breakpoint hit) takes the base color so it
            // stays visible; idle nodes use NormalColor.
            get
            {
                // regular color
                if (IsExecuting || HasExecutedOnce || ActiveBreakpoint)
                    return base.BackgroundColor;
                // normal color
                return NormalColor;
            }
        }

        /// <summary>
        /// Lookup name of the function in the library; kept while function is null so
        /// ResolveFunctionLink, OnLibraryReimport and serialization can still find or save the
        /// reference.
        /// </summary>
        private string funcName = null;
        private ScriptFunction function = null;
        /// <summary>
        /// True when function is a private copy owned by this node; only such copies are disposed
        /// in OnDisposing and only they are run by OnExecuted.
        /// </summary>
        private bool functionIsCopy = false;

        /// <summary>
        /// Tunnel ports filled by the Gather methods; OnExecuted pushes linked values through
        /// inputParamPorts before running the function.
        /// </summary>
        private InputPort[] inputParamPorts = null;
        private OutputPort[] outputReturnPorts = null;
        private TriggerPort[] triggerEventPorts = null;

        /// <summary>
        /// Properties held back by ParseProperties when no parsed function was found;
        /// ResolveFunctionLink replays them once and clears them.
        /// </summary>
        private Dictionary<string, string> cachedProperties = null;

        public ScriptFunctionNode()
        {
            // Assignment replaces any existing flags instead of adding IsDynamic to them.
            this.Flags = NodeFlags.IsDynamic;
            SetCachedName("[Unknown Function]");
        }

        protected override void OnDisposing()
        {
            base.OnDisposing();

            cachedProperties = null;
            if (function != null)
            {
                // A shared library function is only released, never disposed, since other nodes
                // may reference it.
                if (functionIsCopy)
                    function.Dispose();
                functionIsCopy = false;
                function = null;
            }
        }

        protected override ScriptNode.ExtraInputPort[] GatherExtraInputPorts()
        {
            if (function != null)
            {
                var parameters = function.InputParameters;
                if (parameters != null && parameters.Length > 0)
                {
                    // Each parameter gets a tunnel into the function's input port carrying its
                    // default value; e.g. a parameter "Speed" becomes an extra input with field
                    // name "param-Speed". The previous inputParamPorts array is replaced each
                    // time.
                    inputParamPorts = new InputPort[parameters.Length];
                    for (int i = 0; i < parameters.Length; ++i)
                        inputParamPorts[i] = parameters[i].InputPort.CreateTunnel(Stage, this, parameters[i].DefaultValue);

                    var list = new ScriptNode.ExtraInputPort[parameters.Length];
                    for (int i = 0; i < parameters.Length; ++i)
                    {
                        var fieldName = $"param-{parameters[i].Name}";
                        list[i] = new ScriptNode.ExtraInputPort(inputParamPorts[i], parameters[i].Name, parameters[i].Description, fieldName, inputParamPorts[i].attributes);
                    }
                    return list;
                }
            }

            // No function or no parameters clears the array, so OnExecuted has nothing to push.
            inputParamPorts = null;
            return null;
        }

        protected override ScriptNode.ExtraOutputPort[] GatherExtraOutputPorts()
        {
            if (function != null)
            {
                var returnPorts = function.ReturnPorts;
                if (returnPorts != null && returnPorts.Length > 0)
                {
                    // Same pattern as the inputs: each return port gets a tunnel out of the
                    // function, e.g. "Result" becomes field "return-Result".
                    outputReturnPorts = new OutputPort[returnPorts.Length];
                    for (int i = 0; i < returnPorts.Length; ++i)
                        outputReturnPorts[i] = returnPorts[i].OutputPort.CreateTunnel(Stage);

                    var list = new ScriptNode.ExtraOutputPort[returnPorts.Length];
                    for (int i = 0; i < returnPorts.Length; ++i)
                    {
                        var fieldName = $"return-{returnPorts[i].Name}";
                        list[i] = new ScriptNode.ExtraOutputPort(outputReturnPorts[i], returnPorts[i].Name, returnPorts[i].Description, fieldName);
                    }
                    return list;
                }
            }

            outputReturnPorts = null;
            return null;
        }

        protected override ScriptNode.ExtraTriggerPort[] GatherExtraTriggerPorts()
        {
            if (function != null)
            {
                var eventPorts = function.EventPorts;
                if (eventPorts != null && eventPorts.Length > 0)
                {
                    // Event ports get new TriggerPorts rather than tunnels; each is registered on
                    // its event's EventAction through SetTrigger, linking that action to this
                    // node's trigger port.
                    triggerEventPorts = new TriggerPort[eventPorts.Length];
                    for (int i = 0; i < eventPorts.Length; ++i)
                    {
                        var trigger = new TriggerPort();
                        trigger.displayName = eventPorts[i].Name;
                        trigger.description = eventPorts[i].Description;
                        triggerEventPorts[i] = trigger;
                        eventPorts[i].EventAction.SetTrigger(trigger);
                    }

                    var list = new ScriptNode.ExtraTriggerPort[eventPorts.Length];
                    for (int i = 0; i < eventPorts.Length; ++i)
                    {
                        var fieldName = $"trigger-{eventPorts[i].Name}";
                        list[i] = new ScriptNode.ExtraTriggerPort(triggerEventPorts[i], eventPorts[i].Name, eventPorts[i].Description, fieldName);
                    }
                    return list;
                }
            }

            triggerEventPorts = null;
            return null;
        }

        protected override void OnInit(bool stage)
        {
            // Only the non-stage pass initializes the function's script, and it does so before the
            // base init.
            if (function != null && !stage)
                function.InitializeScript();

            base.OnInit(stage);
        }

        protected override void OnDeinit(bool stage)
        {
            if (function != null && !stage)
            {
                // A function still running is aborted first so it isn't deinitialized
                // mid-execution; base deinit runs last.
                if (function.IsExecuting)
                    function.AbortExecution();

                function.DeinitializeScript();
            }

            base.OnDeinit(stage);
        }

        internal void OnFunctionChanged()
        {
            // recalculate ports
            ResetPorts();
            // The function's parameters, returns or events may have changed, so the ports are
            // rebuilt from it.
            SetModified();
        }

        internal void OnRenamedFunction()
        {
            // Keeps funcName in step with the rename so the saved reference and the display name
            // match the function.
            funcName = function != null ? function.Name : null;
            UpdateCachedName(function);
            SetModified();
        }

        internal override void OnFunctionRemoved(ScriptFunction function)
        {
            // When unbound, funcName is compared with the removed function's library path so a
            // reference still waiting for delayed binding is dropped as well.
            if (Function == function)
                Function = null;
            else if (Function == null)
            {
                // HACK: To manage removed functions that were delay bound
                var functionName = ScriptUtility.GetLibraryPath(Library, function, false);
                if (functionName != null && string.Equals(funcName, functionName))
                    Function = null;
            }

            base.OnFunctionRemoved(function);
        }

        internal override void OnLibraryReimport(ScriptLibrary library)
        {
            base.OnLibraryReimport(library);

            // HACK: Try to match functions with matching names
            if (function == null || function.Library == library)
            {
                // Only a node that held its own copy gets a fresh copy with subscriptions and
                // rebuilt ports; otherwise the function found by name, or null, is bound directly
                // with no subscriptions.
                bool wasCopy = functionIsCopy;
                if (function != null)
                {
                    // The old function is unsubscribed and, if owned, disposed before funcName is
                    // looked up again in the reimported library.
                    function.Executed -= OnFunctionExecuted;
                    function.EventExecuted -= OnFunctionEventExecuted;
                    if (functionIsCopy)
                        function.Dispose();
                }
                functionIsCopy = false;
                var func = Library.FindFunction(funcName);
                if (wasCopy && func != null && func.IsParsed)
                {
                    func = func.CreateCopy(Stage.LinkedScript);
                    func.Executed += OnFunctionExecuted;
                    func.EventExecuted += OnFunctionEventExecuted;
                    functionIsCopy = true;
                }
                this.function = func;
                if (wasCopy)
                    ResetPorts();
            }
        }

        internal override void CollectDependencies(List<ScriptLibrary> dependencyList)
        {
            base.CollectDependencies(dependencyList);

            if (function != null)
            {
                // Only functions from another library count as dependencies, and each library is
                // added once.
                if (IsDifferentLibrary(function))
                {
                    var library = function.Library;
                    if (library != null)
                    {
                        if (!dependencyList.Contains(library))
                            dependencyList.Add(library);
                    }
                    else
                        Debug.LogErrorFormat("[CytaZa] Function missing library: {0}", function.Name);
                }
            }
        }

        protected override void OnExecuted()
        {
            // A missing function or a shared, uncopied one is logged and the node is marked done
            // at once instead of running.
            if (function != null)
            {
                if (functionIsCopy)
                {
                    // input parameters
                    if (inputParamPorts != null)
                    {
                        // Each input tunnel that links to another port pulls its current value
                        // before the call, so the function sees up-to-date arguments.
                        for (int i = 0; i < inputParamPorts.Length; ++i)
                        {
                            var port = inputParamPorts[i] as IInputLinkedPort;
                            if (port != null)
                                port.UpdateLinkedPort();
                        }
                    }

                    // execute
                    function.Execute(CurrentExecutor, callstack);
                }
                else
                {
                    LogError("Attempted to execute a function node without a copy of the function! Contact developers as this is never supposed to happen.");
                    SetFunctionDone();
                }
            }
            else
            {
                LogError($"Executed Function Node with missing function! Function name: {funcName}");
                SetFunctionDone();
            }
        }

        public override void Update(float dt)
        {
            // Advances the function by dt each frame and ends the node once it stops executing; a
            // node with no function ends immediately.
            if (function != null)
            {
                function.Update(dt);

                if (!function.IsExecuting)
                    SetFunctionDone();
            }
            else
                SetFunctionDone();
        }

        private void OnFunctionExecuted(ScriptFunction func)
        {
            // Completion of the function's copy ends this node; EventExecuted below does nothing,
            // so events fired during execution don't.
            SetFunctionDone();
        }

        private void OnFunctionEventExecuted(ScriptFunction func)
        {
        }

        private void SetFunctionDone()
        {
            SetAsDone();
        }

        /// <summary>
        /// Second-phase binding for nodes whose function wasn't parsed during ParseProperties.
        /// Nothing happens until funcName resolves to a parsed function, so cachedProperties waits
        /// for a later call.
        /// </summary>
        public void ResolveFunctionLink()
        {
            if (function == null && !string.IsNullOrEmpty(funcName))
            {
                var refFunc = Library.FindFunction(funcName);
                if (refFunc != null && refFunc.IsParsed)
                {
                    var properties = cachedProperties;
                    cachedProperties = null;

                    // Modification tracking is off and the stage is in parsing mode only while the
                    // cached properties are replayed, then both are switched back in reverse
                    // order.
                    SetIgnoreModifications(true);
                    Stage.SetParsing(true);
                    // HACK: binding of triggers is delayed until after all the nodes have been loaded
                    // so that the function can perform a lookup
                    ParseProperties(Stage, properties, false);
                    Stage.SetParsing(false);
                    SetIgnoreModifications(false);
                    CheckIDs();
                    Stage.OnDelayedFunctionLoad(this);
                }
            }
        }
        
        protected override void ParseProperties(ScriptStage stage, Dictionary<string, string> properties, bool delaybindTriggers)
        {
            if (function != null)
            {
                // Subscriptions of the previous function are dropped before rebinding, so it can
                // no longer end this node.
                function.Executed -= OnFunctionExecuted;
                function.EventExecuted -= OnFunctionEventExecuted;
                function = null;
            }
            if (properties.TryGetValue("function", out funcName))
            {
                // Strips one wrapping character from each end of the stored value; e.g. a
                // 7-character value keeps its middle 5. A value shorter than two characters makes
                // Substring throw.
                funcName = funcName.Substring(1, funcName.Length - 2);
                var func = stage.Library.FindFunction(funcName);
                // A missing or not yet parsed function leaves the node unbound, and the properties
                // are kept for ResolveFunctionLink.
                if (func != null && func.IsParsed)
                {
                    // function found
                    function = func;
                    functionIsCopy = false;

                    // update out cache name
                    UpdateCachedName(function);
                    // we need to regenerate the ports
                    ResetPorts();
                }
                else
                {
                    // function not found yet
                    function = null;
                    cachedProperties = properties;
                }
            }
            else
            {
                // Without a "function" key the node keeps the placeholder name and later shows
                // "[unknown]".
                funcName = "unknown";
                function = null;
            }

            base.ParseProperties(stage, properties, delaybindTriggers);
        }

        protected override IEnumerable<KeyValuePair<string, object>> GetExtraSerializedProperties()
        {
            // A bound node saves the function's library path; an unbound one saves its unresolved
            // funcName so the reference survives a save and load; with neither, an empty string is
            // written.
            if (function != null)
                yield return new KeyValuePair<string, object>("function", ScriptUtility.GetLibraryPath(Library, function, true));
            else if (funcName != null)
                yield return new KeyValuePair<string, object>("function", funcName);
            else
                yield return new KeyValuePair<string, object>("function", "");
        }

        public override ScriptNode CreateCopy(ScriptStage stage)
        {
            // Builds the node for the target stage and gives it its own subscribed function copy.
            // The two CopyTo flags are split so that, for an unparsed function, the first part is
            // copied now and the second after AfterParsed fires.
            var newFuncNode = new ScriptFunctionNode();
            newFuncNode.Stage = stage;
            if (function != null)
            {
                // The path is computed against this node's library but resolved in the target
                // stage's library.
                var funcPath = ScriptUtility.GetLibraryPath(Stage.Library, function, false);
                newFuncNode.funcName = funcPath;
                var func = stage.Library.FindFunction(funcPath);
                if (func != null)
                {
                    if (func.IsParsed)
                    {
                        var funcCopy = func.CreateCopy(stage.LinkedScript);
                        newFuncNode.function = funcCopy;
                        funcCopy.Executed += newFuncNode.OnFunctionExecuted;
                        funcCopy.EventExecuted += newFuncNode.OnFunctionEventExecuted;
                        newFuncNode.functionIsCopy = true;
                        // Gather inport extraports for input parameters
                        newFuncNode.ResetPorts();
                        CopyTo(stage, newFuncNode, true, true);

                        // update our name too
                        UpdateCachedName(newFuncNode.function);
                    }
                    else
                    {
                        CopyTo(stage, newFuncNode, true, false);

                        // if the function in question isn't parsed yet, we need to delay-parse it first
                        ScriptFunctionDelegate afterParsedDelegate = null;
                        afterParsedDelegate = delegate (ScriptFunction parsedFunc)
                        {
                            parsedFunc.AfterParsed -= afterParsedDelegate;
                            var funcCopy = parsedFunc.CreateCopy(stage.LinkedScript);
                            newFuncNode.function = funcCopy;
                            funcCopy.Executed += newFuncNode.OnFunctionExecuted;
                            funcCopy.EventExecuted += newFuncNode.OnFunctionEventExecuted;
                            newFuncNode.functionIsCopy = true;
                            // Gather inport extraports for input parameters
                            newFuncNode.ResetPorts();
                            CopyTo(stage, newFuncNode, false, true);
                            stage.OnDelayedFunctionLoad(newFuncNode);
                            UpdateCachedName(newFuncNode.function);
                        };
                        func.AfterParsed += afterParsedDelegate;
                    }
                }
                else
                {
                    string stageName;
                    // A missing function is logged with its library when that library is known,
                    // otherwise as a missing dependency; the node is still copied, unbound,
                    // keeping funcPath as its name.
                    var depLib = stage.Library.GetLibraryFromFunctionName(funcPath, out stageName);
                    if (depLib != null)
                        Debug.LogErrorFormat("[CYTAZA] Error copying over function node with missing function in library [{0}]! Function name: {1}\nNode Path: {2}", depLib.Name, stageName, SourcePath);
                    else
                        Debug.LogErrorFormat("[CYTAZA] Error copying over function node with missing function due to missing library dependency! Function name: {0}\nNode Path: {1}", funcPath, SourcePath);

                    CopyTo(stage, newFuncNode, true, false);
                }
            }
            else
            {
                // An unbound node copies its unresolved name and is logged the same way before
                // copying.
                newFuncNode.funcName = funcName;
                string stageName;
                var lib = stage.Library.GetLibraryFromFunctionName(funcName, out stageName);
                if (lib != null)
                    Debug.LogErrorFormat("[CYTAZA] Error copying over function node with missing function in library [{0}]! Function name: {1}\nNode Path: {2}", lib.Name, stageName, SourcePath);
                else
                    Debug.LogErrorFormat("[CYTAZA] Error copying over function node with missing function due to missing library dependency! Function name: {0}\nNode Path: {1}", funcName, SourcePath);

                CopyTo(stage, newFuncNode, true, false);
            }

            return newFuncNode;
        }

        private void UpdateCachedName(ScriptFunction function)
        {
            // e.g. "Move" from another library shows "<< Move", from this library "Move"; unbound
            // with funcName "Move" shows "[Move]", and with no name "[Unknown Function]".
            if (function != null)
            {
                if (IsDifferentLibrary(function))
                    SetCachedName(ExternalFunctionPrefix + function.Name);
                else
                    SetCachedName(function.Name);
            }
            else
                SetCachedName(funcName != null ? $"[{funcName}]" : "[Unknown Function]");
        }

        private bool IsDifferentLibrary(ScriptFunction func)
        {
            // Compares the library references, so a function whose Library is null also counts as
            // different.
            return Library != func.Library;
        }
    }
}
