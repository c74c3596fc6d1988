/*
 * Node action that assigns a value to a public property through .NET reflection, calling its
 * setter on the obj input or statically. OnModified, and the first init stage when nothing is
 * resolved yet, find the PropertyInfo and its public setter through GetPropertyInfo. OnModified
 * also retypes obj and output to the reflected type and retypes the value input to the property's
 * type. OnExecuted invokes the setter with a one-element argument array and passes the target
 * object on as output.
 */
using System;
using System.Reflection;
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Reflection/Set/Reflection Set Property", "Sets the value of a property through .NET reflection. For advanced users.")]
    public sealed class ReflectionSetPropertyScriptAction : ScriptAction
    {
        /// <summary>
        /// Covers public instance and static members, including public statics inherited from base
        /// types through FlattenHierarchy.
        /// </summary>
        const BindingFlags PropertyBindingFlags = (BindingFlags)(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy);

        /// <summary>
        /// Looked-up property. It is null when the type or name is missing or no such property
        /// exists.
        /// </summary>
        PropertyInfo propertyInfo;
        /// <summary>
        /// Public setter of propertyInfo. Execution and the error check go through this field, so a
        /// read-only property behaves like a missing one.
        /// </summary>
        MethodInfo methodInfo;
        /// <summary>
        /// Single-slot argument array reused for each setter call.
        /// </summary>
        object[] paramArray = new object[1];

        /// <summary>
        /// The type to reflect.
        /// </summary>
        [ScriptPort("reflectionType", "The type to reflect.")]
        private readonly InputPort<Type> reflectionType = new InputPort<Type>();

        /// <summary>
        /// The object to reflect.
        /// </summary>
        [AllowNull]
        [ScriptPort("obj", "The object to set the property for. Not needed for static properties.")]
        private readonly DynamicInputPort obj = new DynamicInputPort();

        /// <summary>
        /// The property to set.
        /// </summary>
        [ReflectionPort(ReflectionPortTypes.Property, PropertyBindingFlags, false, true)]
        [ScriptPort("property", "The property to set the value for.")]
        private readonly InputPort<string> propertyName = new InputPort<string>();

        /// <summary>
        /// The value to set.
        /// </summary>
        [AllowNull]
        [ScriptPort("value", "The value to set to the property.")]
        private readonly DynamicInputPort input = new DynamicInputPort();

        /// <summary>
        /// The resulting value.
        /// </summary>
        [ScriptPort("output", "The output object, only useful when modifying value types.")]
        private readonly DynamicOutputPort result = new DynamicOutputPort();

        public ReflectionSetPropertyScriptAction()
        {
            reflectionType.AllowBindings = false;
            propertyName.AllowBindings = false;
        }

        /// <summary>
        /// Called when a port has been modified in this node.
        /// </summary>
        protected override void OnModified()
        {
            Type type = reflectionType.GetValue();

            // Both obj and output follow the reflected type and fall back to object when no type
            // is set.
            if (type != null)
            {
                obj.ChangeType(type);
                result.ChangeType(type);
            }
            else
            {
                obj.ChangeType(typeof(object));
                result.ChangeType(typeof(object));
            }

            GetPropertyInfo();

            // The value input takes the property's type, or object when no property is resolved.
            if (propertyInfo != null)
            {
                input.ChangeType(propertyInfo.PropertyType);
            }
            else
            {
                input.ChangeType(typeof(object));
            }
        }

        /// <summary>
        /// Called when the node is initialized.
        /// </summary>
        /// <param name="stage">If true, this is the first stage of initialization, els it's the second stage.</param>
        protected override void OnInit(bool stage)
        {
            base.OnInit(stage);

            // Resolves the property on the first init stage when OnModified has not done so yet.
            if (stage && propertyInfo == null)
            {
                GetPropertyInfo();
            }
        }

        /// <summary>
        /// Called when the node is executed.
        /// </summary>
        protected override void OnExecuted()
        {
            // The check is on the setter rather than the property, so a read-only or missing
            // property sets nothing and outputs null.
            if (methodInfo != null)
            {
                object value = input.GetValue();

                if (methodInfo.IsStatic)
                {
                    paramArray[0] = value;
                    methodInfo.Invoke(null, paramArray);
                    result.Value = null;
                }
                else
                {
                    object objInstance = obj.GetValue();

                    if (objInstance != null)
                    {
                        paramArray[0] = value;
                        methodInfo.Invoke(objInstance, paramArray);
                        // Passes on the same object the setter ran on. For a boxed value type,
                        // this is how the changed copy reaches later nodes.
                        result.Value = objInstance;
                    }
                    else
                    {
                        // With no instance, nothing is set, the output is null and an error is
                        // logged.
                        result.Value = null;
                        LogError("Object instance is not set!");
                    }
                }
            }
            else
            {
                result.Value = null;
            }

            SetAsDone();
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

            // Only instance setters need obj. A static setter or an unresolved property reports no
            // error here.
            if (methodInfo != null && !methodInfo.IsStatic)
            {
                if (!obj.IsSet())
                {
                    errorParam = "obj";
                    errorText = "The object instance must be set for instance (non-static) properties.";

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Looks up the property and then its public setter. GetSetMethod() with no arguments skips
        /// non-public setters, so a property with a private setter is logged as not writable.
        /// </summary>
        private void GetPropertyInfo()
        {
            try
            {
                Type type = reflectionType.GetValue();
                string propertyNameText = propertyName.GetValue();

                // A missing type or an empty name clears both fields without logging.
                if (type != null && !string.IsNullOrEmpty(propertyNameText))
                {
                    propertyInfo = type.GetProperty(propertyNameText, PropertyBindingFlags);

                    if (propertyInfo != null)
                    {
                        methodInfo = propertyInfo.GetSetMethod();

                        if (methodInfo == null)
                        {
                            LogError(string.Format("Property with name [{0}] was not writable in type [{1}].", propertyNameText, type.FullName));
                        }
                    }
                    else
                    {
                        methodInfo = null;
                        LogError(string.Format("Unable to find property with name [{0}] in type [{1}].", propertyNameText, type.FullName));
                    }
                }
                else
                {
                    propertyInfo = null;
                    methodInfo = null;
                }
            }
            catch (Exception e)
            {
                // Type.GetProperty can throw, for example AmbiguousMatchException when several
                // properties share the name, and the exception is logged here.
                Debug.LogException(e);
            }
        }
    }
}
