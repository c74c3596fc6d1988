/*
 * Converts between text method signatures and reflection types, and looks up runtime scripts. A
 * signature has the form "Name<G1:G2>(P1,P2)": generic arguments are separated by ':' and
 * parameters by ','. Parsing splits only on separators that sit outside nested brackets. Each type
 * name is read by peeling suffixes recursively and then resolving the base name through an alias
 * table, then ScriptTypeRegister, then Type.GetType. GetMethodDeclaration writes the same format
 * back from a MethodInfo. RuntimeScriptCompiler returns a named copy of a loaded script, owned by
 * the given holder.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace CytaZa
{
	internal static class ReflectionHelper
	{
		/// <summary>
		/// Maps lowercase aliases to types in both directions. Parsing looks up by key, and
		/// GetTypeString scans the values to find a key. "list" and "dictionary" map to open
		/// generic definitions, so "list&lt;int&gt;" is closed later with MakeGenericType.
		/// </summary>
		private static Dictionary<string, Type> commonTypes;

		static ReflectionHelper()
		{
			commonTypes = new Dictionary<string, Type>();
			commonTypes.Add("sbyte", typeof(sbyte));
			commonTypes.Add("byte", typeof(byte));
			commonTypes.Add("short", typeof(short));
			commonTypes.Add("ushort", typeof(ushort));
			commonTypes.Add("int", typeof(int));
			commonTypes.Add("uint", typeof(uint));
			commonTypes.Add("long", typeof(long));
			commonTypes.Add("ulong", typeof(ulong));
			commonTypes.Add("float", typeof(float));
			commonTypes.Add("double", typeof(double));
			commonTypes.Add("string", typeof(string));
			commonTypes.Add("decimal", typeof(decimal));
			commonTypes.Add("object", typeof(object));
			commonTypes.Add("list", typeof(List<>));
			commonTypes.Add("dictionary", typeof(Dictionary<,>));
		}

		/// <summary>
		/// Uses the first '(' and the first ')' after it. Example:
		/// "Foo&lt;int&gt;(string,list&lt;int&gt;)" returns "Foo", with types [string,
		/// List&lt;int&gt;] and genericTypes [int]. With no '(' or no ')', types is null, while
		/// "()" gives an empty array.
		/// </summary>
		public static string GetMethodNameAndTypes(string methodDeclaration, bool allowEditorTypes, out Type[] types, out Type[] genericTypes)
		{
			int parenthesis = methodDeclaration.IndexOf('(');
			if (parenthesis != -1)
			{
				int endParenthesis = methodDeclaration.IndexOf(')', parenthesis+1);
				if (endParenthesis != -1)
				{
					string typesStr = methodDeclaration.Substring(parenthesis+1, endParenthesis-(parenthesis+1));
					types = GetTypeArrayFromStr(typesStr, ',', allowEditorTypes);
					return GetMethodNameAndGenerics(methodDeclaration.Substring(0, parenthesis), allowEditorTypes, out genericTypes);
				}
				else
				{
					types = null;
					return GetMethodNameAndGenerics(methodDeclaration.Substring(0, parenthesis), allowEditorTypes, out genericTypes);
				}
			}
			else
			{
				types = null;
				return GetMethodNameAndGenerics(methodDeclaration, allowEditorTypes, out genericTypes);
			}
		}

		/// <summary>
		/// Builds the text form that GetMethodNameAndTypes reads. Example: Bar(int[], ref string)
		/// becomes "Bar(int[],string&amp;)". A method with no parameters still gets "()", so
		/// parsing it back gives an empty array and not null.
		/// </summary>
		public static string GetMethodDeclaration(MethodInfo methodInfo)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(methodInfo.Name);
			if (methodInfo.IsGenericMethod)
			{
				sb.Append('<');
				Type[] genericArgs = methodInfo.GetGenericArguments();
				GetTypeArrayString(sb, genericArgs, ':');
				sb.Append('>');
			}
			ParameterInfo[] paramsInfo = methodInfo.GetParameters();
			if (paramsInfo != null && paramsInfo.Length > 0)
			{
				Type[] types = new Type[paramsInfo.Length];
				for (int i = 0; i < paramsInfo.Length; i++)
				{
					types[i] = paramsInfo[i].ParameterType;
				}
				sb.Append('(');
				GetTypeArrayString(sb, types, ',');
				sb.Append(')');
			}
			else
			{
				sb.Append("()");
			}
			return sb.ToString();
		}

		/// <summary>
		/// When some types fail to load, this logs every loader exception and returns the partial
		/// list instead of throwing.
		/// </summary>
		public static Type[] GetAssemblyTypes(Assembly assembly)
		{
			try
			{
				return assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				Debug.LogError("Unable to analyze types in assembly: "+assembly.FullName);
				Debug.LogError("=== START OF EXCEPTIONS ===");
				Debug.LogException(e);
				if (e.InnerException != null)
				{
					Debug.LogException(e.InnerException);
				}
				if (e.LoaderExceptions != null)
				{
					foreach (Exception ex in e.LoaderExceptions)
					{
						if (ex != null)
						{
							Debug.LogException(ex);
							if (ex.InnerException != null)
								Debug.LogException(ex.InnerException);
						}
					}
				}
				Debug.LogError("=== END OF EXCEPTIONS ===");
				// Entries for types that failed to load are null here. Each entry is checked in
				// its own try, so one broken type does not stop the others from being collected.
				Type[] existingTypes = e.Types;
				List<Type> validTypes = new List<Type>();
				for (int i = 0; i < existingTypes.Length; i++)
				{
					try
					{
						if (existingTypes[i] != null)
						{
							if (existingTypes[i].Assembly == assembly)
							{
								validTypes.Add(existingTypes[i]);
							}
						}
					}
					catch
					{
						try
						{
							if (existingTypes[i] != null)
							{
								Debug.LogError("Unable to analyze type: "+existingTypes[i].FullName);
							}
						}
						catch
						{
							
						}
					}
				}
				return validTypes.ToArray();
			}
		}

		/// <summary>
		/// The name is the text before the first '&lt;', and the generic list runs up to the last
		/// '&gt;'. Example: "Map&lt;int:list&lt;string&gt;&gt;" gives "Map" and [int,
		/// List&lt;string&gt;]. An unmatched '&lt;' still cuts off the name but leaves genericArgs
		/// null.
		/// </summary>
		private static string GetMethodNameAndGenerics(string method, bool allowEditorTypes, out Type[] genericArgs)
		{
			int arrow = method.IndexOf('<');
			if (arrow != -1)
			{
				int endArrow = method.LastIndexOf('>');
				if (endArrow != -1 && endArrow > arrow)
				{
					string typesStr = method.Substring(arrow+1, endArrow-(arrow+1));
					genericArgs = GetTypeArrayFromStr(typesStr, ':', allowEditorTypes);
					return method.Substring(0, arrow);
				}
				else
				{
					genericArgs = null;
					return method.Substring(0, arrow);
				}
			}
			else
			{
				genericArgs = null;
				return method;
			}
		}

		/// <summary>
		/// An empty string gives an empty array. A piece that does not resolve leaves a null entry
		/// and logs an error, so the result length always equals the number of pieces.
		/// </summary>
		private static Type[] GetTypeArrayFromStr(string typesStr, char separatorChar, bool allowEditorTypes)
		{
			if (string.IsNullOrEmpty(typesStr))
				return new Type[0];
			string[] typesNames = CustomTypeSplit(typesStr, separatorChar);
			Type[] types = new Type[typesNames.Length];
			for (int i = 0; i < typesNames.Length; i++)
			{
				types[i] = GetTypeFromStr(typesNames[i].Trim(), allowEditorTypes);
				if (types[i] == null)
				{
					Debug.LogError("[REFLECTION] Unable to get type from string '"+typesNames[i]+"'.");
				}
			}
			return types;
		}

		/// <summary>
		/// Example with ':' as the separator: "dictionary&lt;int:string&gt;:float" splits into
		/// "dictionary&lt;int:string&gt;" and "float". The inner ':' is skipped because
		/// GetNextSeparator jumps past the '&gt;' at index 21 and resumes at 22.
		/// </summary>
		private static string[] CustomTypeSplit(string typesStr, char separatorChar)
		{
			int nextSeparator = GetNextSeparator(typesStr, 0, separatorChar);
			if (nextSeparator != -1)
			{
				int startChar = 0;
				List<string> allTypes = new List<string>();
				while (nextSeparator != -1)
				{
					allTypes.Add(typesStr.Substring(startChar, nextSeparator-startChar));
					startChar = nextSeparator+1;
					nextSeparator = GetNextSeparator(typesStr, nextSeparator + 1, separatorChar);
				}
				allTypes.Add(typesStr.Substring(startChar));
				return allTypes.ToArray();
			}
			else
			{
				return new string[] {typesStr};
			}
		}

		/// <summary>
		/// Returns the next separator at or after offset that is not inside a &lt;...&gt; or [...]
		/// group, or -1 if there is none. For a '&lt;', it finds the closing '&gt;' by calling
		/// itself with '&gt;' as the separator, so nested pairs such as
		/// "list&lt;list&lt;int&gt;&gt;" are matched.
		/// </summary>
		private static int GetNextSeparator(string text, int offset, char separatorChar)
		{
			int nextSeparator = text.IndexOf(separatorChar, offset);
			if (nextSeparator == -1)
				return -1;
			int arrowOpening = text.IndexOf('<', offset, nextSeparator-offset);
			int bracketOpening = text.IndexOf('[', offset, nextSeparator-offset);
			if (arrowOpening != -1)
			{
				int endArrow = GetNextSeparator(text, arrowOpening+1, '>');
				if (endArrow != -1)
				{
					return GetNextSeparator(text, endArrow+1, separatorChar);
				}
			}
			else if (bracketOpening != -1)
			{
				int endBracket = text.IndexOf(']', bracketOpening+1);
				if (endBracket != -1)
				{
					return GetNextSeparator(text, endBracket+1, separatorChar);
				}
			}
			else
			{
				return nextSeparator;
			}
			return -1;
		}

		/// <summary>
		/// Each call peels one trailing suffix and recurses on the rest. Example:
		/// "list&lt;int&gt;[]&amp;" peels '&amp;', then "[]", then resolves "list&lt;int&gt;",
		/// giving a by-ref List&lt;int&gt;[]. Exceptions, such as a wrong generic argument count in
		/// MakeGenericType, are logged and give null.
		/// </summary>
		private static Type GetTypeFromStr(string typeName, bool allowEditorTypes)
		{
			if (typeName == null || typeName.Length < 1)
				return null;
			try
			{
				char lastChar = typeName[typeName.Length-1];
				if (lastChar == '&')
				{
					Type byRefType = GetTypeFromStr(typeName.Substring(0, typeName.Length-1), allowEditorTypes);
					if (byRefType != null)
					{
						byRefType = byRefType.MakeByRefType();
					}
					return byRefType;
				}
				// Requiring a length over 2 keeps a bare "[]" from being read as an array of an
				// empty name.
				if (lastChar == ']' && typeName.Length > 2)
				{
					char preLastChar = typeName[typeName.Length-2];
					if (preLastChar == '[')
					{
						typeName = typeName.Substring(0, typeName.Length-2);
						Type arrayType = GetTypeFromStr(typeName, allowEditorTypes);
						if (arrayType != null)
						{
							arrayType = arrayType.MakeArrayType();
						}
						return arrayType;
					}
					else if (preLastChar == '.')
					{
						// One '.' is counted per dimension past the first. Example: in "int[..]",
						// index 4 and index 3 are checked, the scan stops at '[', and the result
						// is rank 3 over "int".
						int arrayRank = 2;
						int i = typeName.Length-3;
						while (i > 0 && typeName[i] == '.')
						{
							arrayRank++;
							i--;
						}
						typeName = typeName.Substring(0, i);
						Type arrayType = GetTypeFromStr(typeName, allowEditorTypes);
						if (arrayType != null)
						{
							arrayType = arrayType.MakeArrayType(arrayRank);
						}
						return arrayType;
					}
				}
				else if (lastChar == '*')
				{
					Type pointerType = GetTypeFromStr(typeName.Substring(0, typeName.Length-1), allowEditorTypes);
					if (pointerType != null)
					{
						pointerType = pointerType.MakePointerType();
					}
					return pointerType;
				}
				else if (lastChar == '>')
				{
					// Uses the first '<', so nested generics stay whole inside the argument
					// string, which is then split on ':'.
					int lArrow = typeName.IndexOf('<');
					if (lArrow != -1)
					{
						string generics = typeName.Substring(lArrow+1, typeName.Length-1-(lArrow+1));
						typeName = typeName.Substring(0, lArrow);
						Type genType = GetOnlyTypeFromStr(typeName, allowEditorTypes);
						if (genType != null)
						{
							Type[] types = GetTypeArrayFromStr(generics, ':', allowEditorTypes);
							genType = genType.MakeGenericType(types);
						}
						return genType;
					}
				}
				else
				{
					return GetOnlyTypeFromStr(typeName, allowEditorTypes);
				}
				return null;
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return null;
			}
		}

		/// <summary>
		/// Aliases are tried first, so they take precedence over any registered or runtime type
		/// with the same name. Type.GetType is called with throwOnError false, so a miss gives
		/// null.
		/// </summary>
		private static Type GetOnlyTypeFromStr(string typeName, bool allowEditorTypes)
		{
			Type type = null;
			if (commonTypes.TryGetValue(typeName, out type))
				return type;
			
			type = ScriptTypeRegister.FindType(typeName, allowEditorTypes);
			if (type != null)
				return type;
			return Type.GetType(typeName, false);
		}

		/// <summary>
		/// Array, by-ref and pointer types are written by recursing on the element type and then
		/// adding this type's suffix, which matches the peeling order in GetTypeFromStr.
		/// </summary>
		private static void GetTypeArrayString(StringBuilder sb, Type[] types, char separatorChar)
		{
			if (types != null)
			for (int i = 0; i < types.Length; i++)
			{
				if (i>0) sb.Append(separatorChar);
				Type type = types[i];
				if (type.HasElementType)
					GetTypeArrayString(sb, new Type[] { type.GetElementType() }, separatorChar);
				else
					sb.Append(GetTypeString(type));
				if (type.IsGenericType)
				{
					Type[] genericArgs = type.GetGenericArguments();
					sb.Append('<');
					GetTypeArrayString(sb, genericArgs, ':');
					sb.Append('>');
				}
				if (type.IsArray)
				{
					int arrayRank = type.GetArrayRank();
					if (arrayRank == 0)
					{
						sb.Append("[]");
					}
					else
					{
						// Writes one '.' per extra dimension, so rank 1 becomes "[]" and rank 3
						// becomes "[..]", the form the parser counts.
						sb.Append('[');
						for (int j = 1; j < arrayRank; j++)
						{
							sb.Append('.');
						}
						sb.Append(']');
					}
				}
				if (type.IsByRef)
				{
					sb.Append('&');
				}
				if (type.IsPointer)
				{
					sb.Append('*');
				}
			}
		}
		
		/// <summary>
		/// Strips element wrappers and generic arguments before the reverse alias lookup. Example:
		/// List&lt;int&gt;[] yields "list", and a type without an alias yields its FullName.
		/// </summary>
		private static string GetTypeString(Type type)
		{
			while (type.IsPointer || type.IsByRef || type.IsArray)
			{
				type = type.GetElementType();
			}
			if (type.IsGenericType)
			{
				type = type.GetGenericTypeDefinition();
			}
			foreach (KeyValuePair<string, Type> pair in commonTypes)
			{
				if (pair.Value == type)
				{
					return pair.Key;
				}
			}
			return type.FullName;
		}
	}

	public static class RuntimeScriptCompiler
	{
		/// <summary>
		/// Compiles the script source code into binary compiled Script object.
		/// Throws ScriptCompileException if there is an error in the script source.
		/// </summary>
		public static Script Compile(IScriptHolder holder, Guid scriptGuid, TextAsset scriptAsset, string instanceName)
		{
			try
			{
				// An empty GUID is replaced by the one stored for the asset file before the
				// lookup.
				if (scriptGuid == Guid.Empty)
				{
					scriptGuid = ScriptFileUtility.GetGuidFromFile(scriptAsset);
				}
				Script baseScript = ScriptManager.GetOrLoadScript(scriptGuid, scriptAsset, false);
				if (baseScript != null)
				{
					// The caller receives a copy named instanceName and owned by holder, not the
					// loaded base script.
					Script script = baseScript.MakeACopy(instanceName);
					script.Owner = holder;
					return script;
				}
				else
				{
					// A missing script is logged and gives null instead of an exception.
					Debug.LogErrorFormat("Unable to compile script with RuntimeScriptCompiler. Missing script asset file or invalid script GUID?");
					return null;
				}
			}
			catch (Exception e)
			{
				// Any failure above, including one from the GUID lookup or the copy, is wrapped
				// with the GUID and asset and rethrown.
				throw new ScriptCompileException(scriptGuid, scriptAsset, 
					string.Format("Failed to compile the script: {0}", scriptAsset.name), e);
			}
		}
	}
}
