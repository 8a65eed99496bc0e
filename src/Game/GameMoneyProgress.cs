/*
 * Progress bar toward a remotely configured balance target. On Awake it hides itself once the
 * player's money reaches the target. Otherwise it fills the bar with the ratio, shows the amounts
 * and wires the button to push the withdraw screen.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Framework;
using Config;
using Framework.UI;

namespace Game
{
    public class GameMoneyProgress : MonoBehaviour
    {
        [SerializeField] private Image _slider;
        [SerializeField] private UIButton _btnOpen;
        [SerializeField] private TextMeshProUGUI _textMeshProUGUI;

        private RectTransform _moneyRect;
        /// <summary>
        /// Both values are read live on every access, so IsActive reflects the current balance
        /// rather than the balance at Awake.
        /// </summary>
        private float curBalance => GameSystem._PlayerManager.PlayerMoney;
        private float targetBalance => XSingleton<RemoteConfig>.GetInstance.GetInt("balance_bonus_number");

        private void Awake()
        {
            _moneyRect = transform.GetComponent<RectTransform>();

            // Returning here also skips the division, so a target of 0 with a non-negative balance
            // never divides by zero.
            if (curBalance >= targetBalance)
            {
                IsActive = false;
                return;
            }

            // E.g. a balance of 3 against a target of 10 fills 0.3 of the bar.
            _slider.fillAmount = curBalance / targetBalance;
            _textMeshProUGUI.text = string.Format("{00:N}/{1}", Mathf.Min(curBalance, targetBalance), targetBalance);

            _btnOpen.onClick.AddListener(() =>
            {
                GameSystem._uiManager.Push<UIWithdrawMoney>();
            });
        }

        public bool IsActive
        {
            get
            {
                return curBalance >= targetBalance;
            }
            set
            {
                gameObject.SetActive(value);
            }
        }

        public float Height
        {
            get
            {
                return _moneyRect.rect.height;
            }
        }
    }
}
