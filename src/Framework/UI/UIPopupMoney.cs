/*
 * Reward popup that closes itself and worded by PopupMoneyType. OnEnter reads the type, the amount
 * and the remaining red envelope count from optional positional parameters. It builds a rich-text
 * message for that type, shows it and schedules OnClose after Const.PopupMoneyTime. Closing calls
 * the base close and then fires PlayMoneyEffectEventArgs.
 */
using Game;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Framework.UI
{
    [UIViewAttribute("UIPopupMoney", "uipanel/uipopupmoney/uipopupmoney", UILayout.PANELLAYOUT)]
    public class UIPopupMoney : UIView
    {
        TextMeshProUGUI _txt_rewards;

        private float moneyNum;
        private PopupMoneyType _type;
        private string describe;
        private int redEnvelopNum;
        public override void InitPrototy()
        {
            base.InitPrototy();
            _txt_rewards = _viewWindow.GetPrototy<TextMeshProUGUI>("txt_rewards");
        }




        public override void OnEnter(params object[] parameters)
        {
            // Missing parameters fall back to Common, 0 and 0. Present ones must be boxed as
            // exactly PopupMoneyType, float and int, or the unboxing cast throws; a boxed int
            // passed as the amount fails, for example.
            _type = parameters.Length != 0 ? (PopupMoneyType)parameters[0] : PopupMoneyType.Common;
            moneyNum = parameters.Length > 1 ? (float)parameters[1] : 0;
            redEnvelopNum = parameters.Length > 2 ? (int)parameters[2] : 0;


            // A type with no case here leaves describe as it was from an earlier entry, or null
            // the first time.
            switch (_type)
            {
                case PopupMoneyType.Common: // 普通金币
                    describe = string.Format("看视频辛苦啦\r\n<#F4D405>获得翻倍奖励+{0}</color>", moneyNum);
                    break;
                case PopupMoneyType.RedEnvelop: // 红包
                    describe = string.Format("<color=#FF4F4F>再领{0}次红包\r\n即可提现</color>", redEnvelopNum);
                    break;
                case PopupMoneyType.RedEnvelopReceive: // 翻倍接收红包
                    // With moneyNum 100 and redEnvelopNum 3 this shows the doubled reward "+100"
                    // in gold, then a red line saying 3 more envelopes are needed before
                    // withdrawing.
                    describe = string.Format("看视频辛苦啦\r\n<#F4D405>获得翻倍奖励+{0}</color>\r\n<color=#FF4F4F>再领{1}次红包即可提现</color>", moneyNum, redEnvelopNum);
                    break;
                case PopupMoneyType.Ordinary: //普通金额
                    describe = string.Format("恭喜获得奖励\r\n<#F4D405>+{0}元</color>", moneyNum);
                    break;
            }

            _txt_rewards.text = describe;
            TimeMan.doOnce(Const.PopupMoneyTime, new Handler(OnClose));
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
            // The effect event fires only after the base close has run.
            EventMan.Trigger<PlayMoneyEffectEventArgs>(this);
        }
    }
}
