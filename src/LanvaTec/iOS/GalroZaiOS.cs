/*
 * The iOS implementation of ISdkWrapper, with no native calls. Install sets a flag once,
 * TraceEvent and UmengEvent only log, GetCurrentTime reports 0 and GetUserInfo returns null.
 */
namespace LanvaTec.iOS
{
    public class GalroZaiOS : JSingleton<GalroZaiOS>, ISdkWrapper
    {
        private bool _installed = false;

        #region iOS原生方法

        #endregion

        public void Install()
        {
            if (_installed)
            {
                return;
            }
            Log.D("[SDK] iOS call::[installed]");
            _installed = true;
        }

        public bool IsSdkInstalled()
        {
            return _installed;
        }

        public void TraceEvent(string eventName, string jsonData)
        {
            Log.D("[SDK] iOS call::[TraceEvent] [" + eventName + "]:" + jsonData);
        }

        public void UmengEvent(string eventName, string jsonData)
        {
            Log.D("[iOS]::UmengEvent: [" + eventName + "]: " + jsonData);
        }

        public long GetCurrentTime()
        {
            // 0 makes GalroZa.GetServerTime fall back to local DateTime.Now.
            return 0;
        }

        public string GetUserInfo()
        {
            // GalroZa.GetWXUserInfo hands this null to WXUserInfo.Parse, and Parse's handling of
            // null decides the result.
            return null;
        }
    }
}
