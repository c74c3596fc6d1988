/*
 * Defines a visual-script function: a stage of nodes, plus the input, return and event ports
 * gathered from special nodes inside it. Parse, ParseFromString and CopyFrom fill the stage;
 * CollectStageInfo then scans it for the entry event and for parameter, return and event nodes,
 * and merges nodes that share a name into one port. Invoke checks the arguments, builds a copy,
 * wraps it in a pooled ScriptInvocation, runs it once and hands it to the background executor.
 * Execute ignores calls while isExecuting is set, and SetAsDone or AbortExecution clear it. Edits
 * mark the function modified and pass that up to the parent library once.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

namespace CytaZa
{
	public sealed class ScriptFunction : IDisposable, IHierarchyItem
	{
		/// <summary>
		/// Reads through parentLibrary, which Dispose sets to null.
		/// </summary>
		public Script Script { get { return this.parentLibrary.Script; } } // The root script
		public ScriptLibrary Library { get { return this.parentLibrary; } } // The parent script, is null if base or instanced library
		public ScriptStage InternalStage { get { return this.internalStage; } }
		public Script LinkedScript { get { return this.linkedScript; } } // Is null when base, not null when instanced (this.Script is the same as this.linkedScript.MainScript if linkedScript is not null)

		/// <summary>
		/// Renaming also renames the internal stage and marks the function modified.
		/// </summary>
		public string Name { get { return this.functionName; }
			internal set
			{
				this.functionName = value;
				this.internalStage.Rename(value);
				SetModified();
			} }
		public string Path { get { return this.functionPath; } internal set { this.functionPath = value; } }
		/// <summary>
		/// Path "AI/Combat" with name "Attack" gives "AI/Combat/Attack"; a null or empty path gives
		/// just "Attack".
		/// </summary>
		public string FullPath { get { return (!string.IsNullOrEmpty(this.functionPath)) ? (this.functionPath + "/" + this.functionName) : this.functionName; } }
		public string Description { get { return this.internalStage.StageDescription; } set { this.internalStage.SetDescription(value); } }
		/// <summary>
		/// Built on first read and cached, so later renames leave it unchanged; library source
		/// "Lib" with name "Foo" gives "Lib &gt; Foo".
		/// </summary>
		public string SourcePath { get { if (sourcePath == null) sourcePath = string.Format("{0} > {1}", this.parentLibrary.SourcePath, this.functionName); return this.sourcePath; } }
		
		/// <summary>
		/// Marks the function modified only when the value actually changes.
		/// </summary>
		public bool IsPublic { get { return this.isPublic; } set { if (this.isPublic != value) { this.isPublic = value; SetModified(); } } }
		public bool IsPrivate { get { return (!this.isPublic); } }
		public bool IsParsed { get { return this.isFullyParsed; } }
		
		public InputParameter[] InputParameters { get { return this.inputParams; } }
		public ReturnPort[] ReturnPorts { get { return this.returnPorts; } }
		public EventPort[] EventPorts { get { return this.eventPorts; } }

		public bool ScriptActive	{ get { return this.scriptActive; } }
		public bool IsExecuting		{ get { return this.isExecuting; } }

		// Implementing IHierarchyItem
		public string HierarchyText { get { if (this.isPublic) return this.functionName; else return this.functionName + " *private*"; } }
		public string HierarchyPath { get { return this.functionPath; } }
		public string HierarchyTooltip { get { return this.Description; } }

		/// <summary>
		/// These events are backed by the private delegate fields below and raised by
		/// OnAfterParsed, SetAsDone and OnEventExecuted.
		/// </summary>
		public event ScriptFunctionDelegate AfterParsed { add { this.afterParsedInvoker += value; } remove { this.afterParsedInvoker -= value; } }
		public event ScriptFunctionDelegate Executed { add { this.executedInvoker += value; } remove { this.executedInvoker -= value; } }
		public event ScriptFunctionDelegate EventExecuted { add { this.eventExecutedInvoker += value; } remove { this.eventExecutedInvoker -= value; } }
		
		private ScriptLibrary parentLibrary = null;
		/// <summary>
		/// While this is true, SetModified does not notify the library again; parsing, copying and
		/// serializing reset it.
		/// </summary>
		private bool isModified = false;
		
		private string functionName = null;
		private string functionPath = null;
		private string sourcePath = null;
		private bool isPublic = true;
		private bool isFullyParsed = false;

		private InputParameter[] inputParams;
		/// <summary>
		/// Parameter nodes that repeat an earlier node's name; they share the first node's input
		/// port and run after the main parameter nodes in Execute.
		/// </summary>
		private FuncParamScriptNode[] inputParamTunnels;
		private ReturnPort[] returnPorts;
		private EventPort[] eventPorts;
		private ScriptStage internalStage = null;

		private ScriptFunctionDelegate afterParsedInvoker;
		private ScriptFunctionDelegate executedInvoker;
		private ScriptFunctionDelegate eventExecutedInvoker;

		private bool scriptActive = false;
		private bool isExecuting  = false;

		private Script linkedScript = null;
		/// <summary>
		/// Null when the stage has no FunctionEntryScriptEvent; Execute then runs only the
		/// parameter nodes.
		/// </summary>
		private FunctionEntryScriptEvent entrypoint = null;

		/// <summary>
		/// The port arrays stay null until CollectStageInfo runs through Parse, ParseFromString,
		/// CopyFrom or UpdateFunctionPorts.
		/// </summary>
		public ScriptFunction(ScriptLibrary library, string name, string path, bool isPublic)
		{
			this.parentLibrary = library;
			this.functionName = name;
			this.functionPath = path;
			this.isPublic = isPublic;
			this.internalStage = new ScriptStage(this, 0, name);
		}

		/// <summary>
		/// An instanced copy removes itself from its linked script's library before its stage and
		/// ports are dropped.
		/// </summary>
		public void Dispose()
		{
			GC.SuppressFinalize(this);
			if (this.linkedScript != null)
			{
				this.linkedScript.Library.RemoveInstancedFunction(this);
			}
			this.parentLibrary = null;
			CleanUp();
		}
		/// <summary>
		/// Drops the stage and port data but keeps the name, path and library.
		/// </summary>
		internal void CleanUp()
		{
			if (this.internalStage != null)
			{
				this.internalStage.Dispose();
				this.internalStage = null;
			}

			this.linkedScript = null;
			this.entrypoint = null;
			this.inputParams = null;
			this.inputParamTunnels = null;
			this.returnPorts = null;
			this.eventPorts = null;
		}

		// Invoke this function from local C# code.
		// This will create a copy for safety, and return a task that can be
		// checked whether it is finished, and you can get the results from.
		public ScriptInvocation Invoke(bool strict, params object[] args)
		{
			// The argument count must match the parameter count exactly: a function with two
			// parameters called with three arguments throws ArgumentOutOfRangeException.
			if (!((this.inputParams.Length == 0 || args != null) && this.inputParams.Length == args.Length))
				throw new ArgumentOutOfRangeException("args", string.Format("This function requires {0} arguments.", this.inputParams.Length));

			// The check uses Type.IsAssignableFrom, so an int argument for a float parameter is
			// rejected, because no numeric conversion is considered.
			if (strict)
			{
				// Make sure that the arguments are valid types recursively.
				// This doesn't check inheritance fully, just that its assignable.
				// Interfaces are not handled well at all right now.
				for (int i = 0; i < this.inputParams.Length; ++i)
				{
					var inputParam = this.inputParams[i];
					var inputPort = inputParam.InputPort;
					var inputType = inputPort.InputType;

					var argValue = args[i];
					if (argValue != null)
					{
						var argType = argValue.GetType();
						if (!inputType.IsAssignableFrom(argType))
						{
							throw new ArgumentException(inputParam.Name, string.Format("The value for this parameter cannot be assigned. Found [{0}] but expected [{1}].", argType.FullName, inputType.FullName));
						}
					}
					else if (!inputPort.CanBeNull)
					{
						throw new ArgumentException(inputParam.Name, string.Format("The value for this parameter cannot be assigned. Found [null] but expected [{0}].", inputType.FullName));
					}
				}
			}

			// A copy with no linked script stays under this function's library and is not
			// registered as an instanced function.
			ScriptFunction funcCopy = CreateCopy(null);
			ScriptInvocation task = ScriptInvocation.Get(funcCopy);

			// Initialize copy with parameters
			var inParams = funcCopy.inputParams;
			// Arguments are matched to parameters by position, in the order the parameter nodes
			// were found in the stage.
			for (int i = 0; i < inParams.Length; ++i)
			{
				inParams[i].InputPort.SetDefaultValue(args[i]);
			}

			// Pre-execute the internal function
			funcCopy.Execute(task, null);
			// A zero-length update drains the triggers the entry point queued straight away,
			// before the background executor takes over.
			task.Update(0f);

			// Register the invocation in the background executor.
			ScriptBackgroundExecutor.PushInvocation(task);

			// Return the task so it can be monitored.
			return task;
		}

		public void Execute(IScriptExecutor executor, ScriptCallstack callstack)
		{
			//Check if the function stage is already executing.
			//If yes we're in recursion and we can't activate it from within itself.
			//This should be thread safe, since it all happens during update
			//and we can't activate a node that's already executing
			if(!isExecuting){
				// The flag is set before the stage starts, so a nested Execute of the same
				// instance during the entry call does nothing.
				this.isExecuting = true;
				this.internalStage.InitializeStage(executor);

				// Pre-execute the tunnels (kind of important)
				for (int i = 0; i < this.inputParams.Length; ++i)
				{
					this.inputParams[i].Node.OnFunctionExecutedInternal();
				}
				// If you want to change the tunnel order, change the order of this loop:
				for (int i = 0; i < this.inputParamTunnels.Length; ++i)
				{
					this.inputParamTunnels[i].OnFunctionExecutedInternal();
				}

				// Call the entrypoint, which will partially execute until
				// it hits an event, and either continue or wait.
				if (this.entrypoint != null)
				{
					this.entrypoint.OnExecuteFunction(executor, callstack);
				}
			}

		}

		/// <summary>
		/// Only advances the stage; ScriptInvocation.Update drains the queued triggers afterwards.
		/// </summary>
		internal void Update(float dt)
		{
			this.internalStage.Update(dt);
		}

		public void RefreshSceneReferences()
		{
			this.internalStage.RefreshSceneReferences();
		}

		public void MoveInHierarchy(string newPath)
		{
			// An empty path is stored as null, so HierarchyPath, which returns the field directly,
			// never reports an empty string.
			if (newPath != null && newPath.Length == 0) newPath = null;
			this.functionPath = newPath;
			SetModified();
		}

		internal void SetModified()
		{
			// Only the first change reaches the library; later edits are silent until isModified
			// is reset.
			if (!this.isModified)
			{
				this.isModified = true;
				if (this.parentLibrary != null)
				{
					this.parentLibrary.SetModified();
				}
			}
		}

		internal void SetFullyParsed()
		{
			this.isFullyParsed = true;
		}

		// Set by the script, tells the function to initialize when the script is initialized
		internal void InitializeScript()
		{
			this.scriptActive = true;
			this.internalStage.InitializeScript();
		}
		internal void DeinitializeScript()
		{
			this.scriptActive = false;
			this.internalStage.DeinitializeScript();
		}

		// Sets this function to done, so any functions that run it can continue.
		internal void SetAsDone()
		{
			// Does nothing unless the function is executing; it clears the flag and resets the
			// stage before raising Executed, so handlers may start the function again.
			if (this.isExecuting)
			{
				this.isExecuting = false;
				this.internalStage.DeinitializeStage();

				var handler = this.executedInvoker;
				if (handler != null)
				{
					handler(this);
				}
			}
		}
		/// <summary>
		/// Raised on every call, whether or not the function is executing.
		/// </summary>
		internal void OnEventExecuted()
		{
			var handler = this.eventExecutedInvoker;
			if (handler != null)
			{
				handler(this);
			}
		}
		internal void AbortExecution()
		{
			// Same reset as SetAsDone, but without raising Executed.
			if (this.isExecuting)
			{
				this.isExecuting = false;
				this.internalStage.DeinitializeStage();
			}
		}

		/// <summary>
		/// These notifications all pass straight through to the internal stage.
		/// </summary>
		internal void OnVariableRemoved(IScriptVariable variable)
		{
			this.internalStage.OnVariableRemoved(variable);
		}
		internal void OnFunctionChanged(ScriptFunction function)
		{
			this.internalStage.OnFunctionChanged(function);
		}
		internal void OnRenamedFunction(ScriptFunction function)
		{
			this.internalStage.OnRenamedFunction(function);
		}
		internal void OnFunctionRemoved(ScriptFunction function)
		{
			this.internalStage.OnFunctionRemoved(function);
		}
		internal void OnLibraryReimport(ScriptLibrary library)
		{
			this.internalStage.OnLibraryReimport(library);
		}
		internal void ResolveLibraryLinks()
		{
			this.internalStage.ResolveLibraryLinks();
		}
		internal void UpdateFunctionPorts()
		{
			// Rebuilds the port arrays after the stage has been edited.
			CollectStageInfo();
		}

		internal ScriptFunction CreateCopy(Script linkedScript)
		{
			return CreateCopy(this.parentLibrary, linkedScript);
		}
		internal ScriptFunction CreateCopy(ScriptLibrary library, Script linkedScript)
		{
			if (library == null)
				library = this.parentLibrary;

			// The clone starts with an empty stage and receives its nodes from CopyFrom.
			var clone = new ScriptFunction(library, this.functionName, this.functionPath, this.isPublic);
			// Set before CopyFrom so that the link is already in place when AfterParsed handlers
			// run.
			clone.linkedScript = linkedScript;
			clone.CopyFrom(this);
			if (linkedScript != null)
			{
				// Registered so that Dispose can later remove it from the linked script's library.
				linkedScript.Library.AddInstancedFunction(clone);
			}
			return clone;
		}
		internal void CopyFrom(ScriptFunction func)
		{
			if (!func.isFullyParsed)
			{
				Debug.LogErrorFormat("Copying a function that has not yet been fully parsed: {0}", this.functionName);
			}
			// Holding isModified true while copying keeps port changes made during the copy from
			// marking the library modified; it is reset to false afterwards.
			this.isModified = true;
			this.isFullyParsed = true;

			func.internalStage.CopyTo(this.internalStage);
			CollectStageInfo();

			this.isModified = false;

			OnAfterParsed();
		}

		// Parses this script from a TextReader.
		// This is primarilly for use by the AssetPostprocessor.
		public void Parse(TextReader reader)
		{
			// We always store it as strings because the parsing system can work
			// with concurrency and it's more consistent that way.
			this.isModified = true;
			var strBuilder = new StringBuilder();
			while(true)
			{
				// Reads up to and including a line that starts with the closing function tag, or
				// to the end of input, so a reader holding several functions is left just after
				// the first one.
				string line = reader.ReadLine();
				if(line == null)
				{
					break;
				}
				strBuilder.AppendLine(line);
				if (line.Length >= 11) // 11 == ("</function>").Length
				{
					if (line.StartsWith("</function>")) // Closing tag of function
					{
						break;
					}
				}
			}
			string copyString = strBuilder.ToString();
			ParseFromString(copyString);
			this.isModified = false;
		}
		internal void ParseFromString(string copyString)
		{
			// As in CopyFrom, the flag blocks library notification while the stage parses and
			// ports are collected.
			this.isModified = true;
			this.isFullyParsed = true;

			using (var reader = new StringReader(copyString))
			{
				this.internalStage.Parse(reader);
			}

			CollectStageInfo();

			this.isModified = false;

			OnAfterParsed();
		}
		private void CollectStageInfo()
		{
			// Collect the entry point, inputs, and outputs
			this.entrypoint = this.internalStage.FindEventOfType<FunctionEntryScriptEvent>();

			var paramNodes = this.internalStage.FindNodesOfType<FuncParamScriptNode>();
			var returnNodes = this.internalStage.FindNodesOfType<FuncReturnScriptAction>();
			var eventNodes = this.internalStage.FindNodesOfType<FuncEventScriptAction>();

			var tempInputParams = new List<InputParameter>();
			var tempParamTunnels = new List<FuncParamScriptNode>();
			var tempInputPorts = new Dictionary<string, InputPort>();

			var tempReturnParams = new List<ReturnPort>();
			var tempOutputPorts = new Dictionary<string, OutputPort>();

			var tempEventPorts = new List<EventPort>();
			var tempEventActions = new Dictionary<string, FuncEventScriptAction>();

			for (int i = 0; i < paramNodes.Length; ++i)
			{
				var nameInput = paramNodes[i].NameInput;
				var descInput = paramNodes[i].DescInput;

				var defaultValueInput = paramNodes[i].DefaultValueInput;
				var paramValueInput = paramNodes[i].ParamInput;

				string paramName = nameInput.DefaultValue;
				string paramDesc = descInput.DefaultValue;
				// Unnamed nodes are named by their position among parameter nodes: an unnamed
				// third node becomes "param3".
				if (string.IsNullOrEmpty(paramName)) paramName = "param" + (i + 1);
				if (string.IsNullOrEmpty(paramDesc)) paramDesc = string.Empty;

				InputPort beforeInput;
				if (!tempInputPorts.TryGetValue(paramName, out beforeInput))
				{
					// Without a default-value input, the type's default is used, for example 0 for
					// an int port.
					object defaultValue = defaultValueInput != null ? defaultValueInput.GetRawValue() : TypeExtensions.GetDefaultValue(paramValueInput.InputType);
					tempInputParams.Add(new InputParameter(this, paramName, paramDesc, defaultValue, paramValueInput, paramNodes[i]));
					tempInputPorts.Add(paramName, paramValueInput);
					// Clears any override left from an earlier collection, so the first node with
					// a name uses its own port.
					paramNodes[i].SetOverrideInputInternal(null);
				}
				else
				{
					// A later node with the same name reuses the first node's port and becomes a
					// tunnel; if the override is refused, an error is logged and the node joins
					// neither list.
					if (paramNodes[i].SetOverrideInputInternal(beforeInput))
					{
						tempParamTunnels.Add(paramNodes[i]);
					}
					else
					{
						Debug.LogError("A parameter port with the same name as another parameter port, but with a different return type was found. Port name: " + paramName);
					}
				}
			}

			this.inputParams = tempInputParams.ToArray();
			this.inputParamTunnels = tempParamTunnels.ToArray();

			// Return nodes follow the same first-name-wins rule, but nodes that share a name are
			// redirected to the first output port and no tunnel list is kept.
			for (int i = 0; i < returnNodes.Length; ++i)
			{
				var nameInput = returnNodes[i].NameInput;
				var descInput = returnNodes[i].DescInput;

				var beforeOutput = returnNodes[i].ReturnOutput;

				string returnName = nameInput.DefaultValue;
				string returnDesc = descInput.DefaultValue;
				if (string.IsNullOrEmpty(returnName)) returnName = "return" + (i + 1);
				if (string.IsNullOrEmpty(returnDesc)) returnDesc = string.Empty;

				OutputPort afterOutput;
				if (!tempOutputPorts.TryGetValue(returnName, out afterOutput))
				{
					tempReturnParams.Add(new ReturnPort(this, returnName, returnDesc, beforeOutput));
					tempOutputPorts.Add(returnName, beforeOutput);
					returnNodes[i].SetOverrideOutputInternal(null);
				}
				else
				{
					if (!returnNodes[i].SetOverrideOutputInternal(afterOutput))
					{
						Debug.LogError("A return port with the same name as another return port, but with a different return type was found. Port name: " + returnName);
					}
				}
			}

			this.returnPorts = tempReturnParams.ToArray();
			
			for (int i = 0; i < eventNodes.Length; ++i)
			{
				// Name and description come from input ports 0 and 1 by position, not through
				// named accessors.
				var nameInput = eventNodes[i].InputPorts[0] as InputPort<string>;
				var descInput = eventNodes[i].InputPorts[1] as InputPort<string>;
				
				string eventName = nameInput.DefaultValue;
				string eventDesc = descInput.DefaultValue;
				if (string.IsNullOrEmpty(eventName)) eventName = "event" + (i + 1);
				if (string.IsNullOrEmpty(eventDesc)) eventDesc = string.Empty;

				FuncEventScriptAction beforeEventAction;
				if (!tempEventActions.TryGetValue(eventName, out beforeEventAction))
				{
					tempEventPorts.Add(new EventPort(this, eventName, eventDesc, eventNodes[i]));
					tempEventActions.Add(eventName, eventNodes[i]);
					eventNodes[i].SetOverrideEvent(null);
				}
				else
				{
					// Event nodes with a repeated name are redirected to the first action; no type
					// check applies.
					eventNodes[i].SetOverrideEvent(beforeEventAction);
				}
			}

			this.eventPorts = tempEventPorts.ToArray();
		}

		private void OnAfterParsed()
		{
			var handler = this.afterParsedInvoker;
			if (handler != null)
			{
				handler(this);
			}
		}
		
		// Write this object to a text file, in the Overthrow scripting language.
		internal void Serialize(ScriptWriter writer, bool unsetModified)
		{
			this.internalStage.Serialize(writer, unsetModified);
			// When unsetModified is false, the function stays marked as modified even after being
			// written.
			if (unsetModified)
			{
				this.isModified = false;
			}
		}

		public override string ToString()
		{
			return this.functionName;
		}

		// A function parameter input, which can either be a finalized parameter port,
		// or a function editor tunnel port, which allows you to create override ports
		// when parsing script files, that you can then use in the script editor to
		// tunnel those ports to the outer layer.
		public class InputParameter
		{
			private ScriptFunction function;

			private string name;
			private string description;
			private object defaultValue;
			private InputPort inputPort;

			private FuncParamScriptNode node;

			/// <summary>
			/// Renaming a parameter also renames the port shown in the editor and marks the
			/// function modified.
			/// </summary>
			public string Name { get { return this.name; } set { this.name = value; this.inputPort.displayName = this.name; this.function.SetModified(); } }
			public string Description { get { return this.description; } set { this.description = value; this.inputPort.Description = this.description; this.function.SetModified(); } }
			public object DefaultValue { get { return this.defaultValue; } }
			public InputPort InputPort { get { return this.inputPort; } }
			
			public FuncParamScriptNode Node { get { return this.node; } }

			internal InputParameter(ScriptFunction function, string name, string description, object defaultValue, InputPort inputPort, FuncParamScriptNode node)
			{
				this.function = function;
				this.name = name;
				this.description = description;
				this.defaultValue = defaultValue;
				this.inputPort = inputPort;
				this.node = node;
			}
		}
		public class ReturnPort
		{
			private ScriptFunction function;

			private string name;
			private string description;
			private OutputPort outputPort;

			public string Name { get { return this.name; } set { this.name = value; this.outputPort.displayName = this.name; this.function.SetModified(); } }
			public string Description { get { return this.description; } set { this.description = value; this.outputPort.Description = this.description; this.function.SetModified(); } }
			public OutputPort OutputPort { get { return this.outputPort; } }
			
			internal ReturnPort(ScriptFunction function, string name, string description, OutputPort outputPort)
			{
				this.function = function;
				this.name = name;
				this.description = description;
				this.outputPort = outputPort;
			}
		}
		public class EventPort
		{
			private ScriptFunction function;

			private string name;
			private string description;
			private FuncEventScriptAction eventAction;

			/// <summary>
			/// Unlike parameters and returns, an event's name and description are not passed on to
			/// any port.
			/// </summary>
			public string Name { get { return this.name; } set { this.name = value; this.function.SetModified(); } }
			public string Description { get { return this.description; } set { this.description = value; this.function.SetModified(); } }
			internal FuncEventScriptAction EventAction { get { return this.eventAction; } }

			internal EventPort(ScriptFunction function, string name, string description, FuncEventScriptAction eventAction)
			{
				this.function = function;
				this.name = name;
				this.description = description;
				this.eventAction = eventAction;
			}
		}
	}
}
