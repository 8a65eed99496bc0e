/*
 * The editor implementation of ISdkWrapper, which GalroZa.Wrapper returns under UNITY_EDITOR.
 * Install only sets a flag, TraceEvent only logs, UmengEvent does nothing, and user info is a
 * fixed JSON string.
 */
using System;

namespace LanvaTec.Stub
{
    public class GalroZaStub : JSingleton<GalroZaStub>, ISdkWrapper
    {
        private static string CALLBACK_SUCCESS_MESSAGE = "{\"message\": \"success\"}";
        private static string TEST_WX_USER_DATA = "{\"userId\":\"7566823744153\",\"wx_uname\":\"不会起名字的微信用户\",\"wx_uavatar\":\"https://inews.gtimg.com/newsapp_bt/0/13394020328/1000\"}";

        private bool _installed = false;

        public void Install()
        {
            if (_installed)
            {
                return;
            }
            Log.D("GalroZa[Stub] installed.");
            _installed = true;
        }

        public bool IsSdkInstalled()
        {
            return _installed;
        }

        public void TraceEvent(string eventName, string jsonData)
        {
            // JA : [Trace Event] json : {}
            Log.D("Trace Event: [" + eventName + "]: " + jsonData);
        }

        public void UmengEvent(string eventName, string jsonData)
        {
        }

        public long GetCurrentTime()
        {
            // Returns a positive millisecond count from the local clock, so GalroZa.GetServerTime
            // takes the timestamp branch and not DateTime.Now.
            return GalroZa.DateToTimeStampMilliseconds(DateTime.Now);
        }

        public string GetUserInfo()
        {
            // GalroZa.GetWXUserInfo passes this text to WXUserInfo.Parse.
            return TEST_WX_USER_DATA;
        }
    }
}
