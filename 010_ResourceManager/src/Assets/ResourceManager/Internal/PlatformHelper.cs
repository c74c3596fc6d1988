using UnityEngine;

namespace ResourceManager
{
    internal static class PlatformHelper
    {
        internal delegate string BuildTargetGroupCallback();

#if UNITY_EDITOR
        //callback used to get the build target group name when in editor
        internal static BuildTargetGroupCallback editorBuildTargetGroupCallback;
#endif //UNITY_EDITOR

        internal static string PlatformGroupName
        {
            get
            {
#if UNITY_EDITOR
                //use the build target group name when in editor
                if (Application.isEditor && editorBuildTargetGroupCallback != null)
                {
                    return editorBuildTargetGroupCallback();
                }
#endif

                switch (Application.platform)
                {
                    case RuntimePlatform.OSXEditor:
                    case RuntimePlatform.WindowsEditor:
                    case RuntimePlatform.LinuxEditor:
                        return "Standalone";
                    case RuntimePlatform.Android:
                        return "Android";
                    case RuntimePlatform.IPhonePlayer:
                        return "iOS";
                    case RuntimePlatform.tvOS:
                        return "tvOS";
                    case RuntimePlatform.WebGLPlayer:
                        return "WebGL";
                    default:
                        return "Standalone";
                }
            }
        }
    }
}
