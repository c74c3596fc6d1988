/*
 * Answers whether named script defines are present and evaluates boolean expressions over them.
 * The define list is loaded lazily, under a lock, on the first query: from an editor-supplied
 * delegate when running in the editor, otherwise from a text resource with one define per line.
 * Expression evaluation scans left to right for parentheses, "&&" and "||", and pushes operands
 * and operators onto a string stack. "&&" is reduced as soon as its right operand arrives, so it
 * binds tighter than "||". Sub-results travel as the literals "TRUE" and "FALSE".
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CytaZa {
	#region class ScriptDefines
	public static class ScriptDefines {
		//-----------------------------------------------------------------------------
		// Private constants
		//-----------------------------------------------------------------------------
		private const string DefineListResourcePath = "CytaZa/ScriptDefineList";
		//-----------------------------------------------------------------------------
		// Static methods
		//-----------------------------------------------------------------------------
		private static void FetchDefineList() {
			// The list is assigned before loading, so an exception partway leaves a partial,
			// non-null list, and it is never fetched again.
			defineList = new List<string>();
			try {
				if (Application.isEditor && getEditorScriptDefines != null) {
					string[] editorDefines = getEditorScriptDefines();
					for (int i = 0;i < editorDefines.Length;i++) {
						string define = editorDefines[i].Trim();
						if (!string.IsNullOrEmpty(define) && !defineList.Contains(define)) {
							defineList.Add(define);
						}
					}
				}
				else {
					TextAsset defineListResource = Resources.Load<TextAsset>(DefineListResourcePath);
					if (defineListResource != null) {
						string fileContents = defineListResource.text;
						if (!string.IsNullOrEmpty(fileContents)) {
							// Splitting on both '\n' and '\r' turns CRLF into empty entries, which
							// the trim and empty check below discard; duplicates are also dropped.
							string[] defines = fileContents.Split(new char[] { '\n', '\r' });
							for (int i = 0;i < defines.Length;i++) {
								string define = defines[i].Trim();
								if (!string.IsNullOrEmpty(define) && !defineList.Contains(define)) {
									defineList.Add(define);
								}
							}
						}
					}
				}
			}
			catch (Exception ex) {
				Debug.LogException(ex);
			}
		}
		public static bool IsDefined(string define) {
			lock(syncObj) {
				// Lazy load happens inside the lock, so concurrent first callers load only once.
				if (defineList == null) FetchDefineList();
				return defineList.Contains(define);
			}
		}
		public static bool IsNotDefined(string define) {
			lock (syncObj) {
				if (defineList == null) FetchDefineList();
				return !defineList.Contains(define);
			}
		}
		public static bool EvaluteExpression(string defineExpression) {
			bool wasError;
			return EvaluteExpression(defineExpression, true, out wasError);
		}
		public static bool EvaluteExpression(string defineExpression, bool logErrors, out bool wasError) {
			wasError = false;
			// A null expression yields false with wasError left false.
			if (defineExpression != null) {
				defineExpression = defineExpression.Trim();
				// Without "&&", "||" or '(', the text is treated as one optionally negated define;
				// a lone ')' does not leave this path.
				if (defineExpression.IndexOf("&&") == -1 && defineExpression.IndexOf("||") == -1 && defineExpression.IndexOf('(') == -1) {
					return EvaluateSingleExpression(defineExpression);
				}
				else {
					Stack<string> evalStack = new Stack<string>();
					int index = 0;
					while (index < defineExpression.Length) {
						int indexNextOpenParenthesis = defineExpression.IndexOf('(', index);
						int indexNextTwinAnd = defineExpression.IndexOf("&&", index);
						int indexNextTwinOr = defineExpression.IndexOf("||", index);
						int possibleIndices = 0;
						if (indexNextOpenParenthesis != -1) possibleIndices++;
						if (indexNextTwinAnd != -1) possibleIndices++;
						if (indexNextTwinOr != -1) possibleIndices++;
						if (possibleIndices == 0) {
							break;
						}
						int[] possibleIndexList = new int[possibleIndices];
						possibleIndices = 0;
						if (indexNextOpenParenthesis != -1) possibleIndexList[possibleIndices++] = indexNextOpenParenthesis;
						if (indexNextTwinAnd != -1) possibleIndexList[possibleIndices++] = indexNextTwinAnd;
						if (indexNextTwinOr != -1) possibleIndexList[possibleIndices++] = indexNextTwinOr;
						// Picks the nearest of whichever tokens were found; for "A && (B)", "&&"
						// at 2 wins over '(' at 5.
						int minIndex = Mathf.Min(possibleIndexList);
						if (minIndex == indexNextOpenParenthesis) {
							indexNextOpenParenthesis += 1;
							int indexNextCloseParenthesis = -1;
							int depth = 1;
							// Depth counting finds the matching ')': in "(A && (B)) || C" it skips
							// the inner pair and stops at index 9.
							for (int i = indexNextOpenParenthesis;i < defineExpression.Length;i++) {
								if (defineExpression[i] == '(') depth++;
								else if (defineExpression[i] == ')' && --depth == 0) {
									indexNextCloseParenthesis = i;
									break;
								}
							}
							if (indexNextCloseParenthesis != -1) {
								string innerExpression = defineExpression.Substring(indexNextOpenParenthesis, indexNextCloseParenthesis - indexNextOpenParenthesis);
								bool evalSubExpression = EvaluteExpression(innerExpression, logErrors, out wasError);
								if (wasError) return false;
								// The index now points past '(', so -2 is the character just
								// before '('; "!(A)" is negated, while "! (A)" is not.
								bool notOp = (indexNextOpenParenthesis > 1 && defineExpression[indexNextOpenParenthesis - 2] == '!');
								if (notOp) evalSubExpression = !evalSubExpression;
								if (evalSubExpression) {
									PushOperand(evalStack, "TRUE", logErrors, out wasError);
								}
								else {
									PushOperand(evalStack, "FALSE", logErrors, out wasError);
								}
								if (wasError) return false;
								index = indexNextCloseParenthesis + 1;
							}
							else {
								wasError = true;
								if (logErrors) Debug.LogError("[CytaZa] Passed invalid define expression: " + defineExpression);
								return false;
							}
						}
						else if (minIndex == indexNextTwinAnd || minIndex == indexNextTwinOr) {
							// Text before an operator becomes an operand; an empty part (a leading
							// operator) pushes nothing.
							string part = defineExpression.Substring(index, minIndex - index).Trim();
							if (part.Length > 0) PushOperand(evalStack, part, logErrors, out wasError);
							if (wasError) return false;
							if (minIndex == indexNextTwinAnd) evalStack.Push("&&");
							else evalStack.Push("||");
							index = minIndex + 2;
						}
						else {
							break;
						}
					}
					if (index < defineExpression.Length) {
						// The trailing operand is pushed only if text remains, so "A &&" leaves
						// the operator on top and fails below.
						string remaining = defineExpression.Substring(index, defineExpression.Length - index).Trim();
						PushOperand(evalStack, remaining, logErrors, out wasError);
						if (wasError) return false;
					}
					// After the scan, "&&" has already been reduced, so the stack holds operands
					// separated by "||". Each pass folds the top two operands into one literal.
					// Trace "A && B || C" with A and C defined and B not: the stack is FALSE, ||,
					// C; the pass yields TRUE, and the final single operand returns true.
					while (evalStack.Count > 0) {
						string part = evalStack.Pop();
						if (evalStack.Count > 0) {
							if (evalStack.Count > 1) {
								string op = evalStack.Pop();
								string prevPart = evalStack.Pop();
								bool leftEval = EvaluteExpression(part, logErrors, out wasError);
								if (wasError) return false;
								bool rightEval = EvaluteExpression(prevPart, logErrors, out wasError);
								if (wasError) return false;
								if (string.Equals(op, "&&")) {
									if (leftEval && rightEval) {
										evalStack.Push("TRUE");
									}
									else {
										evalStack.Push("FALSE");
									}
								}
								else if (string.Equals(op, "||")) {
									if (leftEval || rightEval) {
										evalStack.Push("TRUE");
									}
									else {
										evalStack.Push("FALSE");
									}
								}
								else {
									wasError = true;
									if (logErrors) Debug.LogError("[CytaZa] Passed invalid define expression [" + defineExpression + "]. Invalid operator: " + op);
									return false;
								}
							}
							else {
								wasError = true;
								if (logErrors) Debug.LogError("[CytaZa] Passed invalid define expression [" + defineExpression + "]. Cannot end with an operator.");
								return false;
							}
						}
						else {
							// A lone operand decides the result; if it is true the stack is empty
							// and the loop ends at the return true.
							if (!EvaluteExpression(part, logErrors, out wasError)) {
								return false;
							}
						}
					}
					return true;
				}
			}
			else return false;
		}
		private static void PushOperand(Stack<string> evalStack, string part, bool logErrors, out bool wasError) {
			wasError = false;
			// Count above one ensures an operand sits below "&&". Both sides are evaluated, and
			// the pair collapses to one literal before this operand is pushed.
			if (evalStack.Count > 1 && string.Equals(evalStack.Peek(), "&&")) {
				evalStack.Pop();
				bool rightEval = EvaluteExpression(part, logErrors, out wasError);
				if (wasError) return;
				bool leftEval = EvaluteExpression(evalStack.Pop(), logErrors, out wasError);
				if (wasError) return;
				part = (leftEval && rightEval) ? "TRUE" : "FALSE";
			}
			evalStack.Push(part);
		}
		private static bool EvaluateSingleExpression(string defineExpression) {
			// Only one leading '!' is stripped; the remainder is trimmed, so "! A" negates A.
			bool notOp = defineExpression.Length > 0 && defineExpression[0] == '!';
			if (notOp) defineExpression = defineExpression.Substring(1).Trim();
			bool result = false;
			// "TRUE" and "FALSE" are exact, case-sensitive matches and are never looked up; an
			// empty name is never in the list, so it reads as undefined.
			if (string.Equals(defineExpression, "TRUE")) result = true;
			else if (string.Equals(defineExpression, "FALSE")) result = false;
			else result = IsDefined(defineExpression);
			if (notOp) result = !result;
			return result;
		}
		//-----------------------------------------------------------------------------
		// Private static fields
		//-----------------------------------------------------------------------------
		private static object syncObj = new object();
		/// <summary>
		/// Stays null until the first IsDefined or IsNotDefined call fills it.
		/// </summary>
		private static List<string> defineList = null;
		internal delegate string[] GetEditorScriptDefinesDelegate();
		/// <summary>
		/// Consulted only when Application.isEditor is true; when it is null, even the editor falls
		/// back to the resource file.
		/// </summary>
		internal static GetEditorScriptDefinesDelegate getEditorScriptDefines = null;
	}
	#endregion // ScriptDefines
}
