/*
 * Supplies an IBusiSdkWrapper that does no outside work. Every query returns a hard-coded value or
 * a canned JSON string, and every request either does nothing or only logs its arguments. With
 * these values the facade's gates come out open: IsBusinessOpen, HasWithdraw, IsWXBind and
 * GetCanLucky are all true, and GetTaskReceive reports one. The only output that changes between
 * calls is GetLuckyData, which builds random future timestamps through GetTimeStampMilliSec.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LanvaTec
{
    public class JollyBusiSDKStub : JSingleton<JollyBusiSDKStub>, IBusiSdkWrapper
    {
        bool _install = false;
        /// <summary>
        /// Canned lucky-draw configuration: an action name plus a jsonData array of eight rewards,
        /// each with an id, a type and a value string.
        /// </summary>
        const string JSON_LUCKYDRAW_CONFIG = "{\"action\":\"luckydraw_config\",\"jsonData\":[{\"expireTimeStamp\":0,\"info\":\"提现额度\",\"rewardExpire\":0,\"rewardId\":1,\"rewardType\":2,\"rewardValue\":\"1\"},{\"expireTimeStamp\":0,\"info\":\"现金红包\",\"rewardExpire\":0,\"rewardId\":2,\"rewardType\":1,\"rewardValue\":\"0\"},{\"expireTimeStamp\":0,\"info\":\"提现额度\",\"rewardExpire\":0,\"rewardId\":3,\"rewardType\":2,\"rewardValue\":\"0.3\"},{\"expireTimeStamp\":0,\"info\":\"提现额度\",\"rewardExpire\":0,\"rewardId\":4,\"rewardType\":2,\"rewardValue\":\"0\"},{\"expireTimeStamp\":0,\"info\":\"提现额度\",\"rewardExpire\":0,\"rewardId\":5,\"rewardType\":2,\"rewardValue\":\"0\"},{\"expireTimeStamp\":0,\"info\":\"提现额度\",\"rewardExpire\":0,\"rewardId\":6,\"rewardType\":2,\"rewardValue\":\"50\"},{\"expireTimeStamp\":0,\"info\":\"现金红包\",\"rewardExpire\":0,\"rewardId\":7,\"rewardType\":1,\"rewardValue\":\"0\"},{\"expireTimeStamp\":0,\"info\":\"提现额度\",\"rewardExpire\":0,\"rewardId\":8,\"rewardType\":2,\"rewardValue\":\"400\"}]}";
        /// <summary>
        /// Canned draw result, with code "0" and a reward value string inside jsonData.
        /// </summary>
        const string JSON_LUCKY_RESULT = "{\"action\":\"lucky_result\",\"jsonData\":{\"code\":\"0\",\"msg\":\"恭喜中奖\",\"rewardId\":8,\"rewardType\":1,\"rewardValue\":\"410.00\"}}";
        
        /// <summary>
        /// Canned withdraw configuration: jsonData wraps a data object holding tip lines and five
        /// withdrawConfigs entries with ids 1 to 5.
        /// </summary>
        const string JSON_WITHDRAW_CONFIG = "{\"action\":\"withdraw_config\",\"jsonData\":{\"code\":\"0\",\"data\":{\"dayCount\":0,\"daysLogin\":0,\"level\":0,\"nextLevelTitleCount\":10,\"serverLogin\":true,\"tipBarList\":[\"1.由于微信提现支付需实名制，非实名用户账号无法支持提现，请务必将提现微信号进行实名认证。\",\"2.单笔提现金额最低0.3元，最高2000元。\",\"3.提现申请通常1～3个工作日审核到账，请您耐心等待，体谅一下客服妹子。\",\"4.0.3元是新人专享福利，每个账号可享受一次\",\"5.如发现作弊、外挂等违规手段获取奖励，西瓜对对碰有权判定奖励无效。\",\"6.完成提现金额相应条件，方可进行提现，各提现金额完整提现条件请查看用户协议第9条。\"],\"withdrawConfigs\":[{\"balance\":\"0.3\",\"daysLogin\":0,\"daysUp\":0,\"id\":1,\"redBeans\":3000,\"residue\":1,\"tipBar1\":\"新人专享，领取5个红包即可提现。\",\"totalDdays\":0,\"totalLevel\":0,\"type\":1},{\"balance\":\"0\",\"daysLogin\":1,\"daysUp\":0,\"id\":2,\"redBeans\":0,\"residue\":-1,\"tipBar1\":\"账户余额满足300元即可提现\",\"totalDdays\":0,\"totalLevel\":30,\"type\":2},{\"balance\":\"500\",\"daysLogin\":1,\"daysUp\":0,\"id\":3,\"redBeans\":0,\"residue\":-1,\"tipBar1\":\"账户余额满足500元即可提现\",\"totalDdays\":10,\"totalLevel\":31,\"type\":2},{\"balance\":\"1000\",\"daysLogin\":0,\"daysUp\":0,\"id\":4,\"redBeans\":0,\"residue\":-1,\"tipBar1\":\"账户余额满足1000元即可提现\",\"totalDdays\":15,\"totalLevel\":32,\"type\":2},{\"balance\":\"2000\",\"daysLogin\":0,\"daysUp\":0,\"id\":5,\"redBeans\":0,\"residue\":-1,\"tipBar1\":\"账户余额满足2000元即可提现\",\"totalDdays\":0,\"totalLevel\":35,\"type\":2}]},\"msg\":\"success\",\"timeStamp\":1642069527263}}";
        const string JSON_WITHDRAW_RESULT = "{\"action\":\"withdraw\",\"jsonData\":{\"code\":\"0\",\"msg\":\"领取成功\",\"refresh\":true}}";
        /// <summary>
        /// A bare JSON array of two entries, without the action/jsonData wrapper.
        /// GetLuckyWithdrawList returns it, so it reaches LuckyWithdrawConfig.ParseList through the
        /// facade.
        /// </summary>
        const string JSON_LUCKWITHDRAW_CONFIG = "[{\"expireTimeStamp\": 1642513444000,\"rewardValue\":\"203\"},{\"expireTimeStamp\": 1642513444000,\"rewardValue\":\"203\"}]";
        /// <summary>
        /// Returned by GetTaskList: a code, then taskList and achievementList arrays of five
        /// entries each, every entry carrying a taskId, taskTag, tagNum, amount and status.
        /// </summary>
        const string JSON_TASK_CONFIG = "{\"code\":\"100\",\"data\":{\"achievementList\":[{\"alreadyAllNum\":0,\"amount\":\"0.6\",\"status\":1,\"tagNum\":15,\"taskId\":11,\"taskTag\":5},{\"alreadyAllNum\":0,\"amount\":\"0.6\",\"status\":1,\"tagNum\":4,\"taskId\":12,\"taskTag\":1},{\"alreadyAllNum\":0,\"amount\":\"0.6\",\"status\":0,\"tagNum\":5,\"taskId\":13,\"taskTag\":2},{\"alreadyAllNum\":0,\"amount\":\"0.6\",\"status\":2,\"tagNum\":3,\"taskId\":14,\"taskTag\":3},{\"alreadyAllNum\":0,\"amount\":\"1\",\"status\":0,\"tagNum\":3,\"taskId\":15,\"taskTag\":4}],\"taskList\":[{\"alreadyNum\":0,\"amount\":\"0.3\",\"status\":0,\"tagNum\":1,\"taskId\":1,\"taskTag\":1},{\"alreadyNum\":0,\"amount\":\"0.5\",\"status\":0,\"tagNum\":3,\"taskId\":2,\"taskTag\":2},{\"alreadyNum\":0,\"amount\":\"0.5\",\"status\":0,\"tagNum\":2,\"taskId\":3,\"taskTag\":3},{\"alreadyNum\":0,\"amount\":\"0.5\",\"status\":0,\"tagNum\":2,\"taskId\":4,\"taskTag\":4},{\"alreadyNum\":0,\"amount\":\"1\",\"status\":0,\"tagNum\":10,\"taskId\":5,\"taskTag\":5}]},\"msg\":\"请求失败后本地初始化任务列表\",\"timeStamp\":0}";
        /// <summary>
        /// Returned by GetGuideText. It has the same keys as JSON_GUIDETEXT_FRUIT and differs from
        /// it only in firstValue and secondValue.
        /// </summary>
        const string JSON_GUIDETEXT_WITHDRAW = "{\"phase\":1,\"firstValue\":\"66.5\",\"secondValue\":\"300\",\"showTime\":30,\"intervalTime\":90}";
        const string JSON_GUIDETEXT_FRUIT = "{\"phase\":1,\"firstValue\":\"5\",\"secondValue\":\"0.3\",\"showTime\":30,\"intervalTime\":90}";
        /// <summary>
        /// Contains literal newlines and trailing spaces, so a consumer must accept whitespace
        /// around the JSON tokens.
        /// </summary>
        const string JSON_WITHDRAW_RECORD = "{\"action\":\"withdraw_record\",\"jsonData\":\n{\"code\":\"0\",\"msg\": \"领取成功\",\"data\":\n[\n       { \"id\":1,\"amount\":\"0.3\",\"date\":\"2021-12-22 12:00:00\",\"status\":1,\"info\":\"\",\"msg\":\"\"},{ \"id\":2,\"amount\":\"0.5\",\"date\":\"2021-12-22 12:00:00\",\"status\":1,\"info\":\"\",\"msg\":\"\"} \n    ]\n}\n}    ";

        /// <summary>
        /// Milliseconds since the Unix epoch, shifted by offsetSec seconds. A tick is 100 ns, so
        /// multiplying ticks by 0.0001 gives milliseconds. For example, offsetSec 60 adds
        /// 600,000,000 ticks, which is 60,000 ms. The epoch DateTime has no Kind, but subtraction
        /// ignores Kind, so UtcNow is measured from the epoch as UTC. The cast truncates the double
        /// toward zero.
        /// </summary>
        long GetTimeStampMilliSec(int offsetSec = 0)
        {
            return (long)((DateTime.UtcNow - new DateTime(1970, 1, 1) + System.TimeSpan.FromSeconds(offsetSec)).Ticks * 0.0001);
        }
        public void Install()
        {
            _install = true;
        }
        /// <summary>
        /// Fixed balance string, which the facade parses to 100.35 using the invariant culture.
        /// </summary>
        public string GetUserMoney()
        {
            return "100.35";
        }

        public bool IsBusinessOpen()
        {
            return true;
        }

        /// <summary>
        /// Returns 1, which matches the Android default before Install.
        /// </summary>
        public int SyntheticCheck()
        {
            return 1;
        }

        /// <summary>
        /// Only logs the requested source id. No request or callback follows.
        /// </summary>
        public void GetRedPacketConfig(int sourceId)
        {
            Log.D(string.Format("请求红包配置: {0}", sourceId));
        }

        public void GetRedPacketReward(string id, bool playVideo = false)
        {
        }

        public long GetFloatRewardCD()
        {
            return 0;
        }

        public long GetCDRewardCD()
        {
            return 0;
        }

        public long GetCrabRewardCD()
        {
            return 0;
        }

        public bool HasWithdraw()
        {
            return true;
        }

        /// <summary>
        /// Hands the bare array to the facade, whose GetLuckyWithdrawList then parses two entries.
        /// </summary>
        public string GetLuckyWithdrawList()
        {
            return JSON_LUCKWITHDRAW_CONFIG;
        }

        public void GetNewWithdrawConfig()
        {
        }

        public void GetWithdraw(int id)
        {
        }

        public void GetWithdrawRecord(int maxId)
        {

        }

        public bool IsWXBind()
        {
            return true;
        }

        public void WXBind()
        {
        }

        public void WXUnbind()
        {
        }

        /// <summary>
        /// The facade's GetTaskConfig returns this string to its caller unparsed.
        /// </summary>
        public string GetTaskList()
        {
            return JSON_TASK_CONFIG;
        }
        /// <summary>
        /// Logs the type and tag through Debug.Log rather than the Log helper used elsewhere.
        /// </summary>
        public void ReportTask(int taskType, int taskTag)
        {
            Debug.Log(string.Format("E:上报任务: 类型:{0} 标签: {1}", taskType, taskTag));
        }
        public void GetTaskReward(int taskType, int taskId)
        {

        }
        public void ReportWatermelon()
        {
        }
        /// <summary>
        /// Returning 1 makes the facade's HasTaskRedot true.
        /// </summary>
        public int GetTaskReceive()
        {
            return 1;
        }
        public int GetWatermelon()
        {
            return 0;
        }
        public int GetNextDrawWatermelon()
        {
            return 3;
        }
        public int GetNextDrawGap()
        {
            return 1;
        }
        /// <summary>
        /// Builds a comma-separated list of 0 to 3 timestamps. Random.Range with int bounds
        /// excludes the upper bound, so count is 0 to 3 and each offset is 60 to 599 seconds ahead
        /// of now, expressed in milliseconds. A count of 0 yields an empty string.
        /// </summary>
        public string GetLuckyData()
        {
            int count = UnityEngine.Random.Range(0, 4);
            List<long> list = new List<long>(count);
            for (int i = 0; i < count; i++)
            {
                long time = GetTimeStampMilliSec(UnityEngine.Random.Range(60, 600));
                list.Add(time);
            }
            return string.Join(",", list);
        }
        /// <summary>
        /// Returning true makes both the facade's GetCanLucky and HasFinalRewardRedot true.
        /// </summary>
        public bool GetCanLucky()
        {
            return true;
        }
        /// <summary>
        /// Only logs the id; no draw takes place.
        /// </summary>
        public void LuckDraw(long id)
        {
            Debug.Log(string.Format("LuckDraw->ID: {0}", id));
        }
        public string GetGuideText()
        {
            return JSON_GUIDETEXT_WITHDRAW;
        }
        public string GetFruitTipText()
        {
            return JSON_GUIDETEXT_FRUIT;
        }
        /// <summary>
        /// Ignores the key: every static string lookup yields an empty string, and GetStaticInt
        /// below yields 0.
        /// </summary>
        public string GetStaticString(string key)
        {
            return "";
        }
        public int GetStaticInt(string key)
        {
            return 0;
        }
        /// <summary>
        /// Returns 5 here, while the Android wrapper yields 0 before Install and the facade yields
        /// 99 without a wrapper.
        /// </summary>
        public int GetFirstWithdraw()
        {
            return 5;
        }
        public int GetDTSUCCCount()
        {
            return 1;
        }
        public int GetWithdrawSecondLimit()
        {
            return 80;
        }

        public void GetLuckyDrawConfig()
        {
        }

        public bool IsInterstitialAdEnabled()
        {
            return true;
        }

        public int GetPropsTime()
        {
            return 8;
        }

        public bool GetWithdrawHintEnabled()
        {
            return true;
        }

        public bool GetRedpacketRateEnabled()
        {
            return true;
        }

        public void OnGuideCombineComplete()
        {
        }

        /// <summary>
        /// Returns a fixed http address instead of asking any service. GetPolicyURL below does the
        /// same with its own address.
        /// </summary>
        public string GetServiceURL()
        {
            return "http://cdn.game.example/website/pservice.html";
        }

        public string GetPolicyURL()
        {
            return "http://cdn.game.example/website/pprivacy.html";
        }
    }
}
