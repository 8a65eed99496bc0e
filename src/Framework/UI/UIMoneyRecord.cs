/*
 * Panel listing the player's withdrawal history and the total withdrawn. OnEnter wires the close
 * button, listens for Escape and asks Vendor for the records, passing OnWithdrawRecord as the
 * callback. That callback clones one record_item row under Content for each entry and adds up the
 * amounts whose status is 1, then rewrites the total label. OnEnter also sets the label right
 * after the request, using whatever moneyNum holds at that moment.
 */
using Game;
using TMPro;
using UnityEngine;

namespace Framework.UI
{
    [UIViewAttribute("UIMoneyRecord", "uipanel/uimoneyrecord/uimoneyrecord", UILayout.PANELLAYOUT)]
    public class UIMoneyRecord : UIView
    {
        TextMeshProUGUI _txt_record;
        RectTransform _Content;
        UIButton _btn_close;

        /// <summary>
        /// Running total; it is only added to in OnWithdrawRecord and nothing in this class resets
        /// it, so it keeps its value across entries of the same instance.
        /// </summary>
        float moneyNum; //提现金额
        public override void InitPrototy()
        {
            base.InitPrototy();
            _txt_record = _viewWindow.GetPrototy<TextMeshProUGUI>("txt_record");
            _Content = _viewWindow.GetPrototy<RectTransform>("Content");
            _btn_close = _viewWindow.GetPrototy<UIButton>("btn_close");
        }
        public override void OnEnter(params object[] parameters)
        {
            _btn_close.onClick.AddListener(OnClose);

            EventMan.AddListener<EscapeEventArgs>(OnEscape);
            Vendor.GetWithdrawRecord(OnWithdrawRecord);

            // This may show before the callback has filled moneyNum; "F" is fixed-point with the
            // culture's default decimal count.
            _txt_record.text = string.Format("历史总提现：<color=yellow>{0}元</color>", moneyNum.ToString("F"));

            Vendor.ShowInterstitial("Common");


        }

        void OnWithdrawRecord(WithdrawRecodeItem[] items)
        {
            for (int i = 0; i < items.Length; i++)
            {
                CreateItem(items[i]);

                // Only status 1 counts, and amount is a string parsed with float.Parse, which
                // throws on non-numeric text. For example, "1.5" with status 1 plus "2" with
                // status 0 gives a total of 1.50.
                moneyNum += items[i].status == 1 ? float.Parse(items[i].amount) : 0;
            }

            _txt_record.text = string.Format("历史总提现：<color=yellow>{0}元</color>", moneyNum.ToString("F"));
        }

        void CreateItem(WithdrawRecodeItem item)
        {
            // Each row is named "Item_" plus the record id and is parented to the scroll Content
            // so the list grows with the data.
            GameObject obj = ResMan.Clone("uipanel/uimoneyrecord/record_item", "Item_" + item.id, _Content);
            UIRecordItem recordItem = obj.GetComponent<UIRecordItem>();
            recordItem.Init(item);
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
        }
    }
}
