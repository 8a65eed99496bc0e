/*
 * Fills one withdrawal-record row with the date parts, a status label and the amount.
 */
using Framework.UI;
using TMPro;
using UnityEngine;
namespace Game
{
    public class UIRecordItem : UIBehaviourBase
    {
        [SerializeField]
        private TextMeshProUGUI txt_month;
        [SerializeField]
        private TextMeshProUGUI txt_score;
        [SerializeField]
        private TextMeshProUGUI txt_success;
        [SerializeField]
        private TextMeshProUGUI txt_money;

        public void Init(WithdrawRecodeItem item)
        {
            // date must contain a space: the part before it goes to txt_month and the part after
            // it to txt_score.
            txt_month.text = item.date.Split(' ')[0];
            txt_score.text = item.date.Split(' ')[1];
            // Status 1 and 2 each have their own label, and every other value gets the third.
            txt_success.text = item.status == 1 ? "成功提现" : (item.status == 2 ? "提现失败" : "审核中");
            txt_money.text = $"{item.amount}元";
        }
    }
}
