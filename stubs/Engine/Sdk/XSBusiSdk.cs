// Stand-in for the phone SDK's Java class com.xstone.android.xsbusi.XSBusiSdk: plays the business server (cash
// balance, red envelopes, withdrawals and records, WeChat binding, tasks, lottery, watermelons, prompt texts),
// keeping a user's account in one file in the game's data folder. Requests without a return value answer later
// through Phone.Send.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;

namespace com.xstone.android.xsbusi
{
    public static class XSBusiSdk
    {
        // Red envelope source ids (static int fields the game reads).
        public const int REWARD_ID_COMBINE = 101, REWARD_ID_LUCKY = 102, REWARD_ID_TARGET = 103, REWARD_ID_FLOAT = 104,
            REWARD_ID_CD = 105, REWARD_ID_CRAB = 106, REWARD_ID_NEW = 107;

        const int FirstWithdrawPackets = 5, DailyPackets = 10, MergesPerCombo = 5, MelonsPerDraw = 2;
        const long DrawLifeMs = 600000, LuckyWithdrawLifeMs = 3600000;
        // Envelope value in cents, by how many envelopes were taken before (the last one repeats).
        static readonly int[] PacketCents = { 30, 25, 20, 18, 16, 15, 12, 10, 8, 6, 5 };

        class Option { public int id, type, cents, days, level, residue; }
        static readonly Option[] Options =
        {
            new Option { id = 1, type = 1, cents = 30, residue = 1 },
            new Option { id = 2, type = 2, cents = 500, level = 5, residue = -1 },
            new Option { id = 3, type = 2, cents = 2000, days = 3, level = 15, residue = -1 },
            new Option { id = 4, type = 2, cents = 5000, days = 7, level = 30, residue = -1 },
            new Option { id = 5, type = 2, cents = 10000, days = 15, level = 50, residue = -1 },
        };
        class Lucky { public long expire; public string value; public bool used; }
        // Lottery prizes: info, rewardType (1 cash, 2 withdrawal quota), value in yuan.
        static readonly string[][] Prizes =
        {
            new[] { "现金红包", "1", "0.1" }, new[] { "现金红包", "1", "0.2" }, new[] { "现金红包", "1", "0.5" },
            new[] { "提现额度", "2", "1" }, new[] { "提现额度", "2", "3" }, new[] { "现金红包", "1", "1" },
            new[] { "现金红包", "1", "2" }, new[] { "现金红包", "1", "5" },
        };
        // Tasks: id, type (1 daily, 2 achievement), tag, count needed, reward in cents.
        static readonly int[][] Tasks =
        {
            new[] { 1, 1, 1, 1, 30 }, new[] { 2, 1, 2, 1, 30 }, new[] { 3, 1, 3, 3, 50 }, new[] { 4, 1, 4, 2, 30 }, new[] { 5, 1, 5, 3, 50 },
            new[] { 11, 2, 1, 5, 100 }, new[] { 12, 2, 2, 5, 100 }, new[] { 13, 2, 3, 20, 200 }, new[] { 14, 2, 4, 10, 100 }, new[] { 15, 2, 5, 20, 200 },
        };

        class Record { public int id, status; public string amount, date, info, msg; }
        // The user's account on the server.
        class State
        {
            public long cents;
            public int packets, merges, melons, targets, draws;
            public bool newbieGiven, wxBound;
            public Dictionary<string, int> packetsByDay = new Dictionary<string, int>();   // day -> envelopes taken
            public List<string> daysSeen = new List<string>();
            public List<int> optionsUsed = new List<int>();                                 // one-time withdrawal options paid
            public List<long> drawChances = new List<long>();                               // expiry times (ms)
            public List<Lucky> luckyWithdraws = new List<Lucky>();
            public List<Record> records = new List<Record>();
            public int[] taskProgress = new int[Tasks.Length];
            public bool[] taskClaimed = new bool[Tasks.Length];
        }
        static State state;
        static int nextConfigId = 1;
        static readonly Dictionary<string, int[]> offered = new Dictionary<string, int[]>();   // configId -> source, cents
        static List<Lucky> luckyShown = new List<Lucky>();

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "xsbusi-account.json"); } }
        /// <summary>The account, read from its file at first use.</summary>
        static State S { get { return state ?? (state = File.Exists(FilePath) ? JsonMapper.ToObject<State>(File.ReadAllText(FilePath)) : new State()); } }
        static void Save() { File.WriteAllText(FilePath, JsonMapper.ToJson(S)); }

        internal static bool WXBound { get { return S.wxBound; } }
        static string Money(long c) { return (c / 100m).ToString("0.00", CultureInfo.InvariantCulture); }
        static string Yuan(long c) { return Money(c).TrimEnd('0').TrimEnd('.'); }
        static long Cents(string yuan) { return (long)(decimal.Parse(yuan, CultureInfo.InvariantCulture) * 100); }
        static string Day { get { return DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture); } }
        static int Today { get { int n; S.packetsByDay.TryGetValue(Day, out n); return n; } }
        static int DaysLogin { get { if (!S.daysSeen.Contains(Day)) { S.daysSeen.Add(Day); Save(); } return S.daysSeen.Count; } }
        static int Residue(Option o) { return S.optionsUsed.Contains(o.id) ? 0 : o.residue; }

        static void AddCash(long c) { S.cents += c; Save(); Phone.Send("sync_amount", null); }

        // ---- balance and red envelopes ----
        public static string getUserAmount() { return Money(S.cents); }
        public static bool isBusiOpen() { return DaysLogin > 0; }

        /// <summary>A merge is reported: returns merges left before the next combo envelope (0 = one is sent now).</summary>
        public static int syntheticCheck()
        {
            S.merges++;
            Save();
            if (S.merges % MergesPerCombo != 0) return MergesPerCombo - S.merges % MergesPerCombo;
            Offer(REWARD_ID_COMBINE);
            return 0;
        }

        public static void getRedPacketRewardConfig(int sourceId)
        {
            if (sourceId >= REWARD_ID_COMBINE && sourceId <= REWARD_ID_NEW) Offer(sourceId);
            else Phone.Send("redpacket_config", Phone.Obj("code", "1", "msg", "红包类型不存在"));
        }

        static void Offer(int source)
        {
            int value = PacketCents[Math.Min(S.packets, PacketCents.Length - 1)];
            string id = (nextConfigId++).ToString(CultureInfo.InvariantCulture);
            offered[id] = new[] { source, value };
            Phone.Send("redpacket_config", Phone.Obj("code", "0", "msg", "", "config", Phone.Obj("configId", id,
                "value", value / 100.0, "antiMode", false, "level", S.targets, "huanChongStatus", false,
                "source", source, "realSource", source, "showRedUI", true)));
        }

        /// <summary>Taking an envelope: the full value after a video, a fifth without.</summary>
        public static void getRedPacketReward(string id, bool playVideo)
        {
            int[] offer;
            if (id == null || !offered.TryGetValue(id, out offer))
            {
                Phone.Send("redpacket_got", Phone.Obj("code", "1", "msg", "红包已失效", "amount", 0.0, "realSource", 0));
                return;
            }
            offered.Remove(id);
            long amount = playVideo ? offer[1] : Math.Max(1, offer[1] / 5);
            S.packets++;
            S.packetsByDay[Day] = Today + 1;
            AddCash(amount);
            Phone.Send("redpacket_got", Phone.Obj("code", "0", "msg", "领取成功", "amount", amount / 100.0, "realSource", offer[0]));
        }

        public static void onGuideCombineComplete()
        {
            if (S.newbieGiven) return;
            S.newbieGiven = true;
            Save();
            Offer(REWARD_ID_NEW);
        }

        // Cooldowns (seconds) of the floating, timed and crab envelopes.
        public static long getFloatRewardCD() { return 30; }
        public static long getCDRewardCD() { return 300; }
        public static long getCrabRewardCD() { return 20; }
        public static int getDTSUCCCount() { return S.packets; }
        public static int getFirstWithdraw() { return FirstWithdrawPackets; }
        public static int getWithdrawSecondLimit() { return DailyPackets; }

        // ---- withdrawal ----
        static Lucky LuckyAt(int index)
        {
            var l = index >= 0 && index < luckyShown.Count ? luckyShown[index] : null;
            return l != null && !l.used && l.expire > Phone.NowMs ? l : null;
        }

        /// <summary>Why withdrawal id cannot be paid now (null: it can); lucky entries are ids 1000 + list index.</summary>
        static string Refusal(int id, bool needWeChat, out long amount)
        {
            amount = 0;
            if (needWeChat && !WXBound) return "请先绑定微信";
            if (id >= 1000)
            {
                var l = LuckyAt(id - 1000);
                if (l == null) return "限时福利已过期";
                amount = Cents(l.value);
            }
            else
            {
                var o = Options.FirstOrDefault(x => x.id == id);
                if (o == null) return "提现档位不存在";
                amount = o.cents;
                if (Residue(o) == 0) return "该档位已提现";
                if (o.type == 1 && S.packets < FirstWithdrawPackets) return "再领取" + (FirstWithdrawPackets - S.packets) + "次红包即可提现";
                if (o.type != 1 && (Today < DailyPackets || DaysLogin < o.days || S.targets < o.level)) return "还未满足提现条件";
            }
            return S.cents < amount ? "余额不足" : null;
        }

        public static bool hasWithdraw()
        {
            long amount;
            return Options.Any(o => Refusal(o.id, false, out amount) == null)
                || Enumerable.Range(0, luckyShown.Count).Any(i => Refusal(1000 + i, false, out amount) == null);
        }

        public static string getLuckyWithdrawList()
        {
            S.luckyWithdraws.RemoveAll(l => l.used || l.expire <= Phone.NowMs);
            luckyShown = new List<Lucky>(S.luckyWithdraws);
            return Phone.Arr(luckyShown.Select(l => Phone.Obj("expireTimeStamp", l.expire, "rewardValue", l.value))).ToJson();
        }

        public static void getNewWithdrawConfig()
        {
            int days = DaysLogin;
            var items = Options.Select(o => Phone.Obj("id", o.id, "balance", Yuan(o.cents),
                "type", o.type, "residue", Residue(o), "daysUp", 0, "totalDdays", o.days, "totalLevel", o.level,
                "daysLogin", days, "expireTime", 0L, "tipBar1", o.type == 1
                    ? "新人专享，领取" + FirstWithdrawPackets + "个红包即可提现。"
                    : "账户余额满足" + Yuan(o.cents) + "元即可提现"));
            var tips = new[] { "1.提现需先绑定微信。", "2.新人专享档位每个账号限一次。", "3.其余档位需满足余额、累计登录天数、每日红包数和等级条件。" };
            Phone.Send("withdraw_config", Phone.Obj("code", "0", "msg", "success", "data", Phone.Obj(
                "daysLogin", days, "dayCount", Today, "level", S.targets, "nextlevelTitleCount", Math.Max(0, DailyPackets - Today),
                "tipBarList", Phone.Arr(tips.Select(t => new JsonData(t))), "serverLogin", true, "withdrawConfigs", Phone.Arr(items))));
        }

        public static void withdraw(int id)
        {
            long amount;
            string refusal = Refusal(id, true, out amount);
            if (refusal != null)
            {
                Phone.Send("withdraw", Phone.Obj("code", "1", "msg", refusal, "refresh", false));
                return;
            }
            if (id >= 1000) LuckyAt(id - 1000).used = true;
            else if (Options.First(x => x.id == id).type == 1) S.optionsUsed.Add(id);
            S.records.Add(new Record { id = S.records.Count + 1, amount = Money(amount), date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                status = 1, info = "微信零钱", msg = "" });
            AddCash(-amount);
            Phone.Send("withdraw", Phone.Obj("code", "0", "msg", "提现成功", "refresh", true));
        }

        public static void getWithdrawRecord(int maxId)
        {
            Phone.Send("withdraw_record", Phone.Obj("code", "0", "msg", "", "data", Phone.Arr(S.records.Skip(Math.Max(0, maxId)).Select(r => JsonMapper.ToObject(JsonMapper.ToJson(r))))));
        }

        // ---- WeChat sign-in ----
        public static bool isWXBind() { return S.wxBound; }
        public static void wxBind() { S.wxBound = true; Save(); Phone.Send("wxbind", Phone.Obj("code", "0", "msg", "微信登录成功")); }
        public static void unBindWX() { S.wxBound = false; Save(); }

        // ---- tasks ----
        static int Status(int i) { return S.taskClaimed[i] ? 3 : S.taskProgress[i] >= Tasks[i][3] ? 2 : 1; }

        public static string getTaskList()
        {
            Func<int, JsonData> list = type => Phone.Arr(Enumerable.Range(0, Tasks.Length).Where(i => Tasks[i][1] == type)
                .Select(i => Phone.Obj("taskId", Tasks[i][0], "amount", Money(Tasks[i][4]), "status", Status(i), "taskTag", Tasks[i][2],
                    "tagNum", Tasks[i][3], "alreadyNum", S.taskProgress[i], "alreadyAllNum", S.taskProgress[i], "rewardType", 1, "rewardNum", 0)));
            return Phone.Obj("code", "0", "msg", "", "data", Phone.Obj("taskList", list(1), "achievementList", list(2))).ToJson();
        }

        public static void reportTask(int taskType, int taskTag)
        {
            for (int i = 0; i < Tasks.Length; i++)
                if (Tasks[i][1] == taskType && Tasks[i][2] == taskTag) S.taskProgress[i]++;
            Save();
        }

        public static void getTaskReward(int taskType, int taskId)
        {
            int i = Array.FindIndex(Tasks, t => t[1] == taskType && t[0] == taskId);
            if (i < 0 || Status(i) != 2)
            {
                Phone.Send("task_reward", Phone.Obj("code", "1", "msg", i < 0 ? "任务不存在" : "任务未完成或已领取", "amount", "0", "rewardType", 1, "rewardNum", 0));
                return;
            }
            S.taskClaimed[i] = true;
            AddCash(Tasks[i][4]);
            Phone.Send("task_reward", Phone.Obj("code", "0", "msg", "领取成功", "amount", Money(Tasks[i][4]), "rewardType", 1, "rewardNum", 0));
        }

        public static int getTaskReceive() { return Enumerable.Range(0, Tasks.Length).Count(i => Status(i) == 2); }

        // ---- watermelons and lottery ----
        public static void reportWatermelon()
        {
            S.melons++;
            if (S.melons % MelonsPerDraw == 0)
            {
                long expire = Phone.NowMs + DrawLifeMs;
                while (S.drawChances.Contains(expire)) expire++;
                S.drawChances.Add(expire);
            }
            Save();
            Offer(REWARD_ID_LUCKY);
        }

        /// <summary>Analytics events seen by the server: a reached target counts a level.</summary>
        internal static void OnTrace(string eventName, string json)
        {
            if (eventName == "target_finish" && !string.IsNullOrEmpty(json) && JsonMapper.ToObject(json).ContainsKey("value")) { S.targets++; Save(); }
        }

        public static int getWatermelon() { return S.melons; }
        public static int getNextDrawWatermelon() { return MelonsPerDraw; }
        public static int getNextDrawGap() { return MelonsPerDraw - S.melons % MelonsPerDraw; }

        static IEnumerable<long> LiveChances() { return S.drawChances.Where(t => t > Phone.NowMs); }
        public static bool getCanLucky() { return LiveChances().Any(); }
        /// <summary>Comma-separated expiry times (ms) of the unused draw chances; each is also the chance's id.</summary>
        public static string getLuckyData() { return string.Join(",", LiveChances()); }

        public static void getLuckDrawConfig()
        {
            Phone.Send("luckydraw_config", Phone.Arr(Prizes.Select((p, i) => Phone.Obj("rewardId", i + 1, "info", p[0],
                "rewardType", int.Parse(p[1]), "rewardValue", p[2], "expireTimeStamp", 0))));
        }

        /// <summary>Draws alternate: cash (0.1, 0.2, 0.5 in turn), then a limited-time withdrawal quota (1, 3 in turn).</summary>
        public static void luckDraw(long id)
        {
            if (!S.drawChances.Remove(id) || id <= Phone.NowMs)
            {
                Phone.Send("lucky_result", Phone.Obj("code", "1", "msg", "抽奖机会已失效"));
                return;
            }
            int prize = S.draws % 2 == 0 ? (S.draws / 2) % 3 : 3 + (S.draws / 2) % 2;
            S.draws++;
            var p = Prizes[prize];
            if (p[1] == "1") AddCash(Cents(p[2]));
            else { S.luckyWithdraws.Add(new Lucky { expire = Phone.NowMs + LuckyWithdrawLifeMs, value = p[2] }); Save(); }
            Phone.Send("lucky_result", Phone.Obj("code", "0", "msg", "恭喜中奖", "rewardId", prize + 1,
                "rewardType", int.Parse(p[1]), "rewardValue", p[2]));
        }

        // ---- prompt texts and switches ----
        /// <summary>Withdraw prompt: phase 1 "earn X more to withdraw Y", 2 "take N more envelopes", 4 daily limit reached.</summary>
        public static string getGuideBubblesText()
        {
            var first = Options[0];
            var next = Options.Where(o => Residue(o) != 0 && o.cents > S.cents).OrderBy(o => o.cents).FirstOrDefault();
            JsonData info;
            if (Residue(first) != 0 && S.packets < FirstWithdrawPackets)
                info = Prompt(2, (FirstWithdrawPackets - S.packets).ToString(), Yuan(first.cents));
            else if (next != null) info = Prompt(1, Money(next.cents - S.cents), Yuan(next.cents));
            else if (Today < DailyPackets) info = Prompt(2, (DailyPackets - Today).ToString(), "");
            else info = Prompt(4, "", "");
            return info.ToJson();
        }

        /// <summary>Fruit tip: phase 1 "take N envelopes to withdraw Y", else phase 3 "N more merges to an envelope".</summary>
        public static string getFruitTipText()
        {
            var first = Options[0];
            return (Residue(first) != 0 && S.packets < FirstWithdrawPackets
                ? Prompt(1, (FirstWithdrawPackets - S.packets).ToString(), Yuan(first.cents))
                : Prompt(3, (MergesPerCombo - S.merges % MergesPerCombo).ToString(), "领取红包")).ToJson();
        }

        static JsonData Prompt(int phase, string firstValue, string secondValue)
        {
            return Phone.Obj("phase", phase, "firstValue", firstValue, "secondValue", secondValue, "showTime", 30, "intervalTime", 90);
        }

        public static bool isProcessIns() { return true; }
        public static int getPropsTime() { return 30; }
        public static bool hasWDGuide() { return true; }
        public static bool withdrawPop() { return true; }
        public static string getServiceURL() { return "https://game.example/website/pservice.html"; }
        public static string getPolicyURL() { return "https://game.example/website/pprivacy.html"; }
    }
}
