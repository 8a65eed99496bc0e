/*
 * Exposes the business SDK to game code as static calls that all go through the Wrapper property,
 * which resolves to the Android implementation on every access. Init has to run first, because the
 * Android implementation answers every query with a default until its Install has succeeded. Each
 * member null-checks Wrapper and falls back to a fixed value when it is missing: false, 0, an
 * empty string or null, with 1 for ReportSynthetic and 99 for GetFirstWithdraw. Void request
 * methods return nothing here. OnSDKCallback is the shown route by which a JSON string comes back
 * in, and it relays that string to OnBusinessCallback subscribers.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace LanvaTec
{
    public class JollyBusiSDK : JSingleton<JollyBusiSDK>
    {
        /// <summary>
        /// Subscribers receive each raw JSON string passed to OnSDKCallback. The string is not
        /// parsed here, so handlers decode it themselves. The field is null while no one has
        /// subscribed, and OnSDKCallback tolerates that.
        /// </summary>
        public static Action<string> OnBusinessCallback;
        /// <summary>
        /// Always yields the Android singleton. Using a different IBusiSdkWrapper means changing
        /// this getter, since every member below reads it afresh on each call.
        /// </summary>
        static IBusiSdkWrapper Wrapper
        {
            get { return JollyBusiSDKAndroid.Instance; }
        }
        /// <summary>
        /// Asks the wrapper to install. Calling it again does no harm with the Android wrapper,
        /// whose Install returns early after its first success. Logs in red when Wrapper is null.
        /// </summary>
        public static void Init()
        {
            if (Wrapper != null)
                Wrapper.Install();
            else
                Log.D("<color=red>Install Busi Wrapper failed.</color>");
        }
        /// <summary>
        /// Forwards the string to OnBusinessCallback. With no subscribers, the ?. turns this into a
        /// no-op instead of a NullReferenceException.
        /// </summary>
        internal static void OnSDKCallback(string json)
        {
            OnBusinessCallback?.Invoke(json);
        }
        public static bool IsBusinessOpen
        {
            get { return Wrapper != null && Wrapper.IsBusinessOpen(); }
        }
        public static bool IsInterstitialEnabled
        {
            get { return Wrapper != null && Wrapper.IsInterstitialAdEnabled(); }
        }

        #region money module
        /// <summary>
        /// Parses with the invariant culture, so "100.35" reads as 100.35 even on devices whose
        /// locale uses a comma decimal separator. An empty or unparseable string makes TryParse
        /// fail and yields 0, so 0 also covers "no data".
        /// </summary>
        public static float GetUserMoney()
        {
            float money = 0.0f;
            float.TryParse(GetUserMoneyString(), NumberStyles.Float, CultureInfo.InvariantCulture, out money);
            return money;
        }
        public static string GetUserMoneyString()
        {
            if (Wrapper == null)
                return "";
            return Wrapper.GetUserMoney();
        }
        /// <summary>
        /// Only issues the request and returns nothing. The Android wrapper drops a sourceId of 0
        /// or less after logging it.
        /// </summary>
        public static void GetRedPacketConfig(int sourceId)
        {
            Wrapper?.GetRedPacketConfig(sourceId);
        }

        public static void GetRedPacketReward(string id, bool playVideo = false)
        {
            Wrapper?.GetRedPacketReward(id, playVideo);
        }



        #endregion money module

        #region withdraw module
        public static bool HasWithdraw()
        {
            return Wrapper != null && Wrapper.HasWithdraw();
        }

        public static void GetWithdrawConfig()
        {
            Wrapper?.GetNewWithdrawConfig();
        }

        public static void GetWithdraw(int id)
        {
            Wrapper?.GetWithdraw(id);
        }

        public static void GetWithdrawRecord(int maxId = 0)
        {
            Wrapper?.GetWithdrawRecord(maxId);
        }

        #endregion

        #region lucky withdraw module
        /// <summary>
        /// Returns null, not an empty array, when Wrapper is null or hands back null or an empty
        /// string, so callers must null-check before iterating. Any other string goes to
        /// LuckyWithdrawConfig.ParseList.
        /// </summary>
        public static LuckyWithdrawConfig[] GetLuckyWithdrawList()
        {
            string config = Wrapper?.GetLuckyWithdrawList();
            if (string.IsNullOrEmpty(config))
                return null;
            return LuckyWithdrawConfig.ParseList(config);
        }

        public static bool IsWXBind
        {
            get { return Wrapper != null && Wrapper.IsWXBind(); }
        }

        public static void WXBind()
        {
            Wrapper?.WXBind();
        }
        public static void WXUnbind()
        {
            Wrapper?.WXUnbind();
        }
        #endregion


        #region task module
        /// <summary>
        /// Returns the wrapper's task string unparsed. It is null when Wrapper is null, unlike
        /// GetUserMoneyString, which returns an empty string in that case.
        /// </summary>
        public static string GetTaskConfig()
        {
            return Wrapper?.GetTaskList();
        }
        public static void ReportTask(int taskType, int taskTag)
        {
            Wrapper?.ReportTask(taskType, taskTag);
        }
        public static void GetTaskReward(int taskType, int taskId)
        {
            Wrapper?.GetTaskReward(taskType, taskId);
        }
        /// <summary>
        /// True only when GetTaskReceive reports more than zero. A count of 0 or a negative count
        /// gives false.
        /// </summary>
        public static bool HasTaskRedot()
        {
            return Wrapper != null && Wrapper.GetTaskReceive() > 0;
        }
        /// <summary>
        /// Reads the same wrapper flag as GetCanLucky below, so the two always agree.
        /// </summary>
        public static bool HasFinalRewardRedot()
        {
            return Wrapper != null && Wrapper.GetCanLucky();
        }

        public static void ReportWatermelon()
        {
            Wrapper?.ReportWatermelon();
        }
        /// <summary>
        /// Returns 1 rather than 0 when Wrapper is null, which matches the Android wrapper's own
        /// default before Install.
        /// </summary>
        public static int ReportSynthetic()
        {
            return Wrapper == null ? 1 : Wrapper.SyntheticCheck();
        }
        #endregion

        #region lucky draw module
        public static bool GetCanLucky()
        {
            return Wrapper != null && Wrapper.GetCanLucky();
        }
        public static void GetLuckyDrawConfig()
        {
            Wrapper?.GetLuckyDrawConfig();
        }
        public static void LuckyDraw(long id)
        {
            Wrapper?.LuckDraw(id);
        }
        /// <summary>
        /// Returns the wrapper's string as is, or null when Wrapper is null. No format is checked
        /// here.
        /// </summary>
        public static string GetLuckyDrawData()
        {
            return Wrapper?.GetLuckyData();
        }

        #endregion

        # region 引导文案

        public static string GetGuideText()
        {
            return Wrapper?.GetGuideText();
        }



        #endregion

        # region 任意界面小红包

        public static string GetFruitTipText()
        {
            return Wrapper?.GetFruitTipText();
        }

        #endregion

        /// <summary>
        /// The Wrapper check already guarantees a value, so ret ?? 0 only covers the ?. call. The
        /// cast then narrows the wrapper's long to int.
        /// </summary>
        public static int GetFloatRewardCD()
        {
            int result = 0;
            if (Wrapper != null)
            {
                long? ret = Wrapper?.GetFloatRewardCD();
                result = (int)(ret ?? 0);
            }
            return result;
        }

        public static int GetCDRewardCD()
        {
            int result = 0;
            if (Wrapper != null)
            {
                long? ret = Wrapper?.GetCDRewardCD();
                result = (int)(ret ?? 0);
            }
            return result;
        }

        /// <summary>
        /// Same result as GetFloatRewardCD, but the cast is applied directly because Wrapper was
        /// just checked.
        /// </summary>
        public static int GetCrabRewardCD()
        {
            int result = 0;
            if (Wrapper != null)
            {
                result = (int)Wrapper.GetCrabRewardCD();
            }
            return result;
        }

        public static int GetTotalWatermelon()
        {
            int result = 0;
            if (Wrapper != null)
            {
                result = Wrapper.GetWatermelon();
            }
            return result;
        }

        public static int GetNextDrawWatermelon()
        {
            int result = 0;
            if (Wrapper != null)
            {
                result = Wrapper.GetNextDrawWatermelon();
            }
            return result;
        }

        public static int GetNextDrawGap()
        {
            int result = 0;
            if (Wrapper != null)
            {
                result = Wrapper.GetNextDrawGap();
            }
            return result;
        }

        /// <summary>
        /// Passes the key through to the wrapper. The Android wrapper reads it as the name of a
        /// static field on the Java class, so the key must match that field name exactly.
        /// </summary>
        public static int GetStaticInt(string key)
        {
            int result = 0;
            if (Wrapper != null)
            {
                result = Wrapper.GetStaticInt(key);
            }
            return result;
        }

        public static string GetStaticString(string key)
        {
            string result = "";
            if (Wrapper != null)
            {
                result = Wrapper.GetStaticString(key);
            }
            return result;
        }


        /// <summary>
        /// Defaults to 99 when Wrapper is null, whereas the Android wrapper itself returns 0 before
        /// Install. Callers can therefore see 0 or 99 depending on which layer lacks data.
        /// </summary>
        public static int GetFirstWithdraw()
        {
            int result = 99;
            if (Wrapper != null)
            {
                result = Wrapper.GetFirstWithdraw();
            }
            return result;
        }

        /// <summary>
        /// Backed by the wrapper's GetDTSUCCCount. Only the name changes across this layer.
        /// </summary>
        public static int GetTotalRedpacketCount()
        {
            int result = 0;
            if (Wrapper != null)
            {
                result = Wrapper.GetDTSUCCCount();
            }
            return result;
        }

        public static int GetWithdrawSecondLimit()
        {
            int result = 0;
            if (Wrapper != null)
            {
                result = Wrapper.GetWithdrawSecondLimit();
            }
            return result;
        }

        public static int GetPropsTime()
        {
            int result = 0;
            if (Wrapper != null)
            {
                result = Wrapper.GetPropsTime();
            }
            return result;
        }


        public static bool GetWithdrawHintEnabled()
        {
            return Wrapper == null ? false : Wrapper.GetWithdrawHintEnabled();
        }

        public static bool GetRedpacketRateEnabled()
        {
            return Wrapper == null ? false : Wrapper.GetRedpacketRateEnabled();
        }

        public static void OnGuideCombineComplete()
        {
            Wrapper?.OnGuideCombineComplete();
        }

        /// <summary>
        /// Returns an empty string when Wrapper is null, so callers opening the address should
        /// check for empty first. GetPolicyURL below behaves the same way.
        /// </summary>
        public static string GetServiceURL()
        {
            string result = "";
            if (Wrapper != null)
            {
                result = Wrapper.GetServiceURL();
            }
            return result;
        }

        public static string GetPolicyURL()
        {
            string result = "";
            if (Wrapper != null)
            {
                result = Wrapper.GetPolicyURL();
            }
            return result;
        }
    }
}
