/*
 * Bridges ISdkWrapper calls to static methods of a Java class through AndroidJavaClass. Install
 * must run first: it creates the shared class handle once and sets the flag that both IsInstalled
 * and IsSdkInstalled return. The later calls use the handle without checking it.
 */
using UnityEngine;

namespace LanvaTec.Android
{
    public class GalroZaAndroid : JSingleton<GalroZaAndroid>, ISdkWrapper
    {
        /// <summary>
        /// 创建与Android交互的静态引用类名称. 
        /// </summary>
        public const string JAVA_CLASS_XSSDK_NAME = "com.xstone.android.xsbusi.XSSdk";

        /// <summary>
        /// The handle is static, so every instance shares it, and it stays null until Install runs.
        /// </summary>
        private static AndroidJavaClass _javaXSSdk;
        private bool _installed = false;

        public bool IsInstalled()
        {
            return _installed;
        }

        public void Install()
        {
            if (_installed)
            {
                return;
            }
            Log.D("[Android]:: installed.");
            _javaXSSdk = new AndroidJavaClass(JAVA_CLASS_XSSDK_NAME);
            _installed = _javaXSSdk != null;
        }

        public bool IsSdkInstalled()
        {
            return _installed;
        }

        public void TraceEvent(string eventName, string jsonData)
        {
            Log.D("[Android]::Trace Event: "+ eventName + " Data:" + jsonData);
            // A null or empty payload picks the one-argument onEvent overload; otherwise the name
            // and the JSON go as two arguments.
            if (string.IsNullOrEmpty(jsonData))
            {
                _javaXSSdk.CallStatic("onEvent", eventName);
            }
            else
            {
                _javaXSSdk.CallStatic("onEvent", eventName, jsonData);
            }
        }

        public void UmengEvent(string eventName, string jsonData)
        {
            Log.D("[Android]::UmengEvent: [" + eventName + "]: " + jsonData);
            if (string.IsNullOrEmpty(jsonData))
            {
                jsonData = "{}";
            }
        }

        public long GetCurrentTime()
        {
            string apiName  = "getCurrentTime";
            // Milliseconds. A result of 0 or less makes GalroZa.GetServerTime use local time.
            long time = _javaXSSdk.CallStatic<long>(apiName);
            return time;
        }

        public string GetUserInfo()
        {
            string apiName  = "getUserInfo";
            // GalroZa.GetWXUserInfo hands this raw string from Java to WXUserInfo.Parse.
            string data = _javaXSSdk.CallStatic<string>(apiName);
            return data;
        }
    }

}
