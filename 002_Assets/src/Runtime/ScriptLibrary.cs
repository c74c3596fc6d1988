using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace CytaZa
{
    /// <summary>
    /// E.g. a collection of functions and variables, a Script object is a single file.
    /// </summary>
    public sealed class ScriptLibrary : IDisposable
    {
        private bool isReadOnly         = false;        // if an in-editor script library (editor) this should always be false
        private readonly Script parentScript;           // parent script in editor
        private readonly string libName;                // name of the library, if it's a sub-library it should be the same as the script
        private bool isModified         = false;
        private Guid libGuid            = Guid.Empty;   // this is the GUID only if it's the editor or runtime library

        private bool isDisposed         = false;

        internal TextAsset internalAsset = null;        // script text asset (runtime only)

        private bool isEditorLib        = false;        // if isEditorLib is set then this will be true for both the parent and child libraries

        private Dictionary<string, IScriptVariable> variables = new Dictionary<string, IScriptVariable>();
        private Dictionary<string, ScriptFunction> functions = new Dictionary<string, ScriptFunction>();

        private VariableScriptFolder variableRoot = new VariableScriptFolder();         // root (optional)
        private FunctionScriptFolder functionRoot = new FunctionScriptFolder();         // root (optional)

        private List<ScriptFunction> instancedFunctions = new List<ScriptFunction>();
        private List<Guid> libraryDependencies = new List<Guid>();

        // this is only valid during new library creation (e.g reading a text asset for the very first time)
        private List<KeyValuePair<ScriptFunction, string>> preloadedFunctions = null;

        private int refCount        = 0;        // runtime only
        private DateTime loadDate   = DateTime.MinValue;    // runtime only, editor only in the sense that it records the last save date

        private LibraryDelegate disposingInvoker, disposedInvoker;
        private LibraryDelegate beforeParsingInvoker, afterParsingInvoker;
        private static LibraryDelegate libraryDisposedInvoker;

        // events are only applicable to libraries that have a parent script
        public event LibraryDelegate Disposing
        {
            add { disposingInvoker += value; }
            remove { disposingInvoker -= value; }
        }
        public event LibraryDelegate Disposed
        {
            add { disposedInvoker += value; }
            remove { disposedInvoker -= value; }
        }
        public event LibraryDelegate BeforeParsing
        {
            add { beforeParsingInvoker += value; }
            remove { beforeParsingInvoker -= value; }
        }
        public event LibraryDelegate AfterParsing
        {
            add { afterParsingInvoker += value; }
            remove { afterParsingInvoker -= value; }
        }

        // events common to all libraries
        public static event LibraryDelegate LibraryDisposed
        {
            add { libraryDisposedInvoker += value; }
            remove { libraryDisposedInvoker -= value; }
        }
        
        /// <summary>
        /// Parent script of this library, if index != 0 it means this script has dependencies, the complete nesting order follows from lowest to highest.
        /// </summary>
        public Script Script { get { return parentScript; } }

        /// <summary>
        /// True if the library is disposed.
        /// </summary>
        public bool IsDisposed { get { return isDisposed; } }

        /// <summary>
        /// True if the library is a dependency to another library (set false to be able to edit it).
        /// </summary>
        public bool IsReadOnly { get { return isReadOnly; } }

        /// <summary>
        /// In editor: True if the library is an editor library or a child of an editor library.
        /// </summary>
        public bool IsEditorLib { get { return parentScript != null ? parentScript.IsEditorScript : isEditorLib; } }

        /// <summary>
        /// A unique random identifier of this library (runtime only, editor this is only set for the root library).
        /// </summary>
        public Guid Guid { get { return libGuid; } }

        /// <summary>
        /// Script library name, if it's a dependency library it could be the same as <see cref="Script.Name"/> but it could also be a different name.
        /// </summary>
        public string Name { get { return internalAsset != null ? internalAsset.name : libName; } }

        /// <summary>
        /// Only set if the script is a part of the editor (or just if the library has a parent script).
        /// </summary>
        public string SourcePath
        {
            get
            {
                if (parentScript != null) return parentScript.SourcePath;
                return Name;
            }
        }

        /// <summary>
        /// True if the library can be edited.
        /// </summary>
        public bool CanEdit { get { return !isReadOnly && (!Application.isEditor || !Application.isPlaying); } }

        /// <summary>
        /// True if the library has been modified since it was last saved (only if an editor library).
        /// </summary>
        public bool IsModified { get { return isModified || internalAsset == null; } }

        /// <summary>
        /// Amount of variables in this library.
        /// </summary>
        public int VariableCount { get { return variables.Count; } }

        /// <summary>
        /// All the variables in the library (read-only).
        /// </summary>
        public IEnumerable<IScriptVariable> Variables { get { return variables.Values; } }

        /// <summary>
        /// Names of all the variables in the library (read-only).
        /// </summary>
        public IEnumerable<string> VariableNames { get { return variables.Keys; } }

        /// <summary>
        /// Root variable folder, used for editor or possibly used at runtime for Unity Editor debugging.
        /// </summary>
        public VariableScriptFolder VariableRoot { get { return variableRoot; } }


        /// <summary>
        /// Amount of functions in this library.
        /// </summary>
        public int FunctionCount { get { return functions.Count; } }

        /// <summary>
        /// All the functions in the library (read-only).
        /// </summary>
        public IEnumerable<ScriptFunction> Functions { get { return functions.Values; } }

        /// <summary>
        /// Names of all the functions in the library (read-only).
        /// </summary>
        public IEnumerable<string> FunctionNames { get { return functions.Keys; } }

        /// <summary>
        /// Root function folder, used for editor or possibly used at runtime for Unity Editor debugging.
        /// </summary>
        public FunctionScriptFolder FunctionRoot { get { return functionRoot; } }


        /// <summary>
        /// All the instanced function in the library (read-only).
        /// </summary>
        public IEnumerable<ScriptFunction> InstancedFunctions { get { return instancedFunctions; } }


        /// <summary>
        /// All the dependency GUIDs on which this library links to (for links in to other functions, setters, getters, subroutines, etc).
        /// </summary>
        public IEnumerable<Guid> LibraryDependencyGUIDs { get { return libraryDependencies; } }

        /// <summary>
        /// True if the library is usedd by one or more script invocations (runtime only).
        /// </summary>
        public bool IsReferenced { get { return refCount > 0; } }

        internal DateTime LoadDate { get { return loadDate; } }


        /// <summary>
        /// Creates a read-only library.
        /// </summary>
        /// <param name="isEditorLib">Library is composed of editor driven libraries if true, match this with <paramref name="isEditorScript"/>.</param>
        /// <param name="libraryGuid">Unique identifier, must be greater than zero, cannot be G<see cref="Guid.Empty"/>.</param>
        /// <param name="libraryName">Library name.</param>
        public ScriptLibrary(bool isReadOnly, bool isEditorLib, Guid libraryGuid, string libraryName)
        {
            this.parentScript   = null;
            this.isReadOnly     = isReadOnly;
            this.isEditorLib    = isEditorLib;

            this.libGuid        = libraryGuid;

            this.libName        = libraryName;
        }

        internal ScriptLibrary(Script parentScript, bool isReadOnly, Guid libraryGuid, string libraryName)
        {
            this.parentScript   = parentScript;
            this.isReadOnly     = isReadOnly;
            this.isEditorLib    = parentScript.IsEditorScript;  // must match library source

            this.libGuid        = libraryGuid;

            this.libName        = libraryName;
        }

        /// <summary>
        /// Handles disposing of the current library.
        /// Call <see cref="ScriptManager.UnloadScript(string, bool)"/> to <see cref="Dispose"/> all libraries that belong
        /// to the main and child libraries. Or call <see cref="Script.Dispose"/>.
        /// </summary>
        public void Dispose()
        {
            isDisposed = true;
            GC.SuppressFinalize(this);

            if (disposingInvoker != null) disposingInvoker(this);

            foreach (var item in variables)
            {
                item.Value.Library = null;
            }
            foreach (var item in functions)
            {
                item.Value.Dispose();
            }

            variables.Clear();
            functions.Clear();

            variableRoot.Clean();
            functionRoot.Clean();
            instancedFunctions.Clear();

            // collect in GC
            internalAsset = null;

            // events
            if (disposedInvoker != null) disposedInvoker(this);
            if (libraryDisposedInvoker != null) libraryDisposedInvoker(this);
        }

        internal void SetModified()
        {
            if (!isModified)
            {
                isModified = true;

                // only script saves libraries, and only if they are modified
                if (parentScript != null)
                {
                    parentScript.SetModified();
                }


                // update modification status during runtime
                ScriptModifications.OnModified(this);
            }
        }

        internal void UpdateLoadDate()
        {
            loadDate = DateTime.UtcNow;
        }

        internal void OnVariableChanged(IScriptVariable variable)
        {
            if (variable.IsPrivate && variable.Library != this)
            {
                OnVariableRemoved(variable);
            }
        }

        internal void OnVariableRemoved(IScriptVariable variable)
        {
            foreach (var item in functions)
            {
                item.Value.OnVariableRemoved(variable);
            }
        }

        internal void OnFunctionChanged(ScriptFunction function)
        {
            if (function.IsPrivate && function.Library != this)
            {
                foreach (var item in functions)
                {
                    item.Value.OnFunctionRemoved(function);
                }
                return;
            }

            foreach (var item in functions)
            {
                item.Value.OnFunctionChanged(function);
            }
        }

        internal void OnRenamedFunction(ScriptFunction function)
        {
            foreach (var item in functions)
            {
                item.Value.OnRenamedFunction(function);
            }
        }

        internal void OnFunctionRemoved(ScriptFunction function)
        {
            foreach (var item in functions)
            {
                item.Value.OnFunctionRemoved(function);
            }
        }

        internal void OnEditedNode(ScriptNode node)
        {
            if (node.Stage.IsInsideFunction)
            {
                if (node is FuncReturnScriptAction || node is FuncParamScriptNode || node is FuncEventScriptAction)
                {
                    // this requires update
                    ScriptFunction func = node.Stage.Function;
                    func.UpdateFunctionPorts();
                    ScriptModifications.UpdatedFunction(func);
                }
            }
        }

        internal void OnLibraryReimport(ScriptLibrary library)
        {
            foreach (var item in functions)
            {
                item.Value.OnLibraryReimport(library);
            }
        }

        /// <summary>
        /// Resolves links between all functions (function link targets, variables and libraries).
        /// </summary>
        internal void ResolveLibraryLinks()
        {
            foreach (var item in functions)
            {
                item.Value.ResolveLibraryLinks();
            }
        }


        internal void AddInstancedFunction(ScriptFunction func)
        {
            if (!instancedFunctions.Contains(func))
            {
                instancedFunctions.Add(func);
            }
        }
        internal void RemoveInstancedFunction(ScriptFunction func)
        {
            instancedFunctions.Remove(func);
        }

        /// <summary>
        /// Splits a key prefix and a real function name from a function output name, e.g. "[0].AnyFunction" -> reallibrary, "AnyFunction".
        /// </summary>
        /// <param name="functionName">The specified function name.</param>
        /// <param name="realFunctionName">The real function name (excluding any key prefix)</param>
        /// <returns>If the key prefix is valid then that script library will be returned.</returns>
        internal ScriptLibrary GetLibraryFromFunctionName(string functionName, out string realFunctionName)
        {
            int pos = functionName.IndexOf('.');
            if (pos >= 0)
            {
                string key = functionName.Substring(0, pos);
                realFunctionName = functionName.Substring(pos + 1);
                return FindLibraryByKey(key);
            }
            else
            {
                realFunctionName = functionName;
                return this;
            }
        }

        internal void ClearLibraryDependencies()
        {
            libraryDependencies.Clear();
        }
        internal void SetLibraryDependencies(IEnumerable<ScriptLibrary> libraries)
        {
            if (libraries == null) throw new ArgumentNullException("libraries");

            libraryDependencies.Clear();
            foreach (var library in libraries)
            {
                AddLibraryDependency(library);
            }
        }
        internal void AddLibraryDependency(ScriptLibrary library)
        {
            if (library == null) throw new ArgumentNullException("library");

            Guid libraryGuid = library.Guid;
            if (!libraryDependencies.Contains(libraryGuid))
            {
                libraryDependencies.Add(libraryGuid);
            }
        }
        internal int GetLibraryDependencyIndex(ScriptLibrary library)
        {
            if (library == null) throw new ArgumentNullException("library");

            Guid libraryGuid = library.Guid;
            for (int i = 0; i < libraryDependencies.Count; i++)
            {
                if (libraryDependencies[i] == libraryGuid) return i;
            }
            return -1;
        }

        /// <summary>
        /// Create a nested (e.g a folder) and strongly typed variable in to this script library. Editor only.
        /// </summary>
        /// <typeparam name="T">The variable input type.</typeparam>
        /// <param name="variablePath">
        /// The folder path, e.g "Player/Status/Health", "MyFolder/MyVariable", "Variable" (if null only variables not placed in any folders will be returned).
        /// </param>
        /// <param name="variableName">The name identifier, it must be unique within the current method, e.g "Health".</param>
        /// <param name="isPublic">The visibility, if set to true other method can see it and chose to use it.</param>
        /// <returns>Instance of the new created variables.</returns>
        public ScriptVariable<T> CreateVariable<T>(string variablePath, string variableName, bool isPublic)
        {
            return CreateVariable(typeof(T), variablePath, variableName, isPublic) as ScriptVariable<T>;
        }

        /// <summary>
        /// Create a nested (e.g a folder) and runtime typed variable inside this function. Editor only.
        /// </summary>
        /// <param name="inputType">The variable input type.</param>
        /// <param name="variablePath">
        /// The folder path, e.g "Player/Status/Health", "MyFolder/MyVariable", "Variable" (if null only variables not placed in any folders will be returned).
        /// </param>
        /// <param name="variableName">The name identifier, it must be unique within the current method, e.g "Health".</param>
        /// <param name="isPublic">The visibility, if set to true other method can see it and chose to use it.</param>
        /// <returns>Instance of the new created variables, null if failed (e.g duplicate name).</returns>
        public IScriptVariable CreateVariable(Type inputType, string variablePath, string variableName, bool isPublic)
        {
            if (!CanEdit) return null;

            if (!variables.ContainsKey(variableName))
            {
                if (variablePath != null)
                {
                    string[] paths = variablePath.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                    variablePath = String.Join("/", paths);
                }

                if (variablePath != null && variablePath.Length == 0) variablePath = null;

                Type varType = typeof(ScriptVariable<>).MakeGenericType(new Type[] { inputType });
                bool isStatic = false;
                IScriptVariable variableInstance = Activator.CreateInstance(varType, new object[] { variableName, variablePath, isStatic }) as IScriptVariable;
                variableInstance.Library = this;
                variableInstance.IsPublic = isPublic;
                variables.Add(variableName, variableInstance);

                variableRoot.AddItem(variablePath, variableInstance);

                SetModified();
                return variableInstance;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Removes a created variables.
        /// </summary>
        /// <param name="variableName">The script variable name identifier.</param>
        public void RemoveVariable(string variableName)
        {
            if (!CanEdit) return;

            IScriptVariable variable;
            if (variables.TryGetValue(variableName, out variable))
            {
                variables.Remove(variableName);
                variableRoot.RemoveItemFromAny(variable);

                // update modification status during runtime
                ScriptModifications.RemoveVariable(variable);
                SetModified();
            }
        }

        /// <summary>
        /// Renames a variable. Editor only.
        /// </summary>
        /// <param name="variable">Variable instance.</param>
        /// <param name="newName">The new name.</param>
        public void RenameVariable(IScriptVariable variable, string newName)
        {
            if (isReadOnly) return;

            if (!variables.ContainsKey(newName))
            {
                variables.Remove(variable.Name);

                variable.Name = newName;

                variables.Add(variable.Name, variable);

                SetModified();
            }
        }

        /// <summary>
        /// Moves a variable to a new location. Editor only.
        /// </summary>
        /// <param name="variable">Variable instance..</param>
        /// <param name="newPath">the new variable folder name, if set to null it will be placed at the root.</param>
        public void MoveVariable(IScriptVariable variable, string newPath)
        {
            if (isReadOnly) return;

            if (newPath != null)
            {
                string[] paths = newPath.Split(new char[] { '/' });
                newPath = String.Join("/", paths);
            }

            if (newPath != null && newPath.Length == 0) newPath = null;

            variableRoot.RemoveItemFromAny(variable);
            variable.Path = newPath;
            variableRoot.AddItem(newPath, variable);

            SetModified();
        }

        /// <summary>
        /// True if variable by name exists.
        /// Can be variables that are external from other editor libraries: "[0].AnyVariable", "[1].AnyOtherVariable", etc.
        /// </summary>
        /// <param name="variableName">Variable name, or name with external editior library reference (see description).</param>
        /// <returns>A instance of <see cref="IScriptVariable"/></returns>
        public bool VariableExists(string variableName)
        {
            if (variableName == null) return false;

            int split = variableName.IndexOf('.');
            if (split >= 0)
            {
                string key = variableName.Substring(0, split);
                variableName = variableName.Substring(split + 1);

                ScriptLibrary library = FindLibraryByKey(key);
                if (library != null)
                {
                    return library.VariableExists(variableName);
                }
                return false;
            }
            else
            {
                return variables.ContainsKey(variableName);
            }
        }

        /// <summary>
        /// Find a variable.
        /// Can be variables that are external from other editor libraries: "[0].AnyVariable", "[1].AnyOtherVariable", etc.
        /// </summary>
        /// <param name="variableName">Variable name, or name with external editior library reference (see description).</param>
        /// <returns>A instance of <see cref="IScriptVariable"/></returns>
        public IScriptVariable FindVariable(string variableName)
        {
            if (variableName == null) return null;

            int split = variableName.IndexOf('.');
            if (split >= 0)
            {
                string key = variableName.Substring(0, split);
                variableName = variableName.Substring(split + 1);

                ScriptLibrary library = FindLibraryByKey(key);
                if (library != null)
                {
                    IScriptVariable varInstance = library.FindVariable(variableName);
                    if (varInstance != null && varInstance.IsPrivate && varInstance.Library != this)
                    {
                        return null;
                    }
                    return varInstance;
                }
                return null;
            }
            else
            {
                IScriptVariable variable;
                if (variables.TryGetValue(variableName, out variable))
                    return variable;
                return null;
            }
        }

        /// <summary>
        /// Find a strongly typed variable.
        /// Can be variables that are external from other editor libraries: "[0].AnyVariable", "[1].AnyOtherVariable", etc.
        /// </summary>
        /// <typeparam name="T">Variable input type.</typeparam>
        /// <param name="variableName">Variable name.</param>
        /// <returns>Variable instance.</returns>
        public ScriptVariable<T> FindVariable<T>(string variableName)
        {
            int split = variableName.IndexOf('.');
            if (split >= 0)
            {
                string key = variableName.Substring(0, split);
                variableName = variableName.Substring(split + 1);

                ScriptLibrary library = FindLibraryByKey(key);
                if (library != null)
                {
                    ScriptVariable<T> varInstance = library.FindVariable<T>(variableName);
                    if (varInstance != null && varInstance.IsPrivate && varInstance.Library != this)
                    {
                        return null;
                    }
                    return varInstance;
                }
                return null;
            }
            else
            {
                IScriptVariable variable;
                if (variables.TryGetValue(variableName, out variable))
                    return variable as ScriptVariable<T>;
                return null;
            }
        }

        /// <summary>
        /// If an input of the type is selected then all variables (from any library) of the same type or of a subclass type will be returned.
        /// </summary>
        /// <param name="inputType">Selected input value type.</param>
        /// <param name="library">Script library from which this function was called.</param>
        /// <returns>All variables of the same input type</returns>
        public IEnumerable<IScriptVariable> GetVariablesWithInput(Type inputType, ScriptLibrary library)
        {
            foreach (var item in variables)
            {
                if (item.Value.IsPrivate && library != this) continue;

                if (item.Value.InputType == inputType || inputType.IsAssignableFrom(item.Value.InputType))
                {
                    yield return item.Value;
                }
            }
        }

        /// <summary>
        /// If an input of the type is selected then all variable names (from any library) of the same type or of a subclass type will be returned.
        /// </summary>
        /// <param name="inputType">Selected input value type.</param>
        /// <param name="library">Script library from which this function was called.</param>
        /// <returns>All variable names of the same input type</returns>
        public IEnumerable<string> GetVariableNamesWithInput(Type inputType, ScriptLibrary library)
        {
            foreach (var variable in GetVariablesWithInput(inputType, library))
            {
                yield return variable.Name;
            }
        }

        /// <summary>
        /// Returns all variables of the same type or of a sub class type.
        /// </summary>
        /// <param name="variableType">Variable type.</param>
        /// <param name="library">Script library from which this function was called.</param>
        /// <returns>All variables of the same variable type</returns>
        public IEnumerable<IScriptVariable> GetVariablesWithType(Type variableType, ScriptLibrary library)
        {
            if (variableType.IsGenericType)
            {
                foreach (var item in variables)
                {
                    if (item.Value.IsPrivate && library != this) continue;

                    Type instanceType = item.Value.GetType();
                    if (instanceType == variableType || instanceType.IsSubclassOf(variableType))
                    {
                        yield return item.Value;
                    }
                }
            }
            else if (variableType.IsInterface)
            {
                // get all accessible variables of that library
                foreach (var item in variables)
                {
                    if (item.Value.IsPrivate && library != this) continue;
                    yield return item.Value;
                }
            }
            else
            {
                // no variable types for any types of variables
                yield break;
            }
        }

        /// <summary>
        /// Returns all variables of the same type or of a sub class type.
        /// </summary>
        /// <param name="variableType">Variable type.</param>
        /// <param name="library">Script library from which this function was called.</param>
        /// <returns>All variable names of the same variable type</returns>
        public IEnumerable<string> GetVariableNamesWithType(Type variableType, ScriptLibrary library)
        {
            foreach (var variable in GetVariablesWithType(variableType, library))
            {
                yield return variable.Name;
            }
        }

        
        /// <summary>
        /// Create a nested (e.g a folder) function inside the script. Editor only.
        /// </summary>
        /// <param name="functionPath">The folder path, e.g "Player/Status/Health", "MyFolder/MyFunction", "Function" (if null only functions not placed in any folders will be returned).</param>
        /// <param name="functionName">The function name identifier, it must be unique within the current script, e.g "Main".</param>
        /// <param name="isPublic">The function visibility, if set to true other function can see it and chose to use it.</param>
        /// <returns></returns>
        public ScriptFunction CreateFunction(string functionPath, string functionName, bool isPublic)
        {
            if (!CanEdit) return null;

            if (!functions.ContainsKey(functionName))
            {
                if (functionPath != null)
                {
                    string[] paths = functionPath.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                    functionPath = String.Join("/", paths);
                }

                if (functionPath != null && functionPath.Length == 0) functionPath = null;

                ScriptFunction newFunc = new ScriptFunction(this, functionName, functionPath, isPublic);
                functions.Add(functionName, newFunc);

                functionRoot.AddItem(functionPath, newFunc);

                // the first event is already created in every new function, its a root node
                newFunc.InternalStage.CreateNode<FunctionEntryScriptEvent>(new Vector3(100, 100));
                newFunc.SetFullyParsed();

                SetModified();
                return newFunc;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Removes a created function.
        /// </summary>
        /// <param name="functionName">The script function name identifier.</param>
        public void RemoveFunction(string functionName)
        {
            if (!CanEdit) return;

            ScriptFunction function;
            if (functions.TryGetValue(functionName, out function))
            {
                functions.Remove(functionName);
                functionRoot.RemoveItemFromAny(function);

                // update modification status during runtime
                ScriptModifications.RemoveFunction(function);
                function.Dispose();
                SetModified();
            }
        }

        /// <summary>
        /// Moves a function to a new location. Editor only.
        /// </summary>
        /// <param name="function">Function instance.</param>
        /// <param name="newPath">The new function folder name, if set to null it will be placed at the root.</param>
        public void MoveFunction(ScriptFunction function, string newPath)
        {
            if (isReadOnly) return;

            if (newPath != null)
            {
                string[] paths = newPath.Split(new char[] { '/' });
                newPath = String.Join("/", paths);
            }

            if (newPath != null && newPath.Length == 0) newPath = null;

            functionRoot.RemoveItemFromAny(function);
            function.Path = newPath;
            functionRoot.AddItem(newPath, function);

            SetModified();
        }

        /// <summary>
        /// Renames a function. Editor only.
        /// </summary>
        /// <param name="function">Function instance.</param>
        /// <param name="newName">The new name.</param>
        public void RenameFunction(ScriptFunction func, string newName)
        {
            if (isReadOnly) return;

            if (!functions.ContainsKey(newName))
            {
                functions.Remove(func.Name);

                func.Name = newName;

                functions.Add(func.Name, func);

                SetModified();
                ScriptModifications.RenamedFunction(func);
            }
        }

        /// <summary>
        /// Find a function by name.
        /// Can be functions that are external from other editor libraries: "[0].AnyFunction", "[1].AnyOtherFunction", etc.
        /// </summary>
        /// <param name="functionName">The function name identifier.</param>
        /// <returns></returns>
        public ScriptFunction FindFunction(string functionName)
        {
            if (functionName == null) return null;

            int split = functionName.IndexOf('.');
            if (split >= 0)
            {
                string key = functionName.Substring(0, split);
                functionName = functionName.Substring(split + 1);

                ScriptLibrary library = FindLibraryByKey(key);
                if (library != null)
                {
                    ScriptFunction func = library.FindFunction(functionName);
                    if (func != null && func.IsPrivate && func.Library != this)
                    {
                        Debug.LogErrorFormat("Found function [{0}] in the library [{1}], but the function is private and not accessible from the current library [{2}].",
                            functionName, library.Name, Name);
                        return null;
                    }
                    return func;
                }
                return null;
            }
            else
            {
                ScriptFunction function;
                if (functions.TryGetValue(functionName, out function))
                    return function;
                return null;
            }
        }

        /// <summary>
        /// Invoke a function by name. Runtime only.
        /// </summary>
        /// <param name="functionName">The function name.</param>
        /// <param name="strict">If strict, the number of inputs must match or else an exception will be thrown.</param>
        /// <param name="args">Additional arguments that will be routed to the function inputs.</param>
        /// <returns>A <see cref="ScriptInvocation"/> instance if function was found, otherwise null.</returns>
        public ScriptInvocation InvokeFunction(string functionName, bool strict, params object[] args)
        {
            ScriptFunction function;
            if (functions.TryGetValue(functionName, out function))
            {
                return function.Invoke(strict, args);
            }
            return null;
        }

        /// <summary>Fetch scene references from objects in, e.g. GetObjectNode... </summary>
        public void RefreshSceneReferences()
        {
            foreach (var item in functions)
            {
                item.Value.RefreshSceneReferences();
            }
        }

        private ScriptLibrary FindLibraryByKey(string libraryKey)
        {
            // e.g [0].AnyFunctionName
            if (libraryKey.Length > 2 && libraryKey[0] == '[')
            {
                int key;
                if (Int32.TryParse(libraryKey.Substring(1, libraryKey.Length - 2), out key))
                {
                    return FindLibraryDependency(key);
                }
            }

            Debug.LogWarning("Invalid library key: " + libraryKey);
            return null;
        }

        private ScriptLibrary FindLibraryDependency(int index)
        {
            // range must be valid
            if (index >= 0 && index < libraryDependencies.Count)
            {
                Guid libGuid = libraryDependencies[index];
                ScriptLibrary library = null;

                // search for the best fit, also valid if the script is for editor only
                if (isReadOnly)
                {
                    library = ScriptManager.FindLibrary(libGuid);
                }
                else
                {
                    library = ScriptManager.FindEditorLibrary(libGuid);
                }

                if (library == null)
                {
                    string error = String.Format("[CytaZa] Unable to find library dependency (in library: {0}) with guid: {1}", Name, libGuid);
                    Debug.LogError(error);

                    try
                    {
                        throw new Exception(error);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogException(ex);
                    }
                }

                return library;
            }

            string srcType = (parentScript != null) ? "script [" + parentScript.Name + "]" : "library [" + Name + "]";
            Debug.LogError("[CytaZa] Unable to find library dependency with index " + index + " in " + srcType);
            return null;
        }


        /// <summary>
        /// Resolved links to dependencies of dependencies.
        /// </summary>
        internal void CollectDependencies(List<ScriptLibrary> libraryList)
        {
            foreach (var func in functions)
            {
                IEnumerable<ScriptNode> nodes = func.Value.InternalStage.Nodes;

                foreach (var node in nodes)
                {
                    node.CollectDependencies(libraryList);
                }
            }
        }


        /// <summary>
        /// Clean up all the functions, variable, an similar.
        /// </summary>
        internal void CleanUp()
        {
            foreach (var function in functions)
            {
                function.Value.CleanUp();
            }

            variables.Clear();
            functions.Clear();

            variableRoot.Clean();
            functionRoot.Clean();
            instancedFunctions.Clear();

            libraryDependencies.Clear();
        }


        #region Library Parsing -> File Reading

        public void ParseTextAsset(TextAsset textAsset, bool preload = false)
        {
            if (textAsset == null) throw new ArgumentNullException("textAsset");

            string text = textAsset.text;
            using (StringReader reader = new StringReader(text))
            {
                internalAsset = textAsset;
                Parse(reader, preload);
            }
        }

        // preload can be used to preload texts and source code into memory, these then need to be parsed later with <see cref="PostParse"/>
        public void Parse(TextReader reader, bool preload = false)
        {
            if (reader == null) throw new ArgumentNullException("reader");

            if (beforeParsingInvoker != null) beforeParsingInvoker(this);

            CleanUp();
            isModified = true;

            if (isReadOnly)
            {
                if (parentScript == null && libGuid == Guid.Empty)
                {
                    // this is the main script, read GUID attribute
                    libGuid = ScriptFileUtility.GetGuidFromFile(reader);
                }
            }

            bool isEditorLib = this.IsEditorLib;

            List<KeyValuePair<ScriptFunction, string>> parsedFunctions = new List<KeyValuePair<ScriptFunction, string>>();
            string line = null;
            while (true)
            {
                line = reader.ReadLine();

                // we're done!
                if (line == null)
                {
                    break;
                }

                // dependencies
                if (line.StartsWith("<dependency guid="))     //<dependency>????-????-????-??????
                {
                    int startVarStrPos = 17;
                    int indexOfScriptStart = line.IndexOf('>', 17);      // 17 is the length of "<dependency guid="
                    if (indexOfScriptStart > startVarStrPos)
                    {
                        string guidStr = line.Substring(startVarStrPos, indexOfScriptStart - startVarStrPos);
                        Guid libGuid = Guid.Empty;
                        try
                        {
                            libGuid = new Guid(guidStr);
                            libraryDependencies.Add(libGuid);
                        }
                        catch
                        {
                            Debug.LogError("[CytaZa] Unable to read faulty dependency GUID: " + guidStr);
                        }
                    }

                    continue;
                }

                // variables
                if (line.StartsWith("<variable name=\""))
                {
                    ScriptUtility.ParseVariableFromFile(this, line, "<variable name=\"".Length, variableRoot, variables, false, isEditorLib);

                    continue;
                }

                // functions
                if (line.StartsWith("<function name=\""))
                {
                    //   function name="AnyFunctionName"              public="1">
                    int idStart = "<function name=\"".Length;
                    int idEnd = line.IndexOf('"', idStart + 1);
                    if (idEnd > idStart)
                    {
                        string fullFunctionPath = line.Substring(idStart, idEnd - idStart);
                        string functionPath = null;
                        int functionSplit = fullFunctionPath.LastIndexOf('/');
                        if (functionSplit != -1)
                        {
                            functionPath = fullFunctionPath.Substring(0, functionSplit);
                            fullFunctionPath = fullFunctionPath.Substring(functionSplit + 1);
                            if (functionPath.Length == 0) functionPath = null;
                        }

                        bool isPublic = true;

                        // is public
                        int isPublicAttrStart = line.IndexOf("public=\"", idEnd + 1);
                        int isPublicAttrEnd = isPublicAttrStart != -1 ? line.IndexOf('"', isPublicAttrStart + "public=\"".Length) : -1;
                        if (isPublicAttrStart != -1 && isPublicAttrEnd >= isPublicAttrStart + "public=\"".Length)
                        {
                            isPublicAttrStart += "public=\"".Length;
                            string isPublicStr = line.Substring(isPublicAttrStart, isPublicAttrEnd - isPublicAttrStart);
                            isPublic = isPublicStr.Equals("1");
                        }

                        if (!functions.ContainsKey(fullFunctionPath))
                        {
                            StringBuilder funcSource = new StringBuilder();
                            while (true)
                            {
                                string nextLine = reader.ReadLine();
                                if (nextLine == null)
                                {
                                    break;
                                }

                                funcSource.AppendLine(nextLine);

                                if (nextLine.Length >= "</function>".Length && nextLine.StartsWith("</function>"))
                                {
                                    break;
                                }
                            }

                            ScriptFunction newFunc = new ScriptFunction(this, fullFunctionPath, functionPath, isPublic);
                            functions.Add(fullFunctionPath, newFunc);

                            parsedFunctions.Add(new KeyValuePair<ScriptFunction, string>(newFunc, funcSource.ToString()));

                            if (Application.isEditor)
                            {
                                functionRoot.AddItem(functionPath, newFunc);
                            }
                        }
                        else
                        {
                            Debug.LogWarning("[CytaZa] Several functions found with the same name: " + fullFunctionPath);
                        }
                    }

                    continue;
                }

                if (line.StartsWith("</library>"))
                {
                    break;
                }
            }

            // resolve library dependencies in editor
            if (Application.isEditor)
            {
                for (int i = 0; i < libraryDependencies.Count; i++)
                {
                    Guid libraryDependency = libraryDependencies[i];
                    ScriptLibrary dependencyLibrary = ScriptManager.GetOrLoadLibraryInEditor(libraryDependency, isReadOnly);

                    if (dependencyLibrary == null)
                    {
                        Debug.LogError(String.Format("[CytaZa] Failed to load script library dependency with GUID [{0}].", libraryDependency.ToString()));
                    }
                }
            }

            preloadedFunctions = parsedFunctions;

            if (!preload)
            {
                PostParse();
            }
        }

        public void PostParse()
        {
            if (preloadedFunctions != null)
            {
                for (int i = 0; i < preloadedFunctions.Count; i++)
                {
                    ScriptFunction f = preloadedFunctions[i].Key;
                    string funcSource = preloadedFunctions[i].Value;

                    f.ParseFromString(funcSource);
                }

                preloadedFunctions.Clear();

                ResolveLibraryLinks();

                if (parentScript == null)
                {
                    if (!isReadOnly)
                    {
                        // sets library links on libraries that are not read only, typically editor scripts
                        ScriptModifications.ResolveLibraryLinks();
                    }
                    else
                    {
                        // typically not editor scripts, GUI scripts for example
                        ScriptManager.ResolveLibraryLinks();
                    }
                }

                preloadedFunctions.Clear();
                preloadedFunctions = null;

                loadDate = DateTime.UtcNow;
                isModified = false;

                if (afterParsingInvoker != null) afterParsingInvoker(this);
            }
        }

        #endregion

        #region Library Writing -> File Saving



        /// <summary>
        /// Serialize a single script library (editor only).
        /// Serialized format:
        /// "&lt;library&gt;"
        /// "&lt;dependency guid=...&gt;"
        ///  List of variables
        ///  List of functions, each enclosed in "&lt;function ...&gt;" and "&lt;/function&gt;"
        /// "&lt;/library&gt;"
        /// </summary>
        internal void Serialize(ScriptWriter writer, bool unsetModified)
        {
            // don't save scripts that should not be serialized
            if (isReadOnly) return;

            // save script
            if (parentScript != null)
            {
                writer.WriteLine("<library>");
            }
            else
            {
                writer.WriteLine("<library guid={0}>", libGuid.ToString());
            }

            // save dependencies on other libraries
            for (int i = 0; i < libraryDependencies.Count; i++)
            {
                Guid libraryGuid = libraryDependencies[i];

                writer.WriteLine("<dependency guid={0}>", libraryGuid.ToString());
            }

            // save all library variables
            foreach (var variable in variables)
            {
                ScriptUtility.SerializeVariableIntoFile(writer, "variable", variable.Value);
            }

            writer.Flush();

            // save all function
            foreach (var function in functions)
            {
                writer.WriteLine("<function name=\"{0}\" public=\"{1}\">", function.Value.FullPath, function.Value.IsPublic ? "1" : "0");
                function.Value.Serialize(writer, unsetModified);
                writer.WriteLine("</function>");

                writer.Flush();
            }

            // end script library
            writer.WriteLine("</library>");

            writer.Flush();

            loadDate = DateTime.UtcNow;
            if (unsetModified)
            {
                this.isModified = false;
            }
        }

        #endregion


        /// <summary>
        /// Copy the functions, variables and similar from another library.
        /// Serialization should not be done over this, instead use Script.Duplicate() when doing so as you want a different library since it's an entirely different instance.
        /// </summary>
        /// <param name="library">The source library to be copied.</param>
        internal void CopyFrom(ScriptLibrary library)
        {
            if (library == null) throw new ArgumentNullException("library");

            if (beforeParsingInvoker != null) beforeParsingInvoker(this);

            CleanUp();
            isModified = true;

            // common
            internalAsset = library.internalAsset;

            // dependencies
            var libDep = library.libraryDependencies;
            if (libDep != null && libDep.Count > 0)
            {
                libraryDependencies.Capacity = libDep.Count;
                for (int i = 0; i < libDep.Count; i++)
                {
                    libraryDependencies.Add(libDep[i]);
                }
            }

            // 1) build all functions
            List<ScriptFunction> copyFunctions = new List<ScriptFunction>(library.functions.Count);
            List<ScriptFunction> srcFunctions = new List<ScriptFunction>(library.functions.Count);
            foreach (var function in library.functions)
            {
                ScriptFunction srcFunc = function.Value;

                ScriptFunction copyFunc = new ScriptFunction(this, srcFunc.Name, srcFunc.Path, srcFunc.IsPublic);
                functions.Add(function.Key, copyFunc);

                copyFunctions.Add(copyFunc);
                srcFunctions.Add(srcFunc);

                if (Application.isEditor)
                {
                    functionRoot.AddItem(copyFunc.Path, copyFunc);
                }
            }

            // 2) build all variables, they can come in any order before functions are connected
            foreach (var variable in library.variables)
            {
                IScriptVariable copiedVariableInstance = variable.Value.CreateCopy(this);
                variables.Add(variable.Key, copiedVariableInstance);

                if (Application.isEditor)
                {
                    variableRoot.AddItem(copiedVariableInstance.Path, copiedVariableInstance);
                }
            }

            // 3) connect the nodes
            for (int i = 0; i < copyFunctions.Count; i++)
            {
                copyFunctions[i].CopyFrom(srcFunctions[i]);
            }

            loadDate = DateTime.UtcNow;
            isModified = false;

            if (afterParsingInvoker != null) afterParsingInvoker(this);
        }



        #region Reference Counting -> Garbage Collection

        /// <summary>
        /// Increases the reference count and returns the incremented value (runtime only).
        /// </summary>
        /// <returns></returns>
        public int AddRef()
        {
            return ++refCount;
        }

        /// <summary>
        /// Decreases the reference count and returns the decremented value (runtime only).
        /// </summary>
        /// <returns></returns>
        public int ReleaseRef()
        {
            if (refCount == 0) throw new Exception("Unable to release when reference count is zero.");

            return --refCount;
        }
        
        #endregion

        public override string ToString()
        {
            return libName;
        }
    }
}
