/*
 * Shows a combo red-envelope panel for the RedEnvelopeData passed as the first parameter, with its
 * configured value followed by "元". The close button closes the panel. The next-level button stays
 * hidden for one second through the base Delay coroutine. The receive and next-level buttons do
 * the same steps: set RedEnvelopeMan.IsComboReceive, send a trace event, show a loading effect and
 * ask Vendor for the reward of the same config id. They differ only in the flag and the bool they
 * pass, which is true for receive and false for continue. Whether the panel exits or closes, the
 * envelope's State becomes Close.
 */
using Framework.UI;
using Game;
using TMPro;

namespace Framework.UI
{
    /// <summary>
    /// Registers this view under its panel name, prefab path and panel layout.
    /// </summary>
    [UIView("UIComboMoney", "uipanel/uicombomoney/uicombomoney", UILayout.PANELLAYOUT)]
    public class UIComboMoney : UIView
    {
        UIButton _btn_nextlevel;
        TextMeshProUGUI _txt_money;
        UIButton _btn_receive;
        UIButton _btn_close;
        RedEnvelopeData _envelopeData;

        public override void InitPrototy()
        {
            base.InitPrototy();

            _btn_nextlevel = _viewWindow.GetPrototy<UIButton>("btn_nextlevel");
            _txt_money = _viewWindow.GetPrototy<TextMeshProUGUI>("txt_money");
            _btn_receive = _viewWindow.GetPrototy<UIButton>("btn_receive");
            _btn_close = _viewWindow.GetPrototy<UIButton>("btn_close");
        }

        public override void OnEnter(params object[] parameters)
        {
            // Precondition: parameters[0] must be a RedEnvelopeData. An empty array or an argument
            // of another type throws here.
            _envelopeData = (RedEnvelopeData)parameters[0];
            _txt_money.text = string.Format("{0}元", _envelopeData.Config.value);
            _btn_close.onClick.AddListener(OnClose);
            _btn_receive.onClick.AddListener(OnReceiveEvent);
            _btn_nextlevel.onClick.AddListener(OnNextLevelEvent);
            // Hidden first and shown again after one second by Delay, so next-level can't be
            // pressed at once.
            _btn_nextlevel.gameObject.SetActive(false);
            Delay(1,()=> { _btn_nextlevel.gameObject.SetActive(true); });

        }

        void OnReceiveEvent()
        {
            // The combo flag is set before the reward request goes out. Receive sets it true and
            // next-level sets it false.
            this.RedEnvelopeMan.IsComboReceive = true;
            Vendor.OnRedpacketCombineTraceEvent((int)RedEnvelopeCollect.Recieve);
            GameCon.ShowFXLoading(LoadingType.LoadingType2);
            Vendor.GetRedPacketReward(this._envelopeData.Config.configId,true);
        }

        void OnNextLevelEvent()
        {
            this.RedEnvelopeMan.IsComboReceive = false;
            Vendor.OnRedpacketCombineTraceEvent((int)RedEnvelopeCollect.Continue);
            GameCon.ShowFXLoading(LoadingType.LoadingType2);
            Vendor.GetRedPacketReward(this._envelopeData.Config.configId,false);
        }

        public override void OnExit()
        {

            // Exit and close both mark the envelope closed, so either way out leaves it in the
            // Close state.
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
            // Pops this view and drops the escape listener, as in UIView.OnClose.
            base.OnClose();

            _envelopeData.State = RedEnvelopeState.Close;
        }
    }
}
