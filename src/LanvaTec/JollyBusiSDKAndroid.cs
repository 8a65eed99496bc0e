/*
 * Implements IBusiSdkWrapper by calling static methods, and reading static fields, of one Java
 * class through Unity's AndroidJavaClass. Install creates that class handle once and sets
 * _installed. Until then every method skips the Java side and returns a default: an empty string,
 * false, 0, or 1 for SyntheticCheck. Otherwise each method logs its own name and makes one
 * CallStatic with a fixed Java method name, so each Java method is reached from exactly one
 * wrapper method. The handle is static, while the installed flag belongs to the instance.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Android;

namespace LanvaTec
{
    public class JollyBusiSDKAndroid : JSingleton<JollyBusiSDKAndroid>, IBusiSdkWrapper
    {
        /// <summary>
        /// Fully qualified Java class name. It must match a class packaged in the Android build for
        /// Install to obtain a handle.
        /// </summary>
        const string JAVA_CLASS_NAME = "com.xstone.android.xsbusi.XSBusiSdk";
        /// <summary>
        /// Shared handle to the Java class, assigned only in Install. Every call below dereferences
        /// it, behind the _installed checks.
        /// </summary>
        static AndroidJavaClass XSBusiSDK = null;
        /// <summary>
        /// Set only after the handle has been created. Every other method checks it before touching
        /// XSBusiSDK.
        /// </summary>
        bool _installed = false;

        /// <summary>
        /// Returns at once if already installed, so repeated Init calls do not create new handles.
        /// </summary>
        public void Install()
        {
            if (_installed)
                return;
            Log.D("--- JollyBusiSDKAndroid call::[Install]");
            XSBusiSDK = new AndroidJavaClass(JAVA_CLASS_NAME);
            if (XSBusiSDK == null)
            {
                Log.E("---_javaXSAdSdk is NULL: " + JAVA_CLASS_NAME + " ");
                return;
            }
            Log.D("---Found _javaXSAdSdk : " + JAVA_CLASS_NAME + " ");
            _installed = true;
        }

        /// <summary>
        /// CallStatic&lt;string&gt; brings the Java String back as a C# string. The facade parses
        /// it with the invariant culture, so the Java side should use a dot as the decimal
        /// separator.
        /// </summary>
        public string GetUserMoney()
        {
            if (!_installed)
            {
                return "";
            }
            Log.D("--- Android::[GetUserMoney]");
            const string api = "getUserAmount";
            return XSBusiSDK.CallStatic<string>(api);
        }

        public bool IsBusinessOpen()
        {
            if (!_installed)
                return false;
            Log.D("--- Android::[IsBusinessOpen]");
            const string api = "isBusiOpen";
            return XSBusiSDK.CallStatic<bool>(api);
        }

        /// <summary>
        /// Returns 1 when not installed, the same default the facade uses when it has no wrapper.
        /// </summary>
        public int SyntheticCheck()
        {
            if (!_installed)
                return 1;
            Log.D("--- Android::[SyntheticCheck]");
            const string api = "syntheticCheck";
            return XSBusiSDK.CallStatic<int>(api);
        }

        /// <summary>
        /// Only positive source ids reach Java. For example, 0 or -3 is logged in red and no
        /// request is made.
        /// </summary>
        public void GetRedPacketConfig(int sourceId)
        {
            if (!_installed)
                return;
            Log.D(string.Format("--- Android::[GetRedPacketConfig]: Key: {0}", sourceId));
            if (sourceId > 0)
            {
                const string api = "getRedPacketRewardConfig";
                XSBusiSDK.CallStatic(api, sourceId);
            }
            else
            {
                Log.D(string.Format("<color=red>无法找到红包类型: {0}</color>", sourceId));
            }
        }

        /// <summary>
        /// The Java method receives a String and a boolean, in that order. Changing the argument
        /// types here changes the JNI signature Unity looks up.
        /// </summary>
        public void GetRedPacketReward(string id, bool playVideo = false)
        {
            if (!_installed)
                return;
            Log.D(string.Format("--- Android::[GetRedPacketReward]: id: {0}, playVideo: {1}", id, playVideo));
            const string api = "getRedPacketReward";
            XSBusiSDK.CallStatic(api, id, playVideo);
        }

        /// <summary>
        /// CallStatic&lt;long&gt; expects a Java method returning long. The facade later narrows
        /// the result to int; GetCDRewardCD and GetCrabRewardCD below work the same way.
        /// </summary>
        public long GetFloatRewardCD()
        {
            if (!_installed)
                return 0;
            Log.D("--- Android::[GetFloatRewardCD]");
            const string api = "getFloatRewardCD";
            return XSBusiSDK.CallStatic<long>(api);
        }

        public long GetCDRewardCD()
        {
            if (!_installed)
                return 0;
            Log.D("--- Android::[GetCDRewardCD]");
            const string api = "getCDRewardCD";
            return XSBusiSDK.CallStatic<long>(api);
        }

        public long GetCrabRewardCD()
        {
            if (!_installed)
                return 0;
            Log.D("--- Android::[GetCrabRewardCD]");
            const string api = "getCrabRewardCD";
            return XSBusiSDK.CallStatic<long>(api);
        }

        public bool HasWithdraw()
        {
            if (!_installed)
                return false;
            Log.D("--- Android::[HasWithdraw]");
            const string api = "hasWithdraw";
            return XSBusiSDK.CallStatic<bool>(api);
        }

        /// <summary>
        /// Returns an empty string when not installed, which the facade turns into a null list.
        /// </summary>
        public string GetLuckyWithdrawList()
        {
            if (!_installed)
                return "";
            Log.D("--- Android::[GetLuckyWithdrawList]");
            const string api = "getLuckyWithdrawList";
            return XSBusiSDK.CallStatic<string>(api);
        }

        /// <summary>
        /// Maps to Java getNewWithdrawConfig. The facade exposes this as GetWithdrawConfig.
        /// </summary>
        public void GetNewWithdrawConfig()
        {
            if (!_installed)
                return;
            Log.D("--- Android::[GetNewWithdrawConfig]");
            const string api = "getNewWithdrawConfig";
            XSBusiSDK.CallStatic(api);
        }

        /// <summary>
        /// Despite its Get prefix, this calls the Java method named withdraw, passing the id as a
        /// Java int.
        /// </summary>
        public void GetWithdraw(int id)
        {
            if (!_installed)
                return;
            Log.D(string.Format("--- Android::[GetWithdraw]: id:{0}", id));
            const string api = "withdraw";
            XSBusiSDK.CallStatic(api, id);
        }

        /// <summary>
        /// maxId is passed as a Java int. The facade's default of 0 arrives here unchanged.
        /// </summary>
        public void GetWithdrawRecord(int maxId)
        {
            if (!_installed)
                return;
            Log.D(string.Format("--- Android::[getWithdrawRecord]: maxId:{0}", maxId));
            const string api = "getWithdrawRecord";
            XSBusiSDK.CallStatic(api, maxId);
        }

        public bool IsWXBind()
        {
            if (!_installed)
                return false;
            Log.D("--- Android::[IsWXBind]");
            const string api = "isWXBind";
            return XSBusiSDK.CallStatic<bool>(api);
        }

        public void WXBind()
        {
            if (!_installed)
                return;
            Log.D("--- Android::[WXBind]");
            const string api = "wxBind";
            XSBusiSDK.CallStatic(api);
        }

        /// <summary>
        /// The Java method is unBindWX, which is spelled differently from this wrapper's name.
        /// </summary>
        public void WXUnbind()
        {
            if (!_installed)
                return;
            Log.D("--- Android::[WXUnBind]");
            const string api = "unBindWX";
            XSBusiSDK.CallStatic(api);
        }

        public string GetTaskList()
        {
            if(!_installed)
                return "";
            Log.D("--- Android::[GetTaskList]");
            const string api = "getTaskList";
            return XSBusiSDK.CallStatic<string>(api);
        }
        /// <summary>
        /// Both ints are passed in this order as Java ints. Swapping them would report different
        /// values with no error here.
        /// </summary>
        public void ReportTask(int taskType, int taskTag)
        {
            if (!_installed)
                return;
            Log.D("--- Android::[ReportTask]");
            const string api = "reportTask";
            XSBusiSDK.CallStatic(api, taskType, taskTag);
        }
        public void GetTaskReward(int taskType, int taskId)
        {
            if (!_installed)
                return;
            Log.D("--- Android::[GetTaskReward]");
            const string api = "getTaskReward";
            XSBusiSDK.CallStatic(api, taskType, taskId);
        }
        public void ReportWatermelon()
        {
            if (!_installed)
                return;
            Log.D("--- Android::[ReportWatermelon]");
            const string api = "reportWatermelon";
            XSBusiSDK.CallStatic(api);
        }
        /// <summary>
        /// The facade shows its task red dot when this count is greater than zero.
        /// </summary>
        public int GetTaskReceive()
        {
            if (!_installed)
                return 0;
            Log.D("--- Android::[GetTaskReceive]");
            const string api = "getTaskReceive";
            return XSBusiSDK.CallStatic<int>(api);
        }
        /// <summary>
        /// Unlike most methods here, this writes no log line before the Java call; GetLuckyData
        /// below does the same.
        /// </summary>
        public bool GetCanLucky()
        {
            if (!_installed)
                return false;
            const string api = "getCanLucky";
            return XSBusiSDK.CallStatic<bool>(api);
        }
        public string GetLuckyData()
        {
            if (!_installed)
                return "";
            const string api = "getLuckyData";
            return XSBusiSDK.CallStatic<string>(api);
        }
        public int GetNextDrawGap()
        {
            if (!_installed)
                return 0;
            Log.D("--- Android::[GetNextDrawGap]");
            const string api = "getNextDrawGap";
            return XSBusiSDK.CallStatic<int>(api);
        }

        /// <summary>
        /// Calls getLuckDrawConfig, whose spelling lacks the "y" in this method's name.
        /// </summary>
        public void GetLuckyDrawConfig()
        {
            if (!_installed)
                return;
            Log.D("--- Android::[GetLuckDrawConfig]");
            const string api = "getLuckDrawConfig";
            XSBusiSDK.CallStatic(api);
        }
        /// <summary>
        /// The id is a C# long, so the Java luckDraw method must take a long parameter for the
        /// lookup to match.
        /// </summary>
        public void LuckDraw(long id)
        {
            if (!_installed)
                return;
            Log.D(string.Format("--- Android::[LuckDraw]: id: {0}", id));
            const string api = "luckDraw";
            XSBusiSDK.CallStatic(api, id);
        }
        /// <summary>
        /// Maps to the Java getGuideBubblesText method, although the log line reads GetGUIText.
        /// </summary>
        public string GetGuideText()
        {
            if (!_installed)
                return "";
            Log.D("--- Android::[GetGUIText]");
            const string api = "getGuideBubblesText";
            return XSBusiSDK.CallStatic<string>(api);
        }
        public string GetFruitTipText()
        {
            if (!_installed)
                return "";
            Log.D("--- Android::[GetFruitTipText]");
            const string api = "getFruitTipText";
            return XSBusiSDK.CallStatic<string>(api);
        }
        /// <summary>
        /// Reads a static String field whose name is key, instead of calling a method.
        /// </summary>
        public string GetStaticString(string key)
        {
            if (!_installed)
                return "";
            Log.D("--- Android::[GetStaticField]: " + key);
            return XSBusiSDK.GetStatic<string>(key);
        }
        /// <summary>
        /// Reads a static int field whose name is key. Returns 0 before Install.
        /// </summary>
        public int GetStaticInt(string key)
        {
            if (!_installed)
                return 0;
            Log.D("--- Android::[GetStaticField]: " + key);
            return XSBusiSDK.GetStatic<int>(key);
        }
        public int GetWatermelon()
        {
            if (!_installed)
                return 0;
            Log.D("--- Android::[GetWatermelon]");
            const string api = "getWatermelon";
            return XSBusiSDK.CallStatic<int>(api);
        }
        public int GetNextDrawWatermelon()
        {
            if (!_installed)
                return 0;
            Log.D("--- Android::[GetNextDrawWatermelon]");
            const string api = "getNextDrawWatermelon";
            return XSBusiSDK.CallStatic<int>(api);
        }
        /// <summary>
        /// Returns 0 before Install, while the facade returns 99 only when it has no wrapper at
        /// all.
        /// </summary>
        public int GetFirstWithdraw()
        {
            if (!_installed)
                return 0;
            Log.D("--- Android::[GetFirstWithdraw]");
            const string api = "getFirstWithdraw";
            return XSBusiSDK.CallStatic<int>(api);
        }
        public int GetDTSUCCCount()
        {
            if (!_installed)
                return 0;
            Log.D("--- Android::[GetDTSUCCCount]");
            const string api = "getDTSUCCCount";
            return XSBusiSDK.CallStatic<int>(api);
        }
        public int GetWithdrawSecondLimit()
        {
            if (!_installed)
                return 0;
            Log.D("--- Android::[GetWithdrawSecondLimit]");
            const string api = "getWithdrawSecondLimit";
            return XSBusiSDK.CallStatic<int>(api);
        }

        /// <summary>
        /// Backed by the Java isProcessIns method. The facade exposes this as
        /// IsInterstitialEnabled.
        /// </summary>
        public bool IsInterstitialAdEnabled()
        {
            if (!_installed)
                return false;
            Log.D("--- Android::[IsInterstitialAdEnabled]");
            const string api = "isProcessIns";
            return XSBusiSDK.CallStatic<bool>(api);
        }

        public int GetPropsTime()
        {
            if (!_installed)
                return 0;
            Log.D("--- Android::[GetPropsTime]");
            const string api = "getPropsTime";
            return XSBusiSDK.CallStatic<int>(api);
        }

        /// <summary>
        /// Backed by the Java hasWDGuide method.
        /// </summary>
        public bool GetWithdrawHintEnabled()
        {
            if (!_installed)
                return false;
            Log.D("--- Android::[GetWithdrawHintEnabled]");
            const string api = "hasWDGuide";
            return XSBusiSDK.CallStatic<bool>(api);
        }

        /// <summary>
        /// Backed by the Java withdrawPop method.
        /// </summary>
        public bool GetRedpacketRateEnabled()
        {
            if (!_installed)
                return false;
            Log.D("--- Android::[GetRedpacketRateEnabled]");
            const string api = "withdrawPop";
            return XSBusiSDK.CallStatic<bool>(api);
        }

        public void OnGuideCombineComplete()
        {
            if (!_installed)
                return;
            Log.D("--- Android::[OnGuideCombineComplete]");
            const string api = "onGuideCombineComplete";
            XSBusiSDK.CallStatic(api);
        }

        /// <summary>
        /// Returns the Java string as is, or an empty string before Install.
        /// </summary>
        public string GetServiceURL()
        {
            if (!_installed)
                return "";
            Log.D("--- Android::[GetServiceURL]");
            const string api = "getServiceURL";
            return XSBusiSDK.CallStatic<string>(api);
        }

        public string GetPolicyURL()
        {
            if (!_installed)
                return "";
            Log.D("--- Android::[GetPolicyURL]");
            const string api = "getPolicyURL";
            return XSBusiSDK.CallStatic<string>(api);
        }
    }
}
