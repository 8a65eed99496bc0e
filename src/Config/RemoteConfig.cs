/*
 * Keeps string-valued settings in a dictionary seeded from built-in defaults. Typed getters parse
 * the text on every call, and a setter writes text back. All reads go through GetString; GetInt
 * and GetFloat fall back to their default argument when the key is missing or the text does not
 * parse. Two static properties expose fixed display texts.
 */
using System.Collections.Generic;
using UnityEngine;
using Framework;
using System;
using System.Globalization;

namespace Config
{
    public class RemoteConfig : XSingleton<RemoteConfig>
    {
        /// <summary>
        /// These are keys into _params, and the constructor seeds each one with a default.
        /// </summary>
        public const string K_MERGE_BONUS_NUMBER = "merge_bonus_number";
        public const string K_FORCE_BONUS_NUMBER = "force_bonus_number";
        public const string K_LUCKY_BONUS_NUMBER = "lucky_bonus_number";
        public const string K_BALANCE_BONUS_NUMBER = "balance_bonus_number";
        public const string K_COMBO_BONUS_NUMBER = "combo_bonus_number";

        /// <summary>
        /// 提现须知
        /// </summary>
        private const string C_CASHOUT_INSTRUCTIONS_DEFAULT = "1、由于微信提现支付需实名制，非实名制用户账号无法支持提现，请务必将提现微信号\n进行实名认证\n2、单笔提现金额最低0.3元，最高2000元\n3、提现申请通常1~3个工作日审核到账，请您耐心等待，体谅一下客服妹子\n4、0.3元是新人专享福利，每个账号可享受一次\n5、如发现作弊、外挂等违规手段获取奖励，我们有权判定奖励无效\n6、完成提现金额相关条件，方可进行提现，各提现金额完整条件请查看用户协议第9条";
        /// <summary>
        /// 提现规则说明
        /// </summary>
        private const string C_ACTIVITY_RULES_DEFAULT = "<size=55><#EE824D>提现失败原因包括：</color></size>\r\n1.游戏未绑定微信\r\n2.微信未绑定银行卡\r\n3.玩家所在地区，网络波动导致\r\n\r\n<size=55><#EE824D>提现失败解决方案：</color></size>\r\n1.绑定微信且实名认证，其次绑定银行卡\r\n2.尝试切换网络状态或次日进行登录提现";

        private Dictionary<string, string> _defaultParams;
        private Dictionary<string, string> _params;

        /// <summary>
        /// These texts are constants and are not held in _params, so SetValue cannot change them.
        /// </summary>
        public static string CashoutInstructions { get { return C_CASHOUT_INSTRUCTIONS_DEFAULT; } }
        public static string ActivityRules { get { return C_ACTIVITY_RULES_DEFAULT; } }

        /// <summary>
        /// _params starts as a copy of the defaults, so SetValue can overwrite entries while
        /// _defaultParams keeps the original values.
        /// </summary>
        public RemoteConfig()
        {
            _defaultParams = new Dictionary<string, string>()
            {
                { K_MERGE_BONUS_NUMBER, "5" },
                { K_FORCE_BONUS_NUMBER, "4" },
                { K_LUCKY_BONUS_NUMBER, "9" },
                { K_BALANCE_BONUS_NUMBER, "300" },
                { K_COMBO_BONUS_NUMBER, "0.01" },
            };

            _params = new Dictionary<string, string>(_defaultParams.Count);
            foreach (var item in _defaultParams)
            {
                _params[item.Key] = item.Value;
            }
        }

        public string GetString(string key, string defaultValue = "")
        {
            // Only a missing key yields defaultValue; a stored empty string is returned as it is.
            if (_params.ContainsKey(key))
            {
                return _params[key];
            }
            return defaultValue;
        }

        public int GetInt(string key, int defaultValue = 0)
        {
            // GetString is called without defaultValue, so a missing key gives an empty string
            // that fails to parse and returns this method's default. The default "0.01" for
            // combo_bonus_number also fails to parse here and gives 0.
            return int.TryParse(GetString(key), out int value) ? value : defaultValue;
        }

        public float GetFloat(string key, float defaultValue = 0f)
        {
            // The invariant culture keeps "0.01" reading as 0.01 on devices whose locale uses a
            // comma as the decimal separator; e.g. GetFloat(K_COMBO_BONUS_NUMBER) returns 0.01.
            return float.TryParse(GetString(key), NumberStyles.Float, CultureInfo.InvariantCulture, out float value) ? value : defaultValue;
        }

        public void SetValue(string key, object value)
        {
            // Stores the value's text (numbers in the invariant culture), so GetInt and GetFloat
            // parse it back; a null value throws.
            _params[key] = value is IFormattable ? ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture) : value.ToString();
        }
    }
}
