/*
 * Confirmation panel that closes itself: on entry it schedules OnClose through TimeMan to run once
 * after 2 seconds, so no input is needed to dismiss it. The money label is looked up, but no text
 * is set on it in this class.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Game;


namespace Framework.UI
{
    [UIViewAttribute("UIMoneySuccess", "uipanel/uimoneysuccess/uimoneysuccess", UILayout.PANELLAYOUT)]
    public class UIMoneySuccess : UIView
    {
        TextMeshProUGUI _txt_money;

        public override void InitPrototy()
        {
            base.InitPrototy();
            _txt_money = _viewWindow.GetPrototy<TextMeshProUGUI>("txt_money");
        }
        public override void OnEnter(params object[] parameters)
        {
            // A new Handler wraps OnClose on every entry, so each showing closes about two seconds
            // after it opens.
            TimeMan.doOnce(2f, new Handler(OnClose));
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

        public override void OnClose() { base.OnClose(); }
    }
}
