/*
 * Branch node that evaluates a define expression once and caches the result. The first execution
 * evaluates the expression and branches on it. Every later execution branches on the cached value.
 * Error checking evaluates the expression separately to flag an invalid one on the expression
 * port.
 */
using UnityEngine;

namespace CytaZa
{
  //
  // EvaluateDefineScriptAction
  //

  [ScriptNode("Actions/Generic/Defines/Evaluate Define", "Evaluates a define expression and branches there after.")]
  internal sealed class EvaluateDefineScriptAction : BranchScriptAction
  {

    [ScriptPort("expression", "The define expression string.")]
    private InputPort<string> expression = new InputPort<string>();
    private bool hasEvaluated = false;
    private bool lastResult = false;

    public EvaluateDefineScriptAction()
      : base()
    {
      expression.AllowBindings = false;
    }

    protected override void OnExecuted()
    {
      string expr = expression.GetValue();
      if (hasEvaluated == false)
      {
        hasEvaluated = true;
        // This runs only on the first execution, so later changes to the expression's value do not
        // change this instance's branch.
        bool result = ScriptDefines.EvaluteExpression(expr);
        lastResult = result;
        if (result == true)
        {
          ExecuteOnTrue();
        }
        else
        {
          ExecuteOnFalse();
        }
      }
      else
      {
        if (lastResult == true)
        {
          ExecuteOnTrue();
        }
        else
        {
          ExecuteOnFalse();
        }
      }
    }

    protected override bool EvaluateErrors(out string errorParam, out string errorText)
    {
      bool err = base.EvaluateErrors(out errorParam, out errorText);
      if (err == true)
      {
        return true;
      }
      bool isErrorInExpr = false;
      // The boolean result is discarded; only the error flag out-parameter is checked here.
      ScriptDefines.EvaluteExpression(expression.GetValue(), false, out isErrorInExpr);
      if (isErrorInExpr == true)
      {
        errorParam = "expression";
        errorText = "The expression is invalid. Please correct it or it will forever result as a false.";
        return true;
      }
      return false;
    }

  } // EvaluateDefineScriptAction

} // CytaZa
