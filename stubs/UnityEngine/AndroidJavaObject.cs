// Part of the Unity stand-in: stands in for AndroidJavaObject, a Java object reached through JNI. The Java classes are
// C# stand-ins in this assembly (stubs/UnityEngine/Java/), found by their Java class name: its package is the C# namespace.
// Methods, static methods and static fields are found by their Java names; AndroidJavaObject arguments pass their Java object.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public partial class AndroidJavaObject : IDisposable
	{
		internal Type m_JavaClass;
		internal object m_JavaObject;
		private GCHandle m_Handle;

		public AndroidJavaObject(string className, params object[] args)
		{
			m_JavaClass = FindClass(className);
			m_JavaObject = Activator.CreateInstance(m_JavaClass, Unwrap(args));
		}

		internal AndroidJavaObject()
		{
		}

		private AndroidJavaObject(object javaObject)
		{
			m_JavaClass = javaObject.GetType();
			m_JavaObject = javaObject;
		}

		~AndroidJavaObject()
		{
			if (m_Handle.IsAllocated) m_Handle.Free();
		}

		internal static Type FindClass(string className)
		{
			Type type = typeof(AndroidJavaObject).Assembly.GetType(className.Replace('/', '.'));
			if (type == null) throw new Exception("java.lang.ClassNotFoundException: " + className);
			return type;
		}

		public void Call(string methodName, params object[] args)
		{
			Invoke(methodName, args);
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			return FromJava<ReturnType>(Invoke(methodName, args));
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			return FromJava<ReturnType>(Invoke(methodName, args, true));
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			FieldInfo field = m_JavaClass.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
			if (field == null) throw new Exception("java.lang.NoSuchFieldError: " + fieldName);
			return FromJava<FieldType>(field.GetValue(null));
		}

		/// <summary>The object's JNI reference; AndroidJNIHelper reads an array through it. IntPtr.Zero for a null object.</summary>
		public IntPtr GetRawObject()
		{
			if (m_JavaObject == null) return IntPtr.Zero;
			if (!m_Handle.IsAllocated) m_Handle = GCHandle.Alloc(m_JavaObject);
			return GCHandle.ToIntPtr(m_Handle);
		}

		public void Dispose()
		{
			if (m_Handle.IsAllocated) m_Handle.Free();
			m_JavaObject = null;
			GC.SuppressFinalize(this);
		}

		private object Invoke(string methodName, object[] args, bool isStatic = false)
		{
			object[] javaArgs = Unwrap(args);
			foreach (MethodInfo method in m_JavaClass.GetMethods(BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance)))
			{
				if (method.Name != methodName || method.GetParameters().Length != javaArgs.Length) continue;
				try
				{
					return method.Invoke(m_JavaObject, javaArgs);
				}
				catch (TargetInvocationException e)
				{
					ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
			}
			throw new Exception("java.lang.NoSuchMethodError: " + m_JavaClass.FullName + "." + methodName);
		}

		private static object[] Unwrap(object[] args)
		{
			object[] javaArgs = new object[args == null ? 0 : args.Length];
			for (int i = 0; i < javaArgs.Length; i++)
			{
				AndroidJavaObject o = args[i] as AndroidJavaObject;
				javaArgs[i] = o != null ? o.m_JavaObject : args[i];
			}
			return javaArgs;
		}

		private static T FromJava<T>(object value)
		{
			if (value == null) return default(T);
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(value);
			return (T)value;
		}
	}
}
