using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Represents a script execution instance constructed from a script source file. The
    /// instance simulates closely to the original source file. This instance is initialized mainly for
    /// script execution in game.
    /// </summary>
    public sealed class Script : IScriptExecutor, IDisposable
    {
        /// <summary>
        /// Called when this script is being destroyed. At the time of the call, this script
        /// should still be valid and the data not disposed.
        /// </summary>
        public event ScriptDelegate Disposing
        {
            add
            {
                disposingInvoker += value;
            }
            remove
            {
                disposingInvoker -= value;
            }
        }

        /// <summary>
        /// Called when this script is destroyed. At the time of the call, the script has
        /// already been disposed. Therefore is it unusable for any purpose and the user
        /// should not call any methods on the script instance. The only information that
        /// should be present is the <see cref="InstanceName"/>.
        /// </summary>
        public event ScriptDelegate Disposed
        {
            add
            {
                disposedInvoker += value;
            }
            remove
            {
                disposedInvoker -= value;
            }
        }

        /// <summary>
        /// Called before <see cref="Script.Parse(System.IO.TextReader)"/> begins parsing
        /// new script data into this instance. At the time of the call, this instance may
        /// still contain old script data.
        /// </summary>
        public event ScriptDelegate BeforeParsing
        {
            add
            {
                beforeParsingInvoker += value;
            }
            remove
            {
                beforeParsingInvoker -= value;
            }
        }

        /// <summary>
        /// Called after <see cref="Script.Parse(System.IO.TextReader)"/> has finished parsing
        /// new script data into this instance. At the time of the call, this instance will
        /// contain new script data.
        /// </summary>
        public event ScriptDelegate AfterParsing
        {
            add
            {
                afterParsingInvoker += value;
            }
            remove
            {
                afterParsingInvoker -= value;
            }
        }

        /// <summary>
        /// Called when a new script has been created. At the time of the call, the instance
        /// will be ready for use. The data will be empty.
        /// </summary>
        public static event ScriptDelegate ScriptCreated
        {
            add
            {
                scriptCreatedInvoker += value;
            }
            remove
            {
                scriptCreatedInvoker -= value;
            }
        }

        /// <summary>
        /// Called when a script has been destroyed. At the time of the call, the script has
        /// already been disposed. Therefore is it unusable for any purpose and the user
        /// should not call any methods on the script instance. The only information that
        /// should be present is the <see cref="InstanceName"/>.
        /// </summary>
        public static event ScriptDelegate ScriptDisposed
        {
            add
            {
                scriptDisposedInvoker += value;
            }
            remove
            {
                scriptDisposedInvoker -= value;
            }
        }

        /// <summary>
        /// Called when this script is being destroyed. At the time of the call, this script
        /// should still be valid and the data not disposed.
        /// </summary>
        private ScriptDelegate disposingInvoker;
        /// <summary>
        /// Called when this script is destroyed. At the time of the call, the script has
        /// already been disposed.
        /// </summary>
        private ScriptDelegate disposedInvoker;
        /// <summary>
        /// Called before this script is being parsed. At the time of the call, this instance
        /// may still contain old script data.
        /// </summary>
        private ScriptDelegate beforeParsingInvoker;
        /// <summary>
        /// Called after this script has been parsed. At the time of the call, this instance will
        /// contain new script data.
        /// </summary>
        private ScriptDelegate afterParsingInvoker;
        /// <summary>
        /// Called when a new script has been created. At the time of the call, the instance
        /// will be ready for use. The data will be empty.
        /// </summary>
        private static ScriptDelegate scriptCreatedInvoker;
        /// <summary>
        /// Called when a script is destroyed. At the time of the call, the script has already
        /// been disposed.
        /// </summary>
        private static ScriptDelegate scriptDisposedInvoker;

        /// <summary>
        /// Gets whether the script has been activated. When an script is active, it should be
        /// executing node logic in its main thread. A script instance should only be activated
        /// when the data has been parsed. An instance may be de-activated later by the
        /// script execution itself, or deleted by the user.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return isActive;
            }
        }

        /// <summary>
        /// Gets or sets whether callers can send events to this script instance through <see
        /// cref="IScriptExecutor"/>. Input events include actor execute events and ticks.
        /// This value may remain true/false regardless of whether the script is active or
        /// after disposal.
        /// The user should disable updates if the original script source has been modified.
        /// </summary>
        public bool CanReceiveEvents
        {
            get
            {
                return canReceiveEvents;
            }
            set
            {
                canReceiveEvents = value;
            }
        }

        /// <summary>
        /// Gets whether this instance has been disposed.
        /// </summary>
        public bool IsDisposed
        {
            get
            {
                return isDisposed;
            }
        }

        /// <summary>
        /// Gets whether this instance is read-only. If false, the instance is editable editor
        /// version.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return isReadOnly;
            }
        }

        /// <summary>
        /// Gets whether the data of this instance can be edited. This property will only be
        /// true if <see cref="IsReadOnly"/> is false, not playing UnityEditor, and used
        /// UnityEditor.
        /// </summary>
        public bool CanEdit
        {
            get
            {
                return !isReadOnly && Application.isEditor && !Application.isPlaying;
            }
        }

        /// <summary>
        /// Gets whether this script instance is used for editor scripting.
        /// </summary>
        public bool IsEditorScript
        {
            get
            {
                return isEditorScript;
            }
        }

        /// <summary>
        /// Gets the guid of this script instance.
        /// </summary>
        public Guid Guid
        {
            get
            {
                return scriptGuid;
            }
        }

        /// <summary>
        /// Gets the name of the original source. This value can never be null or empty.
        /// </summary>
        public string Name
        {
            get
            {
                return internalAsset != null ? internalAsset.name : scriptName;
            }
        }

        /// <summary>
        /// Gets the name of the original source. This value can never be null or empty.
        /// </summary>
        [Obsolete("Use Script.Name instead.")]
        public string ScriptName
        {
            get
            {
                return Name;
            }
        }

        /// <summary>
        /// Gets the instance name for this instance. If this instance was created through
        /// parsing, the default value will be the <see cref="Name"/>.
        /// </summary>
        public string InstanceName
        {
            get
            {
                return instanceName;
            }
        }

        /// <summary>
        /// Gets the name of the original source file or editor asset. This currently returns
        /// the same value as <see cref="Name"/>.
        /// </summary>
        public string SourcePath
        {
            get
            {
                return Name;
            }
        }

        /// <summary>
        /// Gets or sets the owner of this script instance.
        /// </summary>
        public IScriptHolder Owner
        {
            get
            {
                return owner;
            }
            set
            {
                owner = value;
            }
        }

        /// <summary>
        /// Gets whether the script instance has finished its executing. If the instance is inactive, this value will be false.
        /// </summary>
        public bool HasFinished
        {
            get
            {
                return isActive && currentStage == null;
            }
        }

        /// <summary>
        /// Gets whether the script has been modified since it was last parsed or saved. This value
        /// is also true when no source asset is attached.
        /// </summary>
        public bool IsModified
        {
            get
            {
                return isModified || internalAsset == null;
            }
        }

        /// <summary>
        /// Holds whether the script is active.
        /// </summary>
        private bool isActive;
        /// <summary>
        /// Tells whether callers can send events to this script instance through <see cref="IScriptExecutor"/>. Input actions
        /// include actor execute events and ticks. This value may remain true/false regardless of whether the script is active
        /// or after disposal. The user should disable updates if the original script source has been modified. The original
        /// source can be accessed through <see cref="internalAsset"/>.
        /// </summary>
        private bool canReceiveEvents = true;
        /// <summary>
        /// Holds whether the script has been modified since its creation. If a modification occurred,
        /// data will not be saved until the instance is recreated.
        /// </summary>
        private bool isModified;
        /// <summary>
        /// Holds whether the data of the script is read only. When this value is true, modifications
        /// are ignored.
        /// </summary>
        private bool isReadOnly;
        /// <summary>
        /// Holds the guid of the script instance that this data belongs to.
        /// </summary>
        private Guid scriptGuid;
        /// <summary>
        /// Holds the name of the original script file or editor source. This value never changes but
        /// may be null if <see cref="internalAsset"/> exists.
        /// </summary>
        private string scriptName;
        /// <summary>
        /// Holds the instance name of the script file or editor source.
        /// </summary>
        private string instanceName;
        /// <summary>
        /// Holds whether this instance has been disposed.
        /// </summary>
        private bool isDisposed;
        /// <summary>
        /// Holds the original source asset if provided during loading.
        /// </summary>
        internal TextAsset internalAsset = null;
        /// <summary>
        /// Holds whether this is an editor script.
        /// </summary>
        private bool isEditorScript;
        /// <summary>
        /// Holds the owner of this script instance.
        /// </summary>
        private IScriptHolder owner = null;

        /// <summary>
        /// Holds the index of the <see cref="currentStage"/>.
        /// </summary>
        private int currentStageIndex = 0;
        /// <summary>
        /// Holds the active stage instance that is being simulated. Null when the script
        /// is deactivated because it has finished. This value may be null when <see cref="stages"/>
        /// is not empty and vice versa.
        /// </summary>
        private ScriptStage currentStage = null;
        /// <summary>
        /// Holds the stages of this script. The stages will be executed in ascending indexing
        /// order.
        /// </summary>
        private List<ScriptStage> stages = new List<ScriptStage>();
        /// <summary>
        /// Holds whether the script should be deactivated when exiting a stage. This is true when
        /// a stage node is used.
        /// </summary>
        private bool deactivateWhenExitStage = false;

        /// <summary>
        /// Holds the library instance of this script instance.
        /// </summary>
        private ScriptLibrary internalLibrary = null;
        /// <summary>
        /// Gets the library of this script instance that holds variables and functions
        /// local to this script instance.
        /// </summary>
        public ScriptLibrary Library
        {
            get
            {
                return internalLibrary;
            }
        }

        /// <summary>
        /// Holds the instance actors of the script.
        /// </summary>
        private Dictionary<string, ScriptActor> actors = new Dictionary<string, ScriptActor>();
        /// <summary>
        /// Holds the cached array of actors in the script instance. This value is automatically set to null when the actor
        /// list is modified.
        /// </summary>
        private ScriptActor[] actorArray = null;
        /// <summary>
        /// Holds the cached array of actor names. This value is automatically set to null when the actor list is
        /// modified.
        /// </summary>
        private string[] actorNameArray = null;

        /// <summary>
        /// Holds the root folder of actors.
        /// </summary>
        private ActorScriptFolder actorRoot = new ActorScriptFolder();

        /// <summary>
        /// Used when this asset is parsed, and tells the loader whether the asset can be temporary discarded or
        /// not. If <see cref="refCount"/> is a positive value, the asset will be retained and the instance may be
        /// shared by multiple script holders
        /// (<see cref="Owner"/> can only represent one
        /// holder at a time). When this field is zero, the script instance may be unloaded or disposed and recreated
        /// or reparsed at any time. That is dependent on user implementation of the loader. When an owner detaches itself
        /// from the instance, then this value must be decremented.
        /// This value is always non-negative.
        /// </summary>
        private int refCount = 0;
        /// <summary>
        /// Holds the date when the script instance was parsed. This value is different from the date when the asset was
        /// modified because parsing occurs during runtime and the asset may have been modified after the date of parsing
        /// event.
        /// </summary>
        private DateTime loadDate = DateTime.MinValue;

        /// <summary>
        /// Holds whether the script instance is processing a trigger queue. If true, the instance will not attempt to process
        /// a new queue.
        /// </summary>
        private bool isExecutingTriggers = false;
        /// <summary>
        /// Holds the queue of trigger ports that are triggered and should be executed.
        /// </summary>
        private Queue<TriggerPort> triggerQueue = new Queue<TriggerPort>();

        /// <summary>
        /// Holds whether performance evaluation has been enabled.
        /// </summary>
        private bool evaluatePerformance = false;
        /// <summary>
        /// Holds the number of updates since the script execution was activated.
        /// </summary>
        private ulong perfUpdateCount = 0;
        /// <summary>
        /// Holds the stopwatch used to measure performance. This value is only set if performance evaluation
        /// is enabled.
        /// </summary>
        private Stopwatch statsSW = null;
        /// <summary>
        /// Holds the time spent in ticks since the last update count.
        /// </summary>
        private long perfLastUpdateTicks = 0;

        /// <summary>
        /// List of all loaded script instances.
        /// </summary>
        private static List<Script> s_loadedScripts = new List<Script>();
        /// <summary>
        /// List of registered actors from Unity.
        /// </summary>
        private static Dictionary<string, IActorLink> s_registeredActors = new Dictionary<string, IActorLink>();

        /// <summary>
        /// Creates a new instance of the script object for internal use.
        /// </summary>
        /// <param name="isReadOnly">
        /// Should we use a copied mode for read-only data. This prevents AssetDatabase from
        /// creating a lock on the editable version, so that modifications can be made.
        /// </param>
        /// <param name="isEditorScript">
        /// Whether this script instance is a dummy object for editor script execution.
        /// </param>
        /// <param name="scriptGuid">
        /// The guid of the script instance.
        /// </param>
        /// <param name="scriptName">
        /// The name that appears when saved into file.
        /// </param>
        /// <param name="instanceName">
        /// The name that appears when displayed in editor, or user specified value.
        /// </param>
        public Script(bool isReadOnly, bool isEditorScript, Guid scriptGuid, string scriptName, string instanceName)
        {
            this.isReadOnly = isReadOnly;
            this.isEditorScript = isEditorScript;
            this.scriptGuid = scriptGuid;
            this.scriptName = scriptName;
            this.instanceName = instanceName;

            s_loadedScripts.Add(this);

            internalLibrary = new ScriptLibrary(this, isReadOnly, scriptGuid, string.Format("script({0})", scriptName));

            if (scriptCreatedInvoker != null)
            {
                scriptCreatedInvoker(this);
            }
        }

        /// <summary>
        /// Clean up this instance and release the data that this instance manages. This instance may
        /// be parsed again later to make it usable. Assets or callbacks attached to this instance
        /// prior to calling this method will be cleared. The user should not rely on any content
        /// of <see cref="Script"/>-exposed methods, properties, or events after calling this method.
        /// </summary>
        public void Dispose()
        {
            isDisposed = true;
            GC.SuppressFinalize(this);

            if (disposingInvoker != null)
            {
                disposingInvoker(this);
            }

            for (int i = 0; i < stages.Count; ++i)
            {
                stages[i].Dispose();
            }
            s_loadedScripts.Remove(this);

            currentStage = null;
            stages.Clear();

            if (Application.isPlaying)
            {
                if (actors.Count > 0)
                {
                    foreach (var actor in actors.Values)
                    {
                        var actorLink = actor.ActorLink;
                        if (actorLink != null)
                            actorLink.ActorDisconnect(actor);
                    }
                }
            }

            actorArray = null;
            actors.Clear();
            actorRoot.Clean();
            if (internalLibrary != null)
            {
                internalLibrary.Dispose();
                internalLibrary = null;
            }
            internalAsset = null;
            owner = null;

            if (disposedInvoker != null)
            {
                disposedInvoker(this);
            }
            if (scriptDisposedInvoker != null)
            {
                scriptDisposedInvoker(this);
            }
        }

        /// <summary>
        /// Sets the <see cref="Script.IsModified"/> value to true.
        /// </summary>
        internal void SetModified()
        {
            if (!isModified)
            {
                isModified = true;
                ScriptModifications.OnModified(this);
            }
        }

        /// <summary>
        /// Sets the load date to the current time.
        /// </summary>
        internal void UpdateLoadDate()
        {
            loadDate = DateTime.UtcNow;
        }

        /// <summary>
        /// Configures the instance to be deactivated upon exiting a stage. This value is true when
        /// a stage node is used.
        /// </summary>
        internal void DeactivateAfterStageExit()
        {
            deactivateWhenExitStage = true;
        }

        /// <summary>
        /// Called when a variable has changed. A variable that became private in another library is
        /// treated as removed.
        /// </summary>
        internal void OnVariableChanged(IScriptVariable variable)
        {
            if (variable.IsPrivate && variable.Library != internalLibrary) // if the variable has been privatized
            {
                OnVariableRemoved(variable);
            }
        }

        /// <summary>
        /// Called when a variable has been removed. All stages and the library are notified.
        /// </summary>
        internal void OnVariableRemoved(IScriptVariable variable)
        {
            for (int i = 0; i < stages.Count; ++i)
            {
                stages[i].OnVariableRemoved(variable);
            }
            internalLibrary.OnVariableRemoved(variable);
        }

        /// <summary>
        /// Called when a function has changed. A function that became private in another library is
        /// treated as removed; otherwise all stages and the library are notified.
        /// </summary>
        internal void OnFunctionChanged(ScriptFunction function)
        {
            if (function.IsPrivate && function.Library != internalLibrary) // if the function has been privatized
            {
                OnFunctionRemoved(function);
            }
            else
            {
                for (int i = 0; i < stages.Count; ++i)
                {
                    stages[i].OnFunctionChanged(function);
                }
                internalLibrary.OnFunctionChanged(function);
            }
        }

        /// <summary>
        /// Called when a function has been renamed. All stages and the library are notified.
        /// </summary>
        internal void OnRenamedFunction(ScriptFunction function)
        {
            for (int i = 0; i < stages.Count; ++i)
            {
                stages[i].OnRenamedFunction(function);
            }
            internalLibrary.OnRenamedFunction(function);
        }

        /// <summary>
        /// Called when a function has been removed. All stages and the library are notified.
        /// </summary>
        internal void OnFunctionRemoved(ScriptFunction function)
        {
            for (int i = 0; i < stages.Count; ++i)
            {
                stages[i].OnFunctionRemoved(function);
            }
            internalLibrary.OnFunctionRemoved(function);
        }

        /// <summary>
        /// Called when a library has been reimported. All stages and the library are notified.
        /// </summary>
        internal void OnLibraryReimport(ScriptLibrary library)
        {
            for (int i = 0; i < stages.Count; ++i)
            {
                stages[i].OnLibraryReimport(library);
            }
            internalLibrary.OnLibraryReimport(library);
        }

        /// <summary>
        /// Called by the <see cref="ScriptActor"/> instance when sending an event.
        /// </summary>
        /// <param name="actor">
        /// The source actor.
        /// </param>
        /// <param name="eventName">
        /// The name of the event that triggered the action.
        /// </param>
        /// <param name="argumentInt">
        /// Integer argument.
        /// </param>
        /// <param name="argumentFloat">
        /// Float argument.
        /// </param>
        /// <param name="argumentRaw">
        /// Raw data argument.
        /// </param>
        /// <returns>
        /// True or false to indicate whether the broadcast was sent to the script instance.
        /// </returns>
        internal bool SendActorEvent(ScriptActor actor, string eventName, int argumentInt, float argumentFloat, object argumentRaw)
        {
            if (currentStage != null && canReceiveEvents)
            {
                if (currentStage.SendActorEvent(actor, eventName, argumentInt, argumentFloat, argumentRaw))
                {
                    ExecuteTriggers();
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Called by the <see cref="ScriptActor"/> instance when executing a trigger.
        /// </summary>
        /// <param name="actor">
        /// The source actor.
        /// </param>
        /// <param name="eventIndex">
        /// The index of the script event that interests the script instance.
        /// </param>
        /// <param name="argumentInt">
        /// Integer argument.
        /// </param>
        /// <param name="argumentFloat">
        /// Float argument.
        /// </param>
        /// <param name="argumentRaw">
        /// Raw data argument.
        /// </param>
        /// <returns>
        /// True or false to indicate whether the broadcast was sent to the script instance.
        /// </returns>
        internal bool SendActorEvent(ScriptActor actor, int eventIndex, int argumentInt, float argumentFloat, object argumentRaw)
        {
            if (currentStage != null && canReceiveEvents)
            {
                if (currentStage.SendActorEvent(actor, eventIndex, argumentInt, argumentFloat, argumentRaw))
                {
                    ExecuteTriggers();
                }
                return true;
            }
            return false;
        }

        #region STAGES
        /// <summary>
        /// Finds a stage that matches the specified index. If no such script stage has been defined,
        /// this method returns null.
        /// </summary>
        /// <param name="stageIndex">
        /// The index of the stage to get.
        /// </param>
        /// <returns>
        /// A stage instance matching the index, or null.
        /// </returns>
        public ScriptStage GetStage(int stageIndex)
        {
            if (stageIndex >= 0 && stageIndex < stages.Count)
            {
                return stages[stageIndex];
            }
            return null;
        }

        /// <summary>
        /// Gets the number of stage instances in this script instance.
        /// </summary>
        public int StageCount
        {
            get
            {
                return stages.Count;
            }
        }

        /// <summary>
        /// Gets an enumerator that may be used to iterate through all the stage instances in this script instance.
        /// This value can never be null.
        /// </summary>
        public IEnumerable<ScriptStage> Stages
        {
            get
            {
                return stages;
            }
        }

        /// <summary>
        /// Gets the current index of the stage that is active and being executed.
        /// </summary>
        public int CurrentStageIndex
        {
            get
            {
                return currentStageIndex;
            }
        }

        /// <summary>
        /// Gets the current stage instance that is active and being executed.
        /// </summary>
        public ScriptStage CurrentStage
        {
            get
            {
                return currentStage;
            }
        }

        /// <summary>
        /// Creates a new stage instance with an appropriate internal index and name and
        /// adds it to the instance. The new stage instance contains a stage entrypoint action.
        /// </summary>
        public ScriptStage CreateNewStage()
        {
            if (isReadOnly)
            {
                return null;
            }

            int newIndex = stages.Count;
            var stage = new ScriptStage(this, newIndex, "Stage " + newIndex);

            stage.CreateNode<StageEntrypointScriptEvent>(new Vector2(150f, 100f));

            stages.Add(stage);
            SetModified();
            return stage;
        }

        /// <summary>
        /// Deletes a stage instance of the specified index if it exists.
        /// </summary>
        /// <param name="stageIndex">
        /// The index of the stage to delete.
        /// </param>
        public void RemoveStage(int stageIndex)
        {
            if (isReadOnly)
            {
                return;
            }

            if (stageIndex >= 0 && stageIndex < stages.Count)
            {
                ScriptStage stage = stages[stageIndex];
                stages.RemoveAt(stageIndex);

                for (int i = stageIndex; i < stages.Count; ++i)
                {
                    int currentIndex = stages[i].StageIndex;
                    stages[i].StageIndex = i;
                    string stageName = stages[i].StageName;
                    if (stageName.StartsWith("Stage "))
                    {
                        string autoStageName = "Stage " + currentIndex;
                        if (string.Equals(stageName, autoStageName))
                        {
                            stages[i].Rename("Stage " + i);
                        }
                    }
                }

                SetModified();
                stage.Dispose();
            }
        }

        /// <summary>
        /// Moves an existing stage from one index to another. The operation is ignored if the index
        /// is invalid, or if the resulting position is the same as the current position.
        /// </summary>
        /// <param name="stageIndex">
        /// The current index of the instance to move.
        /// </param>
        /// <param name="newIndex">
        /// The destination index of the stage.
        /// </param>
        /// <returns>
        /// True or false to indicate whether the operation was successful.
        /// </returns>
        public bool MoveStage(int stageIndex, int newIndex)
        {
            if (isReadOnly)
            {
                return false;
            }

            if (stageIndex >= 0 && stageIndex < stages.Count && newIndex >= 0 && newIndex < stages.Count && newIndex != stageIndex)
            {
                ScriptStage stage = stages[stageIndex];

                stages.RemoveAt(stageIndex);

                if (newIndex < stages.Count)
                    stages.Insert(newIndex, stage);
                else
                    stages.Add(stage);

                for (int i = 0; i < stages.Count; ++i)
                {
                    int currentIndex = stages[i].StageIndex;
                    stages[i].StageIndex = i;
                    string stageName = stages[i].StageName;
                    if (stageName.StartsWith("Stage "))
                    {
                        string autoStageName = "Stage " + currentIndex;
                        if (string.Equals(stageName, autoStageName))
                        {
                            stages[i].Rename("Stage " + i);
                        }
                    }
                }

                SetModified();
                return true;
            }
            return false;
        }
        #endregion // STAGES

        #region ACTORS
        /// <summary>
        /// Gets the number of actors in this script instance.
        /// </summary>
        public int ActorCount
        {
            get
            {
                return actors.Count;
            }
        }

        /// <summary>
        /// Gets an enumerator that iterates through the actors in this script instance.
        /// </summary>
        public IEnumerable<ScriptActor> Actors
        {
            get
            {
                return actors.Values;
            }
        }

        /// <summary>
        /// Gets an enumerator that iterates through the names of the actors in this script instance.
        /// </summary>
        public IEnumerable<string> ActorNames
        {
            get
            {
                return actors.Keys;
            }
        }

        /// <summary>
        /// Gets the root folder of actors.
        /// </summary>
        public ActorScriptFolder ActorRoot
        {
            get
            {
                return actorRoot;
            }
        }

        /// <summary>
        /// Used to create unique actor name per script. This method searches for alternate actor names until it
        /// can find one that does not exist in the script. For example, if the user inputs "my_car", then
        /// this method will automatically iterate until it can find an available name. "my_car_2" "my_car_3".
        /// </summary>
        /// <param name="actorName">
        /// The actor name to base the search on.
        /// </param>
        /// <returns>
        /// A name that does not already exist in the script. This may be the same value as the actorName
        /// input parameter.
        /// </returns>
        public string GetAvailableActorName(string actorName)
        {
            int count = 2;
            string finalName = actorName;
            while (actors.ContainsKey(finalName))
            {
                finalName = string.Format("{0}_{1}", actorName, count);
                ++count;
            }
            return finalName;
        }

        /// <summary>
        /// Creates a new actor in the script data asset if there are no other actors with the same name.
        /// </summary>
        /// <param name="actorPath">
        /// The full location for the actor.
        /// </param>
        /// <param name="actorName">
        /// The string name of the actor script-instance. This name will be used to match against actors in Unity.
        /// </param>
        /// <returns>
        /// A new actor instance in the script data asset, or null if the operation failed.
        /// </returns>
        public ScriptActor CreateActor(string actorPath, string actorName)
        {
            if (isReadOnly)
            {
                return null;
            }

            if (!actors.ContainsKey(actorName))
            {
                ScriptActor actor;
                if (actorPath != null)
                {
                    string[] pathtokens = actorPath.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                    actorPath = string.Join("/", pathtokens);
                }
                if (actorPath != null && actorPath.Length == 0)
                    actorPath = null;
                actor = new ScriptActor(this, actorName, actorPath);
                actors.Add(actorName, actor);
                actorRoot.AddItem(actorPath, actor);
                actorArray = null;
                actorNameArray = null;
                SetModified();
                return actor;
            }

            return null;
        }

        /// <summary>
        /// Removes an actor from the script instance. Any stage actors that may be indirectly connected to
        /// the instance will be removed and sent a notification.
        /// </summary>
        /// <param name="actorName">
        /// The name of the actor to remove, which is used to identify it against the dictionary.
        /// </param>
        public void RemoveActor(string actorName)
        {
            if (isReadOnly)
            {
                return;
            }

            ScriptActor actor;
            if (actors.TryGetValue(actorName, out actor))
            {
                actors.Remove(actorName);
                actorRoot.RemoveItemFromAny(actor);
                actorArray = null;
                actorNameArray = null;
                for (int i = 0; i < stages.Count; ++i)
                {
                    stages[i].OnActorRemoved(actor);
                }
                SetModified();
            }
        }

        /// <summary>
        /// Renames an actor that exists in the script instance. This function will fail if the actor does not exist.
        /// </summary>
        /// <param name="actor">
        /// The actor instance to rename.
        /// </param>
        /// <param name="newName">
        /// The new name of the actor as it will appear in the list.
        /// </param>
        public void RenameActor(ScriptActor actor, string newName)
        {
            if (isReadOnly)
            {
                return;
            }

            if (!actors.ContainsKey(newName))
            {
                actors.Remove(actor.Name);
                actor.Name = newName;
                actors.Add(actor.Name, actor);
                actorArray = null;
                actorNameArray = null;
                SetModified();
            }
        }

        /// <summary>
        /// Moves an actor to another location in the actor tree. The operation is ignored if the actor does not exist.
        /// Actors always move from current location into the target path. Therefore if the actor does not exist in the
        /// target folder, it will be put there after the operation.
        /// </summary>
        /// <param name="actor">
        /// The actor instance to move.
        /// </param>
        /// <param name="newPath">
        /// The new full location for the actor.
        /// </param>
        public void MoveActor(ScriptActor actor, string newPath)
        {
            if (isReadOnly)
            {
                return;
            }

            if (newPath != null)
            {
                string[] pathtokens = newPath.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                newPath = string.Join("/", pathtokens);
            }
            if (newPath != null && newPath.Length == 0)
                newPath = null;

            actorRoot.RemoveItemFromAny(actor);
            actor.Path = newPath;
            actorRoot.AddItem(newPath, actor);
            SetModified();
        }

        /// <summary>
        /// Returns an actor in the script with the specified name. An actor must exist in the script in order for the actor
        /// to be synchronized through Unity. Therefore, this method can be used to determine whether the script contains an
        /// actor by the specified name.
        /// </summary>
        /// <param name="actorName">
        /// The name of the actor to find in the script instance.
        /// </param>
        /// <returns>
        /// An actor instance in the script, or null if it was not found.
        /// </returns>
        public ScriptActor FindActor(string actorName)
        {
            ScriptActor actor;
            if (actors.TryGetValue(actorName, out actor))
            {
                return actor;
            }
            return null;
        }

        /// <summary>
        /// Gets a string array and an actor array which may be used to build an input enumerator for
        /// actors available in this script.
        /// </summary>
        /// <param name="nameArray">
        /// A string array containing actor names.
        /// </param>
        /// <param name="actorArray">
        /// An actor array containing the actors.
        /// </param>
        internal void GetActorInputArrays(out string[] nameArray, out ScriptActor[] actorArray)
        {
            if (actorNameArray == null)
            {
                actorNameArray = new string[actors.Count + 1];
                int count = 1;
                actorNameArray[0] = "[None]";
                foreach (var pair in actors)
                {
                    actorNameArray[count++] = pair.Key;
                }
            }

            if (this.actorArray == null)
            {
                this.actorArray = new ScriptActor[actors.Count + 1];
                int count = 1;
                this.actorArray[0] = null;
                foreach (var pair in actors)
                {
                    this.actorArray[count++] = pair.Value;
                }
            }

            nameArray = actorNameArray;
            actorArray = this.actorArray;
        }
        #endregion

        #region VARIABLES
        /// <summary>
        /// Gets the number of variables in the library.
        /// </summary>
        public int VariableCount
        {
            get
            {
                return internalLibrary.VariableCount;
            }
        }

        /// <summary>
        /// Gets an enumerator that iterates through the variables in the library.
        /// </summary>
        public IEnumerable<IScriptVariable> Variables
        {
            get
            {
                return internalLibrary.Variables;
            }
        }

        /// <summary>
        /// Gets an enumerator that iterates through the names of variables in the library.
        /// </summary>
        public IEnumerable<string> VariableNames
        {
            get
            {
                return internalLibrary.VariableNames;
            }
        }

        /// <summary>
        /// Creates a new variable with the specified type T and adds it to the library.
        /// </summary>
        /// <param name="variablePath">The path of the variable.</param>
        /// <param name="variableName">The name of the variable.</param>
        /// <param name="isPublic">Whether the variable is public in the library.</param>
        /// <returns>Returns the new variable that has been created.</returns>
        /// <typeparam name="T">The type of the variable.</typeparam>
        public ScriptVariable<T> CreateVariable<T>(string variablePath, string variableName, bool isPublic)
        {
            return internalLibrary.CreateVariable<T>(variablePath, variableName, isPublic);
        }

        /// <summary>
        /// Creates a new variable with the specified <see cref="Type"/> and adds it to the library.
        /// </summary>
        /// <param name="inputType">The type of the variable.</param>
        /// <param name="variablePath">The path of the variable.</param>
        /// <param name="variableName">The name of the variable.</param>
        /// <param name="isPublic">Whether the variable is public in the library.</param>
        /// <returns>Returns the new variable that has been created.</returns>
        public IScriptVariable CreateVariable(Type inputType, string variablePath, string variableName, bool isPublic)
        {
            return internalLibrary.CreateVariable(inputType, variablePath, variableName, isPublic);
        }

        /// <summary>
        /// Deletes a variable with the specified name from the library if it exists.
        /// </summary>
        /// <param name="variableName">The name of the variable.</param>
        public void RemoveVariable(string variableName)
        {
            internalLibrary.RemoveVariable(variableName);
        }

        /// <summary>
        /// Checks if there is a global variable with the specified name.
        /// </summary>
        /// <param name="variableName">The name of the variable.</param>
        /// <returns>True if a variable with the specified name exists; false otherwise.</returns>
        public bool VariableExists(string variableName)
        {
            return internalLibrary.VariableExists(variableName);
        }

        /// <summary>
        /// Searches for a variable instance with the specified name and returns it if it exists.
        /// </summary>
        /// <param name="variableName">The name of the variable.</param>
        /// <returns>The variable instance with the specified name if it exists; null otherwise.</returns>
        public IScriptVariable FindVariable(string variableName)
        {
            return internalLibrary.FindVariable(variableName);
        }

        /// <summary>
        /// Searches for a variable instance with the specified name and data type <typeparamref name="T"/>, and
        /// returns it if it exists.
        /// </summary>
        /// <param name="variableName">The name of the variable.</param>
        /// <returns>The variable instance with the specified name and type if it exists; null otherwise.</returns>
        /// <typeparam name="T">The type of the variable.</typeparam>
        public ScriptVariable<T> FindVariable<T>(string variableName)
        {
            return internalLibrary.FindVariable<T>(variableName);
        }

        /// <summary>
        /// Gets an enumerator that iterates through the variables with a specific input <see cref="Type"/> and
        /// from a <paramref name="library"/>.
        /// </summary>
        /// <param name="inputType">The input type.</param>
        /// <param name="library">The library to search in.</param>
        /// <returns>An enumerator that iterates through the variables.</returns>
        public IEnumerable<IScriptVariable> GetVariablesWithInput(Type inputType, ScriptLibrary library)
        {
            return internalLibrary.GetVariablesWithInput(inputType, library);
        }

        /// <summary>
        /// Gets an enumerator that iterates through the names of the variables with a specific input
        /// <see cref="Type"/> and from a <paramref name="library"/>.
        /// </summary>
        /// <param name="inputType">The input type.</param>
        /// <param name="library">The library to search in.</param>
        /// <returns>An enumerator that iterates through the names of the variables.</returns>
        public IEnumerable<string> GetVariableNamesWithInput(Type inputType, ScriptLibrary library)
        {
            return internalLibrary.GetVariableNamesWithInput(inputType, library);
        }

        /// <summary>
        /// Gets an enumerator that iterates through the variables with a specific type and from a
        /// <paramref name="library"/>.
        /// </summary>
        /// <param name="variableType">The variable type.</param>
        /// <param name="library">The library to search in.</param>
        /// <returns>An enumerator that iterates through the variables.</returns>
        public IEnumerable<IScriptVariable> GetVariablesWithType(Type variableType, ScriptLibrary library)
        {
            return internalLibrary.GetVariablesWithType(variableType, library);
        }

        /// <summary>
        /// Gets an enumerator that iterates through the names of the variables with a specific type
        /// and from a <paramref name="library"/>.
        /// </summary>
        /// <param name="variableType">The variable type.</param>
        /// <param name="library">The library to search in.</param>
        /// <returns>An enumerator that iterates through the variables.</returns>
        public IEnumerable<string> GetVariableNamesWithType(Type variableType, ScriptLibrary library)
        {
            return internalLibrary.GetVariableNamesWithType(variableType, library);
        }
        #endregion // VARIABLES

        #region FUNCTIONS
        /// <summary>
        /// Gets the number of global functions in the library.
        /// </summary>
        public int FunctionCount
        {
            get
            {
                return internalLibrary.FunctionCount;
            }
        }

        /// <summary>
        /// Gets an enumerator that iterates through the functions in the library.
        /// </summary>
        public IEnumerable<ScriptFunction> Functions
        {
            get
            {
                return internalLibrary.Functions;
            }
        }

        /// <summary>
        /// Gets an enumerator that iterates through the names of functions in the library.
        /// </summary>
        public IEnumerable<string> FunctionNames
        {
            get
            {
                return internalLibrary.FunctionNames;
            }
        }

        /// <summary>
        /// Creates a function with the specified values and adds it to the library.
        /// </summary>
        /// <param name="functionPath">The function path.</param>
        /// <param name="functionName">The function name.</param>
        /// <param name="isPublic">Whether the function is public in the library.</param>
        /// <returns>Returns the new function that has been created.</returns>
        public ScriptFunction CreateFunction(string functionPath, string functionName, bool isPublic)
        {
            return internalLibrary.CreateFunction(functionPath, functionName, isPublic);
        }

        /// <summary>
        /// Deletes a global function with the specified name from the library if it exists.
        /// </summary>
        /// <param name="functionName">The function name.</param>
        public void RemoveFunction(string functionName)
        {
            internalLibrary.RemoveFunction(functionName);
        }

        /// <summary>
        /// Searches for a global function with the specified name.
        /// </summary>
        /// <param name="functionName">The function name.</param>
        /// <returns>The function with the specified name if it exists; null otherwise.</returns>
        public ScriptFunction FindFunction(string functionName)
        {
            return internalLibrary.FindFunction(functionName);
        }

        /// <summary>
        /// Executes a function with the specified arguments. Variable dependencies will be set to the
        /// values in the variables in this instance; not in a specific stage of this instance.
        /// </summary>
        /// <param name="functionName">
        /// The name of the function to invoke.
        /// </param>
        /// <param name="strict">If true, the system will throw errors if arguments don't match.
        /// If false, the system should attempt to intelligently find the parameters to pass to the
        /// function based on type hinting.</param>
        /// <param name="args">
        /// The arguments to pass to the function. If the function does not expect the same number of
        /// arguments, the method may throw an exception and break execution on the script instance.
        /// </param>
        /// <returns>
        /// A value that represents the return result from the function. The system may throw an error
        /// if the function does not exist or if the script is in a state where it cannot accept
        /// function calls.
        /// </returns>
        public ScriptInvocation InvokeFunction(string functionName, bool strict, params object[] args)
        {
            return internalLibrary.InvokeFunction(functionName, strict, args);
        }
        #endregion // FUNCTIONS

        /// <summary>
        /// Gets the guids of the libraries this script instance depends on.
        /// </summary>
        public IEnumerable<Guid> LibraryDependencyGUIDs
        {
            get
            {
                return internalLibrary.LibraryDependencyGUIDs;
            }
        }

        /// <summary>
        /// Gets an enumerator that iterates through all the loaded script instances.
        /// </summary>
        public static IEnumerable<Script> LoadedScripts
        {
            get
            {
                return s_loadedScripts;
            }
        }

        /// <summary>
        /// Gets whether this instance is referenced by at least one holder.
        /// </summary>
        public bool IsReferenced
        {
            get
            {
                return refCount > 0;
            }
        }

        /// <summary>
        /// Activates the instance and initializes it to start from the stage of the specified index. This method
        /// is called when the asset is parsed successfully from file or UnityEditor. If a stage at the specified
        /// index cannot be found, no stage is made current.
        /// </summary>
        private void Initialize(int startStageIndex)
        {
            if (startStageIndex < 0)
                startStageIndex = 0;
            if (startStageIndex < stages.Count)
            {
                currentStageIndex = startStageIndex;
                currentStage = stages[currentStageIndex];
            }
            else
            {
                currentStageIndex = -1;
                currentStage = null;
            }

            for (int i = 0; i < stages.Count; ++i)
            {
                stages[i].InitializeScript();
            }

            if (currentStage != null)
            {
                currentStage.InitializeStage(this);
            }
        }

        /// <summary>
        /// Deactivates the instance and resets anything that should be reset when the script instance
        /// is inactive. This method is called when the script reaches the exit of actions after calling
        /// the stage exit node or variable writing node, or when the user explicitly deactivates it.
        /// This method will clear the current trigger queue.
        /// </summary>
        private void Deinitialize()
        {
            ScriptStage stage = currentStage;
            currentStageIndex = -1;
            currentStage = null;

            if (stage != null)
            {
                stage.DeinitializeStage();
            }

            for (int i = 0; i < stages.Count; ++i)
            {
                stages[i].DeinitializeScript();
            }

            triggerQueue.Clear();
        }

        /// <summary>
        /// Refreshes any methods that reference scene objects.
        /// </summary>
        public void RefreshSceneReferences()
        {
            for (int i = 0; i < stages.Count; ++i)
            {
                stages[i].RefreshSceneReferences();
            }

            internalLibrary.RefreshSceneReferences();
        }

        /// <summary>
        /// Called whenever the source event is fired, to trigger callbacks for this script instance. This method
        /// ignores any triggers set within a function.
        /// </summary>
        public void Update(float dt)
        {
            if (!ScriptDebugger.IsBreakpointPause || ScriptDebugger.CanContinue())
            {
                if (evaluatePerformance)
                {
                    statsSW.Start();
                }

                if (triggerQueue.Count > 0)
                {
                    ExecuteTriggers();
                    if (ScriptDebugger.IsBreakpointPause)
                    {
                        return;
                    }
                }

                if (currentStage != null)
                {
                    currentStage.Update(dt);
                }
                if (!ScriptDebugger.IsBreakpointPause)
                {
                    ExecuteTriggers();
                }

                if (evaluatePerformance)
                {
                    statsSW.Stop();
                    perfLastUpdateTicks = statsSW.ElapsedTicks;
                    statsSW.Reset();
                }
                ++perfUpdateCount;
            }
        }

        /// <summary>
        /// Executes triggers in this instance until it it a break-point pause, the instance
        /// is deactivated, or the triggers have been exhausted.
        /// Any triggers read when <see cref="isExecutingTriggers"/> is true will be allowed,
        /// and the method can continue to read the queue if necessary.
        /// </summary>
        public void ExecuteTriggers()
        {
            if (isExecutingTriggers)
                return;

            isExecutingTriggers = true;
            try
            {
                while (triggerQueue.Count > 0 && !ScriptDebugger.IsBreakpointPause)
                {
                    TriggerPort trigger = triggerQueue.Peek();
                    trigger.ProcessTriggers(this);
                    if (ScriptDebugger.IsBreakpointPause)
                    {
                        break;
                    }
                    if (triggerQueue.Count > 0)
                        triggerQueue.Dequeue();
                }
            }
            finally
            {
                isExecutingTriggers = false;
            }
        }

        void IScriptExecutor.AddTriggerToQueue(TriggerPort trigger)
        {
            triggerQueue.Enqueue(trigger);
        }

        /// <summary>
        /// Called when a node has been edited.
        /// </summary>
        internal void OnEditedNode(ScriptNode node)
        {
            if (node.Stage.IsInsideFunction)
            {
                if (node is FuncReturnScriptAction || node is FuncParamScriptNode || node is FuncEventScriptAction)
                {
                    ScriptFunction func = node.Stage.Function;
                    func.UpdateFunctionPorts();
                    ScriptModifications.UpdatedFunction(func);
                }
            }
        }

        /// <summary>
        /// Called by the owner to notify the script instance that any changes to the state of the instance
        /// should be applied and forwarded accordingly.
        /// </summary>
        public void MarkShouldContinue()
        {
            if (owner != null)
            {
                owner.MarkShouldContinue();
            }
        }

        /// <summary>
        /// Activates this script instance and starts it from the specified <paramref name="startStageIndex"/>.
        /// This method has no effect if the instance is already active. Users
        /// should wait until the script finishes or call <see cref="Deactivate"/> before being able to activate
        /// it again.
        /// </summary>
        /// <param name="startStageIndex">The index of the stage to start from.</param>
        public void Activate(int startStageIndex = 0)
        {
            if (!isActive)
            {
                isActive = true;
                Initialize(startStageIndex);
                if (currentStage == null)
                {
                    Deactivate();
                }
            }
        }

        /// <summary>
        /// Terminates any active processing and deactivates the script instance. This method has no effect if
        /// the instance is not active.
        /// </summary>
        public void Deactivate()
        {
            if (isActive)
            {
                isActive = false;
                Deinitialize();
            }
        }

        /// <summary>
        /// Navigates the script instance to the stage following the current one. This method should
        /// only be called during a stage entry or exit event request. The instance must be active.
        /// </summary>
        public void NavigateToNextStage()
        {
            NavigateToStage(currentStageIndex + 1);
        }

        /// <summary>
        /// Navigates the script instance to the stage that has the specified index. This method should
        /// only be called during a stage entry or exit event request. The instance must be active.
        /// </summary>
        /// <param name="stageIndex">
        /// The index of the stage to navigate to. If a stage with the specified index doesn't exist, the script instance
        /// is deactivated.
        /// </param>
        public void NavigateToStage(int stageIndex)
        {
            triggerQueue.Clear();

            if (currentStage != null)
            {
                ScriptStage lastStage = currentStage;
                currentStage = null;
                lastStage.DeinitializeStage();
            }

            if (deactivateWhenExitStage)
                stageIndex = -1;

            if (stageIndex >= 0)
            {
                if (stageIndex < stages.Count)
                {
                    currentStageIndex = stageIndex;
                    currentStage = stages[currentStageIndex];
                    currentStage.InitializeStage(this);
                }
                else
                {
                    currentStageIndex = 0;
                    currentStage = null;
                }
            }
            else
            {
                currentStageIndex = 0;
                currentStage = null;
            }

            if (currentStage == null)
            {
                Deactivate();
            }
        }

        /// <summary>
        /// Called by a MonoBehaviour to register a Unity object in Unity to match to an actor object
        /// in script. The actor name will be matched with actors that exist in the loaded scripts.
        /// </summary>
        public static List<ScriptActor> RegisterActor(string actorName, IActorLink actorLink)
        {
            if (string.IsNullOrEmpty(actorName))
                throw new ArgumentNullException("actorName", "The actor name cannot be null or empty.");
            else if (actorLink == null)
                throw new ArgumentNullException("actorLink", "The actor link cannot be null.");

            IActorLink link;
            if (!s_registeredActors.TryGetValue(actorName, out link) || (link is UnityEngine.Object && (UnityEngine.Object)link == null))
            {
                s_registeredActors[actorName] = actorLink;
                List<ScriptActor> sourceList = new List<ScriptActor>();
                for (int i = 0; i < s_loadedScripts.Count; ++i)
                {
                    ScriptActor actor = s_loadedScripts[i].FindActor(actorName);
                    if (actor != null)
                    {
                        actor.Register(actorLink);
                        sourceList.Add(actor);
                    }
                }
                return sourceList;
            }
            else
            {
                UnityEngine.Debug.LogWarning("An actor with the name [" + actorName + "] has been registered more than once.", actorLink.ActorObject);
                return null;
            }
        }

        /// <summary>
        /// Called by a MonoBehaviour to unregister a Unity object in Unity to match to an actor object
        /// in script.
        /// </summary>
        public static void UnregisterActor(string actorName, IActorLink actorLink)
        {
            if (string.IsNullOrEmpty(actorName))
                throw new ArgumentNullException("actorName", "The actor name cannot be null or empty.");
            else if (actorLink == null)
                throw new ArgumentNullException("actorLink", "The actor link cannot be null.");

            IActorLink link;
            if (s_registeredActors.TryGetValue(actorName, out link))
            {
                if (link == actorLink)
                {
                    s_registeredActors.Remove(actorName);
                    for (int i = 0; i < s_loadedScripts.Count; ++i)
                    {
                        ScriptActor actor = s_loadedScripts[i].FindActor(actorName);
                        if (actor != null)
                        {
                            actor.Unregister(actorLink);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds all the libraries to a list that this instance references. This method does not clear
        /// the list before adding values. The value added to the list may contain duplicates so the
        /// user should check for those as appropriate.
        /// </summary>
        internal void CollectDependencies(List<ScriptLibrary> libraryList)
        {
            for (int i = 0; i < stages.Count; ++i)
            {
                IEnumerable<ScriptNode> nodes = stages[i].Nodes;
                foreach (ScriptNode node in nodes)
                {
                    node.CollectDependencies(libraryList);
                }
            }
            internalLibrary.CollectDependencies(libraryList);
        }

        /// <summary>
        /// This method releases all the resources in this instance before the asset is loaded or parsed.
        /// </summary>
        private void CleanUp()
        {
            for (int i = 0; i < stages.Count; ++i)
            {
                stages[i].Dispose();
            }

            currentStageIndex = 0;
            currentStage = null;
            stages.Clear();

            actors.Clear();
            actorRoot.Clean();
            actorArray = null;
            actorNameArray = null;

            internalLibrary.CleanUp();
        }

        /// <summary>
        /// Parses a <see cref="TextAsset"/>  and saves the data into the memory. An exception will be thrown
        /// if invalid formats are found. All contents of this instance will be reset if previous data already
        /// exists. The user may call <see cref="Activate(int)"/>
        /// with argument 0 to run the script from beginning.
        /// </summary>
        /// <param name="textAsset">
        /// The <see cref="TextAsset"/> that contains the script data to be parsed. This instance can
        /// never be null.
        /// </param>
        public void ParseTextAsset(TextAsset textAsset)
        {
            if (textAsset == null)
                throw new System.ArgumentNullException("textAsset");

            string content = textAsset.text;
            using (StringReader reader = new StringReader(content))
            {
                internalAsset = textAsset;
                Parse(reader);
            }
        }

        /// <summary>
        /// Parses a stream <see cref="TextReader"/>  and saves the data into the memory. An
        /// exception will be thrown
        /// if invalid formats are found. All contents of this instance will be reset if previous data already
        /// exists. The user may call <see cref="Activate(int)"/>
        /// with argument 0 to run the script from beginning.
        /// </summary>
        /// <param name="reader">
        /// The reader that contains the script data to be parsed. This instance can
        /// never be null.
        /// </param>
        public void Parse(TextReader reader)
        {
            if (reader == null)
                throw new ArgumentNullException("reader");

            if (beforeParsingInvoker != null)
                beforeParsingInvoker(this);

            CleanUp();

            isModified = true;
            if (isReadOnly)
            {
                if (scriptGuid == Guid.Empty)
                {
                    scriptGuid = ScriptFileUtility.GetGuidFromFile(reader);
                }
            }

            int count = 0;
            bool hasGlobalScope = false;
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (line.StartsWith("<actor name=\""))
                {
                    int start = 13;
                    int end = line.IndexOf('"', start + 1);
                    if (end > start)
                    {
                        string actorName = line.Substring(start, end - start);
                        string actorPath = null;
                        int slash = actorName.LastIndexOf('/');
                        if (slash != -1)
                        {
                            actorPath = actorName.Substring(0, slash);
                            actorName = actorName.Substring(slash + 1);
                            if (actorPath.Length == 0)
                                actorPath = null;
                        }
                        if (!actors.ContainsKey(actorName))
                        {
                            ScriptActor actor = new ScriptActor(this, actorName, actorPath);
                            actors.Add(actorName, actor);
                            if (Application.isPlaying)
                            {
                                IActorLink link;
                                if (s_registeredActors.TryGetValue(actorName, out link))
                                {
                                    actor.Register(link);
                                    link.ActorConnect(actor);
                                }
                            }
                            if (Application.isEditor)
                            {
                                actorRoot.AddItem(actorPath, actor);
                            }
                        }
                        else
                        {
                            UnityEngine.Debug.LogWarning("Several actors found with the same name: " + actorName);
                        }
                    }
                }
                else if (!hasGlobalScope && line.StartsWith("<library>"))
                {
                    hasGlobalScope = true;
                    internalLibrary.Parse(reader, false);
                }
                else if (line.StartsWith("<stage index="))
                {
                    int start = 13;
                    int end = line.IndexOf(' ', start + 1);
                    if (end > start)
                    {
                        int nameStart = line.IndexOf("name=\"", end + 1);
                        int nameEnd = line.LastIndexOf('"');

                        if (end > start)
                        {
                            nameStart += 6; // name="

                            string indexStr = line.Substring(start, end - start); // number of the index
                            string nameStr = line.Substring(nameStart, nameEnd - nameStart); // the stage name

                            int stageIndex;
                            if (int.TryParse(indexStr, out stageIndex) && stageIndex == count)
                            {
                                ScriptStage scriptStage = new ScriptStage(this, stageIndex, nameStr);
                                scriptStage.Parse(reader);
                                stages.Add(scriptStage);
                                ++count;
                            }
                        }
                    }
                }
            }

            loadDate = DateTime.UtcNow;
            isModified = false;

            if (afterParsingInvoker != null)
                afterParsingInvoker(this);
        }

        /// <summary>
        /// Writes all data in this instance into the specified <see cref="ScriptWriter"/>
        /// to prepare for saving. The instance data will remain unchanged. Nothing is written
        /// if the instance is read only.
        /// </summary>
        /// <param name="writer">
        /// The writer that will be used to save the data.
        /// </param>
        /// <param name="unsetModified">
        /// Whether the <see cref="Script.IsModified"/> state should be cleared after writing.
        /// </param>
        internal void Serialize(ScriptWriter writer, bool unsetModified)
        {
            if (isReadOnly)
                return;

            writer.WriteLine("<script guid={0}>", scriptGuid.ToString());

            foreach (var pair in actors)
            {
                writer.WriteLine("<actor name=\"{0}\">", pair.Value.FullPath);
            }
            writer.Flush();

            internalLibrary.Serialize(writer, unsetModified);

            for (int i = 0; i < stages.Count; ++i)
            {
                writer.WriteLine("<stage index={0} name=\"{1}\">", i, stages[i].StageName);
                stages[i].Serialize(writer, unsetModified);
                writer.WriteLine("</stage>");
                writer.Flush();
            }

            writer.WriteLine("</script>");
            writer.Flush();

            loadDate = DateTime.UtcNow;
            if (unsetModified)
            {
                isModified = false;
            }
        }

        /// <summary>
        /// Increments the number of asset references by this instance.
        /// </summary>
        /// <returns>
        /// The number of asset references as a result of this method call.
        /// </returns>
        public int AddRef()
        {
            return ++refCount;
        }

        /// <summary>
        /// Attempts to release an asset reference by this instance. This method will throw an exception
        /// if the reference count is already zero.
        /// </summary>
        /// <returns>
        /// The number of asset references after this method call.
        /// </returns>
        public int ReleaseRef()
        {
            if (refCount == 0)
                throw new Exception("Unable to release when reference count is zero.");
            return --refCount;
        }

        /// <summary>
        /// Creates a copy of this instance as new instance. If this instance has an asset
        /// attached, the copy will use the asset.
        /// </summary>
        /// <returns>A copy of this instance.</returns>
        public Script MakeACopy()
        {
            return MakeACopy(instanceName + " (copy)");
        }

        /// <summary>
        /// Creates a copy of this instance as new instance. If this instance has an asset
        /// attached, the copy will use the asset.
        /// </summary>
        /// <param name="instanceName">
        /// The instance name of the new instance.
        /// </param>
        /// <returns>A copy of this instance.</returns>
        public Script MakeACopy(string instanceName)
        {
            Script copy = new Script(isReadOnly, isEditorScript, scriptGuid, scriptName, instanceName);
            copy.CopyFrom(this);
            return copy;
        }

        /// <summary>
        /// Copies the definition from an existing script data instance. The two instances will be independent.
        /// </summary>
        /// <param name="script">
        /// The script to copy data from into this instance.
        /// </param>
        private void CopyFrom(Script script)
        {
            if (script == null)
                throw new ArgumentNullException("script");

            if (beforeParsingInvoker != null)
                beforeParsingInvoker(this);

            CleanUp();

            isModified = true;

            internalAsset = script.internalAsset;
            foreach (KeyValuePair<string, ScriptActor> pair in script.actors)
            {
                string key = pair.Key;
                ScriptActor actor = pair.Value.CreateCopy(this);
                actors.Add(key, actor);
                if (Application.isEditor)
                {
                    actorRoot.AddItem(actor.Path, actor);
                }
                if (Application.isPlaying)
                {
                    IActorLink link;
                    if (s_registeredActors.TryGetValue(key, out link))
                    {
                        actor.Register(link);
                        link.ActorConnect(actor);
                    }
                }
            }

            internalLibrary.CopyFrom(script.internalLibrary);

            for (int i = 0; i < script.stages.Count; ++i)
            {
                ScriptStage refStage = script.stages[i];
                ScriptStage stage = new ScriptStage(this, refStage.StageIndex, refStage.StageName);
                refStage.CopyTo(stage);
                stages.Add(stage);
            }

            loadDate = DateTime.UtcNow;
            isModified = false;

            if (afterParsingInvoker != null)
                afterParsingInvoker(this);
        }

        /// <summary>
        /// Searches all the loaded scripts that are read only and returns the first
        /// instance that has the specified instance name.
        /// </summary>
        /// <param name="instanceName">
        /// The name of the instance.
        /// </param>
        public static Script FindScriptByName(string instanceName)
        {
            return FindScriptByName(instanceName, true);
        }

        /// <summary>
        /// Searches all the loaded scripts and returns the first instance that has
        /// the specified instance name.
        /// </summary>
        /// <param name="instanceName">
        /// The name of the instance.
        /// </param>
        /// <param name="findReadOnly">
        /// Whether to return a value only if the instance is read only.
        /// </param>
        public static Script FindScriptByName(string instanceName, bool findReadOnly)
        {
            for (int i = 0; i < s_loadedScripts.Count; ++i)
            {
                if ((!findReadOnly || s_loadedScripts[i].isReadOnly) && string.Equals(s_loadedScripts[i].instanceName, instanceName))
                {
                    return s_loadedScripts[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Gets an array of all the loaded scripts.
        /// </summary>
        public static Script[] GetLoadedScripts()
        {
            return s_loadedScripts.ToArray();
        }

        /// <summary>
        /// Gets the string representation of this instance.
        /// </summary>
        /// <returns>The string representation of this instance.</returns>
        public override string ToString()
        {
            return instanceName + " [" + scriptName + "]";
        }

        /// <summary>
        /// Sends a message to the current stage if the instance can receive events.
        /// </summary>
        internal bool SendMessage(string message, params object[] arguments)
        {
            if (currentStage != null && canReceiveEvents)
                return currentStage.SendScriptMessage(message, arguments);

            return false;
        }

        /// <summary>
        /// Gets the date when the script instance was last parsed, copied or saved.
        /// </summary>
        internal DateTime LoadDate { get { return loadDate; } }
        #region STATISTICS
        /// <summary>
        /// Gets whether the script execution or editing updates should be evaluated using
        /// the Stopwatch class for performance checks. The user should turn this on or off
        /// depending on whether they want to take performance numbers. This will execute a lot
        /// of code so should not be used all the time.
        /// </summary>
        public bool EvaluatePerformance
        {
            get
            {
                return evaluatePerformance;
            }
            set
            {
                if (evaluatePerformance != value)
                {
                    evaluatePerformance = value;
                    if (evaluatePerformance)
                    {
                        statsSW = new Stopwatch();
                    }
                    else
                    {
                        statsSW = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the number of updates since the script initialization.
        /// </summary>
        public ulong PerfUpdateCount
        {
            get
            {
                return perfUpdateCount;
            }
        }

        /// <summary>
        /// Gets the time consumed during the last update in ticks.
        /// </summary>
        public long PerfLastUpdateTicks
        {
            get
            {
                return perfLastUpdateTicks;
            }
        }
        #endregion // STATISTICS
    }
}
