/*
 * Holds a constant enum value set on the node. Editing retypes both the input and the output to
 * the chosen enum type, or to the Enum base type when none is chosen. Execution copies the input
 * value to the output unchanged.
 */
using System;
using System.Linq;

namespace CytaZa
{
  [ScriptNode("Actions/Generic/Enum/Enum Get Value", "Returns a value from an enumeration.")]
  internal sealed class EnumGetScriptAction : ScriptAction
  {

    [TypeFilter(OnlyEnums = true)]
    [ScriptPort("enumType", "The type of the enumeration.")]
    private InputPort<Type> enumType = new InputPort<Type>();

    [ScriptPort("input", "The enumeration input.")]
    private DynamicInputPort input = new DynamicInputPort();

    [ScriptPort("result", "The enumeration result.")]
    private DynamicOutputPort result = new DynamicOutputPort();

    public EnumGetScriptAction()
      : base()
    {
      enumType.AllowBindings = false;
      // Both the type and the value are fixed on the node, since OnModified retypes the ports from
      // them.
      input.AllowBindings = false;
    }

    protected override void OnModified()
    {
      Type type = enumType.GetValue();
      if (type != null && type.IsEnum)
      {
        input.ChangeType(type);
        result.ChangeType(type);
      }
      else
      {
        input.ChangeType(typeof(Enum));
        result.ChangeType(typeof(Enum));
      }
    }

    protected override void OnExecuted()
    {
      result.Value = input.GetValue();
      SetAsDone();
    }

  } // EnumGetScriptAction

} // CytaZa
