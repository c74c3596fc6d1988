/*
 * Node action that calls a method, chosen by type and declaration string, through .NET reflection
 * and exposes its parameters and results as dynamic ports. When the type or method input changes,
 * OnModified resolves the MethodInfo through GetMethodInfo and then resets the ports.
 * GetMethodInfo splits the parameters into inputs (every non-out parameter) and outputs (every out
 * or ref parameter) and keeps an index map between them. GatherExtraInputPorts and
 * GatherExtraOutputPorts build one dynamic port per entry from those arrays. OnExecuted fills a
 * shared argument array from the input ports and invokes the method on the obj input or
 * statically. HandleReturns then copies the return value and the written-back out/ref slots to the
 * output ports.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Reflection/Reflection Call Method", "Calls a method through .NET reflection. For advanced users.", Flags = ScriptNode.NodeFlags.AnyError)]
    public class ReflectionCallMethodScriptAction : ScriptAction
    {
        /// <summary>
        /// Covers public instance and static members, including public statics inherited from base
        /// types through FlattenHierarchy.
        /// </summary>
        const BindingFlags MethodBindingFlags = (BindingFlags)(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy);

        /// <summary>
        /// Type seen on the last OnModified call. A change to it forces the method to be looked up
        /// again.
        /// </summary>
        Type lastType;
        /// <summary>
        /// Resolved method, already closed over its type arguments when generic arguments were
        /// parsed. It is null when the type or name is missing or the lookup failed.
        /// </summary>
        MethodInfo methodInfo;
        /// <summary>
        /// Every parameter in declaration order. Its length sets the size of paramArray.
        /// </summary>
        ParameterInfo[] allParameterInfos;
        /// <summary>
        /// Parameters that get an input port, which means every non-out one. A ref parameter
        /// therefore appears here as well as in returnInfos.
        /// </summary>
        ParameterInfo[] parameterInfos;
        /// <summary>
        /// Parameters that get an output port, which means every out or by-reference parameter.
        /// </summary>
        ParameterInfo[] returnInfos;
        /// <summary>
        /// For each entry in returnInfos, its index into allParameterInfos and therefore into
        /// paramArray. For M(int a, ref int b, out int c) this is [1, 2].
        /// </summary>
        int[] methodReturnIndices;

        /// <summary>
        /// Argument array reused across executions. MethodInfo.Invoke writes out and ref results
        /// back into it.
        /// </summary>
        object[] paramArray;
        /// <summary>
        /// Input ports parallel to parameterInfos, created in GatherExtraInputPorts.
        /// </summary>
        DynamicInputPort[] methodParams;
        /// <summary>
        /// Output ports parallel to returnInfos, created in GatherExtraOutputPorts.
        /// </summary>
        DynamicOutputPort[] methodReturns;
        /// <summary>
        /// Output port for the method's own return value.
        /// </summary>
        DynamicOutputPort methodMainReturn;

        /// <summary>
        /// The type to reflect.
        /// </summary>
        [ScriptPort("reflectionType", "The type to reflect.")]
        private readonly InputPort<Type> reflectionType = new InputPort<Type>();

        /// <summary>
        /// The object to reflect.
        /// </summary>
        [AllowNull]
        [ScriptPort("obj", "The object to get the method from. Not needed for static methods.")]
        private readonly DynamicInputPort obj = new DynamicInputPort();

        /// <summary>
        /// The method to call.
        /// </summary>
        [ReflectionPort(ReflectionPortTypes.Method, MethodBindingFlags, true, false)]
        [ScriptPort("method", "The method to call.")]
        private readonly InputPort<string> methodName = new InputPort<string>();

        /// <summary>
        /// The type and method inputs have bindings turned off. Both are read directly in
        /// OnModified, OnInit and GetMethodInfo to resolve the method.
        /// </summary>
        public ReflectionCallMethodScriptAction()
        {
            reflectionType.AllowBindings = false;
            methodName.AllowBindings = false;
        }

        /// <summary>
        /// Called when the node is being disposed.
        /// </summary>
        protected override void OnDisposing()
        {
            // Drops the references to the dynamic ports and the cached reflection data before the
            // base disposal runs.
            if (methodParams != null)
            {
                methodParams = null;
            }

            if (methodReturns != null)
            {
                methodReturns = null;
            }

            methodMainReturn = null;
            methodInfo = null;
            allParameterInfos = null;
            parameterInfos = null;
            returnInfos = null;
            methodReturnIndices = null;

            base.OnDisposing();
        }

        /// <summary>
        /// Gathers extra (dynamic) input ports.
        /// </summary>
        /// <returns>An array of positions and input ports to add.</returns>
        protected override ExtraInputPort[] GatherExtraInputPorts()
        {
            // Any earlier port array is discarded, and a fresh set is built from parameterInfos on
            // each call.
            if (methodParams != null)
            {
                methodParams = null;
            }

            // Without a resolved method there are no extra input ports, and null is returned.
            if (methodInfo != null && parameterInfos != null)
            {
                int ip = parameterInfos.Length;
                ExtraInputPort[] extraPorts = new ExtraInputPort[ip];
                methodParams = new DynamicInputPort[parameterInfos.Length];

                for (int i = 0; i < methodParams.Length; i++)
                {
                    // The identifier is built from the parameter name, for example param-count.
                    // GetSafeDisplayName keeps the port's name from clashing with the fixed ports.
                    string parameterIdentifier = string.Format("param-{0}", parameterInfos[i].Name);

                    DynamicInputPort methodParamNew = new DynamicInputPort();
                    methodParamNew.ChangeType(parameterInfos[i].ParameterType);

                    methodParams[i] = methodParamNew;
                    // Descriptions number parameters from 1 in input-port order, and out
                    // parameters are skipped. For M(int a, out int b, int c), port c is Parameter
                    // #2.
                    extraPorts[i] = new ExtraInputPort(methodParamNew, GetSafeDisplayName(parameterInfos[i].Name), string.Format("Parameter #{0}: {1}", i + 1, parameterInfos[i].Name), parameterIdentifier);
                }

                return extraPorts;
            }

            return null;
        }

        /// <summary>
        /// Gathers extra (dynamic) output ports.
        /// </summary>
        /// <returns>An array of positions and output ports to add.</returns>
        protected override ExtraOutputPort[] GatherExtraOutputPorts()
        {
            if (methodReturns != null)
            {
                methodReturns = null;
            }

            if (methodInfo != null && returnInfos != null)
            {
                // The method's return parameter gets its own port ahead of the out/ref ports, so
                // the array is one longer. With two out/ref parameters it holds 3 ports.
                ParameterInfo methodMainReturnInfo = methodInfo.ReturnParameter;
                int paramLength = returnInfos.Length + ((methodMainReturnInfo != null) ? 1 : 0);
                ExtraOutputPort[] extraPorts = new ExtraOutputPort[paramLength];
                methodReturns = new DynamicOutputPort[returnInfos.Length];

                // Add the port for the method's main return value first.
                if (methodMainReturnInfo != null)
                {
                    DynamicOutputPort outputPortResult = new DynamicOutputPort();
                    outputPortResult.ChangeType(methodMainReturnInfo.ParameterType);
                    methodMainReturn = outputPortResult;

                    extraPorts[0] = new ExtraOutputPort(outputPortResult, "return", "Main Return Value", "result");
                }

                // Shifts the out/ref ports past slot 0 when the main return port is present, so
                // returnInfos[0] goes to extraPorts[1].
                int offset = (methodMainReturnInfo != null) ? 1 : 0;

                for (int i = 0; i < methodReturns.Length; i++)
                {
                    // The identifier is return-<name>, for example return-b. This keeps it
                    // distinct from the param- identifier that a ref parameter also gets on the
                    // input side.
                    string parameterIdentifier = string.Format("return-{0}", returnInfos[i].Name);

                    DynamicOutputPort methodReturnNew = new DynamicOutputPort();
                    methodReturnNew.ChangeType(returnInfos[i].ParameterType);

                    methodReturns[i] = methodReturnNew;
                    extraPorts[offset + i] = new ExtraOutputPort(methodReturnNew, GetSafeDisplayName(returnInfos[i].Name), string.Format("Return #{0}: {1}", i + 1, returnInfos[i].Name), parameterIdentifier);
                }

                return extraPorts;
            }

            return null;
        }

        /// <summary>
        /// Called when a port has been modified in this node.
        /// </summary>
        protected override void OnModified()
        {
            Type type = reflectionType.GetValue();
            string methodFullName = methodName.GetValue();
            bool refresh = false;

            // A new type retypes the obj port to match and forces a fresh lookup even if the
            // method string is unchanged. A null type falls back to object.
            if (lastType != type)
            {
                lastType = type;
                refresh = true;

                if (type != null)
                {
                    obj.ChangeType(type);
                }
                else
                {
                    obj.ChangeType(typeof(object));
                }
            }

            // The method is looked up again when none is resolved, when the type changed, or when
            // the declaration string no longer matches the current MethodInfo's declaration.
            if (methodInfo == null || refresh || !string.Equals(ReflectionHelper.GetMethodDeclaration(methodInfo), methodFullName))
            {
                GetMethodInfo();

                if (methodInfo != null)
                {
                    ResetPorts();
                }
                else
                {
                    // With no method, the dynamic port arrays are cleared before the ports are
                    // reset, so nothing keeps pointing at the old method's ports.
                    methodParams = null;
                    methodReturns = null;
                    methodMainReturn = null;

                    ResetPorts();
                }
            }
        }

        /// <summary>
        /// Called when the node is initialized.
        /// </summary>
        /// <param name="stage">If true, this is the first stage of initialization, els it's the second stage.</param>
        protected override void OnInit(bool stage)
        {
            base.OnInit(stage);

            // On the first init stage the method is resolved from the stored inputs if OnModified
            // has not already done so.
            if (stage && methodInfo == null)
            {
                GetMethodInfo();
            }
        }

        /// <summary>
        /// Called when the node is executed.
        /// </summary>
        protected override void OnExecuted()
        {
            if (methodInfo != null)
            {
                // The array is reallocated only when the method's parameter count differs from the
                // array kept from the last run.
                if (paramArray == null || paramArray.Length != allParameterInfos.Length)
                {
                    paramArray = new object[allParameterInfos.Length];
                }

                int offset = 0;

                // offset walks methodParams, which holds only non-out parameters, while i walks
                // every parameter. For M(int a, out int b, int c), slot 0 takes methodParams[0],
                // slot 1 is null and slot 2 takes methodParams[1].
                for (int i = 0; i < allParameterInfos.Length; i++)
                {
                    bool isOut = allParameterInfos[i].IsOut;

                    if (!isOut)
                    {
                        paramArray[i] = methodParams[offset++].GetValue();
                    }
                    else
                    {
                        paramArray[i] = null;
                    }
                }

                // Static methods are invoked with a null target. Instance methods need the obj
                // input; without it an error is logged and nothing is invoked.
                if (methodInfo.IsStatic)
                {
                    object mainValue = methodInfo.Invoke(null, paramArray);
                    HandleReturns(mainValue);
                }
                else
                {
                    object objInstance = obj.GetValue();

                    if (objInstance != null)
                    {
                        object mainValue = methodInfo.Invoke(objInstance, paramArray);
                        HandleReturns(mainValue);
                    }
                    else
                    {
                        LogError("Object instance is not set!");
                    }
                }
            }

            // Reached whether or not the method was called.
            SetAsDone();
        }

        /// <summary>
        /// Copies the results to the output ports after Invoke. The return value goes to the main
        /// return port, then each out/ref slot of paramArray goes to its port through
        /// methodReturnIndices. With the mapping [1, 2], methodReturns[0] gets paramArray[1] and
        /// methodReturns[1] gets paramArray[2].
        /// </summary>
        private void HandleReturns(object mainReturn)
        {
            if (methodMainReturn != null)
            {
                methodMainReturn.Value = mainReturn;
            }

            if (parameterInfos != null && paramArray != null)
            {
                for (int i = 0; i < methodReturns.Length; i++)
                {
                    int reference = methodReturnIndices[i];
                    methodReturns[i].Value = paramArray[reference];
                }
            }
        }

        /// <summary>
        /// Evaluates any script errors in this node.
        /// The first error (if any) will be logged in the node's Log.
        /// </summary>
        /// <param name="errorParam">The offending port identifier, if any.</param>
        /// <param name="errorText">The error text</param>
        /// <returns>True, if there are errors in the node. Otherwise, false.</returns>
        protected override bool EvaluateErrors(out string errorParam, out string errorText)
        {
            if (base.EvaluateErrors(out errorParam, out errorText))
            {
                return true;
            }

            // Instance methods report an error on the obj port while it is unset; static methods
            // do not need it.
            if (methodInfo != null && !methodInfo.IsStatic)
            {
                if (!obj.IsSet())
                {
                    errorParam = "obj";
                    errorText = "The object instance must be set for instance (non-static) methods.";

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Resolves methodInfo from the type and method inputs and fills the parameter arrays. A
        /// missing type, an empty name, a failed lookup or any exception leaves methodInfo and
        /// every parameter array null. A failed lookup also logs an error.
        /// </summary>
        private void GetMethodInfo()
        {
            try
            {
                Type type = reflectionType.GetValue();
                string methodFullName = methodName.GetValue();

                if (type != null && !string.IsNullOrEmpty(methodFullName))
                {
                    // These locals hold the parsed parameter types and generic type arguments.
                    // This methodParams hides the port-array field of the same name.
                    Type[] methodParams;
                    Type[] typeParams;
                    methodFullName = ReflectionHelper.GetMethodNameAndTypes(methodFullName, false, out methodParams, out typeParams);

                    // With parameter types, the lookup matches one overload exactly. By name
                    // alone, Type.GetMethod throws AmbiguousMatchException for overloaded names,
                    // and the catch below turns that into a cleared state.
                    if (methodParams != null)
                    {
                        methodInfo = type.GetMethod(methodFullName, MethodBindingFlags, null, methodParams, null);
                    }
                    else
                    {
                        methodInfo = type.GetMethod(methodFullName, MethodBindingFlags);
                    }

                    if (methodInfo != null)
                    {
                        // A generic definition is closed with the parsed type arguments; without
                        // them it stays open.
                        if (methodInfo.IsGenericMethodDefinition && typeParams != null)
                        {
                            methodInfo = methodInfo.MakeGenericMethod(typeParams);
                        }

                        GetParametersAndReturns(methodInfo);
                    }
                    else
                    {
                        allParameterInfos = null;
                        parameterInfos = null;
                        returnInfos = null;
                        methodReturnIndices = null;
                        LogError(string.Format("Unable to find method with name [{0}] in type [{1}].", methodFullName, type.FullName));
                    }
                }
                else
                {
                    methodInfo = null;
                    allParameterInfos = null;
                    parameterInfos = null;
                    returnInfos = null;
                    methodReturnIndices = null;
                }
            }
            catch (Exception e)
            {
                methodInfo = null;
                allParameterInfos = null;
                parameterInfos = null;
                returnInfos = null;
                methodReturnIndices = null;

                Debug.LogException(e);
            }
        }

        /// <summary>
        /// Splits the parameters into input and output lists. An out parameter becomes an output
        /// only, while a ref parameter is by-reference but not out, so it becomes both. For (int a,
        /// ref int b, out int c) this gives inputs [a, b], outputs [b, c] and mapping [1, 2].
        /// </summary>
        private void GetParametersAndReturns(MethodInfo methodInfo)
        {
            ParameterInfo[] infos = methodInfo.GetParameters();
            allParameterInfos = infos;

            if (infos != null)
            {
                List<ParameterInfo> parameters = new List<ParameterInfo>();
                List<ParameterInfo> returns = new List<ParameterInfo>();
                List<int> mapping = new List<int>();

                for (int i = 0; i < infos.Length; i++)
                {
                    bool isOut = infos[i].IsOut;
                    bool isRef = infos[i].ParameterType.IsByRef;

                    if (!isOut)
                    {
                        parameters.Add(infos[i]);
                    }

                    if (isOut || isRef)
                    {
                        returns.Add(infos[i]);
                        mapping.Add(i);
                    }
                }

                parameterInfos = parameters.ToArray();
                returnInfos = returns.ToArray();
                methodReturnIndices = mapping.ToArray();
            }
            else
            {
                parameterInfos = null;
                returnInfos = null;
                methodReturnIndices = null;
            }
        }

        /// <summary>
        /// Appends -2 to a parameter that shares its name with one of the fixed ports
        /// reflectionType, obj or method. Any other name is returned unchanged.
        /// </summary>
        private string GetSafeDisplayName(string displayName)
        {
            if (string.Equals(displayName, "reflectionType"))
            {
                return "reflectionType-2";
            }
            else if (string.Equals(displayName, "obj"))
            {
                return "obj-2";
            }
            else if (string.Equals(displayName, "method"))
            {
                return "method-2";
            }
            else
            {
                return displayName;
            }
        }
    }
}
