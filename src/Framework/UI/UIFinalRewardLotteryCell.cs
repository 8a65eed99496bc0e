/*
 * Fills one lottery cell from a LuckydrawData: rewards of type 1 show an icon with the title
 * raised, and others show a money amount.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;
using Game;

namespace Framework.UI
{
    public class UIFinalRewardLotteryCell : UIBehaviourBase
    {
        [SerializeField]
        private TextMeshProUGUI _labelTitle;
        [SerializeField]
        private TextMeshProUGUI _labelMoney;
        [SerializeField]
        private Image _imgIcon;

        public void InitWithData(LuckydrawData data, bool randomMoney = false)
        {
            // Both are hidden first, so only the one matching the reward type ends up visible.
            _imgIcon.gameObject.SetActive(false);
            _labelMoney.gameObject.SetActive(false);
            
            if (data.rewardType == 1)
            {
                _imgIcon.gameObject.SetActive(true);

                var pos = _labelTitle.transform.localPosition;
                // Raises the title 30 units to make room for the icon.
                pos.y += 30;
                _labelTitle.transform.localPosition = pos;
            }
            else
            {
                _labelMoney.gameObject.SetActive(true);
                // randomMoney hides the amount as ???元; otherwise rewardValue is shown with the 元
                // suffix.
                _labelMoney.text = randomMoney ? "???元" : data.rewardValue + "元";
            }

            _labelTitle.text = data.info;
        }
    }
}
