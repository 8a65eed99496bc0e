/*
 * Connects game code to the business SDK (JollyBusiSDK), the ad SDK (JollyAdSDK) and GalroZa
 * through one shared Vendor object, plus the serializable reply types those SDKs' JSON is parsed
 * into. Outgoing calls usually store a callback in a field and then ask the SDK; replies arrive
 * later as one JSON envelope in OnGetSDKData, which dispatches on its "action" to a handler that
 * parses the payload and invokes the stored callback. Request callbacks such as withdraw, lucky
 * draw and WXBind are dropped once a parsed reply is handled, while handlers registered through
 * the Set...Handle methods stay until replaced. Init has to run first, because it wires the SDK
 * callbacks and caches the red packet source ids. The rest are pass-through getters, ad display,
 * trace events and default fallbacks for reward intervals.
 */
using Framework;
using LanvaTec;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using static Framework.GameController;
using System.Text;
using Jolly.LitJson;
using LitJson;


/// <summary>
/// 商业化接口
/// 发行方法(网盟/渠道/包体)调用的放到这里.
/// 所有的报错都放到这里去，便于修改.
/// </summary>
public class Vendor : IClose, IUpdate
{
    /// <summary>
    /// Click_icon trace codes of the main screen's icons; 3 (floating envelope), 6 (bomb) and 7
    /// (hammer) are passed as literals by their callers.
    /// </summary>
    public enum IconTraceType
    {
        RedPacket = 1,
        Task = 2,
        FinalPrize = 4,
        Withdraw = 5,
    }

    /// <summary>
    /// Backing field for Instance; it is created lazily on first access, and Init overwrites it
    /// with the object Init was called on.
    /// </summary>
    private static Vendor _instance = null;
    public static Vendor Instance
    {
        get
        {
            // Code that reads Instance before any Init gets a new Vendor whose SDK callbacks and
            // source ids have not been set up.
            if(_instance == null)
            {
                _instance = new Vendor();
            }
            return _instance;
        }
    }

    #region 其他成员
    /// <summary>
    /// Task type passed by ReportTask to TaskManager.OnTask.
    /// </summary>
    const int K_TASKTYPE_TASK = 1;
    const int K_TASKTYPE_ACHIEVEMENT = 2;
    /// <summary>
    /// Fallbacks used by FloatRewardCD, CDRewardCD and CrabRewardCD whenever the SDK reports 0 for
    /// the matching interval.
    /// </summary>
    const int K_DEFAULT_FLOAT_REWARD_CD = 20;
    const int K_DEFAULT_CD_REWARD_CD = 300;
    const int K_DEFAULT_CRAB_REWARD_CD = 20;

    /// <summary>
    /// Set once in InitLocalData from a random range and exposed read-only through
    /// FinalRewardCashNumber, so it stays fixed until InitLocalData runs again.
    /// </summary>
    private float _bonusCashNumber;
    private int _bonusPerNumber;

    /// <summary>
    /// Keys passed to JollyBusiSDK.GetStaticInt in InitLocalData to look up each red packet type's
    /// source id.
    /// </summary>
    public static string K_REWARD_ID_COMBINE = "REWARD_ID_COMBINE";
    public static string K_REWARD_ID_LUCKY = "REWARD_ID_LUCKY";
    public static string K_REWARD_ID_TARGET = "REWARD_ID_TARGET";
    public static string K_REWARD_ID_FLOAT = "REWARD_ID_FLOAT";
    public static string K_REWARD_ID_CD = "REWARD_ID_CD";
    public static string K_REWARD_ID_CRAB = "REWARD_ID_CRAB";
    public static string K_REWARD_ID_NEW = "REWARD_ID_NEW";

    /// <summary>
    /// Source ids cached at Init; GetSourceId maps a RedPacketType to one of them and GetSourceType
    /// maps back.
    /// </summary>
    private int _sourceIdCombine;
    private int _sourceIdLucky;
    private int _sourceIdTarget;
    private int _sourceIdFloat;
    private int _sourceIdCD;
    private int _sourceIdCrab;
    private int _sourceIdNew;

    public float FinalRewardCashNumber
    {
        get { return _bonusCashNumber; }
    }

    public int FinalRewardPerBonusNumber
    {
        get { return _bonusPerNumber; }
    }
    #endregion

    #region 公共属性和方法
    public bool NetworkEnabled
    {
        get
        {
            return (Application.internetReachability != NetworkReachability.NotReachable);
        }
    }

    /// <summary>
    /// Registers the business callback and the three ad callbacks, makes this object the shared
    /// Instance, then loads the cached values; SDK replies reach the handlers below only after this
    /// runs.
    /// </summary>
    public void Init()
    {
        JollyBusiSDK.OnBusinessCallback = OnGetSDKData;
        JollyAdSDK.OnInterstitialClosed = OnInterstitialClosed;
        JollyAdSDK.OnFullVideoCallback = OnFullVideoResult;
        JollyAdSDK.OnRewardVideoCallback = OnRewardVideoResult;
        // Points Instance at this object, so that all later Instance calls share the callbacks and
        // cached data set up here.
        _instance = this;

        InitLocalData();
    }

    private void InitLocalData()
    {
        // Unity's float Range includes both ends, giving a value between 24000 and 26000; the int
        // Range below excludes its max, so the per-bonus number falls in 100..199.
        _bonusCashNumber = UnityEngine.Random.Range(24000f, 26000f);
        _bonusPerNumber = UnityEngine.Random.Range(100, 200);

        // Read once here; a value changed in the SDK later is not seen until InitLocalData runs
        // again.
        _sourceIdCombine = JollyBusiSDK.GetStaticInt(K_REWARD_ID_COMBINE);
        _sourceIdLucky = JollyBusiSDK.GetStaticInt(K_REWARD_ID_LUCKY);
        _sourceIdTarget = JollyBusiSDK.GetStaticInt(K_REWARD_ID_TARGET);
        _sourceIdFloat = JollyBusiSDK.GetStaticInt(K_REWARD_ID_FLOAT);
        _sourceIdCD = JollyBusiSDK.GetStaticInt(K_REWARD_ID_CD);
        _sourceIdCrab = JollyBusiSDK.GetStaticInt(K_REWARD_ID_CRAB);
        _sourceIdNew = JollyBusiSDK.GetStaticInt(K_REWARD_ID_NEW);
    }

    public override void OnClose()
    {

    }

    public void OnUpdate(float deltaTime)
    {

    }
    #endregion

    /// <summary>
    /// Entry point for every business SDK message: parses the envelope, pulls "action" and the
    /// "jsonData" payload, and passes the payload as a JSON string to the matching handler.
    /// </summary>
    private void OnGetSDKData(string json)
    {
        // With the business switch off, every incoming message is dropped, including replies to
        // requests already sent, so their callbacks are never invoked.
        if (!IsBusinessOpen)
        {
            Debugger.Log("[Vendor] <color=orange>商业化开关关闭, 停止业务逻辑. </color>");
            return;
        }

        Debugger.Log("[Vendor] GetJSON: " + json + " </color>");
        JsonData jsonData = JsonParser.ToObject(json);
        if (jsonData == null)
        {
            Debugger.Log("[Vendor] <color=red>JSON 解析失败!! </color>");
            return;
        }

        // A missing "action" leaves it empty and a missing "jsonData" leaves the payload null; the
        // empty action matches no case, so the message is ignored.
        string action = "";
        string jsonValue = null;
        if (jsonData.ContainsKey("action"))
        {
            action = jsonData["action"].ToString();
        }

        if (jsonData.ContainsKey("jsonData"))
        {
            // The payload is turned back into a JSON string so that each handler can parse it into
            // its own typed class.
            jsonValue = jsonData["jsonData"].ToJson();
        }
        Debugger.Log("[Vendor] 读取ACTION: " + action + " </color>");

        // Unknown actions fall through without any effect or log beyond the line above.
        switch (action)
        {
            // The payload is ignored; the amount is read back from the SDK and pushed to the money
            // callback.
            case "sync_amount":
                UpdateUserMoney();
                break;
            case "redpacket_config":
                OnGetRedPacketConfigData(jsonValue);
                break;
            case "redpacket_got":
                OnGetRedPacketRewardData(jsonValue);
                break;
            case "withdraw_config":
                OnGetWithdrawConfigData(jsonValue);
                break;
            case "withdraw":
                OnGetWithdrawResult(jsonValue);
                break;
            case "withdraw_record":
                OnGetWithdrawRecordsData(jsonValue);
                break;
            case "wxbind":
                OnGetWXBindData(jsonValue);
                break;
            case "task_reward":
                OnGetTaskReportData(jsonValue);
                break;
            case "lucky_result":
                OnGetLuckyDrawResult(jsonValue);
                break;
            case "toast":
                OnGetToastData(jsonValue);
                break;
            case "withdraw_redot":
                OnGetWithdrawRedotData(jsonValue);
                break;
            case "task_redot":
                OnGetTaskRedotData(jsonValue);
                break;
            case "luckydraw_config":
                OnGetLuckyDrawData(jsonValue);
                break;
        }
    }

    #region 业务逻辑
    public bool IsBusinessOpen
    {
        get { return JollyBusiSDK.IsBusinessOpen; }
    }

    #region 玩家金额
    private Action<float> onUserMoneyChanged;
    /// <summary>
    /// Stores the callback for good and reports the current amount straight away; later
    /// "sync_amount" messages invoke the same callback again. A second call replaces the first
    /// listener.
    /// </summary>
    public void GetUserMoney(Action<float> callback)
    {
        onUserMoneyChanged = callback;
        UpdateUserMoney();
    }

    void UpdateUserMoney()
    {
        var amount = JollyBusiSDK.GetUserMoney();
        onUserMoneyChanged?.Invoke(amount);
    }
    #endregion // 玩家金额

    #region 获取红包
    private Action<RedPacketConfig> onGetRedPacketConfig;

    /// <summary>
    /// Sends the request only when the cached source id is positive, so an unmapped type (which
    /// gives -1) or a non-positive configured id sends nothing and no reply or toast follows.
    /// </summary>
    public void GetRedPacketConfig(RedPacketType type)
    {
        int sourceId = GetSourceId(type);
        if (sourceId > 0)
        {
            JollyBusiSDK.GetRedPacketConfig(sourceId);
        }
    }

    /// <summary>
    /// Returns -1 for any type not listed, for example Unknown.
    /// </summary>
    public int GetSourceId(RedPacketType type)
    {
        switch (type)
        {
            case RedPacketType.Combine:     return _sourceIdCombine;    
            case RedPacketType.Float:       return _sourceIdFloat;
            case RedPacketType.CD:          return _sourceIdCD;
            case RedPacketType.Crab:        return _sourceIdCrab;
            case RedPacketType.Target:      return _sourceIdTarget;
            case RedPacketType.Lucky:       return _sourceIdLucky;
            case RedPacketType.New:         return _sourceIdNew;
        }
        return -1;
    }

    /// <summary>
    /// Checked in a fixed order, so if two types share the same id, the earlier check wins; for
    /// example Combine beats Float when both are 5.
    /// </summary>
    public RedPacketType GetSourceType(int realSourceId)
    {
        if (realSourceId == _sourceIdCombine) return RedPacketType.Combine;
        if (realSourceId == _sourceIdFloat) return RedPacketType.Float;
        if (realSourceId == _sourceIdCD) return RedPacketType.CD;
        if (realSourceId == _sourceIdCrab) return RedPacketType.Crab;
        if (realSourceId == _sourceIdTarget) return RedPacketType.Target;
        if (realSourceId == _sourceIdLucky) return RedPacketType.Lucky;
        if (realSourceId == _sourceIdNew) return RedPacketType.New;
        return RedPacketType.Unknown;
    }

    public void SetGetRedpacketConfigHandle(Action<RedPacketConfig> callback)
    {
        onGetRedPacketConfig = callback;
    }

    /// <summary>
    /// Reply handler for "redpacket_config": a parsed reply without success shows a toast and
    /// stops; a successful one passes its config to the handler set through
    /// SetGetRedpacketConfigHandle; an unparsable one does nothing.
    /// </summary>
    private void OnGetRedPacketConfigData(string json)
    {
        var jsonData = RedPacketData.Parse(json);
        //所有请求出错回调都走这里
        if (jsonData != null && !jsonData.Success)
        {
            // An empty server message is replaced by a generic network error text before the toast
            // is shown.
            var errMsg = jsonData.msg;
            if (string.IsNullOrEmpty(errMsg))
                errMsg = "网络错误，领取红包失败！";
            XSingleton<GameController>.GetInstance.ShowPromptToast(errMsg, 0f);
            return;
        }

        if(jsonData != null && jsonData.Success)
        {
            onGetRedPacketConfig?.Invoke(jsonData.config);
        }
    }
    #endregion // 获取红包

    #region 获取红包奖励
    /// <summary>
    /// The result arrives later as "redpacket_got" and goes to the handler set through
    /// SetGetRedPacketRewardHandle, not to any argument of this call.
    /// </summary>
    public void GetRedPacketReward(string id, bool playVideo = false)
    {
        JollyBusiSDK.GetRedPacketReward(id, playVideo);
    }

    /// <summary>
    /// Static, unlike the other handlers, so it is shared by every Vendor object, including one
    /// created by Instance before Init.
    /// </summary>
    static Action<RedPacketRewardData> onGetRedPacketReward;
    public void SetGetRedPacketRewardHandle(Action<RedPacketRewardData> callback)
    {
        onGetRedPacketReward = callback;
    }

    /// <summary>
    /// Forwards any parsed reward without checking success; the handler must inspect the result
    /// itself. The handler is kept for later rewards.
    /// </summary>
    private void OnGetRedPacketRewardData(string json)
    {
        var obj = RedPacketRewardData.Parse(json);
        if(obj != null)
        {
            onGetRedPacketReward?.Invoke(obj);
        }
    }
    #endregion // 获取红包奖励
    #endregion // 业务逻辑

    #region 提现
    private Action<WithdrawConfig> onGetWithdrawConfig;
    private Action<WithdrawResult> onWithdrawResult;
    private Action<WithdrawRecodeItem[]> onGetWithdrawRecords;

    /// <summary>
    /// One-shot: the callback is stored and cleared after the first successful "withdraw_config"
    /// reply; a new call before the reply replaces it.
    /// </summary>
    public void GetWithdrawConfig(Action<WithdrawConfig> callback)
    {
        onGetWithdrawConfig = callback;
        JollyBusiSDK.GetWithdrawConfig();
    }

    private void OnGetWithdrawConfigData(string json)
    {
        var obj = WithdrawData.Parse(json);
        // A failed or unparsable reply only logs and leaves the callback stored, so a later
        // successful reply still reaches it.
        if(obj != null && obj.Success)
        {
            onGetWithdrawConfig?.Invoke(obj.data);
            onGetWithdrawConfig = null;
        }
        else
        {
            Debug.Log(">>>>>>> OnGetWithdrawConfigData Fail");
        }
    }

    public void GetWithdraw(int id, Action<WithdrawResult> callback)
    {
        onWithdrawResult = callback;
        JollyBusiSDK.GetWithdraw(id);
    }

    /// <summary>
    /// Passes any parsed result, failed or not, to the callback and then clears it.
    /// </summary>
    private void OnGetWithdrawResult(string json)
    {
        var obj = WithdrawResult.Parse(json);
        if(obj != null)
        {
            onWithdrawResult?.Invoke(obj);
            onWithdrawResult = null;
        }
    }

    /// <summary>
    /// Records arrive as "withdraw_record"; the callback is cleared only after a successful parse.
    /// </summary>
    public void GetWithdrawRecord(Action<WithdrawRecodeItem[]> callback)
    {
        onGetWithdrawRecords = callback;
        JollyBusiSDK.GetWithdrawRecord(0);
    }

    private void OnGetWithdrawRecordsData(string json)
    {
        var data = WithdrawRecodeData.Parse(json);
        if(data != null && data.Success)
        {
            onGetWithdrawRecords?.Invoke(data.data);
            onGetWithdrawRecords = null;
        }
    }

    public bool HasWithdraw()
    {
        return JollyBusiSDK.HasWithdraw();
    }

    #endregion // 提现

    #region 用户微信绑定
    private Action<bool, string> onWXBindHandle;
    public bool IsWXBind
    {
        get { return JollyBusiSDK.IsWXBind; }
    }
    public void WXBind(Action<bool, string> callback)
    {
        onWXBindHandle = callback;
        JollyBusiSDK.WXBind();
    }
    public void WXUnbind()
    {
        JollyBusiSDK.WXUnbind();
    }
    /// <summary>
    /// Success means the reply's "code" reads exactly "0"; "msg" defaults to empty. A reply without
    /// "code" neither calls nor clears the callback.
    /// </summary>
    private void OnGetWXBindData(string json)
    {
        var jsonData = JsonParser.ToObject(json);
        if(jsonData != null && jsonData.ContainsKey("code"))
        {
            var result = jsonData["code"].ToString() == "0";
            onWXBindHandle?.Invoke(result, jsonData.ContainsKey("msg") ? jsonData["msg"].ToString() : "");
            onWXBindHandle = null;
        }
        
    }
    /// <summary>
    /// Returns null and logs when IsWXBind is false, so callers must handle null.
    /// </summary>
    public WXUserInfo GetWxUserInfo()
    {
        if(IsWXBind)
        {
            return GalroZa.GetWXUserInfo();
        }
        else
        {
            Debugger.Log("微信未绑定, 请先绑定微信账号!");
        }
        return null;
    }
    #endregion

    #region 对客户端游戏逻辑对外提供
    #region 上报任务
    private Action<TaskRewardData> onTaskRewardHandle;
    /// <summary>
    /// Synchronous: the SDK returns the task JSON directly and the callback runs before this
    /// returns, with the parsed list, or not at all when parsing gives null. The reply's success
    /// flag is not checked.
    /// </summary>
    public void GetTaskConfig(Action<TaskListData> callback)
    {
        var obj = TaskData.Parse(JollyBusiSDK.GetTaskConfig());
        if(obj != null)
            callback?.Invoke(obj.data);
    }
    /// <summary>
    /// Hands over the task list TaskManager already holds, without asking the SDK.
    /// </summary>
    public void GetLocalTaskConfig(Action<TaskListData> callback)
    {
        callback?.Invoke(Game.GameSystem.TaskManager.TaskList);
    }
    /// <summary>
    /// Progress goes through TaskManager rather than the SDK, tagged with the task type constant.
    /// </summary>
    public void ReportTask(TaskTag tag)
    {
        Game.GameSystem.TaskManager.OnTask(tag, K_TASKTYPE_TASK);
    }
    public void ReportAchievement(TaskTag tag)
    {
        Game.GameSystem.TaskManager.OnAchievement(tag, 1);
    }

    public void GetTaskReward(int taskId, Action<TaskRewardData> callback)
    {
        Game.GameSystem.TaskManager.GetTaskReward(taskId, callback);
    }
    public void GetAchievementReward(int taskId, Action<TaskRewardData> callback)
    {
        Game.GameSystem.TaskManager.GetAchievementReward(taskId, callback);
    }
    
    /// <summary>
    /// Invokes and clears onTaskRewardHandle, which no method here assigns, so the parsed reward
    /// reaches only a callback set elsewhere in this class.
    /// </summary>
    private void OnGetTaskReportData(string json)
    {
        var data = TaskRewardData.Parse(json);
        if(data != null)
        {
            onTaskRewardHandle?.Invoke(data);
            onTaskRewardHandle = null;
        }
    }
    public bool HasNewTask()
    {
        return Game.GameSystem.TaskManager.HasNewTask();
    }
    public bool HasNewFinalReward()
    {
        return JollyBusiSDK.HasFinalRewardRedot();
    }

    public void ReportWatermelon()
    {
        JollyBusiSDK.ReportWatermelon();
    }

    public int ReportSynthetic()
    {
        return JollyBusiSDK.ReportSynthetic();
    }

    public static int TotalMelonCount
    {
        get { return JollyBusiSDK.GetTotalWatermelon(); }
    }

    public static int NextDrawWatermelon
    {
        get { return JollyBusiSDK.GetNextDrawWatermelon(); }
    }

    public static int NextDrawGap
    {
        get { return JollyBusiSDK.GetNextDrawGap(); }
    }
    #endregion // 上报任务

    #region Luckydraw
    private Action<LuckydrawData[]> onGetLuckyDrawDataHandle;
    private Action<LuckydrawResult> onGetLuckyDrawResultHandle;
    /// <summary>
    /// One-shot: the callback is cleared after the first "luckydraw_config" reply that parses to a
    /// non-null list.
    /// </summary>
    public void GetLuckyDrawConfig(Action<LuckydrawData[]> callback)
    {
        onGetLuckyDrawDataHandle = callback;
        JollyBusiSDK.GetLuckyDrawConfig();
    }

    public LuckyWithdrawConfig[] GetLuckyWithdrawList()
    {
        return JollyBusiSDK.GetLuckyWithdrawList();
    }

    private void OnGetLuckyDrawData(string json)
    {
        //解析
        var list = LuckydrawData.GetLuckydrawList(json);
        if (list != null)
        {
            onGetLuckyDrawDataHandle?.Invoke(list);
            onGetLuckyDrawDataHandle = null;
        }
    }

    /// <summary>
    /// The result arrives as "lucky_result"; the callback is invoked with any parsed result and
    /// then cleared.
    /// </summary>
    public void LuckyDraw(long timeStamp, Action<LuckydrawResult> callback)
    {
        onGetLuckyDrawResultHandle = callback;
        JollyBusiSDK.LuckyDraw(timeStamp);
    }

    private void OnGetLuckyDrawResult(string json)
    {
        var obj = LuckydrawResult.Parse(json);
        if(obj != null)
        {
            onGetLuckyDrawResultHandle?.Invoke(obj);
            onGetLuckyDrawResultHandle = null;
        }
    }

    /// <summary>
    /// Parses the SDK's comma-separated string into longs; null or empty input gives null. Entries
    /// that fail to parse are skipped, so "10,x,30" gives [10, 30].
    /// </summary>
    public List<long> GetLuckyDrawData()
    {
        var jsonStr = JollyBusiSDK.GetLuckyDrawData();
        if(!string.IsNullOrEmpty(jsonStr))
        {
            var timeStamp = jsonStr.Split(',');
            if(timeStamp.Length > 0)
            {
                var list = new List<long>(timeStamp.Length);
                
                foreach(var tm in timeStamp)
                {
                    long number;
                    if(long.TryParse(tm, out number))
                    {
                        list.Add(number);
                    }
                }
                return list;
            }
        }
        return null;
    }
    #endregion // Luckydraw

    #region 文本信息
    private Action<string> onToastHandle;

    public void SetToastCallback(Action<string> callback)
    {
        onToastHandle = callback;
    }

    /// <summary>
    /// Logs the raw payload, then passes its "msg" to the toast handler; a payload without "msg" is
    /// ignored.
    /// </summary>
    private void OnGetToastData(string json)
    {
        Debug.Log(json);
        JsonData jsonData = JsonParser.ToObject(json);
        if (jsonData != null && jsonData.ContainsKey("msg"))
        {
            onToastHandle?.Invoke(jsonData["msg"].ToString());
        }
    }

    /// <summary>
    /// Both text getters parse the SDK string on every call, so each call returns a new object.
    /// </summary>
    public GUIInfoData GetGuideTextData()
    {
        return GUIInfoData.Parse(JollyBusiSDK.GetGuideText());
    }

    public GUIInfoData GetFruitTextData()
    {
        return GUIInfoData.Parse(JollyBusiSDK.GetFruitTipText());
    }
    #endregion // 文本信息

    #region 红点
    private Action<bool> onTaskReddotHandle;
    private Action<bool> onWithdrawReddotHandle;

    public void SetTaskRedotHandle(Action<bool> callback)
    {
        onTaskReddotHandle = callback;
    }

    /// <summary>
    /// The task and withdraw dot handlers stay registered and get the isShow flag of every message
    /// that parses.
    /// </summary>
    private void OnGetTaskRedotData(string json)
    {
        var redotData = RedotData.Parse(json);
        if (redotData != null)
        {
            onTaskReddotHandle?.Invoke(redotData.isShow);
        }
    }

    public void SetWithdrawRedotHandle(Action<bool> callback)
    {
        onWithdrawReddotHandle = callback;
    }

    private void OnGetWithdrawRedotData(string json)
    {
        var redotData = RedotData.Parse(json);
        if (redotData != null)
        {
            onWithdrawReddotHandle?.Invoke(redotData.isShow);
        }
    }

    #endregion // 红点
    #region 通用
    /// <summary>
    /// 浮动做业的道具出现时间间隔
    /// </summary>
    public int FloatRewardCD
    {
        get
        {
            // Only 0 means unset: the SDK value 0 gives 20 from the default, while any other
            // value, negative included, is returned as is.
            int num = JollyBusiSDK.GetFloatRewardCD();
            if (num == 0)
            {
                num = K_DEFAULT_FLOAT_REWARD_CD;
            }
            return num;
        }
    }
    /// <summary>
    /// CD时间段出现的红包时间间隔
    /// </summary>
    public int CDRewardCD
    {
        get
        {
            // Same rule with a default of 300: 0 gives 300, and 45 stays 45.
            int num = JollyBusiSDK.GetCDRewardCD();
            if (num == 0)
            {
                num = K_DEFAULT_CD_REWARD_CD;
            }
            return num;
        }
    }
    /// <summary>
    /// 螃蟹做业会在用户游戏内容看到的时间点之后，过20秒之后出现
    /// </summary>
    public int CrabRewardCD
    {
        get
        {
            // Same rule with a default of 20.
            int num = JollyBusiSDK.GetCrabRewardCD();
            if (num == 0)
            {
                num = K_DEFAULT_CRAB_REWARD_CD;
            }
            return num;
        }
    }
    /// <summary>
    /// 获取服务器时间(10位) GetServerTimeStamp
    /// </summary>
    public long ServerTimeStamp
    {
        get
        {
            // Each read asks GalroZa again, so successive reads can differ.
            return GalroZa.GetServerTimeStamp();
        }
    }
    /// <summary>
    /// 获取服务器时间(DateTime格式)
    /// </summary>
    public DateTime ServerTimeDate
    {
        get
        {
            // Built from ServerTimeStamp and shifted to the device's local time zone, so the shown
            // date depends on the device setting.
            return GalroZa.TimeStampToDate(ServerTimeStamp).ToLocalTime();
        }
    }

    public static int FirstWithdraw
    {
        get { return JollyBusiSDK.GetFirstWithdraw(); }
    }

    /// <summary>
    /// 秒提现次数
    /// </summary>
    public static int WithdrawSecondLimit
    {
        get { return JollyBusiSDK.GetWithdrawSecondLimit(); }
    }

    public static int TotalRedpacketCount
    {
        get { return JollyBusiSDK.GetTotalRedpacketCount(); }
    }

    public static int PropsTime
    {
        get { return JollyBusiSDK.GetPropsTime(); }
    }
    #endregion

    #region 广告接口
    /// <summary>
    /// The callback is kept after use and receives every later rewarded video result until another
    /// call replaces it.
    /// </summary>
    public void ShowRewardVideo(string source, Action<bool> callback)
    {
        JollyAdSDK.ShowRV(source);
        onRewardVideoCallBack = callback;
    }

    public void ShowBanner(string source = "")
    {
        JollyAdSDK.ShowBanner(source);
    }

    public void HideBanner()
    {
        JollyAdSDK.HideBanner("");
    }

    /// <summary>
    /// The callback is stored before the ad is requested and is not cleared, so a later full video
    /// result goes to the same callback.
    /// </summary>
    public void ShowFullVideo(string source = "", Action<bool> callback = null)
    {
        onFullVideoCallBack = callback;
        JollyAdSDK.ShowFullVideo(source);
    }

    /// <summary>
    /// When interstitials are disabled, this returns without storing or invoking the callback, so
    /// callers waiting on it get no signal.
    /// </summary>
    public void ShowInterstitial(string source = "2", Action callback = null)
    {
        if (!IsInterstitialEnabled)
            return;
        onInterstitialCallBack = callback;
        // The ad is shown 0.5 seconds later through the game's timer, while the callback is stored
        // at once, so a call within that window replaces the callback the first ad will trigger.
        Game.GameSystem._TimeManager.doOnce(0.5f, new Handler(() => {
            JollyAdSDK.ShowInterstitial(source);
        }));
    }
    private Action<bool> onRewardVideoCallBack;
    private Action onInterstitialCallBack;
    private Action<bool> onFullVideoCallBack;
    /// <summary>
    /// The SDK ad callbacks set in Init land here and forward to the last stored callbacks, which
    /// are not cleared afterwards.
    /// </summary>
    private void OnInterstitialClosed()
    {
        Log.D("--- 插屏广告已关闭 ---");
        onInterstitialCallBack?.Invoke();
    }
    private void OnFullVideoResult(bool success)
    {
        Log.D($"--- 全品广告结果: {success} ---");
        onFullVideoCallBack?.Invoke(success);
    }
    private void OnRewardVideoResult(bool success)
    {
        Log.D($"--- 激励视频结果: {success} ---");
        onRewardVideoCallBack?.Invoke(success);
    }

    private bool IsInterstitialEnabled
    {
        get { return JollyBusiSDK.IsInterstitialEnabled; }
    }

    #endregion // 广告接口



    public void OpenTermsURL()
    {
        GalroZa.OpenTermsUrl();
    }

    public void OpenPrivacyURL()
    {
        GalroZa.OpenPrivacyUrl();
    }

    #region 埋点
    /// <summary>
    /// Each trace method builds the event key from the TraceEvent name in lower case, for example
    /// Redpacket_combine gives "redpacket_combine", and sends one "value" entry through GalroZa.
    /// </summary>
    public void OnRedpacketCombineTraceEvent(int value)
    {
        string key = TraceEvent.Redpacket_combine.ToString().ToLower();
        var dict = new Dictionary<string, object>();
        dict.Add("value", value);
        GalroZa.TraceEvent(key, dict);
    }

    public void OnRedpacketTargetTraceEvent()
    {
        string key = TraceEvent.Redpacket_target.ToString().ToLower();
        var dict = new Dictionary<string, object>();
        // Target and lucky events always send the fixed value 2, whatever the caller's context.
        dict.Add("value", 2);
        GalroZa.TraceEvent(key, dict);
    }

    public void OnRedpacketLuckyTraceEvent()
    {
        string key = TraceEvent.Redpacket_lucky.ToString().ToLower();
        var dict = new Dictionary<string, object>();
        dict.Add("value", 2);
        GalroZa.TraceEvent(key, dict);
    }

    public void OnPropsPopTraceEvent(int value)
    {
        string key = TraceEvent.Props_pop.ToString().ToLower();
        var dict = new Dictionary<string, object>();
        dict.Add("value", value);
        GalroZa.TraceEvent(key, dict);
    }

    public void OnClickIconTraceEvent(int value)
    {
        string key = TraceEvent.Click_icon.ToString().ToLower();
        var dict = new Dictionary<string, object>();
        dict.Add("value", value);
        GalroZa.TraceEvent(key, dict);
    }

    public void OnWithdrawPageEvent(int value)
    {
        string key = TraceEvent.Withdraw_page.ToString().ToLower();
        var dict = new Dictionary<string, object>();
        dict.Add("value", value);
        GalroZa.TraceEvent(key, dict);
    }

    public void OnRedpacketGetNoadsEvent()
    {
        string key = TraceEvent.Redpacket_get_noads.ToString().ToLower();
        var dict = new Dictionary<string, object>();
        // The two red packet get events send the fixed value 1; the event name alone tells the ad
        // and no-ad cases apart.
        dict.Add("value", 1);
        GalroZa.TraceEvent(key, dict);
    }

    public void OnRedpacketGetAdsEvent()
    {
        string key = TraceEvent.Redpacket_get_ads.ToString().ToLower();
        var dict = new Dictionary<string, object>();
        dict.Add("value", 1);
        GalroZa.TraceEvent(key, dict);
    }

    public void OnTargetFinishEvent(int value)
    {
        string key = TraceEvent.Target_finish.ToString().ToLower();
        var dict = new Dictionary<string, object>();
        dict.Add("value", value);
        GalroZa.TraceEvent(key, dict);
    }

    #endregion

    public bool GetWithdrawHintEnabled()
    {
        return JollyBusiSDK.GetWithdrawHintEnabled();
    }

    public bool GetRedpacketRateEnabled()
    {
        return JollyBusiSDK.GetRedpacketRateEnabled();
    }

    public void OnNewbieRedPacket()
    {
        JollyBusiSDK.OnGuideCombineComplete();
    }
}

#region 动态配置
/// <summary>
/// Text configuration for the guide and fruit tips, filled by JsonParser from JSON keys matching
/// the field names.
/// </summary>
[Serializable]
public class GUIInfoData
{
    public int phase;
    public string firstValue;
    public string secondValue;
    public int showTime;
    public int intervalTime;

    public static GUIInfoData Parse(string json)
    {
        return JsonParser.ToObject<GUIInfoData>(json);
    }

    public override string ToString()
    {
        return string.Format("PHASE:{0}===FIRSTVALUE:{1}===SECONDVALUE:{2}===SHOWTIME:{3}===INTERVALTIME:{4}",
            this.phase, this.firstValue, this.secondValue, this.showTime, this.intervalTime);
    }
}

/// <summary>
/// Payload of both "task_redot" and "withdraw_redot" messages.
/// </summary>
[Serializable]
public class RedotData
{
    public bool isShow;
    public static RedotData Parse(string json)
    {
        return JsonParser.ToObject<RedotData>(json);
    }
}
#endregion // 动态配置

#region Luckydraw
/// <summary>
/// One lucky draw entry; GetLuckydrawList parses a bare JSON array into these.
/// </summary>
[Serializable]
public class LuckydrawData
{
    public int rewardId;
    public string info;
    public int rewardType;
    public string rewardValue;
    public int expireTimeStamp;

    public static LuckydrawData[] GetLuckydrawList(string json)
    {
        return JsonParser.ToObject<LuckydrawData[]>(json);
    }
}

/// <summary>
/// Lucky draw reply; the shared code and message come from JsonDataBase.
/// </summary>
[Serializable]
public class LuckydrawResult : JsonDataBase
{
    public int rewardId;
    public int rewardType;
    public string rewardValue;

    public static LuckydrawResult Parse(string json)
    {
        return JsonParser.ToObject<LuckydrawResult>(json);
    }
}
#endregion // Luckydraw

#region RedPacket
/// <summary>
/// Red packet config passed to the config handler; ToString covers only the first six fields.
/// </summary>
[Serializable]
public class RedPacketConfig
{
    public string configId;
    public double value;
    public bool antiMode;
    public int level;
    public bool huanChongStatus;
    public int source;
    public int realSource;
    public bool showRedUI;

    public override string ToString()
    {
        return string.Format("CONFIGID:{0}===VALUE:{1}===ANTIMODE:{2}==LEVEL:{3}===HUANCHONGSTATUS:{4}==SOURCE:{5}",
            this.configId, this.value, this.antiMode, this.level, this.huanChongStatus, this.source);
    }
}

/// <summary>
/// Envelope of the "redpacket_config" reply; its Success decides whether OnGetRedPacketConfigData
/// shows a toast or passes config on.
/// </summary>
[Serializable]
public class RedPacketData : JsonDataBase
{
    public RedPacketConfig config;

    public static RedPacketData Parse(string json)
    {
        return JsonParser.ToObject<RedPacketData>(json);
    }
}

/// <summary>
/// Reward reply; realSource can be turned back into a type with Vendor.GetSourceType.
/// </summary>
[Serializable]
public class RedPacketRewardData : JsonDataBase
{
    public double amount;
    public int realSource;
    public static RedPacketRewardData Parse(string json)
    {
        return JsonParser.ToObject<RedPacketRewardData>(json);
    }
}
#endregion // RedPacket


#region 任务系统
[Serializable]
public class TaskItemData
{
    public int taskId;
    public string amount;
    public int status;                  // 1 未完成 2 已完成 3 已领取
    public int taskTag;
    public int tagNum;
    public int alreadyNum;
    public int alreadyAllNum;
    public int rewardType;
    public int rewardNum;            
}

[Serializable]
public class TaskListData
{
    public TaskItemData[] taskList;
    public TaskItemData[] achievementList;
}

[Serializable]
public class TaskData : JsonDataBase
{
    public TaskListData data;
    public static TaskData Parse(string json)
    {
        return JsonParser.ToObject<TaskData>(json);
    }
}

[Serializable]
public class TaskRewardData : JsonDataBase
{
    public string amount;
    public int rewardType;
    public int rewardNum;

    public static TaskRewardData Parse(string json)
    {
        return JsonParser.ToObject<TaskRewardData>(json);
    }

    /// <summary>
    /// Builds a reward without any server reply: code "0", empty message and amount set to num as
    /// text, so num 5 gives amount "5".
    /// </summary>
    public static TaskRewardData GetLocalReward(int type, int num)
    {
        return new TaskRewardData() { code = "0", msg = "", rewardType = type, rewardNum = num, amount = $"{num}" };
    }
}
#endregion // 任务系统

#region 提现
/// <summary>
/// User info returned by GalroZa.GetWXUserInfo when bound.
/// </summary>
[Serializable]
public class WXUserInfo
{
    public string userId;
    public string wx_uname;
    public string wx_uavatar;

    public static WXUserInfo Parse(string jsonData)
    {
        return JsonParser.ToObject<WXUserInfo>(jsonData);
    }
}

[Serializable]
public class WithdrawItem
{
    public int id;
    public string balance;
    public float redBeans;
    public int type;                    // 类型 1 普通 2 天数提现
    public int residue;                 // 剩余次数 0 表示没有
    public int daysUp;
    public string tipBar1;
    public int totalDdays;
    public int totalLevel;
    public int daysLogin;               // 连续登录天数
    public long expireTime;        // 1624865331000，时间戳
    /// <summary>
    /// 可提现
    /// </summary>
    public bool CanWithdraw
    {
        // True for any nonzero residue, negative values included.
        get { return residue != 0; }
    }
}

/// <summary>
/// Withdraw page config delivered by the "withdraw_config" reply.
/// </summary>
[Serializable]
public class WithdrawConfig
{
    public int daysLogin;               // 连续登录天数
    public int dayCount;
    public int level;
    public int nextlevelTitleCount;
    public string[] tipBarList;
    public bool serverLogin;
    public WithdrawItem[] withdrawConfigs;

    /// <summary>
    /// 获取提现信息
    /// </summary>
    /// <returns></returns>
    public string GetTipBar()
    {
        var builder = new StringBuilder();
        // Needs tipBarList to be non-null, or this throws; an empty array gives an empty string.
        for (int idx = 0; idx < tipBarList.Length; idx++)
        {
            // Each entry is followed by CRLF, so ["a","b"] gives "a\r\nb\r\n" with a trailing line
            // break.
            builder.Append(string.Format("{0}\r\n", tipBarList[idx]));
        }
        return builder.ToString();
    }
}

/// <summary>
/// Lucky withdraw entry; GetLuckyWithdrawList gets these from the SDK already parsed.
/// </summary>
[Serializable]
public class LuckyWithdrawConfig 
{
    public long expireTimeStamp;
    public string rewardValue;

    public static LuckyWithdrawConfig[] ParseList(string json)
    {
        return JsonParser.ToObject<LuckyWithdrawConfig[]>(json);
    }
}

[Serializable]
public class WithdrawData : JsonDataBase
{
    public WithdrawConfig data;
    public static WithdrawData Parse(string json)
    {
        return JsonParser.ToObject<WithdrawData>(json);
    }
}

/// <summary>
/// Reply to GetWithdraw, passed to its callback whatever its success state.
/// </summary>
[Serializable]
public class WithdrawResult : JsonDataBase
{
    public bool refresh;                        // 提现成功后为true客户端刷新提现配置
    public static WithdrawResult Parse(string json)
    {
        return JsonParser.ToObject<WithdrawResult>(json);
    }
}

[Serializable]
public class WithdrawRecodeItem
{
    public int id;
    public string amount;
    public string date;
    public int status;          // -1 失败 1 成功 2提现中
    public string info;
    public string msg;
}

/// <summary>
/// Envelope of "withdraw_record"; only data goes to the callback, and only on success.
/// </summary>
[Serializable]
public class WithdrawRecodeData : JsonDataBase
{
    public WithdrawRecodeItem[] data;
    public static WithdrawRecodeData Parse(string json)
    {
        return JsonParser.ToObject<WithdrawRecodeData>(json);
    }
}
#endregion // 提现
#endregion // 对外提供
