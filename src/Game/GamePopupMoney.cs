/*
 * Popup that shows a reward message chosen by a PopupMoneyType and plays its Open animation. After
 * Const.PopupMoneyTime it hides itself and raises PlayMoneyEffectEventArgs with itself as the
 * sender.
 */
using DG.Tweening;
using Framework.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    /// <summary>
    /// 钱数弹出界面
    /// </summary>
    public class GamePopupMoney : UIBehaviourBase
    {
        [SerializeField]
        private TextMeshProUGUI _txt_rewards;
        [SerializeField]
        private AnimatorHelper _animatorHelper;

        private float moneyNum;
        private PopupMoneyType _type;
        private string describe;
        private int redEnvelopNum;
        /// <summary>
        /// parameters holds [type, amount, remaining envelope count], each optional; missing
        /// entries default to Common, 0 and 0. Entries 1 and 2 must be a boxed float and a boxed
        /// int, because unboxing any other numeric type throws InvalidCastException.
        /// </summary>
        public void Show(object[] parameters)
        {
            _type = parameters.Length > 0 ? (PopupMoneyType)parameters[0] : PopupMoneyType.Common;
            moneyNum = parameters.Length > 1 ? (float)parameters[1] : 0;
            redEnvelopNum = parameters.Length > 2 ? (int)parameters[2] : 0;
            // Common and Ordinary show only the amount, RedEnvelop only the remaining count, and
            // RedEnvelopReceive both. A type with no case leaves describe as the previous call set
            // it.
            switch (_type)
            {
                case PopupMoneyType.Common:
                    describe = string.Format("看视频辛苦啦\r\n<#F4D405>获得翻倍奖励+{0}</color>", moneyNum);
                    break;
                case PopupMoneyType.RedEnvelop:
                    describe = string.Format("<color=#FF4F4F>再领{0}次红包\r\n即可提现</color>", redEnvelopNum);
                    break;
                case PopupMoneyType.RedEnvelopReceive:
                    describe = string.Format("看视频辛苦啦\r\n<#F4D405>获得翻倍奖励+{0}</color>\r\n<color=#FF4F4F>再领{1}次红包即可提现</color>", moneyNum, redEnvelopNum);
                    break;
                case PopupMoneyType.Ordinary:
                    describe = string.Format("恭喜获得奖励\r\n<#F4D405>+{0}元</color>", moneyNum);
                    break;
            }
            _txt_rewards.text = describe;
            Active = true;
            _animatorHelper.SetTrigger("Open");

            GameSystem._TimeManager.doOnce(Const.PopupMoneyTime, new Handler(PopupFinish));
        }

        private void PopupFinish()
        {
            Active = false;
            GameSystem._eventManager.Trigger<PlayMoneyEffectEventArgs>(this);
        }
    }
}
