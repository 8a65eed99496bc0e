/*
 * Reward popup for cash, money or one of two skill props. OnEnter reads the reward type and
 * amount, fills in the label and icon, wires both buttons to close, listens for Escape and shows
 * an interstitial. The reward is applied when the panel closes: Cash and Money fire
 * PlayMoneyEffectEventArgs, Skill1 adds bombs and Skill2 adds hammers, all before the base close.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Game;

namespace Framework.UI
{
    [UIViewAttribute("UIRewardProps", "uipanel/uirewardprops/uirewardprops", UILayout.PANELLAYOUT)]
    public class UIRewardProps : UIView
    {
        UIButton _btn_reward;
        TextMeshProUGUI _txt_num;
        Image _icon;
        UIButton _btn_close;


        private RewardType _rewardType;//奖励类型
        private float _rewardNum;//奖励数量
        public override void InitPrototy()
        {
            base.InitPrototy();
            _btn_reward = _viewWindow.GetPrototy<UIButton>("btn_reward");
            _txt_num = _viewWindow.GetPrototy<TextMeshProUGUI>("txt_num");
            _icon = _viewWindow.GetPrototy<Image>("icon");
            _btn_close = _viewWindow.GetPrototy<UIButton>("btn_close");
        }
        public override void OnEnter(params object[] parameters)
        {
            // The type defaults to Cash when no parameters are given. The amount defaults to 0 and
            // must be a boxed float when present.
            _rewardType = (RewardType)(parameters.Length != 0 ? parameters[0] : RewardType.Cash);
            _rewardNum = (parameters.Length > 1 ? (float)parameters[1] : 0);

            RefreshReward();

            _btn_reward.onClick.AddListener(OnClose);
            _btn_close.onClick.AddListener(OnClose);
            EventMan.AddListener<EscapeEventArgs>(OnEscape);

            Vendor.ShowInterstitial("2");
        }

        void RefreshReward()
        {
            // Money uses the "GetTimingBonus" sprite; every other type uses its enum name, so
            // Skill2 looks up "Skill2" in CommonAtlas.
            string spriteName = RewardType.Money == _rewardType ? "GetTimingBonus" : _rewardType.ToString();
            switch (_rewardType)
            {
                case RewardType.Cash:
                    // Cash shows only the number. Money adds "+" and the yuan sign, so 2.5 shows
                    // as "+2.5元", and the skills show "+n".
                    _txt_num.text = _rewardNum.ToString();
                    break;
                case RewardType.Money:
                    _txt_num.text = string.Format("+{0}元", _rewardNum.ToString());
                    break;
                case RewardType.Skill1:
                case RewardType.Skill2:
                    _txt_num.text = string.Format("+{0}", _rewardNum.ToString());
                    break;
            }
            SpritesUtill.SetSprite(_icon, spriteName, SpritesType.CommonAtlas);
            // The icon is resized after the sprite swap so it takes on the new sprite's own pixel
            // size.
            _icon.SetNativeSize();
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
           
            // Both buttons route here, so the reward is granted by either one; the granting step
            // comes before base.OnClose.
            switch (_rewardType)
            {
                case RewardType.Cash:
                    EventMan.Trigger<PlayMoneyEffectEventArgs>(this);
                    break;
                case RewardType.Money:
                    EventMan.Trigger<PlayMoneyEffectEventArgs>(this);
                    break;
                case RewardType.Skill1:
                    // The cast truncates, so an amount of 1.9 adds a single bomb.
                    Player.AddBombNum((int)_rewardNum);
                    break;
                case RewardType.Skill2:
                    Player.AddHammerNum((int)_rewardNum);
                    break;
            }
            base.OnClose();
        }
    }
}
