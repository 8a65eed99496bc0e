/*
 * Cashout progress row. InitWithData copies a FinalRewardItemCashoutVO into a fill image, a
 * "current/total" label and a count label. Its two click methods forward to callbacks that the
 * owning panel assigns, as UIFinalReward does.
 */
using System;

using Game;

using TMPro;

using UnityEngine;
using UnityEngine.UI;

namespace Framework.UI
{
    public class UIFinalRewardItem_Cashout: UIBehaviourBase
    {
        [SerializeField]
        private Image _imgPprogress;
        [SerializeField]
        private TextMeshProUGUI _labelProgress;
        [SerializeField]
        private TextMeshProUGUI _labelNubmber;

        public Action OnAddProgressHandle;
        public Action OnCashoutHandle;

        public override void Init()
        {
            base.Init();
        }

        public void InitWithData(FinalRewardItemCashoutVO vo)
        {
            // The fill follows the VO's Progress value. Unity's Image clamps fillAmount to the
            // range 0 to 1.
            _imgPprogress.fillAmount= vo.Progress;
            _labelProgress.text = $"{vo.currentNumber}/{vo.totalNumber}";
            _labelNubmber.text = $"{vo.watermelonNumber}";
        }

        private void OnClickCashout()
        {
            // Does nothing if the owner has not assigned a callback.
            OnCashoutHandle?.Invoke();
        }

        private void OnClickAddProgress()
        {
            OnAddProgressHandle?.Invoke();
        }
    }
}
