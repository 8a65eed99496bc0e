/*
 * Panel that shows one red envelope's amount and lets the player claim it or dismiss it. OnEnter
 * takes the RedEnvelopeData passed as the first parameter, prints its configured value and wires
 * both buttons. Claiming shows a loading effect, requests the reward through Vendor and clears the
 * combo-receive flag. OnClose and OnExit both set the envelope's state to Close.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;
using TMPro;

namespace Framework.UI
{
    [UIViewAttribute("UILuckyMoney", "uipanel/uiluckymoney/uiluckymoney", UILayout.PANELLAYOUT)]
    public class UILuckyMoney : UIView
    {
        TextMeshProUGUI _txt_money;
        UIButton _btn_receive;
        UIButton _btn_close;
        private RedEnvelopeData _envelopeData;
        public override void InitPrototy()
        {
            base.InitPrototy();
            _txt_money = _viewWindow.GetPrototy<TextMeshProUGUI>("txt_money");
            _btn_receive = _viewWindow.GetPrototy<UIButton>("btn_receive");
            _btn_close = _viewWindow.GetPrototy<UIButton>("btn_close");
        }
        public override void OnEnter(params object[] parameters)
        {
            // parameters[0] must be a RedEnvelopeData; with an empty array or another type this
            // throws before any button is wired.
            _envelopeData = (RedEnvelopeData)parameters[0];
            // "F2" gives two decimals, so a value of 0.3 shows as 0.30 followed by the yuan sign.
            _txt_money.text = _envelopeData.Config.value.ToString("F2") + "元";
            _btn_close.onClick.AddListener(OnClose);
            _btn_receive.onClick.AddListener(OnReceiveEvent);
        }

        void OnReceiveEvent()
        {
            GameCon.ShowFXLoading(LoadingType.LoadingType2);
            // The reward is requested by the envelope's configId; this handler does not close the
            // panel itself.
            Vendor.GetRedPacketReward(_envelopeData.Config.configId, true);

            RedEnvelopeMan.IsComboReceive = false;

            // The withdrawal finger guide is triggered only while the player's withdrawal-button
            // guide flag is set.
            if (Player.IsWithdrawalBtnGuide)
            {
                EventMan.Trigger<OpenWithdrawalFingle>(this);
            }
        }


        public override void OnExit()
        {
            _envelopeData.State = RedEnvelopeState.Close;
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
            Vendor.OnRedpacketLuckyTraceEvent();
            base.OnClose();
            _envelopeData.State = RedEnvelopeState.Close;
        }
    }
}
