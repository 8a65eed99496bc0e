/*
 * Shows a lucky-draw result from an optional LuckydrawResult parameter. If its rewardType is 1 it
 * shows the cash section; any other rewardType shows the cashout section. Each section labels
 * rewardValue followed by "元". Both buttons close the panel, and the cashout button then pushes
 * UIWithdrawMoney. Closing pops the view, then triggers GetAwardEventArgs carrying the result and
 * then a PlayMoneyEffectEventArgs. Listeners such as UIFinalReward can react to these events.
 */
using Framework.UI;

using Game;

using TMPro;

using UnityEngine;

namespace Framework.UI
{
    [UIView("UIFinalRewardAward", "uipanel/uifinalreward/uifinalreward_award", UILayout.PANELLAYOUT)]
    public class UIFinalRewardAward : UIView
    {
        UIButton _btn_cashout;
        TextMeshProUGUI _lable_cashout_number;
        TextMeshProUGUI _lable_cash_number;
        UIButton _btn_cash;
        RectTransform _cashout;
        RectTransform _cash;

        LuckydrawResult _result;

        public override void InitPrototy()
        {
            base.InitPrototy();

            _btn_cashout = _viewWindow.GetPrototy<UIButton>("btn_cashout");
            _lable_cashout_number = _viewWindow.GetPrototy<TextMeshProUGUI>("lable_cashout_number");
            _lable_cash_number = _viewWindow.GetPrototy<TextMeshProUGUI>("lable_cash_number");
            _btn_cash = _viewWindow.GetPrototy<UIButton>("btn_cash");
            _cashout = _viewWindow.GetPrototy<RectTransform>("cashout");
            _cash = _viewWindow.GetPrototy<RectTransform>("cash");
        }

        public override void OnEnter(params object[] parameters)
        {
            _btn_cashout.onClick.AddListener(OnClickCashout);
            _btn_cash.onClick.AddListener(OnClickGetReward);

            // With no parameters or a null result, neither section is switched, so both keep their
            // prefab state. _result is left as it was, and the close event carries that value.
            if( parameters.Length > 0)
            {
                _result = (LuckydrawResult)parameters[0];
                if (_result != null)
                {
                    // Only rewardType 1 counts as cash. Every other value, 0 included, takes the
                    // cashout path.
                    if (_result.rewardType == 1)
                    {
                        InitAwardCash();
                    }
                    else
                    {
                        InitAwardCashout();
                    }
                }

            }

            EventMan.AddListener<EscapeEventArgs>(OnEscape);
            this.Vendor.ShowInterstitial("2");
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
        }

        public override void OnResume()
        {
        }

        public override void OnClose()
        {
            base.OnClose();

            //关闭界面后抛出一个事件通知父级
            EventMan.Trigger(this, new GetAwardEventArgs() { result = _result });
            // The money effect event fires after the award event.
            EventMan.Trigger<PlayMoneyEffectEventArgs>(this);
        }

        public void InitAwardCash()
        {
            _cash.gameObject.SetActive(true);
            _cashout.gameObject.SetActive(false);

            _lable_cash_number.text = _result.rewardValue + "元";
        }

        private void OnClickGetReward()
        {
            OnClose();
        }

        public void InitAwardCashout()
        {
            _cash.gameObject.SetActive(false);
            _cashout.gameObject.SetActive(true);

            _lable_cashout_number.text = _result.rewardValue + "元";
        }

        void OnClickCashout()
        {
            // This panel is popped first, so the withdraw panel is pushed on what lies beneath it.
            OnClose();
            UIMan.Push<UIWithdrawMoney>(false);
        }
    }
}
