/*
 * Breaks the nearest enclosing loop. It searches the call stack from the second-to-top entry
 * downward and calls BreakLoop on the first IScriptLoop it finds. If none is found, the node just
 * finishes.
 */
using System;

namespace CytaZa
{
  [ScriptNode("Actions/Generic/Loops/Loop Break", "Breaks out of an ongoing loop.", Flags = ScriptNode.NodeFlags.HiddenInEditor)]
  internal sealed class BreakLoopScriptAction : ScriptAction
  {

    protected override void OnExecuted()
    {
      int stackSize = callstack.StackSize;
      ScriptNode[] scriptStack = callstack.GetStack(true);
      for (int i = stackSize - 2; i >= 0; --i)
      {
        if (scriptStack[i] is IScriptLoop)
        {
          (scriptStack[i] as IScriptLoop).BreakLoop();
          break;
        }
      }
      SetAsDone();
    }

  } // BreakLoopScriptAction

} // CytaZa
