// Part of the Unity stand-in: stands in for AndroidJavaClass, a Java class reached through JNI (found as AndroidJavaObject finds one).
namespace UnityEngine
{
	public partial class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
			m_JavaClass = FindClass(className);
		}
	}
}
