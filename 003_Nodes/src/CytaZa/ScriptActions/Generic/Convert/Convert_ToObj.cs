/*
 * Fifteen nodes of one shape. Each reads an IConvertible input, converts it with the matching
 * IConvertible method under the invariant culture, writes the result and marks itself done.
 * Numeric and date strings therefore parse the same on every machine, e.g. "1.5" is one and a half
 * even under a culture that uses a comma. A conversion the source type does not support, or a
 * value out of the target's range, throws from the IConvertible method, so SetAsDone is not
 * reached in that case.
 */
using System;
using System.Globalization;

namespace CytaZa
{
  //
  // Convert_ToObj
  //

  [ScriptNode("Actions/Generic/Convert/Convert To Boolean", "Converts a value into a boolean.")]
  internal sealed class ConvertToBoolScriptAction : ScriptAction
  {

    [ScriptPort("value", "The value to convert.")]
    private InputPort<IConvertible> value = new InputPort<IConvertible>();

    [ScriptPort("result", "The resulting boolean value.")]
    private OutputPort<bool> result = new OutputPort<bool>();

    protected override void OnExecuted()
    {
      IConvertible val = value.GetValue();
      // Numbers give true for any nonzero value. Strings accept only "True" or "False" in any
      // letter case, so "1" throws FormatException.
      result.Value = val.ToBoolean(CultureInfo.InvariantCulture);
      SetAsDone();
    }

  } // ConvertToBoolScriptAction

  [ScriptNode("Actions/Generic/Convert/Convert To Byte", "Converts a value into a byte.")]
  internal sealed class ConvertToByteScriptAction : ScriptAction
  {

    [ScriptPort("value", "The value to convert.")]
    private InputPort<IConvertible> value = new InputPort<IConvertible>();

    [ScriptPort("result", "The resulting byte value.")]
    private OutputPort<byte> result = new OutputPort<byte>();

    protected override void OnExecuted()
    {
      IConvertible val = value.GetValue();
      // Floating inputs round to nearest with halves to even, so 2.5 gives 2. Results outside 0 to
      // 255 throw OverflowException.
      result.Value = val.ToByte(CultureInfo.InvariantCulture);
      SetAsDone();
    }

  } // ConvertToByteScriptAction

  [ScriptNode("Actions/Generic/Convert/Convert To Char", "Converts a value into a char.")]
  internal sealed class ConvertToCharScriptAction : ScriptAction
  {

    [ScriptPort("value", "The value to convert.")]
    private InputPort<IConvertible> value = new InputPort<IConvertible>();

    [ScriptPort("result", "The resulting char value.")]
    private OutputPort<char> result = new OutputPort<char>();

    protected override void OnExecuted()
    {
      IConvertible val = value.GetValue();
      // Integers map to the char with that code, and a string must be exactly one character long.
      // Bool, float, double, decimal and DateTime inputs throw InvalidCastException.
      result.Value = val.ToChar(CultureInfo.InvariantCulture);
      SetAsDone();
    }

  } // ConvertToCharScriptAction

  [ScriptNode("Actions/Generic/Convert/Convert To DateTime", "Converts a value into a date and time.")]
  internal sealed class ConvertToDateTimeScriptAction : ScriptAction
  {

    [ScriptPort("value", "The value to convert.")]
    private InputPort<IConvertible> value = new InputPort<IConvertible>();

    [ScriptPort("result", "The resulting date and time value.")]
    private OutputPort<DateTime> result = new OutputPort<DateTime>();

    protected override void OnExecuted()
    {
      IConvertible val = value.GetValue();
      // Only DateTime values and strings parsed by invariant rules convert. Numeric and bool
      // inputs throw InvalidCastException.
      result.Value = val.ToDateTime(CultureInfo.InvariantCulture);
      SetAsDone();
    }

  } // ConvertToDateTimeScriptAction

  [ScriptNode("Actions/Generic/Convert/Convert To Decimal", "Converts a value into a decimal.")]
  internal sealed class ConvertToDecimalScriptAction : ScriptAction
  {

    [ScriptPort("value", "The value to convert.")]
    private InputPort<IConvertible> value = new InputPort<IConvertible>();

    [ScriptPort("result", "The resulting decimal value.")]
    private OutputPort<decimal> result = new OutputPort<decimal>();

    protected override void OnExecuted()
    {
      IConvertible val = value.GetValue();
      // Float or double inputs outside the decimal range throw OverflowException, as do infinity
      // and NaN.
      result.Value = val.ToDecimal(CultureInfo.InvariantCulture);
      SetAsDone();
    }

  } // ConvertToDecimalScriptAction

  [ScriptNode("Actions/Generic/Convert/Convert To Double", "Converts a value into a a double precision floating-point.")]
  internal sealed class ConvertToDoubleScriptAction : ScriptAction
  {

    [ScriptPort("value", "The value to convert.")]
    private InputPort<IConvertible> value = new InputPort<IConvertible>();

    [ScriptPort("result", "The resulting double precision floating-point value.")]
    private OutputPort<double> result = new OutputPort<double>();

    protected override void OnExecuted()
    {
      IConvertible val = value.GetValue();
      // A DateTime input throws InvalidCastException. Strings must use a period as decimal
      // separator, e.g. "2.75".
      result.Value = val.ToDouble(CultureInfo.InvariantCulture);
      SetAsDone();
    }

  } // ConvertToDoubleScriptAction

  [ScriptNode("Actions/Generic/Convert/Convert To Float", "Converts a value into a a single precision floating-point.")]
  internal sealed class ConvertToFloatScriptAction : ScriptAction
  {

    [ScriptPort("value", "The value to convert.")]
    private InputPort<IConvertible> value = new InputPort<IConvertible>();

    [ScriptPort("result", "The resulting floating-point value.")]
    private OutputPort<float> result = new OutputPort<float>();

    protected override void OnExecuted()
    {
      IConvertible val = value.GetValue();
      // Doubles beyond the float range become infinity rather than throwing, and decimals lose
      // digits past float precision.
      result.Value = val.ToSingle(CultureInfo.InvariantCulture);
      SetAsDone();
    }

  } // ConvertToFloatScriptAction

  [ScriptNode("Actions/Generic/Convert/Convert To Int", "Converts a value into an integer.")]
  internal sealed class ConvertToIntScriptAction : ScriptAction
  {

    [ScriptPort("value", "The value to convert.")]
    private InputPort<IConvertible> value = new InputPort<IConvertible>();

    [ScriptPort("result", "The resulting integer value.")]
    private OutputPort<int> result = new OutputPort<int>();

    protected override void OnExecuted()
    {
      IConvertible val = value.GetValue();
      // Floating inputs round to nearest with halves to even: 2.5 gives 2 and -1.5 gives -2.
      // Results outside the int range throw OverflowException.
      result.Value = val.ToInt32(CultureInfo.InvariantCulture);
      SetAsDone();
    }

  } // ConvertToIntScriptAction

  [ScriptNode("Actions/Generic/Convert/Convert To Long", "Converts a value into a long integer.")]
  internal sealed class ConvertToLongScriptAction : ScriptAction
  {

    [ScriptPort("value", "The value to convert.")]
    private InputPort<IConvertible> value = new InputPort<IConvertible>();

    [ScriptPort("result", "The resulting long integer value.")]
    private OutputPort<long> result = new OutputPort<long>();

    protected override void OnExecuted()
    {
      IConvertible val = value.GetValue();
      // Uses the same half-to-even rounding as the int node, with the long range as the limit
      // before OverflowException.
      result.Value = val.ToInt64(CultureInfo.InvariantCulture);
      SetAsDone();
    }

  } // ConvertToLongScriptAction

  [ScriptNode("Actions/Generic/Convert/Convert To SByte", "Converts a value into an signed byte.")]
  internal sealed class ConvertToSByteScriptAction : ScriptAction
  {

    [ScriptPort("value", "The value to convert.")]
    private InputPort<IConvertible> value = new InputPort<IConvertible>();

    [ScriptPort("result", "The resulting signed byte value.")]
    private OutputPort<sbyte> result = new OutputPort<sbyte>();

    protected override void OnExecuted()
    {
      IConvertible val = value.GetValue();
      // Results must lie in -128 to 127, so 200 throws OverflowException instead of wrapping to a
      // negative value.
      result.Value = val.ToSByte(CultureInfo.InvariantCulture);
      SetAsDone();
    }

  } // ConvertToSByteScriptAction

  [ScriptNode("Actions/Generic/Convert/Convert To Short", "Converts a value into a short integer.")]
  internal sealed class ConvertToShortScriptAction : ScriptAction
  {

    [ScriptPort("value", "The value to convert.")]
    private InputPort<IConvertible> value = new InputPort<IConvertible>();

    [ScriptPort("result", "The resulting short integer value.")]
    private OutputPort<Int16> result = new OutputPort<Int16>();

    protected override void OnExecuted()
    {
      IConvertible val = value.GetValue();
      // Results must lie in -32768 to 32767; anything outside throws OverflowException.
      result.Value = val.ToInt16(CultureInfo.InvariantCulture);
      SetAsDone();
    }

  } // ConvertToShortScriptAction

  [ScriptNode("Actions/Generic/Convert/Convert To String", "Converts a value into a string.")]
  internal sealed class ConvertToStringScriptAction : ScriptAction
  {

    [ScriptPort("value", "The value to convert.")]
    private InputPort<IConvertible> value = new InputPort<IConvertible>();

    [ScriptPort("result", "The resulting string value.")]
    private OutputPort<string> result = new OutputPort<string>();

    protected override void OnExecuted()
    {
      IConvertible val = value.GetValue();
      // Unlike the To String casting node, only IConvertible inputs connect here. Numbers format
      // with the invariant culture, so 1.5 gives "1.5".
      result.Value = val.ToString(CultureInfo.InvariantCulture);
      SetAsDone();
    }

  } // ConvertToStringScriptAction

  [ScriptNode("Actions/Generic/Convert/Convert To UInt", "Converts a value into an unsigned integer.")]
  internal sealed class ConvertToUIntScriptAction : ScriptAction
  {

    [ScriptPort("value", "The value to convert.")]
    private InputPort<IConvertible> value = new InputPort<IConvertible>();

    [ScriptPort("result", "The resulting unsigned integer value.")]
    private OutputPort<uint> result = new OutputPort<uint>();

    protected override void OnExecuted()
    {
      IConvertible val = value.GetValue();
      // Negative inputs throw OverflowException instead of wrapping, so -1 does not become
      // 4294967295.
      result.Value = val.ToUInt32(CultureInfo.InvariantCulture);
      SetAsDone();
    }

  } // ConvertToUIntScriptAction

  [ScriptNode("Actions/Generic/Convert/Convert To ULong", "Converts a value into an unsigned long integer.")]
  internal sealed class ConvertToULongScriptAction : ScriptAction
  {

    [ScriptPort("value", "The value to convert.")]
    private InputPort<IConvertible> value = new InputPort<IConvertible>();

    [ScriptPort("result", "The resulting unsigned long integer value.")]
    private OutputPort<ulong> result = new OutputPort<ulong>();

    protected override void OnExecuted()
    {
      IConvertible val = value.GetValue();
      // Negative inputs, and floating values above the ulong range, throw OverflowException.
      result.Value = val.ToUInt64(CultureInfo.InvariantCulture);
      SetAsDone();
    }

  } // ConvertToULongScriptAction

  [ScriptNode("Actions/Generic/Convert/Convert To UShort", "Converts a value into an unsigned short integer.")]
  internal sealed class ConvertToUShortScriptAction : ScriptAction
  {

    [ScriptPort("value", "The value to convert.")]
    private InputPort<IConvertible> value = new InputPort<IConvertible>();

    [ScriptPort("result", "The resulting unsigned short integer value.")]
    private OutputPort<UInt16> result = new OutputPort<UInt16>();

    protected override void OnExecuted()
    {
      IConvertible val = value.GetValue();
      // Results must lie in 0 to 65535, and a char input maps straight to its code unit.
      result.Value = val.ToUInt16(CultureInfo.InvariantCulture);
      SetAsDone();
    }

  } // ConvertToUShortScriptAction

} // CytaZa
