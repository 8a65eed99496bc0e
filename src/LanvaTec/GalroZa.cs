using System;
using System.Collections;
using System.Collections.Generic;
using Jolly.LitJson;
using LitJson;
using UnityEngine;

namespace LanvaTec
{
#if UNITY_EDITOR
    using LanvaTec.Stub;
#else
    using LanvaTec.Android;
#endif

    public class JSingleton<T> where T : class
    {
        protected static T _instance;

        private static readonly object lockobj = new object(); //lockobj同时只能被一个线程调用

        public static T Instance
        {
            get
            {
                if (_instance == null) //刚进来的线程会通过判断
                {
                    lock (lockobj) //若你在判断到线程中又调用了createInstance方法，由于此锁存在，线程在此会等待锁被释放
                    {
                        if (_instance == null)
                        {
                            _instance = (T)Activator.CreateInstance(typeof(T), true);
                        }
                    }
                }
                return _instance;
            }
        }
    }


    //--------------------------------------------------------------------------------------
    //--------------------------------------------------------------------------------------
    //--------------------------------------------------------------------------------------


    public class GalroZa : JSingleton<GalroZa>
    {
        //  ===================================================
        //  静态参数
        //  ===================================================
        public const string VERSION = "0.9.1.0";

        /// <summary>
        /// 隐私协议地址
        /// </summary>
        public const string JOLLY_PRIVACY_URL = "http://games.example/games/Policy.html";
        /// <summary>
        /// 用户协议地址
        /// </summary>
        public const string JOLLY_TERMS_URL =
            "http://games.example/games/Term.html";
        /// <summary>
        /// 渠道方隐私协议地址
        /// </summary>
        public const string XS_PRIVACY_URL = "http://cdn.partner.example/game/website/xiguaduiduipeng/pprivacy.html";
        /// <summary>
        /// 渠道方用户协议地址
        /// </summary>
        public const string XS_TERMS_URL = "http://cdn.partner.example/game/website/xiguaduiduipeng/pservice.html";

        static float SECOND_INTERVAL = 1.0f;

        private static bool _initOnce = false;
        private static XSSDKObject xssdkObject;

        //  ===================================================
        //  静态属性
        //  ===================================================
        public static string AppVersionName { get { return Application.version; } }

        public static string AppBundleID { get { return Application.identifier; } }

        public static bool IsDebug { get { return Debug.isDebugBuild; } }

        //  ===================================================
        //  成员变量
        //  ===================================================

        /// <summary>
        /// SDK引用GameObject名称
        /// </summary>
        public const string K_SDK_OBJECT_NAME = "GalroZa";
        private SDKObject _object;

#if UNITY_EDITOR
        private ISdkWrapper Wrapper { get { return GalroZaStub.Instance; } }
#elif UNITY_ANDROID
        private ISdkWrapper Wrapper { get { return GalroZaAndroid.Instance; } }
#else
        private ISdkWrapper Wrapper { get { return null;  } }
#endif

        /// <summary>
        /// 用于挂载接口调用脚本的GameObject对象
        /// </summary>
        public static GameObject GameObject
        {
            get { return Instance._object != null ? Instance._object.gameObject : null; }
        }

        //  ===================================================
        //  事件
        //  ===================================================
        /// <summary>
        /// 应用暂停/继续事件
        /// </summary>
        public static Action<bool> OnPause;
        /// <summary>
        /// 应用退出
        /// </summary>
        public static Action OnQuit;

        /// <summary>
        /// 应用内更新事件 用于驱动业务模块
        /// </summary>
        public static Action OnUpdate;
        /// <summary>
        /// 每秒更新
        /// </summary>
        public static Action OnSecond;

        public GalroZa()
        {
            if (_initOnce)
            {
                return;
            }
            _initOnce = true;

            _object = SDKObject.Create();

            //  每秒调用Update
            _object.StartCoroutine(SecondEvent());

            _object.OnQuit = () => { OnQuit?.Invoke(); };

            _object.OnUpdate = () => { OnUpdate?.Invoke(); };

            _object.OnPause = (state) => { OnPause?.Invoke(state); };

            tsSinceAppStart = TimeStampNow;
        }

        /// <summary>
        /// 初始化渠道SDK
        /// </summary>
        public static void Init()
        {
            //  添加渠道方回调接口
            xssdkObject = XSSDKObject.Create();
            xssdkObject.OnSDKCallback = OnSDKCallback;
            Log.D("CallbackObject: " + xssdkObject.name);

            //  安装各平台接口
            if (Instance.Wrapper != null)
            {
                Instance.Wrapper.Install();
            }
            JollyAdSDK.Init();
            JollyBusiSDK.Init();
        }

        private static void OnSDKCallback(string jsonData)
        {
            Log.D("--[SDK] get callback: " + jsonData);
            JsonData jData = JsonMapper.ToObject(jsonData);
            //  获取action
            string action = "";
            if (jData.ContainsKey("action"))
            {
                action = jData["action"].ToString();
            }
            // action不为空时 根据开头获取
            if (!string.IsNullOrEmpty(action))
            {
                if (action.StartsWith("ad_"))
                {
                    JollyAdSDK.OnSDKCallback(jsonData);
                    return;
                }
                else
                {
                    JollyBusiSDK.OnSDKCallback(jsonData);
                    return;
                }
            }
            else
            {
                Log.W("无法解析回调中的action字段!!");
            }
        }

        /// <summary>
        /// 统计友盟事件
        /// </summary>
        /// <param name="eventName"></param>
        /// <param name="dataDict"></param>
        public static void TraceUmengEvent(string eventName, Dictionary<string, object> dataDict)
        {
            string json = dataDict == null ? "{}" : JsonMapper.ToJson(dataDict);
            Instance.Wrapper?.UmengEvent(eventName, json);
        }

        private static Dictionary<string, string> CopyStringDict(Dictionary<string, object> dataDict)
        {
            Dictionary<string, string> _dict = new Dictionary<string, string>(dataDict.Count);
            List<string> _keys = new List<string>(dataDict.Keys);
            string key;
            for (int i = 0, length = _keys.Count; i < length; i++)
            {
                key = _keys[i];
                _dict[key] = dataDict[key]?.ToString();
            }
            return _dict;
        }

        /// <summary>
        /// 统计事件
        /// </summary>
        /// <param name="eventName"></param>
        /// <param name="dataDict"></param>
        public static void TraceEvent(string eventName, Dictionary<string, object> dataDict = null)
        {
            TraceUmengEvent(eventName, dataDict);

            string json = "{}";
            if (dataDict != null)
            {
                // JsonMapper.ToJson() 存在问题： 
                // {"1" : 1,"2" : 1.0, "3": "1.0"}  Json构建为 { "1" : 1, "2" : 1, "3" : "1.0"}
                json = JsonMapper.ToJson(CopyStringDict(dataDict));
            }
            Instance.Wrapper?.TraceEvent(eventName, json);
        }

        //  ===================================================
        //  Time Event
        //  ===================================================
        System.Collections.IEnumerator SecondEvent()
        {
            while (true)
            {
                OnSecond?.Invoke();
                yield return new WaitForSeconds(SECOND_INTERVAL);
            }
        }

        /// <summary>
        /// 游戏启动时间
        /// </summary>
        public static int TimeStampSinceAppStart => tsSinceAppStart;
        private static int tsSinceAppStart = 0;

        /// <summary>
        /// 当前时间时间
        /// </summary>
        public static int TimeStampNow => DateToTimeStamp(System.DateTime.Now);

        /// <summary>
        /// 获取游戏运行秒数
        /// </summary>
        /// <returns></returns>
        public static int GetRunningSeconds()
        {
            if (TimeStampNow < TimeStampSinceAppStart)
            {
                return 0;
            }
            return TimeStampNow - TimeStampSinceAppStart;
        }

        public static int GetRunningSeconds(DateTime startDate)
        {
            return GetRunningSeconds(DateToTimeStamp(startDate));
        }

        public static int GetRunningSeconds(int startStamp)
        {
            if (TimeStampNow < startStamp)
            {
                return 0;
            }
            return TimeStampNow - startStamp;
        }

        public static int DateToTimeStamp(DateTime time)
        {
            DateTime _srcTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            return (int)(time - _srcTime).TotalSeconds;
        }

        public static long DateToTimeStampMilliseconds(DateTime time)
        {
            System.DateTime _srcTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            return (long)(time - _srcTime).TotalMilliseconds;
        }

        public static DateTime TimeStampToDate(int seconds)
        {
            return TimeStampToDate((long)seconds * 1000);
        }

        public static DateTime TimeStampToDate(long milliseconds)
        {
            DateTime _srcTime = new DateTime(1970, 1, 1);
            return _srcTime.AddMilliseconds(milliseconds);
        }

        //  ===================================================
        //  渠道方用户信息
        //  ===================================================
        /// <summary>
        /// 获取微信用户信息
        /// </summary>
        /// <returns>如果用户已授权, 返回授权信息, 否则返回null</returns>
        public static WXUserInfo GetWXUserInfo()
        {
            return WXUserInfo.Parse(Instance.Wrapper?.GetUserInfo());
        }

        //  ===================================================
        //  渠道方通用接口
        //  ===================================================
        /// <summary>
        /// 获取服务器时间
        /// </summary>
        /// <returns></returns>
        public static DateTime GetServerTime()
        {
            long t = GetServerTimeStamp();
            return t > 0 ? TimeStampToDate(t).ToLocalTime() : DateTime.Now;
        }

        /// <summary>
        /// 获取服务器时间戳. 单位: 毫秒
        /// </summary>
        /// <returns></returns>
        public static long GetServerTimeStamp()
        {
            if (Instance.Wrapper != null)
            {
                return Instance.Wrapper.GetCurrentTime();
            }
            return 0;
        }

        /// <summary>
        /// 依附SDK对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static T Attach<T>() where T : Component
        {
            return GameObject.AddComponent<T>();
        }

        /// <summary>
        /// 打开隐私协议
        /// </summary>
        public static void OpenPrivacyUrl()
        {
            Application.OpenURL(JollyBusiSDK.GetPolicyURL());
        }
        /// <summary>
        /// 打开服务协议
        /// </summary>
        public static void OpenTermsUrl()
        {
            Application.OpenURL(JollyBusiSDK.GetServiceURL());
        }

        /// <summary>
        /// 评价
        /// </summary>
        public static void ShowStoreReview()
        {
            Log.D(" 非iOS平台暂时没有实现接口");
        }
    }

    internal class SDKObject : MonoBehaviour
    {
        public System.Action OnAwake;
        public System.Action OnUpdate;
        public System.Action<bool> OnPause;
        public System.Action OnQuit;

        //  ===================================================
        //  静态方法
        //  ===================================================
        public static SDKObject Create()
        {
            GameObject _object = new GameObject();
            _object.name = GalroZa.K_SDK_OBJECT_NAME;
            GameObject.DontDestroyOnLoad(_object); //设置本物体不会被销毁  
            return _object.AddComponent<SDKObject>();
        }

        //  ===================================================
        //  成员方法
        //  ===================================================
        void Awake()
        {
            // 此时DontDestory已经设置 确保单例
            // Called when the script instance is being loaded. 
            //  此时可以安全使用GalroZa
            OnAwake?.Invoke();
        }

        void Update()
        {
            OnUpdate?.Invoke();
        }

        void OnApplicationPause(bool pauseStatus)
        {
            OnPause?.Invoke(pauseStatus);
        }

        void OnApplicationFocus(bool hasFocus)
        {
            OnPause?.Invoke(!hasFocus);
        }

        void OnApplicationQuit()
        {
            OnQuit?.Invoke();
        }
    }

    /// <summary>
    /// 用于接收SDK回调的C#类
    /// </summary>
    public class XSSDKObject : MonoBehaviour
    {
        /// <summary>
        /// 游戏对象名称
        /// </summary>
        public const string CALLBACK_OBJECT_NAME = "XSSdkCallback";
        /// <summary>
        /// SDK 回调事件
        /// </summary>
        public Action<string> OnSDKCallback;

        /// <summary>
        /// 创建回调事件游戏对象
        /// </summary>
        /// <returns></returns>
        public static XSSDKObject Create()
        {
            GameObject _object = new GameObject();
            _object.name = XSSDKObject.CALLBACK_OBJECT_NAME;
            GameObject.DontDestroyOnLoad(_object); //设置本物体不会被销毁  
            return _object.AddComponent<XSSDKObject>();
        }

        /// <summary>
        /// Android插件直接调用接口
        /// </summary>
        /// <param name="jsonData">回调数据</param>
        public void callback(string jsonData)
        {
            OnSDKCallback?.Invoke(jsonData);
        }
    }
}
