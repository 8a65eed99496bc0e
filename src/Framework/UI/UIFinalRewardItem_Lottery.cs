/*
 * Lottery row with a countdown. InitWithData stores a timestamp as the row's ID and starts a
 * coroutine that counts the seconds from now until that time. At zero the row sets IsTimeout,
 * hides itself and calls OnTimeoutHandle. Its button calls OnLotteryHandle with the row itself.
 */
using System;
using System.Collections;

using TMPro;

using UnityEngine;
using UnityEngine.UI;

namespace Framework.UI
{
    public class UIFinalRewardItem_Lottery : UIBehaviourBase
    {
        [SerializeField]
        private TextMeshProUGUI _labelCountdown;
        [SerializeField]
        private Button _btnLottery;

        public Action<UIFinalRewardItem_Lottery> OnTimeoutHandle;
        public Action<UIFinalRewardItem_Lottery> OnLotteryHandle;

        private long _id;
        public long ID
        {
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// Set once the countdown ends. The owning list reads it to count rows that are still
        /// active.
        /// </summary>
        public bool IsTimeout;

        public override void Init()
        {
            base.Init();
            // Runs from Awake through UIBehaviourBase, so the click listener is bound once per
            // instance.
            _btnLottery.onClick.AddListener(OnClickLottery);
        }

        public void InitWithData(long stamp)
        {
            _id = stamp;

            // Seconds left, truncated to whole seconds. A timestamp in the past gives zero or
            // less, so the loop is skipped and the row times out on its first coroutine step.
            int time = (int)(LanvaTec.GalroZa.TimeStampToDate(stamp) - DateTime.UtcNow).TotalSeconds;
            StartCountDown(time);
        }

        private void OnClickLottery()
        {
            OnLotteryHandle?.Invoke(this);
        }

        public void StartCountDown(int remaining)
        {
            // Started by method name, with remaining as the one argument.
            StartCoroutine("OnCountingDown", remaining);
        }

        IEnumerator OnCountingDown(int remaining)
        {
            while (remaining > 0)
            {
                // Displays the value, then decrements it, then waits one second. A start of 3
                // shows 3, 2 and 1, then 0.
                UpdateCountDownInfo(remaining);
                remaining--;

                yield return new WaitForSeconds(1);
            }

            UpdateCountDownInfo(0);

            OnTimeout();
        }

        private void UpdateCountDownInfo(int time)
        {        
            TimeSpan t = TimeSpan.FromSeconds(time);
            // Drops the hours field and puts "00:" in front. For example 3725 seconds formats as
            // "01:02:05" and is shown as "00:02:05".
            _labelCountdown.text = "00:"+t.ToString().Substring(3);
        }

        private void OnTimeout()
        {
            // IsTimeout is set before the handler runs, so the owner's recount already excludes
            // this row.
            IsTimeout = true;
            gameObject.SetActive(false);
            OnTimeoutHandle?.Invoke(this);
        }
    }
}
