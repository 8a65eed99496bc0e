/*
 * Final reward panel. OnEnter binds the buttons, subscribes to award and escape events, reads the
 * bonus numbers from Vendor and clones one lottery row under the scroll content for each entry of
 * Vendor.GetLuckyDrawData. It also fills the cashout progress row. The scroll height follows the
 * number of lottery rows not yet timed out; it is recomputed after building and again whenever a
 * row's countdown ends. Clicking a row fetches the draw config and pushes UIFinalRewardLottery. A
 * GetAwardEventArgs, which UIFinalRewardAward raises when it closes, makes this panel close too.
 */
using Framework.UI;

using Game;

using System;
using System.Collections.Generic;

using UnityEngine;

using TMPro;

namespace Framework.UI
{
    [UIView("UIFinalReward", "uipanel/uifinalreward/uifinalreward", UILayout.PANELLAYOUT)]
    public class UIFinalReward : UIView
    {
        UIFinalRewardItem_Cashout _finalreword_item_cashout;
        private ScrollSizeFitter _scrollSizeFitter;
        private RectTransform _content;
        private TextMeshProUGUI _bonus_number2;
        private TextMeshProUGUI _bonus_number;
        UIButton _btn_cash_analytics;
        UIButton _btn_help;
        UIButton _btn_close;
        GameObject _root;

        /// <summary>
        /// Bonus cash amount and per-bonus count read from Vendor on enter and shown by
        /// InitBonusInfo.
        /// </summary>
        float _bonusCashNumber;
        int _bonusPerNumber;

        float _userMoneyNumber;

        bool _debugTestLottery = false;

        List<FinalRewardItemLotteryVO> _lotteryVOList;
        List<UIFinalRewardItem_Lottery> _itemList;

        

        public override void InitPrototy()
        {
            base.InitPrototy();
                
            _finalreword_item_cashout = _viewWindow.GetPrototy<UIFinalRewardItem_Cashout>("finalreword_item_cashout");
            _scrollSizeFitter = _viewWindow.GetPrototy<ScrollSizeFitter>("scrollSizeFitter");
            _content = _viewWindow.GetPrototy<RectTransform>("content");
            _bonus_number2 = _viewWindow.GetPrototy<TextMeshProUGUI>("bonus_number2");
            _bonus_number = _viewWindow.GetPrototy<TextMeshProUGUI>("bonus_number");
            _btn_cash_analytics = _viewWindow.GetPrototy<UIButton>("btn_cash_analytics");
            _btn_help = _viewWindow.GetPrototy<UIButton>("btn_help");
            _btn_close = _viewWindow.GetPrototy<UIButton>("btn_close");
            _root = _viewWindow.GetPrototy<GameObject>("root");
        }

        public override void OnEnter(params object[] parameters)
        {

            // 按钮
            _btn_close.onClick.AddListener(OnClose);

            _btn_help.onClick.AddListener(OnClickHelp);

            _btn_cash_analytics.onClick.AddListener(OnClickAnalytics);

            // OnGetReward closes this panel when an award is collected. OnClose removes this
            // listener again.
            EventMan.AddListener<GetAwardEventArgs>(OnGetReward);

            EventMan.AddListener<Game.EscapeEventArgs>(OnEscape);

            _bonusCashNumber = Vendor.FinalRewardCashNumber;
            _bonusPerNumber = Vendor.FinalRewardPerBonusNumber;

            _userMoneyNumber = Player.PlayerMoney;

            // 测试抽奖编号
            _debugTestLottery = false;

            var itemList = Vendor.GetLuckyDrawData();
            // A null or empty list leaves _itemList unchanged, so on a first entry
            // UpdateListHeight counts zero rows.
            if (itemList != null && itemList.Count > 0)
            {
                _itemList = new List<UIFinalRewardItem_Lottery>(itemList.Count);
                for (int i = 0; i < itemList.Count; i++)
                {
                    // If a clone fails the loop stops, so fewer rows exist than data entries.
                    // Later entries get no row.
                    var child = ResMan.Clone("uipanel/uifinalreward/finalreward_item_lottery", $"lottery_{i}", _content);
                    if (child == null)
                        break;
                    var item = child.GetComponent<UIFinalRewardItem_Lottery>();
                    item.name = $"item_lottery_{i}";
                    // Each entry becomes the row's ID and the end time of its countdown.
                    item.InitWithData(itemList[i]);
                    item.OnLotteryHandle = OnClickLottery;
                    // The handler recounts all rows instead of subtracting one, so the result does
                    // not depend on the order of timeouts.
                    item.OnTimeoutHandle = (UIFinalRewardItem_Lottery timeoutItem) => { 
                        UpdateListHeight();
                    };

                    _itemList.Add(item);
                }
            }

            UpdateListHeight();

            // Progress is shown as reached/target. For example NextDrawWatermelon 100 and
            // NextDrawGap 30 give "70/100" with 30 remaining.
            _finalreword_item_cashout.InitWithData(new FinalRewardItemCashoutVO()
            {
                id = "1",
                currentNumber = Vendor.NextDrawWatermelon - Vendor.NextDrawGap,
                totalNumber = Vendor.NextDrawWatermelon,
                watermelonNumber = Vendor.NextDrawGap
            });
            _finalreword_item_cashout.OnCashoutHandle = OnClickCashout;
            _finalreword_item_cashout.OnAddProgressHandle = OnClickAddProgress;
            _finalreword_item_cashout.name = "item_cashout";

            // Resets the scroll content to its origin, so the list opens at the start.
            _content.anchoredPosition = Vector2.zero;

            InitBonusInfo();
            this.Vendor.ShowInterstitial("2");
        }

        public void UpdateListHeight()
        {
            // Counts only rows still counting down. For example 4 rows with 1 timed out give
            // UpdateHeight(3).
            int count = 0;
            if(_itemList != null && _itemList.Count > 0)
            {
                foreach( var item in _itemList)
                {
                    if (!item.IsTimeout)
                        count += 1;
                }
            }
            _scrollSizeFitter.UpdateHeight(count);
        }

        public override void OnExit()
        {
        }

        public override void OnInit()
        {
            base.OnInit();
        }

        public override void OnPause()
        {
            // Escape is only handled while this panel is on top. It is removed on pause and added
            // again on resume.
            EventMan.RemoveListener<EscapeEventArgs>(OnEscape);
        }

        public override void OnResume()
        {
            EventMan.AddListener<EscapeEventArgs>(OnEscape);
        }

        public override void OnClose()
        {
            base.OnClose();

            // The base call already removed the escape listener, so only the award listener is
            // left to drop.
            EventMan.RemoveListener<GetAwardEventArgs>(OnGetReward);
        }

        private int[] _lotteryIndexPool = new int[] { 1, 3, 5, 7 };

        void InitBonusInfo()
        {
            // "F1" keeps one decimal: 12.36 shows as "12.4".
            _bonus_number.text = _bonusCashNumber.ToString("F1");
            _bonus_number2.text = _bonusPerNumber.ToString();
        }

        void OnClickLottery(UIFinalRewardItem_Lottery item)
        {
            CallLottery(item.ID);
        }

        void CallLottery(long id)
        {
            // The row id is captured by the closure. The lottery panel is pushed only when Vendor
            // invokes the callback with the draw config data.
            Vendor.GetLuckyDrawConfig((datas) => {

                UIMan.Push<UIFinalRewardLottery>(false, new LuckyDrawVO()
                {
                    id = id,
                    datas = datas
                });
            });
        }

        void OnClickCashout()
        {
            ShowToastInfo("还未满足提现条件!");
        }

        void OnClickAddProgress()
        {
            ShowToastInfo("合成大西瓜可快速增加进度");
        }

        void OnClickHelp()
        {
            // Opens the rules panel with the activity rules text from the remote config.
            UIMan.Push<UIRules>(false, UIRulesType.ActivityRules, Config.RemoteConfig.ActivityRules);
        }

        void OnClickAnalytics()
        {
            ShowToastInfo("数据只能在第三方平台查看");
        }

        /// <summary>
        /// Every info button only shows a toast message, and nothing else changes.
        /// </summary>
        private void ShowToastInfo(string content)
        {
            UIMan.Toast(content);
        }

        //获取完奖励后关闭界面
        private void OnGetReward(object sender, IEventArgs args)
        {
            OnClose();
        }
    }
}
