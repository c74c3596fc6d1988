/*
 * Turns an int into a value of an enum type chosen on the node. Editing the node retypes the
 * output to that enum. Execution boxes the int as that enum with Enum.ToObject, or outputs null
 * when no enum type is set.
 */
using System;

namespace CytaZa
{
  [ScriptNode("Actions/Generic/Convert/Integer To Enum", "Converts an integer into an enum.")]
  internal sealed class IntToEnumScriptAction : ScriptAction
  {

    [ScriptPort("input", "The integer input.")]
    private InputPort<int> input = new InputPort<int>();

    [TypeFilter(OnlyEnums = true, AllowArrayTypes = false)]
    [ScriptPort("enumType", "The enum type.")]
    private InputPort<Type> enumType = new InputPort<Type>();

    [ScriptPort("result", "The result integer.")]
    private DynamicOutputPort result = new DynamicOutputPort();

    public IntToEnumScriptAction()
      : base()
    {
      // The type is read in OnModified to retype the output port, so it is kept as a value on the
      // node rather than bound.
      enumType.AllowBindings = false;
    }

    protected override void OnModified()
    {
      Type type = enumType.GetValue();
      if (type != null && type.IsEnum)
      {
        result.ChangeType(type);
      }
      else
      {
        result.ChangeType(typeof(Enum));
      }
    }

    protected override void OnExecuted()
    {
      int integer = input.GetValue();
      Type type = enumType.GetValue();
      if (type != null && type.IsEnum)
      {
        // Enum.ToObject does not check membership: 7 on an enum whose members are 0 and 1 yields
        // an enum value holding 7.
        result.Value = Enum.ToObject(type, integer);
      }
      else
      {
        result.Value = null;
      }
      SetAsDone();
    }

  } // IntToEnumScriptAction

} // CytaZa
