using System;
using System.Reflection;
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Reflection/Get/Reflection Get Field", "Returns the value of a field through .NET reflection. For advanced users.")]
    public sealed class ReflectionGetFieldScriptAction : ScriptAction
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
        [ScriptPort("obj", "The object to get the field from. Not needed for static fields.")]
        private readonly DynamicInputPort obj = new DynamicInputPort();

        /// <summary>
        /// The field to get.
        /// </summary>
        [ReflectionPort(ReflectionPortTypes.Field, FieldBindingFlags, true, false)]
        [ScriptPort("field", "The field to get the value from.")]
        private readonly InputPort<string> fieldName = new InputPort<string>();

        /// <summary>
        /// The resulting value.
        /// </summary>
        [ScriptPort("value", "The resulting field value.")]
        private readonly DynamicOutputPort result = new DynamicOutputPort();

        public ReflectionGetFieldScriptAction()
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
            }
            else
            {
                obj.ChangeType(typeof(object));
            }

            GetFieldInfo();

            if (fieldInfo != null)
            {
                result.ChangeType(fieldInfo.FieldType);
            }
            else
            {
                result.ChangeType(typeof(object));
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
