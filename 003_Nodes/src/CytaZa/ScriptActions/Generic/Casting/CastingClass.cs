/*
 * Generic base node that reads an input of type A and outputs it converted to B with 'as'. A null
 * input, or one that is not a B, yields null instead of throwing.
 */
namespace CytaZa
{
  //
  // CastingClassScriptActions
  //

  public abstract class CastingClassScriptActions<A, B> : ScriptAction
    where A : class where B : class, A
  {

    [ScriptPort("input", "The input.")]
    private InputPort<A> input = new InputPort<A>();

    [ScriptPort("output", "The casted output.")]
    private OutputPort<B> output = new OutputPort<B>();

    protected override void OnExecuted()
    {
      A a = input.GetValue();
      output.Value = a as B;
      SetAsDone();
    }

  } // CastingClassScriptActions

} // CytaZa
