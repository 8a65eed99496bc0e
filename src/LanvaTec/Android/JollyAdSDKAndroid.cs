/*
 * Forwards ad requests to static methods of a Java ad class through AndroidJavaClass. Install
 * creates the handle once. Each show or hide method returns without calling Java while the
 * installed flag is false. ShowAd sends one JSON string, while the banner calls pass the source
 * and a numeric type.
 */
using System.Collections.Generic;
using Jolly.LitJson;
using LitJson;
using UnityEngine;

namespace LanvaTec.Android
{
    public class JollyAdSDKAndroid : JSingleton<JollyAdSDKAndroid>, IAdSDKWrapper
    {
        private static AndroidJavaClass _javaXSAdSdk;
        private bool _installed = false;

        public void Install()
        {
            if (_installed)
            {
                return;
            }
            Log.D("--- Android call::[Install]");
            string class_name = "com.xstone.android.xsbusi.XSAdSdk";
            _javaXSAdSdk = new AndroidJavaClass(class_name);
            _installed = true;
            if (_javaXSAdSdk == null)
            {
                Log.E("---_javaXSAdSdk is NULL: " + class_name + " ");
                return;
            }
            else
            {
                Log.D("---Found _javaXSAdSdk : " + class_name + " ");
            }
        }

        public void ShowAd(AdType type, string source = "")
        {
            // The log line comes before the installed check, so it prints even when the call is
            // skipped.
            Log.D(string.Format("--- Android call::[ShowAd]: {0} source:{1}", type, source));

            if (!_installed)
            {
                return;
            }
            string m_call = "showAd";

            // Both ad_id and ad_source carry source; e.g. source "Test" gives ad_id "Test" and
            // ad_source "Test", and ad_type comes from ADTypeToKey.
            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict["ad_id"] = source;
            dict["ad_source"] = source;
            dict["ad_type"] = JollyAdSDK.ADTypeToKey(type);
            _javaXSAdSdk.CallStatic(m_call, JsonMapper.ToJson(dict));
        }

        public void ShowBanner(AdType type, string source = "")
        {
            if (!_installed)
            {
                return;
            }
            Log.D(string.Format("--- Android::[ShowBanner]: {0} : {1}", type, source));
            string m_call = "onGameWindowShow";
            // AdType.Banner maps to 0 and every other type maps to 1; HideBanner uses the same
            // mapping with onGameWindowClose.
            int adType = type == AdType.Banner ? 0 : 1;
            _javaXSAdSdk.CallStatic(m_call, source, adType);
        }

        public void HideBanner(AdType type, string source = "")
        {
            if (!_installed)
            {
                return;
            }
            Log.D(string.Format("--- Android::[HideBanner]: {0} : {1}", type, source));
            string m_call = "onGameWindowClose";
            int adType = type == AdType.Banner ? 0 : 1;
            _javaXSAdSdk.CallStatic(m_call, source, adType);
        }
    }
}
