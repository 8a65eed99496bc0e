/*
 * Contracts for the SDK bridge. ISdkWrapper installs the SDK, reports whether it is installed,
 * sends named events with a JSON string payload through TraceEvent or UmengEvent, and reads the
 * current time and user info. IBusiSdkWrapper covers business features: user money, red-packet
 * config and rewards, cooldowns, withdrawals and their records, WX binding, tasks, lucky draws,
 * display texts, static config lookups by key, feature flags, and service and policy URLs.
 */
namespace LanvaTec
{
    public interface ISdkWrapper
    {
        void Install();
        bool IsSdkInstalled();
        void TraceEvent(string eventName, string jsonData);
        void UmengEvent(string eventName, string jsonData);
        long GetCurrentTime();
        string GetUserInfo();
    }

    public interface IBusiSdkWrapper
    {
        void Install();
        string GetUserMoney();
        bool IsBusinessOpen();
        int SyntheticCheck();
        /// <summary>
        /// Returns void, so this call does not hand back the configuration.
        /// </summary>
        void GetRedPacketConfig(int sourceId);
        void GetRedPacketReward(string id, bool playVideo = false);
        long GetFloatRewardCD();
        long GetCDRewardCD();
        long GetCrabRewardCD();
        bool HasWithdraw();
        string GetLuckyWithdrawList();
        void GetNewWithdrawConfig();
        void GetWithdraw(int id);
        void GetWithdrawRecord(int maxId);
        bool IsWXBind();
        void WXBind();
        void WXUnbind();
        string GetTaskList();
        void ReportTask(int taskType, int taskTag);
        void GetTaskReward(int taskType, int taskId);
        void ReportWatermelon();
        int GetTaskReceive();
        int GetWatermelon();
        int GetNextDrawWatermelon();
        string GetLuckyData();
        bool GetCanLucky();
        int GetNextDrawGap();
        void GetLuckyDrawConfig();
        void LuckDraw(long id);
        string GetGuideText();
        string GetFruitTipText();
        string GetStaticString(string key);
        int GetStaticInt(string key);
        int GetFirstWithdraw();
        int GetDTSUCCCount();
        int GetWithdrawSecondLimit();
        bool IsInterstitialAdEnabled();
        int GetPropsTime();
        bool GetWithdrawHintEnabled();
        bool GetRedpacketRateEnabled();
        void OnGuideCombineComplete();
        string GetServiceURL();
        string GetPolicyURL();
    }
}
