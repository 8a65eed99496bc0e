/*
 * Overlay that shows tutorial and hint popups in response to PromptPopupEventArgs. OnEnter hides
 * every popup element and gives the GamePromptPopup this view's NPC, description background and
 * spine. It also places the skill fruits low on screen, aims the target fruit at the game
 * controller's target icon and subscribes to the event; OnExit unsubscribes. Each event type
 * activates its own animated fruit, sets the popup's height and whether the NPC shows, then calls
 * Show with a completion callback. That callback hides what was shown and then invokes the event's
 * own callback.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Spine.Unity;
using Game;

namespace Framework.UI
{
    /// <summary>  NPC解说框 </summary>
    [UIViewAttribute("UIPopupPanel", "uipanel/uipopuppanel/uipopuppanel", UILayout.PANELLAYOUT)]
    public class UIPopupPanel : UIView
    {
        AnimatorHelper _magic_fruit;
        CanvasGroup _describe_bg;
        SkeletonGraphic _npc_spine;
        RectTransform _fruit_obj;
        AnimatorHelper _guide_fruit;
        RectTransform _background;
        UITextMeshPro _txt_describe;
        RectTransform _popup_npc;
        GameFXTargetFruit _target_fruit;
        RectTransform _fruit;
        AnimatorHelper _hammer_fruit;
        GamePromptPopup _prompt_popup;

        /// <summary>
        /// Local Y used for the Hammer and Magic popups, which appear without the NPC.
        /// </summary>
        private float skillPosY = -400;
        /// <summary>
        /// Local Y used for the Target and Guide popups, which appear with the NPC.
        /// </summary>
        private float defaultPosY = -50;


        public override void InitPrototy()
        {
            base.InitPrototy();
            _magic_fruit = _viewWindow.GetPrototy<AnimatorHelper>("magic_fruit");
            _describe_bg = _viewWindow.GetPrototy<CanvasGroup>("describe_bg");
            _npc_spine = _viewWindow.GetPrototy<SkeletonGraphic>("npc_spine");
            _fruit_obj = _viewWindow.GetPrototy<RectTransform>("fruit_obj");
            _guide_fruit = _viewWindow.GetPrototy<AnimatorHelper>("guide_fruit");
            _background = _viewWindow.GetPrototy<RectTransform>("background");
            _txt_describe = _viewWindow.GetPrototy<UITextMeshPro>("txt_describe");
            _popup_npc = _viewWindow.GetPrototy<RectTransform>("popup_npc");
            _target_fruit = _viewWindow.GetPrototy<GameFXTargetFruit>("target_fruit");
            _fruit = _viewWindow.GetPrototy<RectTransform>("fruit");
            _hammer_fruit = _viewWindow.GetPrototy<AnimatorHelper>("hammer_fruit");
            _prompt_popup = _viewWindow.GetPrototy<GamePromptPopup>("prompt_popup");
        }

        public override void OnEnter(params object[] parameters)
        {
            // The listener is added on every entry and removed in OnExit, so each enter/exit pair
            // leaves one subscription at most.
            EventMan.AddListener<PromptPopupEventArgs>(OnPromptPopupEvent);

            _prompt_popup.Hide();
            _hammer_fruit.gameObject.SetActive(false);
            _magic_fruit.gameObject.SetActive(false);
            _target_fruit.Hide();
            _popup_npc.gameObject.SetActive(false);
            _guide_fruit.gameObject.SetActive(false);
            _background.gameObject.SetActive(false);

            _prompt_popup.Popup_npc = _popup_npc.gameObject;
            _prompt_popup.Describe_bg = _describe_bg;
            _prompt_popup.Npc_spine = _npc_spine;
            // Both skill fruits sit at skillPosY, matching the popup height the Hammer and Magic
            // cases use.
            _hammer_fruit.transform.localPosition = Vector3.up * skillPosY;
            _magic_fruit.transform.localPosition = Vector3.up * skillPosY;

            _target_fruit.target = GameController.GetInstance.TargetIcon;



            // When Player.IsBusiOpen is false the description bubble starts hidden;
            // ShowWithdrawPrompt hides it again for the same flag.
            if (!Player.IsBusiOpen)
            {
                _describe_bg.gameObject.SetActive(false);
            }
        }

      
        public override void OnExit()
        {
            EventMan.RemoveListener<PromptPopupEventArgs>(OnPromptPopupEvent);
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

        private void OnPromptPopupEvent(object obj, IEventArgs args)
        {
            Debugger.Log("弹出提示");
            PromptPopupEventArgs eventArgs = (PromptPopupEventArgs)args;
            // Passed as the last Show argument for Hammer and Magic; Target and Guide pass 1
            // second instead.
            float holdTime = 1.8f;

            switch (eventArgs.Type)
            {
                case PopupType.Target: //目标提示
                    // Target's completion hides only the background, so the target fruit stays
                    // active until the Guide completion or the next OnEnter hides it.
                    _target_fruit.Active = true;
                    _background.gameObject.SetActive(true);
                    _prompt_popup.IsShowNpc = true;
                    // The text is filled from Vendor guide data before Show is called, so the
                    // popup opens with the current phase's wording.
                    ShowWithdrawPrompt(Vendor.GetGuideTextData());
                    _prompt_popup.LocalPosition = Vector3.up * defaultPosY;
                    _prompt_popup.Show(eventArgs.Type, _target_fruit, () => {
                        _background.gameObject.SetActive(false);
                        eventArgs.CallBack?.Invoke();

                    },1f);
                    break;
                case PopupType.Hammer: //道具提示
                    _hammer_fruit.gameObject.SetActive(true);
                    _prompt_popup.IsShowNpc = false;
                    // _fruit starts at zero scale and is set back to zero on completion, so every
                    // Hammer or Magic showing begins from the same state.
                    _fruit.localScale = Vector3.zero;
                    _prompt_popup.LocalPosition = Vector3.up * skillPosY;
                    _prompt_popup.Show(eventArgs.Type, _hammer_fruit,()=> {
                        _hammer_fruit.gameObject.SetActive(false);
                        _fruit.localScale = Vector3.zero;

                        eventArgs.CallBack?.Invoke();
                    }, holdTime);
                    break;
                case PopupType.Guide: //引导
                    _guide_fruit.gameObject.SetActive(true);
                    _background.gameObject.SetActive(true);
                    _prompt_popup.IsShowNpc = true;
                    _fruit_obj.localScale = Vector3.zero;
                    // Guide uses fixed text rather than Vendor data; if an earlier step hid
                    // _describe_bg, this text is set but stays hidden.
                    _txt_describe.text = "<size=35>合成水果获得现金奖励\r\n满足条件后可以提现</size>";
           
                    _prompt_popup.LocalPosition = Vector3.up * defaultPosY;
                    _prompt_popup.Show(eventArgs.Type, _guide_fruit, () => {
                        _background.gameObject.SetActive(false);
                        _guide_fruit.gameObject.SetActive(false);
                        _fruit_obj.localScale = Vector3.zero;
                        // Guide's completion also hides the target fruit that a Target popup
                        // leaves shown.
                        _target_fruit.Hide();
                        eventArgs.CallBack?.Invoke();
                        
                    }, 1f);
                    break;
                case PopupType.Magic: //魔法提示
                    _magic_fruit.gameObject.SetActive(true);
                    _prompt_popup.IsShowNpc = false;
                    _fruit.localScale = Vector3.zero;
                    _prompt_popup.LocalPosition = Vector3.up * skillPosY;
                    _prompt_popup.Show(eventArgs.Type, _magic_fruit, () => {
                        _magic_fruit.gameObject.SetActive(false);
                        _fruit.localScale = Vector3.zero;
                        eventArgs.CallBack?.Invoke();
                    }, holdTime);
                    break;
            }

        }


        /// <summary>
        /// Picks the bubble text from the guide phase; phase is forced to -1 when Player.IsBusiOpen
        /// is false so the default branch hides the bubble. Phase 4, or any value not listed, also
        /// hides it, and nothing in this class makes the bubble visible again.
        /// </summary>
        private void ShowWithdrawPrompt(GUIInfoData info)
        {
            Debugger.Log("目标引导返回的数据："+info.ToString());
            int phase = info.phase;
            if (!Player.IsBusiOpen)
            {
                phase = -1;
            }
            switch (phase)
            {
                case 1: //提现进度
                    // {00:N} is argument 0 with the N (number) format, which adds group separators
                    // and the culture's default decimals; {1} is printed as is.
                    _txt_describe.text = string.Format("合成水果再赚<#DC7A14>{00:N}</color>元\r\n即可提现<#DC7A14>{1}</color>元",info.firstValue,info.secondValue);
                    break;
                case 2:
                    _txt_describe.text = string.Format("今日再领<#DC7A14>{00:N}</color>次红包\r\n即可提现", info.firstValue);
                    break;
                case 3: //次数红包领取数量
                    _txt_describe.text = string.Format("再领取<#DC7A14>{00:N}</color>个红包\r\n即可升级<#DC7A14>{1}</color>级", info.firstValue, info.secondValue);
                    break;
                case 5: //新手引导
                    _txt_describe.text = "合成水果获得<#DC7A14>现金奖励</color>\r\n满足条件后可以<#DC7A14>提现</color>";
                    break;
                default:
                    _describe_bg.gameObject.SetActive(false);
                    break;
            }
        }
    }
}
