using System;
using System.Reflection;

namespace CytaZa
{
    /// <summary>
    /// Gets a property value given an input object.
    /// </summary>
    [ScriptNode(nodePath: "Actions/Reflection/Get/Reflection Get Property", nodeDesc: "Returns the value of a property through .NET reflection. For advanced users.")]
    sealed internal class ReflectionGetPropertyScriptAction : ScriptAction
    {
        /// <summary>
        /// The BidingFlags we want (Public, Instance, Static, FlattenHierarchy).
        /// </summary>
        const BindingFlags PropertyBindingFlags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;

        /// <summary>
        /// The type to reflect.
        /// </summary>
        [ScriptPort("reflectionType", "The type to reflect.")]
        InputPort<System.Type> reflectionType = new InputPort<System.Type>();

        /// <summary>
        /// The object to get the property from.
        /// </summary>
        [AllowNull]
        [ScriptPort("obj", "The object to get the property from. Not needed for static properties.")]
        DynamicInputPort obj = new DynamicInputPort();

        /// <summary>
        /// The property to get.
        /// </summary>
        [ReflectionPort(ReflectionPortTypes.Property, PropertyBindingFlags, isField: true, isGetter: false)]
        [ScriptPort("property", "The property to get the value from.")]
        InputPort<string> propertyName = new InputPort<string>();

        /// <summary>
        /// The value to get.
        /// </summary>
        [ScriptPort("value", "The resulting field value.")]
        DynamicOutputPort result = new DynamicOutputPort();

        /// <summary>
        /// Cached property.
        /// </summary>
        System.Reflection.PropertyInfo propertyInfo = null;

        /// <summary>
        /// Cached method.
        /// </summary>
        System.Reflection.MethodInfo methodInfo = null;

        /// <summary>
        /// Gets property info.
        /// </summary>
        internal System.Reflection.PropertyInfo PropertyInfo { get { if (propertyInfo == null) GetPropertyInfo(); return propertyInfo; } }

        /// <summary>
        /// Gets method info.
        /// </summary>
        internal System.Reflection.MethodInfo MethodInfo { get { if (methodInfo == null) GetPropertyInfo(); return methodInfo; } }

        /// <summary>
        /// Constructor.
        /// </summary>
        public ReflectionGetPropertyScriptAction()
        {
            // Bindings are not allowed for these input values...
            reflectionType.AllowBindings = false;
            propertyName.AllowBindings = false;
        }

        /// <summary>
        /// If the input port is modified.
        /// </summary>
        protected override void OnModified()
        {
            Type refType = reflectionType.GetValue();

            // Modify type
            if (refType != null)
            {
                obj.ChangeType(refType);
            }
            else
            {
                obj.ChangeType(typeof(object));
            }

            // Get new property info
            GetPropertyInfo();
            if (propertyInfo != null)
            {
                result.ChangeType(propertyInfo.PropertyType);
            }
            else
            {
                result.ChangeType(typeof(object));
            }
        }

        /// <summary>
        /// Stage initialization.
        /// </summary>
        /// <param name="stage"></param>
        protected override void OnInit(bool stage)
        {
            base.OnInit(stage);
            if (stage)
            {
                if (propertyInfo == null)
                {
                    GetPropertyInfo();
                }
            }
        }

        /// <summary>
        /// Gets the property and sets to output value.
        /// </summary>
        protected override void OnExecuted()
        {
            if (methodInfo != null)
            {
                if (methodInfo.IsStatic)
                {
                    result.Value = methodInfo.Invoke(null, null);
                }
                else
                {
                    object objInstance = obj.GetValue();
                    if (objInstance != null)
                    {
                        result.Value = methodInfo.Invoke(objInstance, null);
                    }
                    else
                    {
                        LogError("Object instance is not set!");
                    }
                }
            }

            SetAsDone();
        }

        /// <summary>
        /// Checks if non static property has object instance set.
        /// </summary>
        /// <param name="errorParam"></param>
        /// <param name="errorText"></param>
        /// <returns></returns>
        protected override bool EvaluateErrors(out string errorParam, out string errorText)
        {
            if (base.EvaluateErrors(out errorParam, out errorText))
            {
                return true;
            }

            if ((methodInfo != null) && (!methodInfo.IsStatic))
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
        /// Tries to find the property info given the settings.
        /// </summary>
        private void GetPropertyInfo()
        {
            try
            {
                Type refType = reflectionType.GetValue();
                string actualPropertyName = propertyName.GetValue();
                if ((refType != null) && (!string.IsNullOrEmpty(actualPropertyName)))
                {
                    propertyInfo = refType.GetProperty(actualPropertyName, PropertyBindingFlags);
                    if (propertyInfo != null)
                    {
                        methodInfo = propertyInfo.GetGetMethod();
                        if (methodInfo == null)
                        {
                            LogError(string.Format("Property with name [{0}] was not readable in type [{1}].", actualPropertyName, refType.FullName));
                        }
                    }
                    else
                    {
                        methodInfo = null;
                        LogError(string.Format("Unable to find property with name [{0}] in type [{1}].", actualPropertyName, refType.FullName));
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
                UnityEngine.Debug.LogException(e);
            }
        }
    }
}
