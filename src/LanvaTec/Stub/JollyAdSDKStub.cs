/*
 * An editor ad wrapper that makes no ad calls. Install sets its flag once, and ShowAd, ShowBanner
 * and HideBanner only log the type and source, whether or not Install has run.
 */
namespace LanvaTec.Stub
{
    public class JollyAdSDKStub : JSingleton<JollyAdSDKStub>, IAdSDKWrapper
    {
        private bool _installed = false;

        public void Install()
        {
            if (_installed)
            {
                return;
            }
            // The flag is set before the log line, so a second Install returns before it logs
            // again.
            _installed = true;
            Log.D("--- Editor call::[Install]");
        }

        public void ShowAd(AdType type, string source = "")
        {
            Log.D(string.Format("--- Editor call::[ShowAd]: {0} : {1}", type, source));
        }

        public void ShowBanner(AdType type, string source = "")
        {
            Log.D(string.Format("--- Editor call::[ShowBanner]: {0} : {1}", type, source));
        }

        public void HideBanner(AdType type, string source = "")
        {
            Log.D(string.Format("--- Editor call::[HideAllBanner]: {0} : {1}", type, source));
        }
    }

}
