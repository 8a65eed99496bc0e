/*
 * Renders one withdrawal option and handles its button. Init reads player stats and sets the
 * buttons and labels. InitDescribe then computes the progress text, the slider and the
 * isCanWithdraw and isCheating flags. Init also starts a countdown for type 1001 and registers a
 * click handler that reads those flags. Type 1 items need a red-packet count, type 1001 a money
 * balance, and other types a balance, daily red packets with login days, and a level.
 */
using Framework;
using Framework.UI;
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
namespace Game
{
    public class UIWithdrawItem : UIBehaviourBase
    {
        [SerializeField] private UIButton btn_reward;
        [SerializeField] private UIButton btn_reward2;
        [SerializeField] private UITextMeshPro txt_time;
        [SerializeField] private GameObject welfare_bg;
        [SerializeField] private TextMeshProUGUI txt_welfare;
        [SerializeField] private TextMeshProUGUI txt_money;
        [SerializeField] private Image slider;
        [SerializeField] private TextMeshProUGUI txt_slider;
        [SerializeField] private TextMeshProUGUI txt_describe;
        [SerializeField] private TextMeshProUGUI txt_reward;
        [SerializeField] private GameObject icon_fingle;
        private WithdrawItem _item;
        /// <summary>
        /// Raised with the item only when the click passes the WX binding check, isCheating is
        /// false and isCanWithdraw is true.
        /// </summary>
        public Action<WithdrawItem> OnRewardEvent;
        private int playerLevel;
        private int playerDaysLogin;
        private int playerDayCount;
        /// <summary>
        /// Reset in Init, set by InitDescribe and read later by the click handler.
        /// </summary>
        private bool isCanWithdraw;
        private bool isCheating;
        /// <summary>
        /// 奖励项初始化
        /// </summary>
        /// <param name="item"></param>
        public void Init(WithdrawItem item, int[] playerData)
        {
            // Clears handlers from an earlier Init so that reusing the item does not stack click
            // handlers on btn_reward.
            btn_reward.onClick.RemoveAllListeners();

            // playerData is read by position: 0 is login days, 1 the daily count and 2 the level,
            // and a shorter array leaves the rest at 0.
            playerDaysLogin = playerData.Length > 0 ? playerData[0] : 0;
            playerDayCount = playerData.Length > 1 ? playerData[1] : 0;
            playerLevel = playerData.Length > 2 ? playerData[2] : 0;
            isCanWithdraw = false;
            isCheating = false;

            _item = item;
            // A residue of zero swaps btn_reward for btn_reward2, so the handler below sits on a
            // hidden button.
            btn_reward.gameObject.SetActive(_item.residue != 0);
            btn_reward2.gameObject.SetActive(_item.residue == 0);
            // The welfare tag shows only for type 1 and type 1001, each with its own text.
            welfare_bg.gameObject.SetActive(_item.type == 1 || item.type == 1001);
            txt_welfare.text = _item.type == 1 ? "新人专享" : (_item.type == 1001 ? "限时福利" : "");
            txt_money.text = _item.balance + "元";

            InitDescribe();

            if (_item.type == 1001)
            {
                // The countdown runs only for type 1001; other types clear the time text.
                StartCoroutine(PlayTime());
            }
            else
            {
                txt_time.text = "";
            }

            btn_reward.onClick.AddListener(() => {
                if (_item.type == 1)
                {
                    GameSystem._Vendor.OnWithdrawPageEvent(1);
                    //点击新手提现的时候 提示信息去掉
                    if (GameSystem._PlayerManager.IsWithdrawalItemGuide)
                    {
                        // Tapping a type 1 item turns off the guide hint both on screen and in the
                        // player manager, so it stays off.
                        icon_fingle.SetActive(false);
                        GameSystem._PlayerManager.IsWithdrawalItemGuide = false;
                    }
                }
                // Without WX binding the click only pushes UIWeiXin and none of the flags are
                // consulted.
                if (GameSystem._Vendor.IsWXBind)
                {
                    // Checked before isCanWithdraw, so when InitDescribe set isCheating the
                    // handler shows a prompt and returns without raising OnRewardEvent.
                    if (isCheating)
                    {
                        GameController.GetInstance.ShowPromptToast("未满足相关条件，不予进行提现");
                        return;
                    }
                    if (isCanWithdraw)
                    {
                        OnRewardEvent?.Invoke(_item);
                    }
                    else
                    {
                        if (_item.type == 1)
                        {
                            // Shows the red packets still needed; FirstWithdraw 10 with 7 received
                            // gives 3.
                            GameController.GetInstance.ShowPromptToast($"再领取{Vendor.FirstWithdraw - Vendor.TotalRedpacketCount}次红包即可提现");
                        }
                        else
                        {
                            GameController.GetInstance.ShowPromptToast("还未满足提现条件,再接再厉!");
                        }
                    }
                }
                else
                {
                    GameSystem._uiManager.Push<UIWeiXin>();
                }
            });
        }

        private IEnumerator PlayTime()
        {
            // Remaining time is expireTime minus the vendor's server timestamp, redrawn every 0.1
            // seconds while it is not negative.
            txt_time.ToString(_item.expireTime - GameSystem._Vendor.ServerTimeStamp, 3);
            while (_item.expireTime - GameSystem._Vendor.ServerTimeStamp >= 0)
            {
                yield return new WaitForSeconds(0.1f);
                txt_time.ToString(_item.expireTime - GameSystem._Vendor.ServerTimeStamp, 3);
            }
            // Once expired, the item deactivates itself.
            if (_item.expireTime - GameSystem._Vendor.ServerTimeStamp <= 0)
            {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 初始化提现条件说明
        /// </summary>
        private void InitDescribe()
        {
            int redPacketCount = Vendor.TotalRedpacketCount;
            int count;
            if (_item.type == 1)
            {
                count = Vendor.FirstWithdraw;
                // Type 1 compares the red packets received with FirstWithdraw. 7 of 10 gives the
                // count-down text with 3, slider text 7/10 and fill 0.7. 12 of 10 shows the
                // balance and 10/10, and Image clamps the 1.2 fill to 1.
                string describe = string.Format(
                    redPacketCount >= count
                        ? "当前可提现<color=red>{0}</color>元"
                        : "领取<color=red>{0}</color>个红包即可提现",
                    redPacketCount >= count ? (object)_item.balance : Mathf.Clamp(count - redPacketCount, 0, count));
                txt_describe.text = describe;

                txt_slider.text = $"{Mathf.Clamp(redPacketCount, 0, count)}/{count}";
                slider.fillAmount = (float)redPacketCount / (float)count;
                txt_reward.text = redPacketCount >= count ? "可提现" : "提现";
                isCanWithdraw = redPacketCount >= count;
                // The guide finger appears only while btn_reward is shown (residue not zero) and
                // the guide flag is still set.
                icon_fingle.SetActive((!(_item.residue == 0)) && GameSystem._PlayerManager.IsWithdrawalItemGuide);
            }
            else if (_item.type == 1001)
            {
                txt_describe.text = "<color=red>余额</color> 满足即可提现";
                txt_slider.text = $"{GameSystem._PlayerManager.PlayerMoney.ToString("F2")}/{_item.balance}";
                // balance is a string parsed as a float; money 12.5 against "20" shows 12.50/20
                // and a fill of 0.625.
                slider.fillAmount = GameSystem._PlayerManager.PlayerMoney / float.Parse(_item.balance);
                txt_reward.text = GameSystem._PlayerManager.PlayerMoney >= float.Parse(_item.balance) ? "可提现" : "提现";
                isCanWithdraw = GameSystem._PlayerManager.PlayerMoney >= float.Parse(_item.balance);
            }
            else
            {
                // Other types check requirements in order and describe only the first unmet one:
                // balance, then daily red packets with login days, then level.
                int playerDayLimit = Vendor.WithdrawSecondLimit;
                if (GameSystem._PlayerManager.PlayerMoney < float.Parse(_item.balance))
                {
                    txt_describe.text = $"余额满足<color=red>{_item.balance}</color>元";
                    txt_slider.text = $"{GameSystem._PlayerManager.PlayerMoney.ToString("F2")}/{_item.balance}";
                    slider.fillAmount = GameSystem._PlayerManager.PlayerMoney / float.Parse(_item.balance);
                    isCanWithdraw = false;
                }
                else if (playerDayCount < playerDayLimit || _item.daysLogin < _item.totalDdays)
                {
                    // Reached only with enough balance. Too few red packets today or too few login
                    // days shows both requirements, with the slider tracking the daily count; 3 of
                    // a limit of 5 shows 3/5 and a fill of 0.6.
                    txt_describe.text = $"用户累计登录<color=red>{_item.totalDdays}</color>天" +
                        $"<font=\"mht_default\" material=mht_default_outline_white><color=#52B174><b>({_item.daysLogin}/{_item.totalDdays})</b></color></font>\r\n" +
                        $"每天满足领取{playerDayLimit}个红包";
                    txt_slider.text = $"{Mathf.Clamp(playerDayCount, 0, playerDayLimit)}/{playerDayLimit}";
                    slider.fillAmount = (float)playerDayCount / (float)playerDayLimit;
                    isCanWithdraw = false;
                }
                else if (playerLevel < _item.totalLevel)
                {
                    // Level progress: level 4 of 10 shows Lv4/Lv10 and a fill of 0.4.
                    txt_describe.text = $"等级达到<color=red>{_item.totalLevel}</color>级";
                    txt_slider.text = $"Lv{Mathf.Clamp(playerLevel, 0, _item.totalLevel)}/Lv{_item.totalLevel}";
                    slider.fillAmount = (float)playerLevel / (float)_item.totalLevel;
                    isCanWithdraw = false;
                }
                else
                {
                    txt_describe.text = $"当前可提现<color=red>{_item.balance}</color>元";
                    txt_slider.text = $"Lv{Mathf.Clamp(playerLevel, 0, _item.totalLevel)}/Lv{_item.totalLevel}";
                    slider.fillAmount = (float)playerLevel / (float)_item.totalLevel;
                    // Reached only when balance, daily count, login days and level all meet their
                    // targets, and it sets both flags.
                    isCheating = true;
                    isCanWithdraw = true;
                }
                // These types always get the same button label, unlike types 1 and 1001, whose
                // label follows their withdraw condition.
                txt_reward.text = "提现";
            }
        }

        private void OnDisable()
        {
            // Stops the countdown coroutine along with any other coroutine this item started.
            StopAllCoroutines();
        }

        private void OnDestroy()
        {
            StopAllCoroutines();
        }
    }
}
