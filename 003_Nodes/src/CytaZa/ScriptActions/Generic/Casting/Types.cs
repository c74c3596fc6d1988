/*
 * Passes the input value to the output only when its runtime type is the chosen type or assignable
 * to it, and null otherwise; changing the node retypes the output to that chosen type.
 */
using System;

namespace CytaZa
{
  //
  // Types
  //

  [ScriptNode("Actions/Generic/Casting/To Type", "Casts anything to a specified type.")]
  internal sealed class CastingTypeScriptAction : ScriptAction
  {

    [ScriptPort("input", "The input.")]
    private InputPort<object> input = new InputPort<object>();

    [ScriptPort("castType", "The type to cast to.")]
    private InputPort<Type> castType = new InputPort<Type>();

    [ScriptPort("output", "The casted output.")]
    private DynamicOutputPort output = new DynamicOutputPort();

    public CastingTypeScriptAction()
      : base()
    {
      castType.AllowBindings = false;
    }

    protected override void OnModified()
    {
      Type ct = castType.GetValue();
      output.ChangeType(ct);
    }

    protected override void OnExecuted()
    {
      object val = input.GetValue();
      Type ct = castType.GetValue();
      if (val != null && ct != null)
      {
        Type t = val.GetType();
        // IsAssignableFrom alone covers the equal and subclass cases and also matches interfaces,
        // so a string input passes for object or IComparable but gives null for int.
        if (t == ct || t.IsSubclassOf(ct) || ct.IsAssignableFrom(t))
        {
          output.Value = val;
        }
        else
        {
          output.Value = null;
        }
      }
      else
      {
        output.Value = null;
      }
      // Marks the node done on every path, including a null result.
      SetAsDone();
    }

  } // CastingTypeScriptAction

} // CytaZa
