/*
 * Walks an array one element at a time as a loop node. Execution reads the array and starts the
 * first step. Each step publishes the current index and element, then fires the iteration trigger.
 * The next step runs only when that trigger's Completed event calls back. That handler is attached
 * in init and removed in deinit. A null or empty array finishes at once. BreakLoop moves the
 * cursor to the end, so the next callback finishes the node.
 */
using System;
using UnityEngine;

namespace CytaZa
{
  //
  // Each
  //

  [ScriptNode("Actions/Generic/Array/Array For Each", "Loops through an array.")]
  internal sealed class ForEachInArray : ArrayScriptAction, IScriptLoop
  {

    [ScriptPort("array", "The array.")]
    private InputPort<System.Array> array = new InputPort<System.Array>();

    [ScriptPort("onIteration", "Triggers on each iteration.")]
    private TriggerPort onIteration = new TriggerPort();

    [ScriptPort("index", "The current iteration index (starting at 0).")]
    private OutputPort<int> index = new OutputPort<int>();

    [ScriptPort("item", "The output item in array.")]
    private DynamicOutputPort item = new DynamicOutputPort();

    private System.Array tmpArray;

    private int currentIndex = 0;

    protected override void OnInit(bool stage)
    {
      if (stage)
      {
        onIteration.Completed += OnNextItem;
      }
      base.OnInit(stage);
    }

    protected override void OnDeinit(bool stage)
    {
      if (stage)
      {
        onIteration.Completed -= OnNextItem;
      }
      base.OnDeinit(stage);
    }

    protected override void OnExecuted()
    {
      tmpArray = array.GetValue();
      if (tmpArray != null && tmpArray.Length != 0)
      {
        currentIndex = 0;
        // The first element is started directly here; every later element starts from the
        // trigger's Completed event.
        OnNextItem(onIteration);
      }
      else
      {
        SetAsDone();
      }
    }

    private void OnNextItem(TriggerPort trigger)
    {
      if (currentIndex < tmpArray.Length)
      {
        index.Value = currentIndex;
        // Post-increment: for a 3-element array, index 0 is output and the cursor becomes 1; after
        // the third element the cursor is 3, so the next call finishes.
        item.Value = tmpArray.GetValue(currentIndex++);
        onIteration.Trigger(CurrentExecutor);
      }
      else
      {
        SetAsDone();
      }
    }

    public void BreakLoop()
    {
      currentIndex = tmpArray == null ? 0 : tmpArray.Length;
    }

  } // ForEachInArray

} // CytaZa
