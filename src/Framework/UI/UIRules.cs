/*
 * Text panel for activity rules or instructions. OnEnter hides both title images and wires the
 * close and OK buttons. It then reads an optional rules type, defaulting to ActivityRules, and an
 * optional body string, defaulting to empty. ActivityRules shows the rules title and any other
 * type shows the instructions title. Finally it puts the string in the label, listens for Escape
 * and shows an interstitial.
 */
using Game;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Framework.UI
{
    [UIViewAttribute("UIRules", "uipanel/uirules/uirules", UILayout.PANELLAYOUT)]
    public class UIRules : UIView
    {
        TextMeshProUGUI _label_info;
        UIButton _btn_close;
        UIButton _btn_ok;
        Image _title_instructions;
        Image _title_rules;


        public override void InitPrototy()
        {
            base.InitPrototy();
            _label_info = _viewWindow.GetPrototy<TextMeshProUGUI>("label_info");
            _btn_close = _viewWindow.GetPrototy<UIButton>("btn_close");
            _btn_ok = _viewWindow.GetPrototy<UIButton>("btn_ok");
            _title_instructions = _viewWindow.GetPrototy<Image>("title_instructions");
            _title_rules = _viewWindow.GetPrototy<Image>("title_rules");
        }

        public override void OnEnter(params object[] parameters)
        {
            // Both titles are switched off first so exactly one is visible after the branch below,
            // even if a previous entry showed the other one.
            _title_instructions.gameObject.SetActive(false);
            _title_rules.gameObject.SetActive(false);
            _btn_close.onClick.AddListener(OnClose);
            _btn_ok.onClick.AddListener(OnClose);

            UIRulesType rulesType = UIRulesType.ActivityRules;
            string str = "";
            if(parameters.Length != 0)
            {
                // Must be a boxed UIRulesType or the cast throws.
                rulesType = (UIRulesType)parameters[0];
            }
            if(parameters.Length > 1)
            {
                // A second parameter must be a string or the cast throws; with only one parameter
                // the label is emptied.
                str = (string)parameters[1];
            }

            if(rulesType == UIRulesType.ActivityRules)
            {
                _title_rules.gameObject.SetActive(true);
            }
            else
            {
                _title_instructions.gameObject.SetActive(true);
            }
            _label_info.text = str;
            EventMan.AddListener<EscapeEventArgs>(OnEscape);

            Vendor.ShowInterstitial("2");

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
    }
}
