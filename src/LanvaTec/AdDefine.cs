/*
 * Ad result codes, ad kinds, and the wrapper contract for installing an ad SDK and showing ads or
 * banners, each with an optional source string that defaults to empty.
 */
namespace LanvaTec
{
    public enum AdResult
    {
        Unknown = 0,
        Play = 1,
        Error = 2,
        Over = 3,
        Cooldown = 4,
        Others = 999,
    }

    public enum AdType
    {
        Default = 0,
        Banner = 1,
        Interstitial = 2,
        FullVideo = 3,
        RewardVideo = 4,
    }

    public interface IAdSDKWrapper
    {
        void Install();
        void ShowAd(AdType type, string source = "");
        void ShowBanner(AdType type, string source = "");
        void HideBanner(AdType type, string source = "");
    }
}
