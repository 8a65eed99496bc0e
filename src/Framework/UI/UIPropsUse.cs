/*
 * Popup that offers one prop chosen at random, either a bomb or a hammer. OnEnter logs trace event
 * 1 and picks skillId. It shows that prop's prompt and stock count, displaying the TV icon when
 * the player has none and the count spot when they have some. It then wires the two buttons and
 * Escape and shows an interstitial. Giving up logs 3 and closes; using logs 2, closes, and then
 * asks GameCon to use the chosen skill.
 */
using Game;
using TMPro;
using UnityEngine;

namespace Framework.UI
{
    [UIViewAttribute("UIPropsUse", "uipanel/uipropsuse/uipropsuse", UILayout.PANELLAYOUT)]
    public class UIPropsUse : UIView
    {
        TextMeshProUGUI _txt_prompt;
        RectTransform _txt_num_obj;
        TextMeshProUGUI _txt_num;
        RectTransform _spot_num;
        RectTransform _tv;
        RectTransform _hammer;
        RectTransform _bomb;
        UIButton _btn_giveup;
        UIButton _btn_use;

        /// <summary>
        /// Doubles as the switch key below and the id passed to GameCon.OnUseSkill, so 1 must mean
        /// bomb and 2 hammer in both places.
        /// </summary>
        private int skillId; //技能ID
        public override void InitPrototy()
        {
            base.InitPrototy();
            _txt_prompt = _viewWindow.GetPrototy<TextMeshProUGUI>("txt_prompt");
            _txt_num_obj = _viewWindow.GetPrototy<RectTransform>("txt_num_obj");
            _txt_num = _viewWindow.GetPrototy<TextMeshProUGUI>("txt_num");
            _spot_num = _viewWindow.GetPrototy<RectTransform>("spot_num");
            _tv = _viewWindow.GetPrototy<RectTransform>("tv");
            _hammer = _viewWindow.GetPrototy<RectTransform>("hammer");
            _bomb = _viewWindow.GetPrototy<RectTransform>("bomb");
            _btn_giveup = _viewWindow.GetPrototy<UIButton>("btn_giveup");
            _btn_use = _viewWindow.GetPrototy<UIButton>("btn_use");
        }
        public override void OnEnter(params object[] parameters)
        {
            Vendor.OnPropsPopTraceEvent(1);
            skillId = ToolsMan.GetRandomNumber(1, 3);

            // Only 1 and 2 have cases; any other value leaves icons, prompt and count as they
            // were.
            switch (skillId)
            {
                case 1://炸弹
                    // Only the other prop's icon is switched off; the chosen prop's own icon keeps
                    // whatever active state it already had.
                    _hammer.gameObject.SetActive(false);
                    // The TV icon and the count spot are exclusive: with BombNum 0 only the TV
                    // shows, and with 2 only the spot shows, labelled "x2".
                    _tv.gameObject.SetActive(GameSystem._PlayerManager.BombNum == 0); //为0 为真
                    _spot_num.gameObject.SetActive(GameSystem._PlayerManager.BombNum > 0);//大于0 为真
                    _txt_prompt.text = "炸弹可消除任意水果！";
                    _txt_num.text = "x" + GameSystem._PlayerManager.BombNum;
                    break;
                case 2://锤子
                    _bomb.gameObject.SetActive(false);
                    _tv.gameObject.SetActive(GameSystem._PlayerManager.HammerNum == 0);//为0 为真
                    _spot_num.gameObject.SetActive(GameSystem._PlayerManager.HammerNum > 0);//大于0 为真
                    _txt_prompt.text = "敲击可消除任意水果！";
                    _txt_num.text = "x" + GameSystem._PlayerManager.HammerNum;
                    break;
            }

            _btn_giveup.onClick.AddListener(OnGiveUpEvent);
            _btn_use.onClick.AddListener(OnUsePropsEvent);
            EventMan.AddListener<EscapeEventArgs>(OnEscape);

            Vendor.ShowInterstitial("2");
        }

        void OnGiveUpEvent()
        {
            Vendor.OnPropsPopTraceEvent(3);
            this.OnClose();
        }

        void OnUsePropsEvent()
        {
            Vendor.OnPropsPopTraceEvent(2);
            // The panel closes before the skill is used; skillId is a field, so it still holds the
            // chosen value after the close.
            this.OnClose();

            GameCon.OnUseSkill(skillId);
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
