/*
 * A lazily created singleton that fetches the current Android activity from UnityPlayer's static
 * currentActivity field, for code that calls into Java.
 */
using UnityEngine;

namespace Norvario.SDK
{
    /// <summary>
    /// 安卓 Java 类管理
    /// </summary>
    public class AndroidJavaClassMgr
    {
        private static AndroidJavaClassMgr m_Instance;
        public static AndroidJavaClassMgr Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new AndroidJavaClassMgr();
                }
                return m_Instance;
            }
        }

        /// <summary>
        /// 获取当前 Activity
        /// </summary>
        public AndroidJavaObject GetCurrentActivity()
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            return unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }
}
