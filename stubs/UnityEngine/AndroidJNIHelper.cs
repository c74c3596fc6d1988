// Part of the Unity stand-in: stands in for AndroidJNIHelper, reading a Java array through its JNI reference (AndroidJavaObject.GetRawObject).
using System;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static partial class AndroidJNIHelper
	{
		/// <summary>A copy of the Java array behind the reference, as a C# array.</summary>
		public static ArrayType ConvertFromJNIArray<ArrayType>(IntPtr array)
		{
			if (array == IntPtr.Zero) return default(ArrayType);
			// The pointer is read as a GCHandle to a C# array, not as a JNI reference as in Unity.
			return (ArrayType)((Array)GCHandle.FromIntPtr(array).Target).Clone();
		}
	}
}
