// Stand-in for the phone SDK's Java class com.xstone.android.xsbusi.XSAdSdk (the ad network): every ad plays at once
// and is reported over on a later frame.
using LitJson;

namespace com.xstone.android.xsbusi
{
    public static class XSAdSdk
    {
        /// <summary>json: {"ad_id", "ad_source", "ad_type"}; answers ad_play then ad_over with {ad_id, ad_type}.</summary>
        public static void showAd(string json)
        {
            var req = JsonMapper.ToObject(json);
            var info = Phone.Obj("ad_id", req.ContainsKey("ad_id") ? (string)req["ad_id"] : "",
                                 "ad_type", req.ContainsKey("ad_type") ? (string)req["ad_type"] : "reward_video");
            Phone.Send("ad_play", info);
            Phone.Send("ad_over", info);
        }

        // Banners have no answer: the game only tells the phone a window opened or closed.
        public static void onGameWindowShow(string source, int adType) { }
        public static void onGameWindowClose(string source, int adType) { }
    }
}
