/*
 * The iOS implementation of IAdSDKWrapper, with no native calls. Install sets a flag once, ShowAd
 * only logs the ad key and source, and the banner methods do nothing.
 */
namespace LanvaTec.iOS
{
    public class JollyAdSDKiOS : JSingleton<JollyAdSDKiOS>, IAdSDKWrapper
    {
        private bool _installed = false;

        #region iOS原生方法


        #endregion

        // IAdSDKWrapper

        public void Install()
        {
            if (_installed)
            {
                return;
            }
            Log.D("[AD] iOS call::[installed]");
            _installed = true;
        }

        public void ShowAd(AdType type, string source = "")
        {
            // ADTypeToKey gives every type a key, so every call is only logged.
            string adKey = JollyAdSDK.ADTypeToKey(type);
            if (string.IsNullOrEmpty(adKey))
            {
                return;
            }
            // [AD] iOS call::[ShowAd]: RewardedVideo source: Test
            Log.D("[AD] iOS call::[ShowAd]: " + adKey + " source: " + source);
        }

        /// <summary>
        /// The body is empty, so showing or hiding a banner here has no effect and logs nothing.
        /// </summary>
        public void ShowBanner(AdType type, string source = "")
        {

        }

        public void HideBanner(AdType type, string source = "")
        {

        }
    }

}
