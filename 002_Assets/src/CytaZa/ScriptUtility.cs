/*
 * Converts port and variable values to script file text and back, and resolves the references
 * between nodes, variables, actors, functions and libraries. SerializeValue picks a format by
 * trying a registered codec first and then a fixed chain of runtime type tests. ParseValue
 * reverses this, driven by the declared type rather than the text, and uses ParseUntyped when that
 * type is object. Both directions share the tuple, list, quote and escape helpers, so a format
 * changed on one side must change on the other. Serializing a reference to another library's
 * variable or function can add that library to the caller's dependencies through GetLibraryPath.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

namespace CytaZa
{
    /// <summary>
    /// Reads and writes the values of ports and variables as script file text, and the references between
    /// nodes, variables and libraries.
    /// Values: "text" (escaped), 'c', true/false, numbers (invariant), enum names, (x, y, ...) for Unity
    /// value types, [a, b] for arrays, null, and prefixed references: @variable, actor:Name, func:path,
    /// channel:Name, type:FullName, obj:index, guid:persistent, scene:sceneRef.
    /// </summary>
    public static class ScriptUtility
    {
        /// <summary>
        /// All prefixes are matched with StartsWith when reading, so renaming one stops existing
        /// script files from resolving their references.
        /// </summary>
        internal const string SceneRefPrefix = "scene:";
        private const string ActorPrefix = "actor:";
        private const string FunctionPrefix = "func:";
        private const string ChannelPrefix = "channel:";
        private const string TypePrefix = "type:";
        private const string ObjectIndexPrefix = "obj:";
        private const string PersistentPrefix = "guid:";
        /// <summary>
        /// FindVariable strips this prefix when present but also accepts a bare name.
        /// </summary>
        private const string VariablePrefix = "@";

        #region Values.
        public static string SerializeValue(object value)
        {
            // With no library, a non-global variable or a function is written by its bare name,
            // because GetLibraryPath returns the name unchanged for a null library.
            return SerializeValue(value, null);
        }

        public static string SerializeValue(object value, ScriptLibrary library)
        {
            // ParseValue reads "null" back as the declared type's default, so a null never
            // survives into a value-type port.
            if (value == null) return "null";

            Type type = value.GetType();
            ScriptSerializationCodec codec;
            // A codec found for the runtime type takes precedence over every built-in format
            // below; ParseValue also checks codecs first, but by the declared type.
            if (ScriptSerializationCodec.FindCodec(type, out codec)) return codec.Serialize(value);

            if (value is string) return Quote((string)value);
            if (value is char) return "'" + Escape(value.ToString()) + "'";
            if (value is bool) return (bool)value ? "true" : "false";
            // Enums are written by name and read back by Enum.Parse, which ignores case.
            if (value is Enum) return value.ToString();
            // The "R" round-trip format with the invariant culture keeps every bit of the value
            // and always uses '.' as the decimal point, so 0.1f is written as "0.1" on any
            // machine.
            if (value is float) return ((float)value).ToString("R", CultureInfo.InvariantCulture);
            if (value is double) return ((double)value).ToString("R", CultureInfo.InvariantCulture);
            // && binds tighter than ||, so this reads (IConvertible and primitive) or decimal,
            // covering the integer types; float, double, bool and char were already handled above.
            if (value is IConvertible && type.IsPrimitive || value is decimal) return Convert.ToString(value, CultureInfo.InvariantCulture);
            // Unity structs become parenthesized round-trip float lists, e.g. Vector3(1, 2, 3)
            // gives "(1, 2, 3)", and ParseValue rebuilds them by position.
            if (value is Vector2) { Vector2 v = (Vector2)value; return Tuple(v.x, v.y); }
            if (value is Vector3) { Vector3 v = (Vector3)value; return Tuple(v.x, v.y, v.z); }
            if (value is Vector4) { Vector4 v = (Vector4)value; return Tuple(v.x, v.y, v.z, v.w); }
            if (value is Quaternion) { Quaternion v = (Quaternion)value; return Tuple(v.x, v.y, v.z, v.w); }
            if (value is Color) { Color v = (Color)value; return Tuple(v.r, v.g, v.b, v.a); }
            // The byte channels widen to float here and are cast back to byte when read.
            if (value is Color32) { Color32 v = (Color32)value; return Tuple(v.r, v.g, v.b, v.a); }
            if (value is Rect) { Rect v = (Rect)value; return Tuple(v.x, v.y, v.width, v.height); }
            // Center and extents are written, while ParseValue passes extents * 2 as the size, so
            // "(0, 0, 0, 1, 1, 1)" reads back as a box of size 2.
            if (value is Bounds) { Bounds v = (Bounds)value; return Tuple(v.center.x, v.center.y, v.center.z, v.extents.x, v.extents.y, v.extents.z); }
            // A LayerMask is written as its plain int mask, e.g. layers 0 and 3 give "9".
            if (value is LayerMask) return ((int)(LayerMask)value).ToString(CultureInfo.InvariantCulture);
            if (value is Matrix4x4)
            {
                Matrix4x4 m = (Matrix4x4)value;
                float[] cells = new float[16];
                // The cells are copied in the matrix's single-index order, and ParseValue writes
                // them back through the same indexer, so the order matches on both sides.
                for (int i = 0; i < 16; i++) cells[i] = m[i];
                return Tuple(cells);
            }
            // The "o" format keeps the DateTimeKind, which ParseValue restores with RoundtripKind;
            // TimeSpan uses the constant "c" format.
            if (value is DateTime) return Quote(((DateTime)value).ToString("o", CultureInfo.InvariantCulture));
            if (value is TimeSpan) return Quote(((TimeSpan)value).ToString("c", CultureInfo.InvariantCulture));
            if (value is Guid) return Quote(value.ToString());
            // Only the expression's source text is stored; ParseValue parses it again on read.
            if (value is ScriptExpression) return Quote(((ScriptExpression)value).Expression);
            if (value is Type) return TypePrefix + ((Type)value).FullName;
            // A variable is written as a reference to the variable, not as its current value.
            if (value is IScriptVariable) return GetVariableReference(library, (IScriptVariable)value);
            if (value is ScriptActor) return ActorPrefix + ((ScriptActor)value).Name;
            // The dependency flag is true, so writing a function from another library can add that
            // library to this library's dependencies.
            if (value is ScriptFunction) return FunctionPrefix + GetLibraryPath(library, (ScriptFunction)value, true);
            if (value is ScriptChannel) return ChannelPrefix + ((ScriptChannel)value).Name;
            // Other Unity objects are written as "null" here; the obj:, guid: and scene: forms
            // that ParseObject reads are not produced by this method.
            if (value is Object) return "null";
            // Arrays are written element by element with the same library, e.g. new[] { "a", "b" }
            // gives ["a", "b"], which SplitList splits again without breaking the quoted items.
            if (value is Array)
            {
                Array array = (Array)value;
                StringBuilder sb = new StringBuilder("[");
                for (int i = 0; i < array.Length; i++)
                {
                    if (i > 0) sb.Append(", ");
                    sb.Append(SerializeValue(array.GetValue(i), library));
                }
                return sb.Append(']').ToString();
            }
            // Any other value falls back to its ToString text in quotes.
            return Quote(value.ToString());
        }

        /// <summary>
        /// Parse errors do not escape this method: they are caught below, logged, and turned into
        /// the declared type's default. isSceneRef and editorScript are only passed on to element
        /// parsing for arrays.
        /// </summary>
        public static object ParseValue(ScriptNode node, ScriptLibrary library, string name, string text, Type type, bool isSceneRef, bool editorScript, IParseUtility parseUtility)
        {
            if (text == null) return type.GetDefaultValue();
            text = text.Trim();
            // For value types "null" gives the zero value, e.g. 0 for int and Vector3.zero for
            // Vector3.
            if (text == "null") return type.IsValueType ? type.GetDefaultValue() : null;

            try
            {
                ScriptSerializationCodec codec;
                if (ScriptSerializationCodec.FindCodec(type, out codec)) return codec.Deserialize(type, text);

                if (type == typeof(object)) return ParseUntyped(library, text, parseUtility);
                // Quoted text is unescaped, and bare text is returned as written; a string that
                // starts with a quote but does not end with one is kept whole, because Unquote
                // needs quotes at both ends.
                if (type == typeof(string)) return text.Length >= 2 && text[0] == '"' ? Unquote(text) : text;
                // The surrounding apostrophes are trimmed before unescaping; empty content gives
                // '\0'.
                if (type == typeof(char)) { string c = Unescape(text.Trim('\'')); return c.Length > 0 ? c[0] : '\0'; }
                // Only "1" or "true" in any case read as true; any other text gives false without
                // a warning.
                if (type == typeof(bool)) return text == "1" || string.Equals(text, "true", StringComparison.OrdinalIgnoreCase);
                // An unknown name throws and ends up as the enum's default after the warning.
                if (type.IsEnum) return Enum.Parse(type, text, true);
                // A trailing f or F is trimmed so "1.5f" reads as 1.5; text that does not fit the
                // type, such as "1.5" for int, throws and gives 0.
                if (type.IsPrimitive || type == typeof(decimal)) return Convert.ChangeType(text.TrimEnd('f', 'F'), type, CultureInfo.InvariantCulture);
                if (type == typeof(Vector2)) { float[] f = ParseTuple(text); return new Vector2(f[0], f[1]); }
                if (type == typeof(Vector3)) { float[] f = ParseTuple(text); return new Vector3(f[0], f[1], f[2]); }
                if (type == typeof(Vector4)) { float[] f = ParseTuple(text); return new Vector4(f[0], f[1], f[2], f[3]); }
                if (type == typeof(Quaternion)) { float[] f = ParseTuple(text); return new Quaternion(f[0], f[1], f[2], f[3]); }
                // Alpha is optional: "(1, 0, 0)" gives opaque red as Color, and Color32 defaults
                // alpha to 255.
                if (type == typeof(Color)) { float[] f = ParseTuple(text); return new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1f); }
                if (type == typeof(Color32)) { float[] f = ParseTuple(text); return new Color32((byte)f[0], (byte)f[1], (byte)f[2], (byte)(f.Length > 3 ? f[3] : 255)); }
                if (type == typeof(Rect)) { float[] f = ParseTuple(text); return new Rect(f[0], f[1], f[2], f[3]); }
                // The stored extents are doubled because the Bounds constructor takes a size.
                if (type == typeof(Bounds)) { float[] f = ParseTuple(text); return new Bounds(new Vector3(f[0], f[1], f[2]), new Vector3(f[3], f[4], f[5]) * 2f); }
                if (type == typeof(LayerMask)) { LayerMask mask = int.Parse(text, CultureInfo.InvariantCulture); return mask; }
                if (type == typeof(Matrix4x4))
                {
                    float[] f = ParseTuple(text);
                    Matrix4x4 m = new Matrix4x4();
                    for (int i = 0; i < 16; i++) m[i] = f[i];
                    return m;
                }
                if (type == typeof(DateTime)) return DateTime.Parse(Unquote(text), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                if (type == typeof(TimeSpan)) return TimeSpan.Parse(Unquote(text), CultureInfo.InvariantCulture);
                if (type == typeof(Guid)) return new Guid(Unquote(text));
                // The type: prefix is optional here, unlike in ParseUntyped, where it decides the
                // kind of value.
                if (type == typeof(Type)) return ScriptTypeRegister.FindType(text.StartsWith(TypePrefix) ? text.Substring(TypePrefix.Length) : text);
                if (type == typeof(ScriptExpression))
                {
                    ScriptExpression expression = new ScriptExpression();
                    // A parse failure throws so the catch below logs the expression's own error
                    // text and returns null.
                    if (!expression.Parse(Unquote(text))) throw new FormatException(expression.ErrorString);
                    return expression;
                }
                // The node's stage is searched before its library, so a stage variable hides a
                // library variable with the same name.
                if (typeof(IScriptVariable).IsAssignableFrom(type)) return FindVariable(node != null ? node.Stage : null, library, text);
                if (type == typeof(ScriptActor)) return FindActor(node, library, text);
                // Without a library no function can be resolved and the port stays null.
                if (type == typeof(ScriptFunction)) return library != null ? library.FindFunction(text.StartsWith(FunctionPrefix) ? text.Substring(FunctionPrefix.Length) : text) : null;
                // A channel is found or created by name, whether the name is written with the
                // channel: prefix or as a quoted string.
                if (type == typeof(ScriptChannel)) return ScriptChannel.FindOrCreate(text.StartsWith(ChannelPrefix) ? text.Substring(ChannelPrefix.Length) : Unquote(text));
                if (typeof(Object).IsAssignableFrom(type)) return ParseObject(text, type, parseUtility);
                // An interface port parses the text as if untyped and keeps the result only when
                // it implements the interface; otherwise it gives null.
                if (type.IsInterface) { object untyped = ParseUntyped(library, text, parseUtility); return type.IsInstanceOfType(untyped) ? untyped : null; }
                if (type.IsArray || type == typeof(Array))
                {
                    // The untyped Array case reads its elements as object, so each element's type
                    // follows from how it is written.
                    Type elementType = type.IsArray ? type.GetElementType() : typeof(object);
                    List<string> items = SplitList(text);
                    Array array = Array.CreateInstance(elementType, items.Count);
                    for (int i = 0; i < items.Count; i++)
                        array.SetValue(ParseValue(node, library, name, items[i], elementType, isSceneRef, editorScript, parseUtility), i);
                    return array;
                }
            }
            catch (Exception e)
            {
                Debug.LogWarningFormat("[CytaZa] Unable to read value [{0}] of [{1}] as {2}: {3}", text, name, type.Name, e.Message);
            }
            // Reached after a caught error or when no branch matched the declared type; both give
            // that type's default.
            return type.GetDefaultValue();
        }

        /// <summary>A value read for an object-typed port: its type follows from how it is written.</summary>
        private static object ParseUntyped(ScriptLibrary library, string text, IParseUtility parseUtility)
        {
            // The tests run in order: quoted string, char, bool, tuple, object references,
            // channel, type, int, float, then raw text. "3" becomes an int, "3.5" a float and
            // "abc" the string "abc". Variable, actor and function references are not resolved
            // here and come back as text.
            if (text.Length >= 2 && text[0] == '"') return Unquote(text);
            // A char literal needs at least its two apostrophes and one character.
            if (text.Length >= 3 && text[0] == '\'') return Unescape(text.Substring(1, text.Length - 2))[0];
            if (text == "true" || text == "false") return text == "true";
            // The tuple's length picks the type, and any count other than 2 or 3 reads as Vector4,
            // so a Quaternion or Color written into an untyped port comes back as a Vector4.
            if (text.StartsWith("(")) { float[] f = ParseTuple(text); return f.Length == 2 ? (object)new Vector2(f[0], f[1]) : f.Length == 3 ? (object)new Vector3(f[0], f[1], f[2]) : new Vector4(f[0], f[1], f[2], f[3]); }
            if (text.StartsWith(ObjectIndexPrefix) || text.StartsWith(PersistentPrefix) || text.StartsWith(SceneRefPrefix)) return ParseObject(text, typeof(Object), parseUtility);
            if (text.StartsWith(ChannelPrefix)) return ScriptChannel.FindOrCreate(text.Substring(ChannelPrefix.Length));
            if (text.StartsWith(TypePrefix)) return ScriptTypeRegister.FindType(text.Substring(TypePrefix.Length));
            int i;
            // int is tried before float so whole numbers keep an integer type.
            if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
            float f2;
            if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f2)) return f2;
            return text;
        }

        private static Object ParseObject(string text, Type type, IParseUtility parseUtility)
        {
            Object obj = null;
            if (text.StartsWith(ObjectIndexPrefix))
            {
                // Index references need a parse utility to resolve them; without one the result is
                // null.
                if (parseUtility != null) obj = parseUtility.FindObjectByIndex(int.Parse(text.Substring(ObjectIndexPrefix.Length), CultureInfo.InvariantCulture));
            }
            else if (text.StartsWith(PersistentPrefix))
            {
                obj = ScriptReferences.FindPersistentObject(new Guid(text.Substring(PersistentPrefix.Length)), type);
            }
            else if (text.StartsWith(SceneRefPrefix))
            {
                obj = ScriptReferences.FindSceneObject(new Guid(text.Substring(SceneRefPrefix.Length)));
            }
            // If the object found is not of the wanted type, a GameObject is asked for the wanted
            // component. Any other mismatch gives null.
            if (obj == null || type.IsInstanceOfType(obj)) return obj;
            GameObject go = obj as GameObject;
            if (go != null && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }

        internal static bool IsSceneReference(string text, out Guid refGuid)
        {
            refGuid = Guid.Empty;
            if (text == null || !text.StartsWith(SceneRefPrefix)) return false;
            // A malformed GUID after the prefix makes the Guid constructor throw instead of
            // returning false.
            refGuid = new Guid(text.Substring(SceneRefPrefix.Length));
            return true;
        }

        /// <summary>A readable form of a value, for tooltips and logs.</summary>
        public static string GetValueString(object value)
        {
            if (value == null) return "null";
            if (value is string) return (string)value;
            Object obj = value as Object;
            // The is test checks the managed reference, and the != uses Unity's comparison, so a
            // destroyed object is shown as "null" rather than throwing on name.
            if (obj is Object) return obj != null ? obj.name : "null";
            if (value is IScriptVariable) return ((IScriptVariable)value).Name;
            if (value is ScriptActor) return ((ScriptActor)value).Name;
            if (value is ScriptFunction) return ((ScriptFunction)value).Name;
            if (value is Array)
            {
                Array array = (Array)value;
                StringBuilder sb = new StringBuilder("[");
                for (int i = 0; i < array.Length; i++)
                {
                    if (i > 0) sb.Append(", ");
                    sb.Append(GetValueString(array.GetValue(i)));
                }
                return sb.Append(']').ToString();
            }
            // Anything else uses invariant formatting, e.g. 1.5f gives "1.5" regardless of the
            // machine's culture.
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>Copies a variable's default value that could otherwise be changed through its reference.</summary>
        public static object CopyVariableValueIfNecessary(object value)
        {
            Array array = value as Array;
            // Array.Clone is shallow, so a new array is returned but reference-type elements are
            // shared. Other values are returned as they are, since value types are already copies.
            if (array != null) return array.Clone();
            return value;
        }

        /// <summary>Asset lookup by GUID is the editor's asset database, which a built game does not have.</summary>
        public static Object GetObjectByGUID(Guid guid)
        {
            // In this code the lookup always returns null, whatever the GUID.
            return null;
        }

        public static Object GetObjectByGUID(Guid guid, Type type)
        {
            // This overload also always returns null, whatever the GUID and type.
            return null;
        }
        #endregion

        #region Text helpers.
        private static string Tuple(params float[] values)
        {
            StringBuilder sb = new StringBuilder("(");
            for (int i = 0; i < values.Length; i++)
            {
                if (i > 0) sb.Append(", ");
                // The ", " separator and the round-trip format match what ParseTuple trims and
                // parses.
                sb.Append(values[i].ToString("R", CultureInfo.InvariantCulture));
            }
            return sb.Append(')').ToString();
        }

        private static float[] ParseTuple(string text)
        {
            // Parentheses and spaces are trimmed from both ends before splitting on commas, e.g.
            // "(1, 2.5f)" gives { 1, 2.5 }.
            string[] parts = text.Trim('(', ')', ' ').Split(',');
            float[] values = new float[parts.Length];
            for (int i = 0; i < parts.Length; i++) values[i] = float.Parse(parts[i].Trim().TrimEnd('f', 'F'), CultureInfo.InvariantCulture);
            return values;
        }

        /// <summary>Splits "[a, b, c]" at the commas that are outside quotes and brackets.</summary>
        private static List<string> SplitList(string text)
        {
            List<string> items = new List<string>();
            text = text.Trim();
            // The brackets are optional, so a bare "a, b" is split the same way.
            if (text.StartsWith("[") && text.EndsWith("]")) text = text.Substring(1, text.Length - 2);
            // An empty list gives no items, so "[]" reads as an empty array, not as one empty
            // element.
            if (text.Trim().Length == 0) return items;
            int depth = 0, start = 0;
            char quote = '\0';
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quote != '\0')
                {
                    // Inside quotes a backslash skips the next character, so an escaped quote does
                    // not close the string.
                    if (c == '\\') i++;
                    else if (c == quote) quote = '\0';
                }
                else if (c == '"' || c == '\'') quote = c;
                else if (c == '(' || c == '[') depth++;
                else if (c == ')' || c == ']') depth--;
                else if (c == ',' && depth == 0)
                {
                    items.Add(text.Substring(start, i - start).Trim());
                    start = i + 1;
                }
            }
            // The text after the last split comma is always added as the final item.
            items.Add(text.Substring(start).Trim());
            return items;
        }

        private static string Quote(string text)
        {
            return "\"" + Escape(text) + "\"";
        }

        private static string Unquote(string text)
        {
            if (text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"') return Unescape(text.Substring(1, text.Length - 2));
            return text;
        }

        private static string Escape(string text)
        {
            // Backslashes are doubled first so the backslashes added by the later replacements are
            // not doubled again. Apostrophes are not escaped.
            return text.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "\\r").Replace("\t", "\\t");
        }

        private static string Unescape(string text)
        {
            if (text.IndexOf('\\') < 0) return text;
            StringBuilder sb = new StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\\' && i + 1 < text.Length)
                {
                    char n = text[++i];
                    // \n, \r and \t map to control characters, and any other escaped character is
                    // kept literally, so \\ gives \ and \" gives ". A lone trailing backslash is
                    // kept.
                    sb.Append(n == 'n' ? '\n' : n == 'r' ? '\r' : n == 't' ? '\t' : n);
                }
                else sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>Keeps a property on one line of the file.</summary>
        internal static string EscapeLine(string text)
        {
            // Carriage returns are dropped and line feeds escaped, so a multi-line value still
            // fits on one file line.
            return text.Replace("\r", "").Replace("\n", "\\n");
        }
        #endregion

        #region Variables.
        /// <summary>
        /// Reads a variable line: &lt;tag name="path/name" type=TypeName public=1&gt;value&lt;/tag&gt;.
        /// A type that cannot be found gives an unknown variable that keeps its name.
        /// </summary>
        public static IScriptVariable ParseVariableFromFile(ScriptLibrary library, string line, int startIndex, VariableScriptFolder root, Dictionary<string, IScriptVariable> variables, bool isLocal, bool editorScript)
        {
            // startIndex must point at the first character of the name, just after its opening
            // quote; the name runs to the next quote.
            int nameEnd = line.IndexOf('"', startIndex);
            if (nameEnd < 0) return null;
            string fullName = line.Substring(startIndex, nameEnd - startIndex);
            string path = null;
            string name = fullName;
            // The path is everything before the last slash, e.g. "stats/hp" gives path "stats" and
            // name "hp", and "/hp" gives a null path.
            int slash = fullName.LastIndexOf('/');
            if (slash >= 0)
            {
                path = fullName.Substring(0, slash);
                name = fullName.Substring(slash + 1);
                if (path.Length == 0) path = null;
            }

            // FindTagEnd ignores '>' inside quotes, so a tooltip containing '>' does not end the
            // tag early.
            int attributesEnd = FindTagEnd(line, nameEnd + 1);
            if (attributesEnd < 0) return null;
            string attributes = line.Substring(nameEnd + 1, attributesEnd - nameEnd - 1);
            string typeName = ReadAttribute(attributes, "type");
            // A variable is public unless the attribute is exactly "0", so a missing attribute
            // means public.
            bool isPublic = ReadAttribute(attributes, "public") != "0";
            string tooltip = ReadAttribute(attributes, "tooltip");
            int valueEnd = line.LastIndexOf("</", StringComparison.Ordinal);
            // With no closing tag after the opening one, valueText is null and the variable keeps
            // its default value.
            string valueText = valueEnd > attributesEnd ? line.Substring(attributesEnd + 1, valueEnd - attributesEnd - 1) : null;

            // Duplicates are checked by short name, not full path, so "a/x" and "b/x" collide and
            // the second one is skipped.
            if (variables.ContainsKey(name))
            {
                Debug.LogWarning("[CytaZa] Several variables found with the same name: " + name);
                return null;
            }

            Type type = typeName != null ? ScriptTypeRegister.FindType(typeName) : null;
            IScriptVariable variable;
            if (type != null)
            {
                // ScriptVariable<T> is built by reflection with the (name, path, isLocal)
                // constructor. The library is set before the value is parsed, and no node or parse
                // utility is passed, so obj: references read as null.
                variable = (IScriptVariable)Activator.CreateInstance(typeof(ScriptVariable<>).MakeGenericType(type), new object[] { name, path, isLocal });
                variable.Library = library;
                if (valueText != null) variable.SetValue(ParseValue(null, library, name, valueText, type, false, editorScript, null));
            }
            else
            {
                Debug.LogWarningFormat("[CytaZa] Unknown type [{0}] of variable [{1}].", typeName, name);
                // The raw type name and value text are kept so that SerializeVariableIntoFile can
                // write them back unchanged.
                variable = new UnknownScriptVariable(name, path, isLocal, typeName, valueText);
                variable.Library = library;
            }
            variable.IsPublic = isPublic;
            if (!string.IsNullOrEmpty(tooltip)) variable.TooltipText = Unescape(tooltip);

            variables.Add(name, variable);
            if (root != null) root.AddItem(path, variable);
            return variable;
        }

        public static void SerializeVariableIntoFile(TextWriter writer, string tag, IScriptVariable variable)
        {
            UnknownScriptVariable unknown = variable as UnknownScriptVariable;
            // An unknown variable writes back the type name and value text it was read with, so a
            // missing type does not lose data on save.
            string typeName = unknown != null ? unknown.TypeName : variable.InputType.FullName;
            string value = unknown != null ? unknown.ValueText : SerializeValue(variable.GetValue(), variable.Library);
            writer.Write("<{0} name=\"{1}\" type={2} public={3}", tag, variable.FullPath, typeName, variable.IsPublic ? "1" : "0");
            // The tooltip is escaped here and unescaped by ParseVariableFromFile.
            if (!string.IsNullOrEmpty(variable.TooltipText)) writer.Write(" tooltip=\"{0}\"", Escape(variable.TooltipText));
            writer.WriteLine(">{0}</{1}>", EscapeLine(value ?? string.Empty), tag);
        }

        private static int FindTagEnd(string line, int start)
        {
            bool quoted = false;
            for (int i = start; i < line.Length; i++)
            {
                char c = line[i];
                // Inside quotes a backslash skips the next character, matching how ReadAttribute
                // finds the end of a quoted value.
                if (quoted && c == '\\') i++;
                else if (c == '"') quoted = !quoted;
                else if (!quoted && c == '>') return i;
            }
            return -1;
        }

        private static string ReadAttribute(string attributes, string name)
        {
            // The attribute text starts right after the name's closing quote, so each attribute is
            // found by a leading space, e.g. " type=".
            int start = attributes.IndexOf(" " + name + "=", StringComparison.Ordinal);
            if (start < 0) return null;
            // This skips the space, the name and the '='. A quoted value runs to the first quote
            // not preceded by a backslash and is returned still escaped; an unquoted value runs to
            // the next space.
            start += name.Length + 2;
            if (start < attributes.Length && attributes[start] == '"')
            {
                int end = start + 1;
                while (end < attributes.Length && (attributes[end] != '"' || attributes[end - 1] == '\\')) end++;
                return attributes.Substring(start + 1, end - start - 1);
            }
            int space = attributes.IndexOf(' ', start);
            return space < 0 ? attributes.Substring(start) : attributes.Substring(start, space - start);
        }

        /// <summary>How a variable is named from a node in the given library: "@name", "@[dependency].name" or a global's name.</summary>
        internal static string GetVariableReference(ScriptLibrary library, IScriptVariable variable)
        {
            // Globals and locals are named bare; others go through the library path, e.g.
            // "@[0].score" for a variable owned by dependency 0, adding the dependency if needed.
            if (variable.IsGlobal || variable.IsLocal) return VariablePrefix + variable.Name;
            return VariablePrefix + GetLibraryPath(library, variable, true);
        }

        internal static IScriptVariable FindVariableReference(ScriptStage stage, string text)
        {
            return FindVariable(stage, stage != null ? stage.Library : null, text);
        }

        private static IScriptVariable FindVariable(ScriptStage stage, ScriptLibrary library, string text)
        {
            string name = text.StartsWith(VariablePrefix) ? text.Substring(VariablePrefix.Length) : text;
            IScriptVariable variable = stage != null ? stage.FindVariable(name) : null;
            // The lookup order is stage, then library, then globals. The library is only searched
            // for names starting with "[" or containing no dot, so "a.b" goes straight to the
            // globals.
            if (variable == null && library != null && (name.StartsWith("[") || name.IndexOf('.') < 0)) variable = library.FindVariable(name);
            if (variable == null) variable = GlobalVariables.Find(name);
            return variable;
        }

        private static ScriptActor FindActor(ScriptNode node, ScriptLibrary library, string text)
        {
            // The library's script is preferred; the node's stage script is used only when there
            // is no library script.
            string name = text.StartsWith(ActorPrefix) ? text.Substring(ActorPrefix.Length) : Unquote(text);
            Script script = library != null ? library.Script : null;
            if (script == null && node != null && node.Stage != null) script = node.Stage.Script;
            return script != null ? script.FindActor(name) : null;
        }
        #endregion

        #region Paths and connections.
        /// <summary>The connection string of a port: "nodeID_fieldName".</summary>
        public static string GetConnectionString(ScriptNode node, string fieldName)
        {
            // A null node gives ID 0, e.g. node 42 with field "Out" gives "42_Out".
            return string.Format("{0}_{1}", node != null ? node.ID : 0UL, fieldName);
        }

        public static bool ParseConnectionString(string connectString, out ulong nodeID, out string portName)
        {
            nodeID = 0;
            portName = null;
            if (string.IsNullOrEmpty(connectString)) return false;
            // The split is at the first underscore, so port names may contain underscores:
            // "42_my_port" gives 42 and "my_port". "x_y", "_y" and "42_" are rejected.
            int split = connectString.IndexOf('_');
            if (split <= 0 || split == connectString.Length - 1) return false;
            for (int i = 0; i < split; i++)
            {
                if (!char.IsDigit(connectString[i])) return false;
            }
            // NumberStyles.None allows digits only, and an ID larger than ulong.MaxValue fails
            // here and returns false.
            if (!ulong.TryParse(connectString.Substring(0, split), NumberStyles.None, CultureInfo.InvariantCulture, out nodeID)) return false;
            portName = connectString.Substring(split + 1);
            return true;
        }

        /// <summary>
        /// The name a library uses for a variable or function: its own name, or "[index].name" through the
        /// library's dependencies; with addDependency the other library is added to them when missing.
        /// </summary>
        public static string GetLibraryPath(ScriptLibrary library, IScriptVariable variable, bool addDependency)
        {
            return GetLibraryPath(library, variable.Library, variable.Name, addDependency);
        }

        public static string GetLibraryPath(ScriptLibrary library, ScriptFunction function, bool addDependency)
        {
            return GetLibraryPath(library, function.Library, function.Name, addDependency);
        }

        private static string GetLibraryPath(ScriptLibrary library, ScriptLibrary owner, string name, bool addDependency)
        {
            // Names in the same library, or in a library of the same script, need no index.
            if (library == null || owner == null || owner == library || (owner.Script != null && owner.Script == library.Script)) return name;
            int index = library.GetLibraryDependencyIndex(owner);
            if (index < 0 && addDependency)
            {
                library.AddLibraryDependency(owner);
                index = library.GetLibraryDependencyIndex(owner);
            }
            // A dependency at index 2 gives "[2].hp"; an owner that is not a dependency, with
            // addDependency false, gives the bare name.
            return index >= 0 ? string.Format("[{0}].{1}", index, name) : name;
        }

        /// <summary>A short name of a type for display.</summary>
        public static string GetVarTypeShortName(Type type)
        {
            if (type == null) return "null";
            if (type.IsArray) return GetVarTypeShortName(type.GetElementType()) + "[]";
            // An enum reports its underlying type's code here, so an int-based enum is shown as
            // "int".
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean: return "bool";
                case TypeCode.Char: return "char";
                case TypeCode.SByte: return "sbyte";
                case TypeCode.Byte: return "byte";
                case TypeCode.Int16: return "short";
                case TypeCode.UInt16: return "ushort";
                case TypeCode.Int32: return "int";
                case TypeCode.UInt32: return "uint";
                case TypeCode.Int64: return "long";
                case TypeCode.UInt64: return "ulong";
                case TypeCode.Single: return "float";
                case TypeCode.Double: return "double";
                case TypeCode.Decimal: return "decimal";
                case TypeCode.String: return "string";
            }
            // Other types show their short Name, e.g. Vector3 gives "Vector3" and List<int> gives
            // "List`1".
            return type == typeof(object) ? "object" : type.Name;
        }
        #endregion
    }
}
