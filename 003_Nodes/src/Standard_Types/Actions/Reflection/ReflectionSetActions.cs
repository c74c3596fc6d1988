using System;
using System.Reflection;
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Reflection/Set/Reflection Set Field", "Sets the value of a field through .NET reflection. For advanced users.")]
    public sealed class ReflectionSetFieldScriptAction : ScriptAction
    {
        const BindingFlags FieldBindingFlags = (BindingFlags)(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy);

        FieldInfo fieldInfo;

        /// <summary>
        /// The type to reflect.
        /// </summary>
        [ScriptPort("reflectionType", "The type to reflect.")]
        private readonly InputPort<Type> reflectionType = new InputPort<Type>();

        /// <summary>
        /// The reflected object.
        /// </summary>
        [AllowNull]
        [ScriptPort("obj", "The object to set the field for. Not needed for static fields.")]
        private readonly DynamicInputPort obj = new DynamicInputPort();

        /// <summary>
        /// The field to set.
        /// </summary>
        [ReflectionPort(ReflectionPortTypes.Field, FieldBindingFlags, false, true)]
        [ScriptPort("field", "The field to get the value from.")]
        private readonly InputPort<string> fieldName = new InputPort<string>();

        /// <summary>
        /// The value to set.
        /// </summary>
        [AllowNull]
        [ScriptPort("value", "The value to set to the field.")]
        private readonly DynamicInputPort input = new DynamicInputPort();

        /// <summary>
        /// The resulting value.
        /// </summary>
        [ScriptPort("output", "The output object, only useful when modifying value types.")]
        private readonly DynamicOutputPort result = new DynamicOutputPort();

        public ReflectionSetFieldScriptAction()
        {
            reflectionType.AllowBindings = false;
            fieldName.AllowBindings = false;
        }

        /// <summary>
        /// Called when a port has been modified in this node.
        /// </summary>
        protected override void OnModified()
        {
            Type type = reflectionType.GetValue();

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

            GetFieldInfo();

            if (fieldInfo != null)
            {
                input.ChangeType(fieldInfo.FieldType);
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

            if (stage && fieldInfo == null)
            {
                GetFieldInfo();
            }
        }

        /// <summary>
        /// Called when the node is executed.
        /// </summary>
        protected override void OnExecuted()
        {
            if (fieldInfo != null)
            {
                object value = input.GetValue();

                if (fieldInfo.IsStatic)
                {
                    fieldInfo.SetValue(null, value);
                    result.Value = null;
                }
                else
                {
                    object objInstance = obj.GetValue();

                    if (objInstance != null)
                    {
                        fieldInfo.SetValue(objInstance, value);
                        result.Value = objInstance;
                    }
                    else
                    {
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

            if (fieldInfo != null && !fieldInfo.IsStatic)
            {
                if (!obj.IsSet())
                {
                    errorParam = "obj";
                    errorText = "The object instance must be set for instance (non-static) fields.";

                    return true;
                }
            }

            return false;
        }

        private void GetFieldInfo()
        {
            try
            {
                Type type = reflectionType.GetValue();
                string fieldNameText = fieldName.GetValue();

                if (type != null && !string.IsNullOrEmpty(fieldNameText))
                {
                    fieldInfo = type.GetField(fieldNameText, FieldBindingFlags);

                    if (fieldInfo == null)
                    {
                        LogError(string.Format("Unable to find field with name [{0}] in type [{1}].", fieldNameText, type.FullName));
                    }
                }
                else
                {
                    fieldInfo = null;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
