/*
 * Passes native ad SDK events on to C# listeners, and passes show and hide requests on to a
 * platform wrapper. Native code calls OnSDKCallback with a JSON string. The method reads "action"
 * and "jsonData", builds an AdPlayResult, raises OnAdPlayResult, and for finishing actions also
 * raises the event for that ad type. ShowRV, ShowFullVideo, ShowInterstitial, ShowBanner and
 * HideBanner pass their request to Wrapper, and each does nothing when Wrapper is null. Init calls
 * Install on the wrapper.
 */
using System.Collections.Generic;
using UnityEngine;
using Jolly.LitJson;
using LitJson;
using System;

namespace LanvaTec
{
    [Serializable]
    public class JsonDataBase
    {
        /// <summary>
        /// Success is true only when code is exactly the string "0"; null, "" or "00" give false.
        /// </summary>
        public string code;
        public string msg;
        public bool Success { get { return code == "0"; } }
    }

    /// <summary>
    /// When extras lack ad_id or ad_type, source stays null and type keeps its default value.
    /// success is set only on ad_over.
    /// </summary>
    public class AdPlayResult
    {
        public bool success;
        public AdResult result;
        public AdType type;
        public String source;
    }

    public class JollyAdSDK : JSingleton<JollyAdSDK>
    {
        /// <summary>
        /// Raised for every callback whose action is non-empty, including actions that no case
        /// matches.
        /// </summary>
        public static Action<AdPlayResult> OnAdPlayResult;

        /// <summary>
        /// 激励视频广告播放结束（CallBack）
        /// </summary>
        public static Action<bool> OnRewardVideoCallback;

        /// <summary>
        /// 全屏视频广告播放结束（CallBack）
        /// </summary>
        public static Action<bool> OnFullVideoCallback;

        /// <summary>
        /// 插屏广告被关闭（CallBack）
        /// </summary>
        public static Action OnInterstitialClosed;

        /// <summary>
        /// Re-read on each access, which is why every public method checks it for null before use.
        /// </summary>
        private IAdSDKWrapper Wrapper => Android.JollyAdSDKAndroid.Instance;

        /// <summary>
        /// 为了兼容原来的（已经发布）游戏所加入的Key值
        /// </summary>
        static Dictionary<AdType, string> XSSDKAdKeyDict = new Dictionary<AdType, string>
    {
        { AdType.Banner, "banner" },
        {AdType.RewardVideo, "reward_video" },
        {AdType.FullVideo, "full_video" },
        {AdType.Interstitial, "interstitial" },
    };

        /// <summary>
        /// 当广告SDK发送回调时调用该方法（由原生调用）
        /// </summary>
        /// <param name="jsonData"></param>
        internal static void OnSDKCallback(string jsonData)
        {
            // JsonMapper throws on malformed JSON, so no event fires for such input.
            JsonData data = JsonMapper.ToObject(jsonData);

            string action = "";
            JsonData extras = null;

            // If "action" is missing, it stays empty and the whole callback does nothing.
            if (data.ContainsKey("action"))
                action = data["action"].ToString();
            if (data.ContainsKey("jsonData"))
                extras = data["jsonData"];

            if (!string.IsNullOrEmpty(action))
            {
                var result = new AdPlayResult();

                // Only ad_error and ad_over mark the ad finished. Play, cooldown and music actions
                // raise only OnAdPlayResult.
                bool done = false;

                if (extras != null)
                {
                    if (extras.ContainsKey("ad_id"))
                        result.source = extras["ad_id"].ToString();

                    // Any unlisted ad_type string, for example "banner", becomes Banner; a missing
                    // ad_type leaves type unchanged.
                    if (extras.ContainsKey("ad_type"))
                    {
                        string at = extras["ad_type"].ToString();
                        switch (at)
                        {
                            case "reward_video":
                                result.type = AdType.RewardVideo;
                                break;
                            case "full_video":
                                result.type = AdType.FullVideo;
                                break;
                            case "interstitial":
                                result.type = AdType.Interstitial;
                                break;
                            default:
                                result.type = AdType.Banner;
                                break;
                        }
                    }
                }

                // An unknown action leaves result.result at its default and success false, yet
                // OnAdPlayResult is still raised.
                switch (action)
                {
                    case "ad_play":
                        result.result = AdResult.Play;
                        break;

                    case "ad_error":
                        result.result = AdResult.Error;
                        done = true;
                        break;

                    case "ad_over":
                        result.result = AdResult.Over;
                        result.success = true;    //不管广告是否完整播放都回调成功。
                        done = true;
                        break;

                    case "ad_cd":
                        result.result = AdResult.Cooldown;
                        break;

                    case "pause_music":
                        result.result = AdResult.Others;
                        break;

                    case "resume_music":
                        result.result = AdResult.Others;
                        break;
                }
                OnAdPlayResult?.Invoke(result);

                // The events below need a live wrapper, and banners raise none. After ad_error,
                // success stays false, so reward and full-video listeners receive false.
                if (done && Instance.Wrapper != null)
                {
                    // There is no Banner case, so a finished banner raises only OnAdPlayResult.
                    switch (result.type)
                    {
                        case AdType.Interstitial:
                            OnInterstitialClosed?.Invoke();
                            break;
                        case AdType.RewardVideo:
                            OnRewardVideoCallback?.Invoke(result.success);
                            break;
                        case AdType.FullVideo:
                            OnFullVideoCallback?.Invoke(result.success);
                            break;
                    }
                }
            }
        }

        //-------------------------------------

        public static void Init()
        {
            // Without a wrapper, only a log line is written; the Show methods then keep dropping
            // requests.
            if (Instance.Wrapper != null)
            {
                Instance.Wrapper.Install();
            }
            else
            {
                Log.D("<color=red>Install AD Wrapper failed.</color>");
            }
        }

        public static string ADTypeToKey(AdType type)
        {
            // For example, FullVideo gives "full_video", and a type absent from the dictionary
            // gives "reward_video".
            if (XSSDKAdKeyDict.ContainsKey(type))
                return XSSDKAdKeyDict[type];

            return "reward_video";
        }

        /// <summary>
        /// 显示激励视频
        /// </summary>
        public static void ShowRV(string source = "")
        {
            // Unlike ShowFullVideo and ShowInterstitial, this writes no log when the wrapper is
            // missing.
            if (Instance.Wrapper != null)    //Check
            {
                Instance.Wrapper.ShowAd(AdType.RewardVideo, source);
            }
        }

        /// <summary>
        /// 显示全屏视频广告
        /// </summary>
        public static void ShowFullVideo(string source = "")
        {
            if (Instance.Wrapper != null)
            {
                Instance.Wrapper.ShowAd(AdType.FullVideo, source);
            }
            else
                Log.D("--- AD Wrapper is Null....");
        }

        public static void ShowInterstitial(string source = "")
        {
            if (Instance.Wrapper != null)
            {
                Instance.Wrapper.ShowAd(AdType.Interstitial, source);
            }
            else
                Log.D("--- AD Wrapper is Null....");
        }

        public static void ShowBanner(string source = "")
        {
            if (Instance.Wrapper != null)    //Check Wrapper nullable.
            {
                // Banners go through the wrapper's own ShowBanner and HideBanner calls rather than
                // ShowAd, always with AdType.Banner.
                Instance.Wrapper.ShowBanner(AdType.Banner, source);
            }
        }

        public static void HideBanner(string source = "")
        {
            if (Instance.Wrapper != null)
            {
                Instance.Wrapper.HideBanner(AdType.Banner, source);
            }
        }
    }
}
