using System;
using System.Reflection;

namespace CytaZa
{
    /// <summary>
    /// Gets a field value given an input object.
    /// </summary>
    [ScriptNode(nodePath: "Actions/Reflection/Get/Reflection Get Field", nodeDesc: "Returns the value of a field through .NET reflection. For advanced users.")]
    sealed internal class ReflectionGetFieldScriptAction : ScriptAction
    {
        /// <summary>
        /// The BidingFlags we want (Public, Instance, Static, FlattenHierarchy).
        /// </summary>
        const BindingFlags FieldBindingFlags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;

        /// <summary>
        /// The type to reflect.
        /// </summary>
        [ScriptPort("reflectionType", "The type to reflect.")]
        InputPort<System.Type> reflectionType = new InputPort<System.Type>();

        /// <summary>
        /// The object to get the field from.
        /// </summary>
        [AllowNull]
        [ScriptPort("obj", "The object to get the field from. Not needed for static fields.")]
        DynamicInputPort obj = new DynamicInputPort();

        /// <summary>
        /// The field to get.
        /// </summary>
        [ReflectionPort(ReflectionPortTypes.Field, FieldBindingFlags, isField: true, isGetter: false)]
        [ScriptPort("field", "The field to get the value from.")]
        InputPort<string> fieldName = new InputPort<string>();

        /// <summary>
        /// The resulting value.
        /// </summary>
        [ScriptPort("value", "The resulting field value.")]
        DynamicOutputPort result = new DynamicOutputPort();

        /// <summary>
        /// Cached field.
        /// </summary>
        System.Reflection.FieldInfo fieldInfo = null;

        /// <summary>
        /// Gets field info.
        /// </summary>
        internal System.Reflection.FieldInfo FieldInfo { get { if (fieldInfo == null) GetFieldInfo(); return fieldInfo; } }

        /// <summary>
        /// Constructor.
        /// </summary>
        public ReflectionGetFieldScriptAction()
        {
            // Bindings are not allowed for these input values...
            reflectionType.AllowBindings = false;
            fieldName.AllowBindings = false;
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

            // Get new field info
            GetFieldInfo();
            if(fieldInfo != null)
            {
                result.ChangeType(fieldInfo.FieldType);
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
            if(stage)
            {
                if(fieldInfo == null)
                {
                    GetFieldInfo();
                }
            }
        }

        /// <summary>
        /// Executes and assigns the value.
        /// </summary>
        protected override void OnExecuted()
        {
            if (fieldInfo != null)
            {
                if (fieldInfo.IsStatic)
                {
                    result.Value = fieldInfo.GetValue(null);
                }
                else
                {
                    object objInstance = obj.GetValue();
                    if (objInstance != null)
                    {
                        result.Value = fieldInfo.GetValue(objInstance);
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
        /// Checks if non static field has object instance set.
        /// </summary>
        /// <param name="errorParam"></param>
        /// <param name="errorText"></param>
        /// <returns></returns>
        protected override bool EvaluateErrors(out string errorParam, out string errorText)
        {
            if(base.EvaluateErrors(out errorParam, out errorText))
            {
                return true;
            }

            if((fieldInfo != null) && (!fieldInfo.IsStatic))
            {
                if(!obj.IsSet())
                {
                    errorParam = "obj";
                    errorText = "The object instance must be set for instance (non-static) fields.";
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Tries to find the field info given the settings.
        /// </summary>
        private void GetFieldInfo()
        {
            try
            {
                Type refType = reflectionType.GetValue();
                string actualFieldName = fieldName.GetValue();
                if ((refType != null) && (!string.IsNullOrEmpty(actualFieldName)))
                {
                    fieldInfo = refType.GetField(actualFieldName, FieldBindingFlags);
                    if (fieldInfo == null)
                    {
                        LogError(string.Format("Unable to find field with name [{0}] in type [{1}].", actualFieldName, refType.FullName));
                    }
                }
                else
                {
                    fieldInfo = null;
                }
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
        }
    }
}
