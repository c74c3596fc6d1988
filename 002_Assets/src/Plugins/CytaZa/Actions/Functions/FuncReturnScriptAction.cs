using System;
using System.Collections.Generic;

namespace CytaZa
{
    /// <summary>
    /// The output return of this function.
    /// </summary>
    [ScriptNode(nodePath: "Actions/CytaZa/Functions/Returns/Boolean Return", nodeDesc: "A boolean output return for a function.", AllowInStages = false)]
    sealed internal class FuncBoolReturnScriptAction : FuncReturnScriptAction<bool> { }

    /// <summary>
    /// The output return of this function.
    /// </summary>
    [ScriptNode(nodePath: "Actions/CytaZa/Functions/Returns/Integer Return", nodeDesc: "An integer output return for a function.", AllowInStages = false)]
    sealed internal class FuncIntReturnScriptAction : FuncReturnScriptAction<int> { }

    /// <summary>
    /// The output return of this function.
    /// </summary>
    [ScriptNode(nodePath: "Actions/CytaZa/Functions/Returns/Float Return", nodeDesc: "A float output return for a function.", AllowInStages = false)]
    sealed internal class FuncFloatReturnScriptAction : FuncReturnScriptAction<float> { }

    /// <summary>
    /// The output return of this function.
    /// </summary>
    [ScriptNode(nodePath: "Actions/CytaZa/Functions/Returns/String Return", nodeDesc: "A string output return for a function.", AllowInStages = false)]
    sealed internal class FuncStringReturnScriptAction : FuncReturnScriptAction<string> { }

    /// <summary>
    /// The output return of this function.
    /// </summary>
    [ScriptNode(nodePath: "Actions/CytaZa/Functions/Returns/Vector2 Return", nodeDesc: "A 2D Vector output return for a function.", AllowInStages = false)]
    sealed internal class FuncVec2ReturnScriptAction : FuncReturnScriptAction<UnityEngine.Vector2> { }

    /// <summary>
    /// The output return of this function.
    /// </summary>
    [ScriptNode(nodePath: "Actions/CytaZa/Functions/Returns/Vector3 Return", nodeDesc: "A 3D Vector output return for a function.", AllowInStages = false)]
    sealed internal class FuncVec3ReturnScriptAction : FuncReturnScriptAction<UnityEngine.Vector3> { }

    /// <summary>
    /// The output return of this function.
    /// </summary>
    [ScriptNode(nodePath: "Actions/CytaZa/Functions/Returns/Actor Return", nodeDesc: "An actor output return for a function.", AllowInStages = false)]
    sealed internal class FuncActorReturnScriptAction : FuncReturnScriptAction<ScriptActor> { }

    /// <summary>
    /// The output return of this function.
    /// </summary>
    [ScriptNode(nodePath: "Actions/CytaZa/Functions/Returns/Game Object Return", nodeDesc: "A game object output return for a function.", AllowInStages = false)]
    sealed internal class FuncGameObjReturnScriptAction : FuncReturnScriptAction<UnityEngine.GameObject> { }

    /// <summary>
    /// The output return of this function.
    /// </summary>
    [ScriptNode(nodePath: "Actions/CytaZa/Functions/Returns/Transform Return", nodeDesc: "A transform output return for a function.", AllowInStages = false)]
    sealed internal class FuncTransformReturnScriptAction : FuncReturnScriptAction<UnityEngine.Transform> { }

    /// <summary>
    /// The output return of this function.
    /// </summary>
    [ScriptNode(nodePath: "Actions/CytaZa/Functions/Returns/Object Return", nodeDesc: "A unity object output return for a function.", AllowInStages = false)]
    sealed internal class FuncUnityObjReturnScriptAction : FuncReturnScriptAction<UnityEngine.Object> { }

    /// <summary>
    /// The output return of this function.
    /// </summary>
    [ScriptNode(nodePath: "Actions/CytaZa/Functions/Returns/Raw Return", nodeDesc: "A raw object output return for a function.", AllowInStages = false)]
    sealed internal class FuncRawObjReturnScriptAction : FuncReturnScriptAction<object> { }

    /// <summary>
    /// The output return of this function.
    /// </summary>
    public abstract class FuncReturnScriptAction<T> : FuncReturnScriptAction
    {
        /// <summary>
        /// If this is not an override output.
        /// </summary>
        public override bool IsOriginal
        {
            get
            {
                return overrideOutput == null;
            }
        }

        /// <summary>
        /// Sets the node to be controlled by another return output in the stage (basically copying it).
        /// </summary>
        public override FuncReturnScriptAction OriginalPort
        {
            get
            {
                return overrideOutput != null ? overrideOutput.parentNode as FuncReturnScriptAction : null;
            }
        }

        /// <summary>
        /// The name input of this node.
        /// </summary>
        public override InputPort<string> NameInput { get { return name; } }

        /// <summary>
        /// The description input of this node.
        /// </summary>
        public override InputPort<string> DescInput { get { return desc; } }

        /// <summary>
        /// The return output of this node.
        /// </summary>
        public override OutputPort ReturnOutput { get { return output; } }

        /// <summary>
        /// The visible input ports depends on if we do normal input collection or copy input ports from original node.
        /// </summary>
        public override InputPort[] VisibleInputPorts
        {
            get
            {
                if(overrideDisplayInputs == null) return base.VisibleInputPorts;
                else return overrideDisplayInputs;
            }
        }

        private OutputPort<T> overrideOutput = null;
        private InputPort[] overrideDisplayInputs = null;

        /// <summary>
        /// The name of this parameter.
        /// </summary>
        [StrictString(true, true, false, false, false)]
        [ScriptPort("name", "The name of this return port.")]
        protected InputPort<string> name = new InputPort<string>();

        /// <summary>
        /// The optional description of this parameter.
        /// </summary>
        [ScriptPort("desc", "The description of this return port.")]
        protected InputPort<string> desc = new InputPort<string>();

        /// <summary>
        /// The output value of this function.
        /// </summary>
        [AllowNull]
        [ScriptPort("output", "The output return value for this function.")]
        protected InputPort<T> input = new InputPort<T>();

        /// <summary>
        /// The output port of this node (not visible in Inspector).
        /// </summary>
        [ScriptPort("notdisplayed", "Not displayed.", IsVisible = false)]
        protected OutputPort<T> output = new OutputPort<T>();

        /// <summary>
        /// Constructor.
        /// </summary>
        public FuncReturnScriptAction()
        {
            // Bindings are not allowed for these input values...
            name.AllowBindings = false;
            desc.AllowBindings = false;
        }

        /// <summary>
        /// Sets override output.
        /// </summary>
        /// <param name="output"></param>
        /// <returns></returns>
        protected override bool SetOverrideOutput(OutputPort output)
        {
            if(output != null && output is OutputPort<T>)
            {
                overrideOutput = output as OutputPort<T>;

                // Note: We do this for shared display (to see in inspector), but we still have own instances for value etc....
                InputPort[] vis = base.VisibleInputPorts;
                InputPort[] visGiven = overrideOutput.parentNode.VisibleInputPorts;
                overrideDisplayInputs = new InputPort[visGiven.Length];
                for(int i = 0; i < visGiven.Length; i++)
                {
                    if (i != 1)
                    {
                        overrideDisplayInputs[i] = vis[i];
                    }
                    else
                    {
                        overrideDisplayInputs[i] = visGiven[i].CreateProxy(Stage, this);
                    }
                }

                return true;
            }
            else
            {
                overrideOutput = null;
                overrideDisplayInputs = null;
                return output == null;
            }
        }

        /// <summary>
        /// Setting the output value.
        /// </summary>
        protected override void OnExecuted()
        {
            if(overrideOutput == null)
            {
                output.Value = input.GetValue();
                output.UpdateTunnelValue();
            }
            else
            {
                overrideOutput.Value = input.GetValue();
                overrideOutput.UpdateTunnelValue();
            }

            SetAsDone();
        }

        /// <summary>
        /// Evaluates that we have a name (if we have a fixed output type).
        /// </summary>
        /// <param name="errorParam"></param>
        /// <param name="errorText"></param>
        /// <returns></returns>
        protected override bool EvaluateErrors(out string errorParam, out string errorText)
        {
            if (overrideOutput == null)
            {
                // If not overriden we need name...
                return base.EvaluateErrors(out errorParam, out errorText);
            }
            else
            {
                // Only evaluate input so far...
                if (EvaluateInputErrors(this, GetEvaluationPorts(), out errorParam, out errorText)) return true;
                else
                {
                    errorParam = null;
                    errorText = null;
                    return false;
                }
            }
        }

        /// <summary>
        /// Evaluates that we have an output.
        /// </summary>
        /// <param name="errorParam"></param>
        /// <param name="errorText"></param>
        /// <returns></returns>
        protected override bool EvaluateWarnings(out string errorParam, out string errorText)
        {
            if (overrideOutput == null)
            {
                // If not overriden we need name (and we dont have an output port)...
                return base.EvaluateWarnings(out errorParam, out errorText);
            } 
            else
            {
                // Only evaluate input if overriden...
                if (EvaluateInputWarnings(GetEvaluationPorts(), out errorParam, out errorText)) return true;
                else if (EvaluateTriggers(out errorParam, out errorText)) return true;
                else
                {
                    errorParam = null;
                    errorText = null;
                    return false;
                }
            }
        }

        IEnumerable<InputPort> GetEvaluationPorts()
        {
            yield return name;
            yield return input;
        }
    }
}
