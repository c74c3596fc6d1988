/*
 * Compiles a text expression into a postfix queue of small executable nodes and evaluates that
 * queue on a stack, in either double or long arithmetic. Parse resets state, then ParseExpression
 * splits the text into tokens, AnalyzeTokens refines them into values, constants, variables,
 * functions, unary minus and implicit multiplications, and Compile orders them with a
 * shunting-yard pass into a Compiled instance. The 26 variables A to Z live in one array that
 * compiled variable nodes read by reference, so callers parse once, set variables, then call an
 * Execute method as often as needed. Parse failures are stored as an error string rather than
 * thrown, while the Execute methods throw when no Parse has succeeded.
 */
using System;
using System.Collections.Generic;
using System.Collections; 
using System.Globalization;

namespace CytaZa {

/// <summary>
/// Reports parse errors through IErrorEvaluated; one instance holds one compiled expression
/// together with its own variable values.
/// </summary>
public class ScriptExpression : IErrorEvaluated {
	/// <summary>
	/// Signature for double implementations of script functions; args holds the call's arguments in
	/// written order, sized to the registered parameter count.
	/// </summary>
	public delegate double DoubleFunc(double[] args);
	/// <summary>
	/// Long counterpart of DoubleFunc, used when the expression runs through ExecuteLong.
	/// </summary>
	public delegate long LongFunc(long[] args);
	
	/// <summary>
	/// Kinds of tokens; Value covers raw text runs until AnalyzeTokens reclassifies some of them as
	/// Constant, Variable or Function.
	/// </summary>
	private enum TokenTypes {
		Value = 0,
		Constant,
		Variable,
		Operator,
		Function,
		Condition,
		BracketBegin,
		BracketEnd,
		FunctionParameterSeparator,
	}
	
	/// <summary>
	/// Arithmetic and bitwise operators; the scanner never produces Unary, which only AnalyzeTokens
	/// creates by turning a Subtract into a negation.
	/// </summary>
	private enum OperationTypes {
		Add = 0,
		Subtract,
		Multiply,
		Divide,
		
		Unary,
		
		And,
		Or,
		Xor,
		Not,
		LogicalNot,
		LeftShift,
		RightShift,
		Modular,
	}
	
	/// <summary>
	/// Comparison and boolean operators, kept apart from OperationTypes so their tokens carry
	/// TokenTypes.Condition.
	/// </summary>
	private enum ConditionTypes {
		AndAlso = 0,
		OrElse,
		
		Equals,
		NotEquals,
		
		LowerThan,
		LowerThanEquals,
		GreaterThan,
		GreaterThanEquals,
	}
	
	/// <summary>
	/// For operators and conditions, tokenExtraValue holds the OperationTypes or ConditionTypes
	/// number, and for constants it holds the index into s_contantNames; tokenStr holds the text of
	/// values, variables, functions and constants.
	/// </summary>
	private struct Token {
		public TokenTypes tokenType;
		public int tokenExtraValue;
		public string tokenStr;
		
		public Token(string value) {
			tokenType = TokenTypes.Value;
			tokenExtraValue = 0;
			tokenStr = value;
		}
		
		public Token(OperationTypes operationType) {
			tokenType = TokenTypes.Operator;
			tokenExtraValue = (int)operationType;
			tokenStr = null;
		}
		
		public Token(ConditionTypes conditionType) {
			tokenType = TokenTypes.Condition;
			tokenExtraValue = (int)conditionType;
			tokenStr = null;
		}
		
		public Token(TokenTypes tokenType) {
			this.tokenType = tokenType;
			this.tokenExtraValue = 0;
			this.tokenStr = null;
		}
	}
	
	/// <summary>
	/// One slot per uppercase letter A to Z; Compile maps a variable letter to its slot as the
	/// letter minus 'A'.
	/// </summary>
	private const int VARIABLE_COUNT = 26;
	
	/// <summary>
	/// Keeps both representations of a variable, so ExecDouble and ExecLong each read a ready value
	/// without converting at run time.
	/// </summary>
	internal struct Variable {
		public double dblValue;
		public long longValue;
	}
	
	/// <summary>
	/// Parallel arrays: a constant's index in s_contantNames selects its value in s_contantValues,
	/// and that index is what the Constant token stores.
	/// </summary>
	static readonly string[] s_contantNames;
	static readonly double[] s_contantValues;

	private string expression = string.Empty;
	/// <summary>
	/// Compiled ExecVariable nodes hold this same array, so the setters below write into its
	/// elements; swapping in a new array would leave compiled nodes reading the old one.
	/// </summary>
	private Variable[] variables = new Variable[VARIABLE_COUNT];

	/// <summary>
	/// The token list exists only during Parse: it is created at the start and released after a
	/// successful compile.
	/// </summary>
	private List<Token> tokens = null;
	/// <summary>
	/// Null until Compile succeeds; Parse clears it first, so a failed Parse leaves nothing
	/// executable.
	/// </summary>
	private Compiled compiled = null;
	/// <summary>
	/// Null means no error; OnError and the exception handler in Parse set it, and Parse clears it
	/// at the start.
	/// </summary>
	private string errorString = null;

	public string Expression { get { return expression; } }
	public bool IsCompiled { get { return compiled != null; } }
	
	public bool HasError { get { return errorString != null; } }
	public string ErrorString { get { return errorString; } }
	
	/// <summary>
	/// Runnable form of the expression: a postfix queue of Exec nodes plus the two value stacks
	/// those nodes work on.
	/// </summary>
	private class Compiled {
		private Exec[] queue = null;
		/// <summary>
		/// The stacks belong to the compiled expression and are reused across executions; each run
		/// pushes and pops through them, and the final Pop takes the result from the top.
		/// </summary>
		private Stack<double> dblStack = new Stack<double>(20);
		private Stack<long> longStack = new Stack<long>(20);

		public Compiled(Exec[] queue) {
			this.queue = queue;
		}
		
		/// <summary>
		/// Runs each node in order against the double stack; for the queue 2 3 4 * + the stack goes
		/// 2, then 2 3, then 2 3 4, then 2 12, then 14, and 14 is returned. Returns 0 when there is
		/// no queue.
		/// </summary>
		public double ExecDouble() {
			if(queue != null) {
				for(int i = 0, imax = queue.Length; i < imax; i++) {
					queue[i].ExecDouble(dblStack);
				}
				
				return dblStack.Pop();
			}
			
			return 0;
		}
		
		/// <summary>
		/// Same walk as ExecDouble but in long arithmetic, so results differ wherever truncation
		/// applies, for example 7/2 giving 3 instead of 3.5.
		/// </summary>
		public long ExecLong() {
			if(queue != null) {
				for(int i = 0, imax = queue.Length; i < imax; i++) {
					queue[i].ExecLong(longStack);
				}
				
				return longStack.Pop();
			}
			
			return 0;
		}
	}
	
	/// <summary>
	/// Base of every compiled node; Priority, LeftAssociative and RequireCount are read only while
	/// compiling, and the two Exec methods only at run time.
	/// </summary>
	private abstract class Exec {
		/// <summary>
		/// A higher value binds tighter in PushOp: functions 10, unary operators 6, multiplicative
		/// 5, additive 0, shifts -1, relational -2, equality -3, bitwise and -5, xor -6, or -7,
		/// &amp;&amp; -8 and || -9. Operands report 0, but PushOp never compares them because
		/// operands go straight to the queue.
		/// </summary>
		public abstract int Priority { get; }
		public abstract bool LeftAssociative { get; }
		/// <summary>
		/// Number of values the node pops; Compile subtracts it and adds one for the pushed result
		/// to track stack depth.
		/// </summary>
		public abstract int RequireCount { get; }
		
		public abstract void ExecDouble(Stack<double> stack);
		public abstract void ExecLong(Stack<long> stack);
	}
	
	/// <summary>
	/// Pushed onto the operator stack for '(' and after each ',' so that PushOp and the bracket
	/// handling stop popping at it; its run-time methods do nothing.
	/// </summary>
	private class ExecBracketMark : Exec {
		public override int Priority { get { return 0; } }
		public override bool LeftAssociative { get { return true; } }
		public override int RequireCount { get { return 0; } }
		
		public override void ExecDouble(Stack<double> stack) { }
		public override void ExecLong(Stack<long> stack) { }
	}
	
	/// <summary>
	/// Literal or constant operand, stored in both forms so each execution mode pushes a ready
	/// value.
	/// </summary>
	private class ExecValue : Exec {
		private readonly double dblValue = 0;
		private readonly long longValue = 0;
		
		public override int Priority { get { return 0; } }
		public override bool LeftAssociative { get { return true; } }
		public override int RequireCount { get { return 0; } }
		
		public ExecValue(double value) {
			dblValue = value;
			// The conversion truncates toward zero, so 2.9 becomes 2 and -2.9 becomes -2 in long
			// mode.
			longValue = (long)value;
		}

		public ExecValue(long value) {
			dblValue = value;
			longValue = value;
		}
		
		public ExecValue(double dblValue, long longValue) {
			this.dblValue = dblValue;
			this.longValue = longValue;
		}
		
		public override void ExecDouble(Stack<double> stack) {
			stack.Push(dblValue);
		}
		
		public override void ExecLong(Stack<long> stack) {
			stack.Push(longValue);
		}

		/// <summary>
		/// Turns a literal's text into both forms; it throws FormatException when no parse works,
		/// and Parse catches that and stores it as the error string.
		/// </summary>
		public static ExecValue FromString(string strValue) {
			double dblValue;
			long longValue;
			bool error = false;
			
			// Decimal path: double and long are parsed separately so a large integer keeps its
			// exact long value; 9007199254740993 parses exactly as a long, while its double is
			// 9007199254740992.
			if(!strValue.StartsWith("0x")) {
				if(!double.TryParse(strValue, NumberStyles.Float, CultureInfo.InvariantCulture, out dblValue)) {
					error = true;
					dblValue = 0;
				}
				
				if(long.TryParse(strValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out longValue)) {
					// The long parse succeeded where the double parse failed, so the double is
					// derived from the long.
					if(error) {
						dblValue = longValue;
					}
				} else {
					if(error) {
						throw new FormatException("Invalid value [" + strValue + "]");
					}
					
					// Only the double parse worked, as for 3.5, so the long form is the truncated
					// 3.
					longValue = (long)dblValue;
				}
			} else {
				// Hex path, chosen only by a lowercase 0x prefix: the digits after it, such as
				// 0xFF, give 255 in both forms, and no sign or decimal point is accepted.
				string hex = strValue.Substring(2);
				
				if(long.TryParse(hex, NumberStyles.AllowHexSpecifier | NumberStyles.HexNumber, CultureInfo.InvariantCulture, out longValue)) {
					dblValue = longValue;
				} else {
					throw new FormatException("Invalid value [" + strValue + "]");
				}
			}
			
			return new ExecValue(dblValue, longValue);
		}
	}
	
	/// <summary>
	/// Reads a variable from the shared array at run time, so values set after Parse are seen by
	/// the next execution without recompiling.
	/// </summary>
	private class ExecVariable : Exec {
		private readonly Variable[] variables;
		private readonly int varIndex;
		
		public override int Priority { get { return 0; } }
		public override bool LeftAssociative { get { return true; } }
		public override int RequireCount { get { return 0; } }
		
		public ExecVariable(Variable[] variables, int varIndex) {
			this.variables = variables;
			this.varIndex = varIndex;
		}
		
		public override void ExecDouble(Stack<double> stack) {
			double var = variables[varIndex].dblValue;
			stack.Push(var);
		}
		
		public override void ExecLong(Stack<long> stack) {
			long var = variables[varIndex].longValue;
			stack.Push(var);
		}
	}
	
	private class ExecAdd : Exec {
		public override int Priority { get { return 0; } }
		public override bool LeftAssociative { get { return true; } }
		public override int RequireCount { get { return 2; } }
		
		public override void ExecDouble(Stack<double> stack) {
			// The right operand is on top and pops first: for 7+2 the stack holds 7 2, so
			// fromStack1 is 2 and fromStack2 is 7. Every binary node below uses this same order.
			double fromStack1 = stack.Pop();
			double fromStack2 = stack.Pop();
			double result = fromStack2 + fromStack1;
			stack.Push(result);
		}
		
		public override void ExecLong(Stack<long> stack) {
			long fromStack1 = stack.Pop();
			long fromStack2 = stack.Pop();
			long result = fromStack2 + fromStack1;
			stack.Push(result);
		}
	}

	private class ExecSubtract : Exec {
		public override int Priority { get { return 0; } }
		public override bool LeftAssociative { get { return true; } }
		public override int RequireCount { get { return 2; } }
		
		public override void ExecDouble(Stack<double> stack) {
			double fromStack1 = stack.Pop();
			double fromStack2 = stack.Pop();
			// For 8-3 the stack holds 8 3, so fromStack2 - fromStack1 gives 5; unlike addition,
			// the order matters here.
			double result = fromStack2 - fromStack1;
			stack.Push(result);
		}
		
		public override void ExecLong(Stack<long> stack) {
			long fromStack1 = stack.Pop();
			long fromStack2 = stack.Pop();
			long result = fromStack2 - fromStack1;
			stack.Push(result);
		}
	}

	private class ExecDivide : Exec {
		/// <summary>
		/// Shares priority 5 with multiply and modulo, so 8/2*2 runs left to right as (8/2)*2 and
		/// gives 8.
		/// </summary>
		public override int Priority { get { return 5; } }
		public override bool LeftAssociative { get { return true; } }
		public override int RequireCount { get { return 2; } }
		
		public override void ExecDouble(Stack<double> stack) {
			double fromStack1 = stack.Pop();
			double fromStack2 = stack.Pop();
			// Double division by zero yields an infinity or NaN rather than throwing.
			double result = fromStack2 / fromStack1;
			stack.Push(result);
		}
		
		public override void ExecLong(Stack<long> stack) {
			long fromStack1 = stack.Pop();
			long fromStack2 = stack.Pop();
			// Long division truncates toward zero, so 7/2 gives 3 and -7/2 gives -3; a zero
			// divisor throws DivideByZeroException.
			long result = fromStack2 / fromStack1;
			stack.Push(result);
		}
	}
	
	private class ExecMultiply : Exec {
		public override int Priority { get { return 5; } }
		public override bool LeftAssociative { get { return true; } }
		public override int RequireCount { get { return 2; } }
		
		public override void ExecDouble(Stack<double> stack) {
			double fromStack1 = stack.Pop();
			double fromStack2 = stack.Pop();
			double result = fromStack2 * fromStack1;
			stack.Push(result);
		}
		
		public override void ExecLong(Stack<long> stack) {
			long fromStack1 = stack.Pop();
			long fromStack2 = stack.Pop();
			long result = fromStack2 * fromStack1;
			stack.Push(result);
		}
	}
	
	/// <summary>
	/// Negation created from a Subtract token by AnalyzeTokens. It is right-associative with
	/// priority 6, so -2*3 negates 2 before multiplying, and --X keeps both negations on the
	/// operator stack until X is emitted.
	/// </summary>
	private class ExecUnary : Exec {
		public override int Priority { get { return 6; } }
		public override bool LeftAssociative { get { return false; } }
		public override int RequireCount { get { return 1; } }
		
		public override void ExecDouble(Stack<double> stack) {
			double fromStack1 = stack.Pop();
			double result = -fromStack1;
			stack.Push(result);
		}
		
		public override void ExecLong(Stack<long> stack) {
			long fromStack1 = stack.Pop();
			long result = -fromStack1;
			stack.Push(result);
		}
	}
	
	/// <summary>
	/// Any value above zero counts as true, so !0 and !-1 both give 1 and !3 gives 0.
	/// </summary>
	private class ExecLogicalNot : Exec {
		public override int Priority { get { return 6; } }
		public override bool LeftAssociative { get { return false; } }
		public override int RequireCount { get { return 1; } }
		
		public override void ExecDouble(Stack<double> stack) {
			double fromStack1 = stack.Pop();
			double result = fromStack1 > 0 ? 0 : 1;
			stack.Push(result);
		}
		
		public override void ExecLong(Stack<long> stack) {
			long fromStack1 = stack.Pop();
			long result = fromStack1 > 0 ? 0 : 1;
			stack.Push(result);
		}
	}
	
	private class ExecBitwiseAnd : Exec {
		/// <summary>
		/// Bitwise and sits below equality (-5 against -3), so X &amp; 1 == 1 compiles as X &amp;
		/// (1 == 1).
		/// </summary>
		public override int Priority { get { return -5; } }
		public override bool LeftAssociative { get { return true; } }
		public override int RequireCount { get { return 2; } }
		
		public override void ExecDouble(Stack<double> stack) {
			double fromStack1 = stack.Pop();
			double fromStack2 = stack.Pop();
			// In double mode both operands are truncated to long first, so 5.9 & 3 gives 5 & 3,
			// which is 1.
			double result = (long)fromStack2 & (long)fromStack1;
			stack.Push(result);
		}
		
		public override void ExecLong(Stack<long> stack) {
			long fromStack1 = stack.Pop();
			long fromStack2 = stack.Pop();
			long result = fromStack2 & fromStack1;
			stack.Push(result);
		}
	}
	
	private class ExecBitwiseOr : Exec {
		public override int Priority { get { return -7; } }
		public override bool LeftAssociative { get { return true; } }
		public override int RequireCount { get { return 2; } }
		
		public override void ExecDouble(Stack<double> stack) {
			double fromStack1 = stack.Pop();
			double fromStack2 = stack.Pop();
			double result = (long)fromStack2 | (long)fromStack1;
			stack.Push(result);
		}
		
		public override void ExecLong(Stack<long> stack) {
			long fromStack1 = stack.Pop();
			long fromStack2 = stack.Pop();
			long result = fromStack2 | fromStack1;
			stack.Push(result);
		}
	}
	
	private class ExecBitwiseXor : Exec {
		public override int Priority { get { return -6; } }
		public override bool LeftAssociative { get { return true; } }
		public override int RequireCount { get { return 2; } }
		
		public override void ExecDouble(Stack<double> stack) {
			double fromStack1 = stack.Pop();
			double fromStack2 = stack.Pop();
			double result = (long)fromStack2 ^ (long)fromStack1;
			stack.Push(result);
		}
		
		public override void ExecLong(Stack<long> stack) {
			long fromStack1 = stack.Pop();
			long fromStack2 = stack.Pop();
			long result = fromStack2 ^ fromStack1;
			stack.Push(result);
		}
	}

	private class ExecBitwiseNot : Exec {
		public override int Priority { get { return 6; } }
		public override bool LeftAssociative { get { return false; } }
		public override int RequireCount { get { return 1; } }
		
		public override void ExecDouble(Stack<double> stack) {
			double fromStack1 = stack.Pop();
			// The operand is truncated before the complement, so ~2.7 gives ~2, which is -3.
			double result = ~(long)fromStack1;
			stack.Push(result);
		}
		
		public override void ExecLong(Stack<long> stack) {
			long fromStack1 = stack.Pop();
			long result = ~fromStack1;
			stack.Push(result);
		}
	}
	
	private class ExecShiftLeft : Exec {
		/// <summary>
		/// Shifts bind looser than addition, so 1 &lt;&lt; 2 + 1 shifts by 3 and gives 8.
		/// </summary>
		public override int Priority { get { return -1; } }
		public override bool LeftAssociative { get { return true; } }
		public override int RequireCount { get { return 2; } }
		
		public override void ExecDouble(Stack<double> stack) {
			double fromStack1 = stack.Pop();
			double fromStack2 = stack.Pop();
			// The count is cast to int, and for a long shift C# uses only its low six bits, so 1
			// << 65 gives 2.
			double result = (long)fromStack2 << (int)fromStack1;
			stack.Push(result);
		}
		
		public override void ExecLong(Stack<long> stack) {
			long fromStack1 = stack.Pop();
			long fromStack2 = stack.Pop();
			long result = fromStack2 << (int)fromStack1;
			stack.Push(result);
		}
	}

	private class ExecShiftRight : Exec {
		public override int Priority { get { return -1; } }
		public override bool LeftAssociative { get { return true; } }
		public override int RequireCount { get { return 2; } }
		
		public override void ExecDouble(Stack<double> stack) {
			double fromStack1 = stack.Pop();
			double fromStack2 = stack.Pop();
			double result = (long)fromStack2 >> (int)fromStack1;
			stack.Push(result);
		}
		
		public override void ExecLong(Stack<long> stack) {
			long fromStack1 = stack.Pop();
			long fromStack2 = stack.Pop();
			// Right shift of a negative long keeps the sign bit, so -8 >> 1 gives -4.
			long result = fromStack2 >> (int)fromStack1;
			stack.Push(result);
		}
	}
	
	/// <summary>
	/// The remainder takes the sign of the left operand, so -7 % 3 gives -1 in both modes; a zero
	/// divisor throws only in long mode, while double mode gives NaN.
	/// </summary>
	private class ExecModular : Exec {
		public override int Priority { get { return 5; } }
		public override bool LeftAssociative { get { return true; } }
		public override int RequireCount { get { return 2; } }
		
		public override void ExecDouble(Stack<double> stack) {
			double fromStack1 = stack.Pop();
			double fromStack2 = stack.Pop();
			double result = fromStack2 % fromStack1;
			stack.Push(result);
		}
		
		public override void ExecLong(Stack<long> stack) {
			long fromStack1 = stack.Pop();
			long fromStack2 = stack.Pop();
			long result = fromStack2 % fromStack1;
			stack.Push(result);
		}
	}
	
	/// <summary>
	/// Comparisons push 1 for true and 0 for false; the logical nodes and the AsLogical executors
	/// read any value above zero as true.
	/// </summary>
	private class ExecLowerThan : Exec {
		public override int Priority { get { return -2; } }
		public override bool LeftAssociative { get { return true; } }
		public override int RequireCount { get { return 2; } }
		
		public override void ExecDouble(Stack<double> stack) {
			double fromStack1 = stack.Pop();
			double fromStack2 = stack.Pop();
			double result = fromStack2 < fromStack1 ? 1 : 0;
			stack.Push(result);
		}
		
		public override void ExecLong(Stack<long> stack) {
			long fromStack1 = stack.Pop();
			long fromStack2 = stack.Pop();
			long result = fromStack2 < fromStack1 ? 1 : 0;
			stack.Push(result);
		}
	}
	
	private class ExecLowerThanEquals : Exec {
		public override int Priority { get { return -2; } }
		public override bool LeftAssociative { get { return true; } }
		public override int RequireCount { get { return 2; } }
		
		public override void ExecDouble(Stack<double> stack) {
			double fromStack1 = stack.Pop();
			double fromStack2 = stack.Pop();
			double result = fromStack2 <= fromStack1 ? 1 : 0;
			stack.Push(result);
		}
		
		public override void ExecLong(Stack<long> stack) {
			long fromStack1 = stack.Pop();
			long fromStack2 = stack.Pop();
			long result = fromStack2 <= fromStack1 ? 1 : 0;
			stack.Push(result);
		}
	}
	
	private class ExecGreaterThan : Exec {
		public override int Priority { get { return -2; } }
		public override bool LeftAssociative { get { return true; } }
		public override int RequireCount { get { return 2; } }
		
		public override void ExecDouble(Stack<double> stack) {
			double fromStack1 = stack.Pop();
			double fromStack2 = stack.Pop();
			double result = fromStack2 > fromStack1 ? 1 : 0;
			stack.Push(result);
		}
		
		public override void ExecLong(Stack<long> stack) {
			long fromStack1 = stack.Pop();
			long fromStack2 = stack.Pop();
			long result = fromStack2 > fromStack1 ? 1 : 0;
			stack.Push(result);
		}
	}
	
	private class ExecGreaterThanEquals : Exec {
		public override int Priority { get { return -2; } }
		public override bool LeftAssociative { get { return true; } }
		public override int RequireCount { get { return 2; } }
		
		public override void ExecDouble(Stack<double> stack) {
			double fromStack1 = stack.Pop();
			double fromStack2 = stack.Pop();
			double result = fromStack2 >= fromStack1 ? 1 : 0;
			stack.Push(result);
		}
		
		public override void ExecLong(Stack<long> stack) {
			long fromStack1 = stack.Pop();
			long fromStack2 = stack.Pop();
			long result = fromStack2 >= fromStack1 ? 1 : 0;
			stack.Push(result);
		}
	}
	
	private class ExecEquals : Exec {
		/// <summary>
		/// Equality binds looser than the relational operators, so 1 &lt; 2 == 1 compiles as (1
		/// &lt; 2) == 1 and gives 1.
		/// </summary>
		public override int Priority { get { return -3; } }
		public override bool LeftAssociative { get { return true; } }
		public override int RequireCount { get { return 2; } }
		
		public override void ExecDouble(Stack<double> stack) {
			double fromStack1 = stack.Pop();
			double fromStack2 = stack.Pop();
			// Double equality is exact, so 0.1+0.2 == 0.3 gives 0.
			double result = fromStack2 == fromStack1 ? 1 : 0;
			stack.Push(result);
		}
		
		public override void ExecLong(Stack<long> stack) {
			long fromStack1 = stack.Pop();
			long fromStack2 = stack.Pop();
			long result = fromStack2 == fromStack1 ? 1 : 0;
			stack.Push(result);
		}
	}
	
	private class ExecNotEquals : Exec {
		public override int Priority { get { return -3; } }
		public override bool LeftAssociative { get { return true; } }
		public override int RequireCount { get { return 2; } }
		
		public override void ExecDouble(Stack<double> stack) {
			double fromStack1 = stack.Pop();
			double fromStack2 = stack.Pop();
			double result = fromStack2 != fromStack1 ? 1 : 0;
			stack.Push(result);
		}
		
		public override void ExecLong(Stack<long> stack) {
			long fromStack1 = stack.Pop();
			long fromStack2 = stack.Pop();
			long result = fromStack2 != fromStack1 ? 1 : 0;
			stack.Push(result);
		}
	}
	
	/// <summary>
	/// Both operands are already computed when this node runs, so nothing is short-circuited; the
	/// result is 1 only when both are above zero, which makes -1 &amp;&amp; 1 give 0.
	/// </summary>
	private class ExecAndAlso : Exec {
		public override int Priority { get { return -8; } }
		public override bool LeftAssociative { get { return true; } }
		public override int RequireCount { get { return 2; } }
		
		public override void ExecDouble(Stack<double> stack) {
			double fromStack1 = stack.Pop();
			double fromStack2 = stack.Pop();
			double result = (fromStack2 > 0 && fromStack1 > 0) ? 1 : 0;
			stack.Push(result);
		}
		
		public override void ExecLong(Stack<long> stack) {
			long fromStack1 = stack.Pop();
			long fromStack2 = stack.Pop();
			long result = (fromStack2 > 0 && fromStack1 > 0) ? 1 : 0;
			stack.Push(result);
		}
	}
	
	private class ExecOrElse : Exec {
		/// <summary>
		/// Lowest priority of all, so X &gt; 1 || Y &lt; 2 &amp;&amp; Z compiles as (X &gt; 1) ||
		/// ((Y &lt; 2) &amp;&amp; Z).
		/// </summary>
		public override int Priority { get { return -9; } }
		public override bool LeftAssociative { get { return true; } }
		public override int RequireCount { get { return 2; } }
		
		public override void ExecDouble(Stack<double> stack) {
			double fromStack1 = stack.Pop();
			double fromStack2 = stack.Pop();
			double result = (fromStack2 > 0 || fromStack1 > 0) ? 1 : 0;
			stack.Push(result);
		}
		
		public override void ExecLong(Stack<long> stack) {
			long fromStack1 = stack.Pop();
			long fromStack2 = stack.Pop();
			long result = (fromStack2 > 0 || fromStack1 > 0) ? 1 : 0;
			stack.Push(result);
		}
	}
	
	/// <summary>
	/// Compiled call to a registered Function; the argument arrays are allocated once per call site
	/// and refilled on each execution.
	/// </summary>
	private class FunctionExec : Exec {
		private readonly Function func;
		
		private readonly double[] dblArgs;
		private readonly long[] longArgs;
		
		/// <summary>
		/// Highest priority and right-associative, so the function waits on the operator stack
		/// while its bracketed arguments compile, and it is emitted when a lower-priority operator
		/// arrives or at the end; sin(X)+1 becomes X sin 1 +.
		/// </summary>
		public override int Priority { get { return 10; } }
		public override bool LeftAssociative { get { return false; } }
		/// <summary>
		/// Taken from the registered parameter count, not from the commas written in the call.
		/// </summary>
		public override int RequireCount { get { return func.ParamCount; } }
		
		public FunctionExec(Function func) {
			this.func = func;
			
			dblArgs = new double[func.ParamCount];
			longArgs = new long[func.ParamCount];
		}

		public override void ExecDouble(Stack<double> stack) {
			// Pops in reverse so args[0] is the first written argument: for pow(2,3) the stack
			// holds 2 3, so 3 lands in args[1] and 2 in args[0].
			for(int i = dblArgs.Length - 1; i >= 0; i--) {
				dblArgs[i] = stack.Pop();
			}
			
			double val = func.InvokeDouble(dblArgs);
			stack.Push(val);
		}
		
		public override void ExecLong(Stack<long> stack) {
			for(int i = longArgs.Length - 1; i >= 0; i--) {
				longArgs[i] = stack.Pop();
			}
			
			long val = func.InvokeLong(longArgs);
			stack.Push(val);
		}
	}
	
	/// <summary>
	/// Registered script function with a double implementation, a long implementation or both; each
	/// invoke method falls back to the other implementation when its own is missing.
	/// </summary>
	private class Function {
		private readonly string name;
		private readonly int paramCount;
		
		private readonly DoubleFunc doubleFunc;
		private readonly LongFunc longFunc;
	
		public string Name { get { return name; } }
		public int ParamCount { get { return paramCount; } }
		
		public Function(string name, DoubleFunc func, int paramCount) {
			this.name = name;
			
			this.doubleFunc = func;
			this.longFunc = null;
			
			this.paramCount = paramCount;
		}
		
		public Function(string name, LongFunc func, int paramCount) {
			this.name = name;
			
			this.doubleFunc = null;
			this.longFunc = func;
			
			this.paramCount = paramCount;
		}
		
		public Function(string name, DoubleFunc doubleFunc, LongFunc longFunc, int paramCount) {
			this.name = name;
			this.doubleFunc = doubleFunc;
			this.longFunc = longFunc;
			this.paramCount = paramCount;
		}
		
		/// <summary>
		/// Falls back to the long implementation by truncating each argument, so a long-only
		/// function called with 2.9 receives 2.
		/// </summary>
		public double InvokeDouble(double[] args) {
			if(doubleFunc != null) {
				return doubleFunc(args);
			} else if(longFunc != null) {
				long[] longArgs = new long[args.Length];
				
				for(int i = 0; i < args.Length; i++) {
					longArgs[i] = (long)args[i];
				}
				
				return longFunc(longArgs);
			}
			
			// Reached only when neither delegate was given.
			return 0;
		}
		
		public long InvokeLong(long[] args) {
			if(longFunc != null) {
				return longFunc(args);
			} else if(doubleFunc != null) {
				// Widens each long argument to double and truncates the double result back to
				// long, so sqrt(10) in long mode gives 3.
				double[] dblArgs = new double[args.Length];
				
				for(int i = 0; i < args.Length; i++) {
					dblArgs[i] = args[i];
				}
				
				return (long)doubleFunc(dblArgs);
			}
			
			return 0;
		}
		
		public override string ToString() {
			return name;
		}
	}
	
	/// <summary>
	/// Shared by all instances and keyed by lowercase name; Compile looks names up here, so a
	/// registration affects expressions compiled after it.
	/// </summary>
	static Dictionary<string, Function> s_functions = new Dictionary<string, Function>();
	
	/// <summary>
	/// Fills the constant tables and registers the built-in functions before the class is first
	/// used, so these names are taken before any caller registers its own.
	/// </summary>
	static ScriptExpression() {
		s_contantNames = new string[] { "pi", "e" };
		s_contantValues = new double[] { Math.PI, Math.E };
		
		RegisterFunction("sin", FuncSin, 1);
		RegisterFunction("cos", FuncCos, 1);
		RegisterFunction("tan", FuncTan, 1);
		RegisterFunction("asin", FuncAsin, 1);
		RegisterFunction("acos", FuncAcos, 1);
		RegisterFunction("atan", FuncAtan, 1);
		// Math.Atan2 takes y then x, so atantwo(1,0) gives pi/2.
		RegisterFunction("atantwo", FuncAtan2, 2);
		RegisterFunction("exp", FuncExp, 1);
		// ln is the natural logarithm and log is base 10.
		RegisterFunction("ln", FuncLog, 1);
		RegisterFunction("log", FuncLog10, 1);
		RegisterFunction("pow", FuncPow, 2);
		RegisterFunction("sqrt", FuncSqrt, 1);
		// Functions with both implementations keep integer precision in long mode instead of going
		// through double.
		RegisterFunction("abs", FuncAbsDouble, FuncAbsLong, 1);
		RegisterFunction("ceil", FuncCeil, 1);
		RegisterFunction("floor", FuncFloor, 1);
		// Math.Round without a mode rounds halves to even, so round(2.5) gives 2 and round(3.5)
		// gives 4.
		RegisterFunction("round", FuncRound, 1);
		RegisterFunction("min", FuncMinDouble, FuncMinLong, 2);
		RegisterFunction("max", FuncMaxDouble, FuncMaxLong, 2);
		RegisterFunction("sign", FuncSignDouble, FuncSignLong, 1);
	}
	
	private static double FuncSin(double[] args) {
		return Math.Sin(args[0]);
	}
	
	private static double FuncCos(double[] args) {
		return Math.Cos(args[0]);
	}
	
	private static double FuncTan(double[] args) {
		return Math.Tan(args[0]);
	}
	
	private static double FuncAsin(double[] args) {
		return Math.Asin(args[0]);
	}
	
	private static double FuncAcos(double[] args) {
		return Math.Acos(args[0]);
	}
	
	private static double FuncAtan(double[] args) {
		return Math.Atan(args[0]);
	}
	
	private static double FuncAtan2(double[] args) {
		return Math.Atan2(args[0], args[1]);
	}
	
	private static double FuncExp(double[] args) {
		return Math.Exp(args[0]);
	}
	
	private static double FuncLog(double[] args) {
		return Math.Log(args[0]);
	}
	
	private static double FuncLog10(double[] args) {
		return Math.Log10(args[0]);
	}
	
	private static double FuncPow(double[] args) {
		return Math.Pow(args[0], args[1]);
	}
	
	private static double FuncSqrt(double[] args) {
		return Math.Sqrt(args[0]);
	}
	
	private static double FuncAbsDouble(double[] args) {
		return Math.Abs(args[0]);
	}
	
	private static long FuncAbsLong(long[] args) {
		return Math.Abs(args[0]);
	}
	
	private static double FuncCeil(double[] args) {
		return Math.Ceiling(args[0]);
	}
	
	private static double FuncFloor(double[] args) {
		return Math.Floor(args[0]);
	}
	
	private static double FuncRound(double[] args) {
		return Math.Round(args[0]);
	}
	
	private static double FuncMinDouble(double[] args) {
		return Math.Min(args[0], args[1]);
	}
	
	private static long FuncMinLong(long[] args) {
		return Math.Min(args[0], args[1]);
	}
	
	private static double FuncMaxDouble(double[] args) {
		return Math.Max(args[0], args[1]);
	}
	
	private static long FuncMaxLong(long[] args) {
		return Math.Max(args[0], args[1]);
	}
	
	private static double FuncSignDouble(double[] args) {
		return Math.Sign(args[0]);
	}
	
	private static long FuncSignLong(long[] args) {
		return Math.Sign(args[0]);
	}
	
	/// <summary>
	/// Lowercases the name and keeps the first registration; a name already present, including a
	/// built-in, returns false and leaves the existing function in place.
	/// </summary>
	public static bool RegisterFunction(string funcName, DoubleFunc func, int paramCount) {
		funcName = funcName.ToLower();

		if(!s_functions.ContainsKey(funcName)) {
			s_functions.Add(funcName, new Function(funcName, func, paramCount));
			return true;
		}

		return false;
	}
	
	public static bool RegisterFunction(string funcName, LongFunc func, int paramCount) {
		funcName = funcName.ToLower();

		if(!s_functions.ContainsKey(funcName)) {
			s_functions.Add(funcName, new Function(funcName, func, paramCount));
			return true;
		}

		return false;
	}

	public static bool RegisterFunction(string funcName, DoubleFunc doubleFunc, LongFunc longFunc, int paramCount) {
		funcName = funcName.ToLower();

		if(!s_functions.ContainsKey(funcName)) {
			s_functions.Add(funcName, new Function(funcName, doubleFunc, longFunc, paramCount));
			return true;
		}

		return false;
	}

	/// <summary>
	/// Entry point: resets error, compiled state and tokens, then tokenizes, analyzes and compiles.
	/// Returns false with ErrorString set on any failure, including exceptions such as a malformed
	/// literal.
	/// </summary>
	public bool Parse(string expression) {
		try {
			errorString = null;
			compiled = null;
			tokens = new List<Token>(50);
			
			this.expression = expression;
			
			if(!ParseExpression()) {
				return false;
			}
			
			if(!Compile()) {
				return false;
			}
			
			Optimize();
			
			// The tokens are not needed once the queue exists.
			tokens.Clear();
			tokens = null;
			
			return true;
		} catch(Exception e) {
			errorString = string.Format("Exception: {0}", e.Message);
		}
		
		return false;
	}
	
	/// <summary>
	/// Scans characters left to right, gathering letters, digits and dots into a value buffer and
	/// emitting operator, bracket and separator tokens directly; two-character operators are found
	/// by peeking one character ahead.
	/// </summary>
	private bool ParseExpression() {
		tokens.Clear();
		
		// Holds the current value text; ParseFinishToken turns it into a Value token and resets
		// the length.
		char[] tokenChars = new char[100];
		int tokenLength = 0;
		
		int countOpenedParenthesis = 0;
		int countClosedParenthesis = 0;

		for(int charIndex = 0, count = expression.Length; charIndex < count; charIndex++) {
			char ch = expression[charIndex];
			
			// Whitespace is dropped before any token is finished, so characters separated only by
			// spaces join into one value: 1 2 reads as 12.
			if(char.IsWhiteSpace(ch)) {
				continue;
			}
			
			bool hasNext = charIndex + 1 < expression.Length;
			// Letters cover hex digits and the x of 0x, so 0x1F stays one value token.
			bool isValueToken = (char.IsLetterOrDigit(ch) || ch == '.');

			if(!isValueToken) {
				// Any operator or bracket ends the pending value first, which keeps tokens in
				// source order.
				ParseFinishToken(tokenChars, ref tokenLength);
			}

			if(ch == '+') {
				tokens.Add(new Token(OperationTypes.Add));
			} else if(ch == '-') {
				tokens.Add(new Token(OperationTypes.Subtract));
			} else if(ch == '*') {
				tokens.Add(new Token(OperationTypes.Multiply));
			} else if(ch == '/') {
				tokens.Add(new Token(OperationTypes.Divide));
			} else if(ch == '&') {
				// Peeks one character so && and || become conditions and consume both characters,
				// while a single & or | stays bitwise.
				if(hasNext && expression[charIndex + 1] == '&') {
					tokens.Add(new Token(ConditionTypes.AndAlso));
					charIndex++;
				} else {
					tokens.Add(new Token(OperationTypes.And));
				}
			} else if(ch == '|') {
				if(hasNext && expression[charIndex + 1] == '|') {
					tokens.Add(new Token(ConditionTypes.OrElse));
					charIndex++;
				} else {
					tokens.Add(new Token(OperationTypes.Or));
				}
			} else if(ch == '^') {
				tokens.Add(new Token(OperationTypes.Xor));
			} else if(ch == '~') {
				tokens.Add(new Token(OperationTypes.Not));
			} else if(ch == '%') {
				tokens.Add(new Token(OperationTypes.Modular));
			} else if(ch == '<') {
				// Checks <= before <<, then falls back to a plain <; > is handled the same way
				// below.
				if(hasNext && expression[charIndex + 1] == '=') {
					tokens.Add(new Token(ConditionTypes.LowerThanEquals));
					charIndex++;
				} else if(hasNext && expression[charIndex + 1] == '<') {
					tokens.Add(new Token(OperationTypes.LeftShift));
					charIndex++;
				} else {
					tokens.Add(new Token(ConditionTypes.LowerThan));
				}
			} else if(ch == '>') {
				if(hasNext && expression[charIndex + 1] == '=') {
					tokens.Add(new Token(ConditionTypes.GreaterThanEquals));
					charIndex++;
				} else if(hasNext && expression[charIndex + 1] == '>') {
					tokens.Add(new Token(OperationTypes.RightShift));
					charIndex++;
				} else {
					tokens.Add(new Token(ConditionTypes.GreaterThan));
				}
			} else if(ch == '=') {
				if(hasNext && expression[charIndex + 1] == '=') {
					tokens.Add(new Token(ConditionTypes.Equals));
					charIndex++;
				} else {
					// A lone = is rejected, because only == is an operator.
					OnError("Invalid expression character [" + ch + "] in expression: " + expression);
					return false;
				}
			} else if(ch == '!') {
				// Used for Not Equals !=, but also for ! as logical not
				if(hasNext && expression[charIndex + 1] == '=') {
					tokens.Add(new Token(ConditionTypes.NotEquals));
					charIndex++;
				} else {
					tokens.Add(new Token(OperationTypes.LogicalNot));
				}
			} else if(ch == '(') {
				// Counted only so the totals can be compared at the end.
				countOpenedParenthesis++;
				tokens.Add(new Token(TokenTypes.BracketBegin));
			} else if(ch == ')') {
				countClosedParenthesis++;
				tokens.Add(new Token(TokenTypes.BracketEnd));
			} else if(ch == ',') {
				tokens.Add(new Token(TokenTypes.FunctionParameterSeparator));
			} else if(isValueToken) {
				tokenChars[tokenLength++] = ch;
			} else {
				OnError("Invalid expression character [" + ch + "] in expression: " + expression);
				return false;
			}
		}
		
		// Only the totals are compared, so the order of the brackets is not checked here.
		if(countOpenedParenthesis != countClosedParenthesis) {
			OnError("Not all opened parentheses in the expression was closed in expression: " + expression);
			return false;
		}
		
		// Flushes a value that ends the expression, such as the 3 in 2+3.
		ParseFinishToken(tokenChars, ref tokenLength);
		
		if(!AnalyzeTokens()) {
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Emits nothing when the buffer is empty, so consecutive operators add no empty values.
	/// </summary>
	private void ParseFinishToken(char[] tokenChars, ref int tokenLength) {
		if(tokenLength > 0) {
			string tokenStr = new string(tokenChars, 0, tokenLength);
			tokenLength = 0;
			
			tokens.Add(new Token(tokenStr));
		}
	}
	
	/// <summary>
	/// Refines the raw token list in a fixed order: unary minus, constants, variables, function
	/// names, then implicit multiplication. The unary pass runs while variables and constants are
	/// still raw values, and the function pass sees names only after uppercase letters have been
	/// split off.
	/// </summary>
	private bool AnalyzeTokens() {
		// Make sure token sub to - must become unary
		for(int i = 0; i < tokens.Count; i++) {
			// Because constants and variables are still Value tokens here, X-1 and pi-1 keep a
			// binary Subtract; a minus at the start or after an operator, '(' or ',' becomes
			// negation, as in 2*-X.
			if(tokens[i].tokenType == TokenTypes.Operator && tokens[i].tokenExtraValue == (int)OperationTypes.Subtract) {
				if(i == 0 || (tokens[i - 1].tokenType != TokenTypes.Value && tokens[i - 1].tokenType != TokenTypes.BracketEnd)) {
					Token sub = tokens[i];
					sub.tokenExtraValue = (int)OperationTypes.Unary;
					tokens[i] = sub;
				}
			}
		}
		
		// Handle constants in values (a value directly followed by an opening bracket is a function name)
		for(int i = 0; i < tokens.Count; i++) {
			// A value followed by '(' is left for the function pass, and numeric or hex text is
			// left as a literal.
			if(tokens[i].tokenType == TokenTypes.Value && (i + 1 == tokens.Count || tokens[i + 1].tokenType != TokenTypes.BracketBegin)) {
				string val = tokens[i].tokenStr;
				double number;
				
				if(val.StartsWith("0x") || double.TryParse(val, NumberStyles.Float, CultureInfo.InvariantCulture, out number)) {
					continue;
				}
				
				for(int j = 0; j < s_contantNames.Length; j++) {
					// Looks for pi before e; the first table entry found splits the token into up
					// to three pieces: the text before it, the constant and the text after it.
					int indexOfIn = val.IndexOf(s_contantNames[j]);
					
					if(indexOfIn != -1) {
						Token curToken = tokens[i];
						
						// First one
						if(indexOfIn == 0) {
							curToken.tokenType = TokenTypes.Constant;
							curToken.tokenStr = s_contantNames[j];
							curToken.tokenExtraValue = j;
							
							// Still has remaining?
							if(val.Length > s_contantNames[j].Length) {
								Token newToken = new Token(val.Substring(s_contantNames[j].Length));
								tokens.Insert(i + 1, newToken);
							}
						} else {
							// For 2pi the token keeps 2 and a pi constant is inserted after it.
							curToken.tokenStr = val.Substring(0, indexOfIn);
							
							Token constToken = new Token(s_contantNames[j]);
							constToken.tokenType = TokenTypes.Constant;
							constToken.tokenExtraValue = j;
							tokens.Insert(i + 1, constToken);
							
							if(val.Length > s_contantNames[j].Length + indexOfIn) {
								Token newToken = new Token(val.Substring(s_contantNames[j].Length + indexOfIn));
								tokens.Insert(i + 2, newToken);
							}
						}
						
						tokens[i] = curToken;
						// Steps back so the same position is examined again: a shortened token
						// like 2 then parses as a number and is skipped, and any remainder is
						// reached on later iterations.
						--i;
						break;
					}
				}
			}
		}
		
		// Handle variables that are in the beginning or end of a value (a hex value keeps its digits)
		for(int i = 0; i < tokens.Count; i++) {
			// Splits at the first uppercase letter of each non-hex value; the remainder is
			// inserted as a new value and handled when the loop reaches it, so 2XY ends as 2, X,
			// Y.
			if(tokens[i].tokenType == TokenTypes.Value && !tokens[i].tokenStr.StartsWith("0x")) {
				string val = tokens[i].tokenStr;
				
				for(int j = 0; j < val.Length; j++) {
					char ch = val[j];
					
					if(ch >= 'A' && ch <='Z') {
						if(j > 0) { // beginning?
							// The letter is not at the start, so the token keeps the text before
							// it and the letter is inserted as a variable; i moves onto that
							// variable so any remainder goes after it.
							Token curToken = tokens[i];
							curToken.tokenStr = val.Substring(0, j);
							tokens[i] = curToken;
							
							Token varToken = new Token(ch.ToString());
							varToken.tokenType = TokenTypes.Variable;
							tokens.Insert(i + 1, varToken);
							i++;
						} else {
							// The letter starts the token, so the token itself becomes the
							// variable.
							Token curToken = tokens[i];
							curToken.tokenType = TokenTypes.Variable;
							curToken.tokenStr = ch.ToString();
							tokens[i] = curToken;
						}
						
						if(j < val.Length - 1) {
							Token newToken = new Token(val.Substring(j + 1));
							tokens.Insert(i + 1, newToken);
						}
						
						break;
					}
				}
			}
		}
		
		// Function
		// A function name must be directly followed by an opening bracket, also when it has no parameters
		for(int i = 1; i < tokens.Count; i++) {
			// Because the variable pass ran first, every A to Z letter was already split off, so
			// Sin( arrives here as variable S followed by value in, and in becomes the function
			// name.
			if(tokens[i].tokenType == TokenTypes.BracketBegin && tokens[i - 1].tokenType == TokenTypes.Value) {
				string val = tokens[i - 1].tokenStr;
				bool isAllLettersFunc = true;
				
				// Only a value made of letters alone is taken as a function name
				for(int j = 0; j < val.Length; j++) {
					// A value such as 2( fails this test and stays a value, so the implicit
					// multiplication pass turns it into 2*(.
					if(!char.IsLetter(val[j])) {
						isAllLettersFunc = false;
						break;
					}
				}
				
				if(isAllLettersFunc) {
					Token funcToken = tokens[i - 1];
					funcToken.tokenType = TokenTypes.Function;

					tokens[i - 1] = funcToken;
				}
			}
		}
		
		/*
		 * Auto-multiply insert into expression
		 * - Variable followed by an opening parenthesis
		 * - Closing parenthesis followed by an opening parenthesis
		 * - Variable followed by a variable
		 * - Closing parenthesis followed by a variable
		 * - Variable followed by a value
		 * - Closing parenthesis followed by a value
		 * - Value followed by an opening parenthesis
		 * - Value followed by a variable
		 * - Value followed by a value
		 */
		
		for(int i = 1; i < tokens.Count; i++) {
			// Inserts a Multiply between an operand or ')' and a following operand, function or
			// '(', and advances i past the inserted token. A function name is not among the
			// left-hand kinds, so sin( gets no multiplication, while 2sin(X) becomes 2*sin(X).
			Token curToken = tokens[i], prevToken = tokens[i - 1];
			
			// When the current one is value, variable or function
			if(curToken.tokenType == TokenTypes.Value || curToken.tokenType == TokenTypes.Constant ||
			   curToken.tokenType == TokenTypes.Variable || curToken.tokenType == TokenTypes.Function ||
			   curToken.tokenType == TokenTypes.BracketBegin) {

				// and when the previous one is value, variable or end-parenthesis
				if(prevToken.tokenType == TokenTypes.Value || prevToken.tokenType == TokenTypes.Constant ||
				   prevToken.tokenType == TokenTypes.Variable || prevToken.tokenType == TokenTypes.BracketEnd) {
					
					// Insert multiplication operator (a circumstance "2X" becomes "2*X")
					Token newToken = new Token(OperationTypes.Multiply);
					tokens.Insert(i, newToken);
					i++;
				}
			}
		}
	
		return true;
	}
	
	/// <summary>
	/// Shunting-yard conversion of tokens into a postfix queue: operands go straight to the queue,
	/// operators and functions go through PushOp, and brackets and commas pop the operator stack
	/// back to a bracket mark.
	/// </summary>
	private bool Compile() {
		Stack<Exec> execOpStack = new Stack<Exec>();
		List<Exec> execQueue = new List<Exec>();
		bool success = true;
		
		// Simulated stack depth: +1 per operand, and 1 - RequireCount per operator or function,
		// ending at exactly 1. For 2+3 it runs 1, 0, 1; for 2+ it ends at 0, so the expression is
		// rejected.
		int pushPopCount = 0;
		
		for(int i = 0; i < tokens.Count && success; i++) {
			switch(tokens[i].tokenType)
			{
			case TokenTypes.Value:
				{
					++pushPopCount;
					
					// May throw FormatException, which leaves the loop and is caught in Parse.
					execQueue.Add(ExecValue.FromString(tokens[i].tokenStr));
				}
				break;
			case TokenTypes.Constant:
				{
					++pushPopCount;
					
					int cst = tokens[i].tokenExtraValue;
					execQueue.Add(new ExecValue(s_contantValues[cst]));
				}
				break;
			case TokenTypes.Variable:
				{
					++pushPopCount;
					
					char var = tokens[i].tokenStr[0];
					// Variable tokens are created only from letters A to Z, so the index falls
					// between 0 and 25.
					int varIndex = var - 'A';
					
					execQueue.Add(new ExecVariable(variables, varIndex));
				}
				break;
			case TokenTypes.Operator:
				{
					OperationTypes t = (OperationTypes)tokens[i].tokenExtraValue;
					Exec op = null;
					
					switch(t) {
					case OperationTypes.Add:
						op = new ExecAdd();
						break;
					case OperationTypes.Subtract:
						op = new ExecSubtract();
						break;
					case OperationTypes.Divide:
						op = new ExecDivide();
						break;
					case OperationTypes.Multiply:
						op = new ExecMultiply();
						break;
					case OperationTypes.Modular:
						op = new ExecModular();
						break;
					case OperationTypes.And:
						op = new ExecBitwiseAnd();
						break;
					case OperationTypes.Or:
						op = new ExecBitwiseOr();
						break;
					case OperationTypes.Xor:
						op = new ExecBitwiseXor();
						break;
					case OperationTypes.Not:
						op = new ExecBitwiseNot();
						break;
					case OperationTypes.LogicalNot:
						op = new ExecLogicalNot();
						break;
					case OperationTypes.LeftShift:
						op = new ExecShiftLeft();
						break;
					case OperationTypes.RightShift:
						op = new ExecShiftRight();
						break;
					case OperationTypes.Unary:
						op = new ExecUnary();
						break;
					default:
						OnError("Failed to compile unhandled operator type: " + t.ToString());
						success = false;
						break;
					}
					
					if(op != null) {
						pushPopCount -= op.RequireCount;
						pushPopCount++;
						
						PushOp(execOpStack, execQueue, op);
					}
				}
				break;
			case TokenTypes.Condition:
				{
					ConditionTypes t = (ConditionTypes)tokens[i].tokenExtraValue;
					Exec op = null;
					
					switch(t) {
					case ConditionTypes.LowerThan:
						op = new ExecLowerThan();
						break;
					case ConditionTypes.LowerThanEquals:
						op = new ExecLowerThanEquals();
						break;
					case ConditionTypes.GreaterThan:
						op = new ExecGreaterThan();
						break;
					case ConditionTypes.GreaterThanEquals:
						op = new ExecGreaterThanEquals();
						break;
					case ConditionTypes.Equals:
						op = new ExecEquals();
						break;
					case ConditionTypes.NotEquals:
						op = new ExecNotEquals();
						break;
					case ConditionTypes.AndAlso:
						op = new ExecAndAlso();
						break;
					case ConditionTypes.OrElse:
						op = new ExecOrElse();
						break;
					default:
						OnError("Failed to compile unhandled condition type: " + t.ToString());
						success = false;
						break;
					}
					
					if(op != null) {
						pushPopCount -= op.RequireCount;
						pushPopCount++;
						
						PushOp(execOpStack, execQueue, op);
					}
				}
				break;
			case TokenTypes.BracketBegin:
				{
					execOpStack.Push(new ExecBracketMark());
				}
				break;
			case TokenTypes.BracketEnd:
				{
					// Emits operators back to the matching mark and discards the mark; a function
					// waiting below the mark stays on the stack for PushOp or the final flush.
					while(execOpStack.Count > 0) {
						Exec op = execOpStack.Pop();
						
						if(op is ExecBracketMark) {
							break;
						} else {
							execQueue.Add(op);
						}
					}
				}
				break;
			case TokenTypes.Function:
				{
					Function func;
					string funcName = tokens[i].tokenStr.ToLower();
					
					// Names are looked up in lowercase, matching RegisterFunction; an unknown name
					// stops compilation with an error.
					if(s_functions.TryGetValue(funcName, out func)) {
						FunctionExec exec = new FunctionExec(func);
						pushPopCount -= exec.RequireCount;
						pushPopCount++;
						
						PushOp(execOpStack, execQueue, exec);
					} else {
						success = false;
						OnError("The function [" + funcName + "] does not exist. Expression: " + expression);
					}
				}
				break;
			case TokenTypes.FunctionParameterSeparator:
				{
					// A comma closes one argument: operators since the last mark are emitted, and
					// a fresh mark replaces the old one so the next argument stays separated from
					// the function below. For max(1+2,3) the queue becomes 1 2 + 3 max.
					while(execOpStack.Count > 0) {
						Exec op = execOpStack.Pop();
						
						if(op is ExecBracketMark) {
							break;
						} else {
							execQueue.Add(op);
						}
					}
					
					execOpStack.Push(new ExecBracketMark());
				}
				break;
			}
		}
		
		// Rejects any expression whose operand and operator counts do not net to exactly one
		// value.
		if(pushPopCount != 1) {
			OnError("Syntax error. Expression: " + expression);
			success = false;
		}
		
		if(success) {
			// Emits operators still waiting, such as a trailing + or a function whose call ended
			// the expression.
			while(execOpStack.Count > 0) {
				Exec op = execOpStack.Pop();
				execQueue.Add(op);
			}
			
			compiled = new Compiled(execQueue.ToArray());
		}
		
		return success;
	}
	
	/// <summary>
	/// Before pushing op, moves waiting operators to the output while they bind at least as tightly
	/// (for left-associative op) or strictly tighter (for right-associative op), stopping at a
	/// bracket mark. For 8-3-1 the second - pops the first, giving 8 3 - 1 -, which is 4.
	/// </summary>
	private void PushOp(Stack<Exec> opStack, List<Exec> output, Exec op) {
		while(opStack.Count > 0) {
			Exec newOp = opStack.Peek();
			
			if(newOp is ExecBracketMark) {
				break;
			}
			
			if((op.LeftAssociative && op.Priority <= newOp.Priority) || (!op.LeftAssociative && op.Priority < newOp.Priority)) {
				output.Add(opStack.Pop());
			} else {
				break;
			}
		}
		
		opStack.Push(op);
	}
	
	private void Optimize() {
	}

	/// <summary>
	/// Clears each slot in place, keeping the array that compiled nodes reference.
	/// </summary>
	public void ResetVariables() {
		for(int i = 0; i < variables.Length; i++) {
			variables[i] = new Variable();
		}
	}
	
	/// <summary>
	/// Copies all 26 slots element by element so the compiled nodes see the new values.
	/// </summary>
	public void SetVariableValues(VariableSet variableSet) {
		for(int i = 0; i < variables.Length; i++) {
			variables[i] = variableSet.variables[i];
		}
	}
	
	/// <summary>
	/// Copies only the slots from index to index+count-1, clipped at the last slot; other slots
	/// keep their values.
	/// </summary>
	public void SetVariableValues(VariableSet variableSet, int index, int count) {
		for(int i = index, iEnd = index + count; i < variables.Length && i < iEnd; i++) {
			variables[i] = variableSet.variables[i];
		}
	}
	
	/// <summary>
	/// Letters outside A to Z are ignored without error.
	/// </summary>
	public void SetVariableValue(char letter, double value) {
		if(letter >= 'A' && letter <= 'Z') {
			SetVariableValue(letter - 'A', value);
		}
	}
	
	public void SetVariableValue(char letter, long value) {
		if(letter >= 'A' && letter <= 'Z') {
			SetVariableValue(letter - 'A', value);
		}
	}
	
	/// <summary>
	/// Stores both forms, so 2.7 sets the long form to 2.
	/// </summary>
	public void SetVariableValue(int index, double value) {
		if(index >= 0 && index < variables.Length) {
			variables[index].dblValue = value;
			variables[index].longValue = (long)value;
		}
	}
	
	public void SetVariableValue(int index, long value) {
		if(index >= 0 && index < variables.Length) {
			variables[index].dblValue = value;
			variables[index].longValue = value;
		}
	}
	
	/// <summary>
	/// Runs the compiled queue in double arithmetic; it throws when no Parse has succeeded, because
	/// compiled is null then.
	/// </summary>
	public double ExecuteDouble() {
		if(compiled == null) {
			throw new Exception("Unable to execute before compiling.");
		}
		
		return compiled.ExecDouble();
	}
	
	/// <summary>
	/// True only for results above zero, so -1 counts as false.
	/// </summary>
	public bool ExecuteDoubleAsLogical() {
		if(compiled == null) {
			throw new Exception("Unable to execute before compiling.");
		}
		
		double value = compiled.ExecDouble();
		
		return value > 0;
	}
	
	/// <summary>
	/// Runs the queue in long arithmetic, where literals, constants and variables use their long
	/// forms (pi becomes 3) and division truncates.
	/// </summary>
	public long ExecuteLong() {
		if(compiled == null) {
			throw new Exception("Unable to execute before compiling.");
		}
		
		return compiled.ExecLong();
	}
	
	public bool ExecuteLongAsLogical() {
		if(compiled == null) {
			throw new Exception("Unable to execute before compiling.");
		}
		
		long value = compiled.ExecLong();
		
		return value > 0;
	}
	
	/// <summary>
	/// Keeps only the latest message; callers read it through ErrorString or EvaluateErrors.
	/// </summary>
	private void OnError(string errorMessage) {
		errorString = errorMessage;
	}

	/// <summary>
	/// Returns true with the stored message when the last Parse failed.
	/// </summary>
	public bool EvaluateErrors(out string errorText) {
		if(errorString != null) {
			errorText = errorString;
			return true;
		}

		errorText = null;
		return false;
	}

	/// <summary>
	/// There are no warnings, so this returns false with null text.
	/// </summary>
	public bool EvaluateWarnings(out string errorText) {
		errorText = null;
		return false;
	}
	
	public override string ToString() {
		return expression;
	}
	
	/// <summary>
	/// Separate holder of 26 variable values that can be filled ahead of time and copied into an
	/// expression through SetVariableValues; its setters follow the same rules as the expression's
	/// own setters.
	/// </summary>
	public class VariableSet {
		internal Variable[] variables = new Variable[VARIABLE_COUNT];
		
		public void SetVariableValue(char letter, double value) {
			if(letter >= 'A' && letter <= 'Z') {
				SetVariableValue(letter - 'A', value);
			}
		}
		
		public void SetVariableValue(char letter, long value) {
			if(letter >= 'A' && letter <= 'Z') {
				SetVariableValue(letter - 'A', value);
			}
		}
		
		public void SetVariableValue(int index, double value) {
			if(index >= 0 && index < variables.Length) {
				variables[index].dblValue = value;
				variables[index].longValue = (long)value;
			}
		}
		
		public void SetVariableValue(int index, long value) {
			if(index >= 0 && index < variables.Length) {
				variables[index].dblValue = value;
				variables[index].longValue = value;
			}
		}
	}
}

}
