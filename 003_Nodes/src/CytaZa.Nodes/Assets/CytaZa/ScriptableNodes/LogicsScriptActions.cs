/*
 * Defines the branch nodes that read input ports, evaluate a condition and then continue through
 * ExecuteOnTrue or ExecuteOnFalse. Bitwise, bool and ordered comparisons each have their own
 * class. The numeric branches share CompareBranchScriptAction<T>, which reduces any comparison to
 * the sign of CompareTo. Every comparison node also overrides GetEnumString so that its
 * CompareType values are labelled with short formulas such as "A >= B" in place of the enum names.
 * A CompareType value that no switch handles falls through to false, or to the plain enum name.
 */
using System;

namespace CytaZa
{
	#region Branch

	[ScriptNode("Actions/Logics/Bitwise Branch", "Branches in two separate paths.")]
	sealed class BitwiseBranchScriptAction : BranchScriptAction
	{
		/// <summary>
		/// Each mode tests the bits shared by A and B, so B acts as the mask.
		/// </summary>
		public enum CompareType
		{
			AndEqual,
			AndAny,
			AndNot
		}

		[ScriptPort("inputA", "The value to compare.")]
		private InputPort<int> inputA = new InputPort<int>();

		[ScriptPort("inputB", "The value to compare with.")]
		private InputPort<int> inputB = new InputPort<int>();

		[ScriptPort("compareType", "The type of comparison.")]
		private InputPort<CompareType> compareType = new InputPort<CompareType>();

		/// <summary>
		/// Reads all three ports on every call and applies the selected mask test to inputA using
		/// inputB.
		/// </summary>
		private bool IsConditionTrue()
		{
			var compareType = this.compareType.GetValue();
			int inputA = this.inputA.GetValue();
			int inputB = this.inputB.GetValue();
			switch (compareType)
			{
				// True only when every bit of B is also set in A; for example, A=13 (1101) and B=5
				// (0101) give 13&5=5, which equals B. An inputB of 0 always passes.
				case CompareType.AndEqual: return (inputA & inputB) == inputB;
				// True when at least one bit is shared; for example, A=8 and B=5 give 0, so the
				// result is false.
				case CompareType.AndAny: return (inputA & inputB) != 0;
				// The inverse of AndAny: true when A and B have no bits in common.
				case CompareType.AndNot: return (inputA & inputB) == 0;
			}
			return false;
		}

		/// <inheritdoc/>
		protected override void OnExecuted()
		{
			if (IsConditionTrue())
			{
				ExecuteOnTrue();
			}
			else
			{
				ExecuteOnFalse();
			}
		}

		/// <inheritdoc/>
		protected override string GetEnumString(Enum enumObj)
		{
			// The label strings carry leading and trailing spaces, unlike the other nodes' labels.
			// Enums of other types fall back to ToString.
			if (enumObj is CompareType)
			{
				switch ((CompareType)enumObj)
				{
					case CompareType.AndEqual: return " A&B==B ";
					case CompareType.AndAny: return " A&B!=0 ";
					case CompareType.AndNot: return " A&B==0 ";
				}
				return enumObj.ToString();
			}
			return enumObj.ToString();
		}
	}

	[ScriptNode("Actions/Logics/Bool Branch #1", "Branches in two separate paths.", OldClassFullName = "CytaZa.BoolBranchScriptAction")]
	sealed class BoolBranch1ScriptAction : BranchScriptAction
	{
		[ScriptPort("input", "The input boolean.")]
		private InputPort<bool> input = new InputPort<bool>();

		/// <inheritdoc/>
		protected override void OnExecuted()
		{
			// The boolean input alone selects the branch, with no comparison mode.
			if (input.GetValue())
			{
				ExecuteOnTrue();
			}
			else
			{
				ExecuteOnFalse();
			}
		}
	}

	[ScriptNode("Actions/Logics/Bool Branch #2", "Branches in two separate paths.")]
	sealed class BoolBranch2ScriptAction : BranchScriptAction
	{
		public enum CompareType
		{
			EqualTo,
			NotEqualTo
		}

		[ScriptPort("inputA", "The value to compare.")]
		private InputPort<bool> inputA = new InputPort<bool>();

		[ScriptPort("inputB", "The value to compare with.")]
		private InputPort<bool> inputB = new InputPort<bool>();

		[ScriptPort("compareType", "The type of comparison.")]
		private InputPort<CompareType> compareType = new InputPort<CompareType>(CompareType.EqualTo);

		private bool IsConditionTrue()
		{
			var compareType = this.compareType.GetValue();
			bool inputA = this.inputA.GetValue();
			bool inputB = this.inputB.GetValue();
			switch (compareType)
			{
				case CompareType.EqualTo: return inputA == inputB;
				// With booleans, NotEqualTo acts as an exclusive or: true and false differ, so the
				// result is true.
				case CompareType.NotEqualTo: return inputA != inputB;
			}
			return false;
		}

		/// <inheritdoc/>
		protected override void OnExecuted()
		{
			if (IsConditionTrue())
			{
				ExecuteOnTrue();
			}
			else
			{
				ExecuteOnFalse();
			}
		}

		/// <inheritdoc/>
		protected override string GetEnumString(Enum enumObj)
		{
			if (enumObj is CompareType)
			{
				switch ((CompareType)enumObj)
				{
					case CompareType.EqualTo: return "A == B";
					case CompareType.NotEqualTo: return "A != B";
				}
				return enumObj.ToString();
			}
			return enumObj.ToString();
		}
	}

	/// <summary>
	/// Generic base for ordered comparisons. T must implement IComparable&lt;T&gt;, and derived
	/// classes only need to supply T, optionally overriding IsConditionTrue.
	/// </summary>
	public abstract class CompareBranchScriptAction<T> : BranchScriptAction
		where T : IComparable<T>
	{
		public enum CompareType
		{
			EqualTo,
			NotEqualTo,
			LessThan,
			LessThanEqual,
			GreaterThan,
			GreaterThanEqual
		}

		[ScriptPort("inputA", "The value to compare.")]
		protected InputPort<T> inputA = new InputPort<T>();

		[ScriptPort("inputB", "The value to compare with.")]
		protected InputPort<T> inputB = new InputPort<T>();

		[ScriptPort("compareType", "The type of comparison.")]
		protected InputPort<CompareType> compareType = new InputPort<CompareType>(CompareType.EqualTo);

		protected virtual bool IsConditionTrue()
		{
			var compareType = this.compareType.GetValue();
			T inputA = this.inputA.GetValue();
			T inputB = this.inputB.GetValue();
			// Only the sign of cmp matters; for example, 3.CompareTo(7) is negative, so LessThan
			// and LessThanEqual are true and the other four modes except NotEqualTo are false.
			int cmp = inputA.CompareTo(inputB);
			switch (compareType)
			{
				case CompareType.EqualTo: return cmp == 0;
				case CompareType.NotEqualTo: return cmp != 0;
				case CompareType.LessThan: return cmp < 0;
				case CompareType.LessThanEqual: return cmp <= 0;
				case CompareType.GreaterThan: return cmp > 0;
				case CompareType.GreaterThanEqual: return cmp >= 0;
			}
			return false;
		}

		/// <inheritdoc/>
		protected override void OnExecuted()
		{
			if (IsConditionTrue())
			{
				ExecuteOnTrue();
			}
			else
			{
				ExecuteOnFalse();
			}
		}

		/// <inheritdoc/>
		protected override string GetEnumString(Enum enumObj)
		{
			if (enumObj is CompareType)
			{
				switch ((CompareType)enumObj)
				{
					case CompareType.EqualTo: return "A == B";
					case CompareType.NotEqualTo: return "A != B";
					case CompareType.LessThan: return "A < B";
					case CompareType.LessThanEqual: return "A <= B";
					case CompareType.GreaterThan: return "A > B";
					case CompareType.GreaterThanEqual: return "A >= B";
				}
				return enumObj.ToString();
			}
			return enumObj.ToString();
		}
	}

	/// <summary>
	/// The override repeats the base logic with concrete byte locals, so it gives the same result
	/// as the inherited version for any pair of values.
	/// </summary>
	[ScriptNode("Actions/Logics/Byte Branch", "Branches in two separate paths.")]
	sealed class ByteBranchScriptAction : CompareBranchScriptAction<byte>
	{
		/// <inheritdoc/>
		protected override bool IsConditionTrue()
		{
			var compareType = this.compareType.GetValue();
			byte inputA = this.inputA.GetValue();
			byte inputB = this.inputB.GetValue();
			int cmp = inputA.CompareTo(inputB);
			switch (compareType)
			{
				case CompareType.EqualTo: return cmp == 0;
				case CompareType.NotEqualTo: return cmp != 0;
				case CompareType.LessThan: return cmp < 0;
				case CompareType.LessThanEqual: return cmp <= 0;
				case CompareType.GreaterThan: return cmp > 0;
				case CompareType.GreaterThanEqual: return cmp >= 0;
			}
			return false;
		}
	}

	[ScriptNode("Actions/Logics/Int Branch", "Branches in two separate paths.")]
	sealed class IntBranchScriptAction : CompareBranchScriptAction<int>
	{
		/// <inheritdoc/>
		protected override bool IsConditionTrue()
		{
			var compareType = this.compareType.GetValue();
			int inputA = this.inputA.GetValue();
			int inputB = this.inputB.GetValue();
			// Signed comparison: -1 is less than 0 here, whereas the UInt node compares the same
			// bit patterns as unsigned.
			int cmp = inputA.CompareTo(inputB);
			switch (compareType)
			{
				case CompareType.EqualTo: return cmp == 0;
				case CompareType.NotEqualTo: return cmp != 0;
				case CompareType.LessThan: return cmp < 0;
				case CompareType.LessThanEqual: return cmp <= 0;
				case CompareType.GreaterThan: return cmp > 0;
				case CompareType.GreaterThanEqual: return cmp >= 0;
			}
			return false;
		}
	}

	[ScriptNode("Actions/Logics/UInt Branch", "Branches in two separate paths.")]
	sealed class UIntBranchScriptAction : CompareBranchScriptAction<uint>
	{
		/// <inheritdoc/>
		protected override bool IsConditionTrue()
		{
			var compareType = this.compareType.GetValue();
			uint inputA = this.inputA.GetValue();
			uint inputB = this.inputB.GetValue();
			// Unsigned comparison: 4294967295 compares greater than 1, so GreaterThan is true.
			int cmp = inputA.CompareTo(inputB);
			switch (compareType)
			{
				case CompareType.EqualTo: return cmp == 0;
				case CompareType.NotEqualTo: return cmp != 0;
				case CompareType.LessThan: return cmp < 0;
				case CompareType.LessThanEqual: return cmp <= 0;
				case CompareType.GreaterThan: return cmp > 0;
				case CompareType.GreaterThanEqual: return cmp >= 0;
			}
			return false;
		}
	}

	#endregion
}
