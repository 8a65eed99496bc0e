/*
 * Guide popup that shows a title chosen by PopupType and drives one linked target, either a plain
 * AnimatorHelper or a GameFXTargetFruit, from its own animation keys. On Open it starts the target
 * and an optional NPC spine. On Fly it sends the fruit moving and fades the NPC out. On End it
 * runs the callback and hides, clearing both target references.
 */
using DG.Tweening;
using Framework;
using Framework.UI;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

namespace Game
{
	public class GamePromptPopup : UIBehaviourBase
	{
		[SerializeField]
		private AnimatorHelper _animatorHelper;
		[SerializeField]
		private Image _txt_title;
		public GameObject Popup_npc;
		public CanvasGroup Describe_bg;
		public SkeletonGraphic Npc_spine;
		public bool IsShowNpc=false;
		private AnimatorHelper _targetAnimator;
		private GameFXTargetFruit _fxTargetFruit;
		private System.Action OnComplete;
		private float _speed =1;
		public void Show(PopupType type, AnimatorHelper target, Action callBack,float speed=1)
		{
			// Both references are cleared first, so only the target passed in this call reacts to
			// later keys.
			_targetAnimator = null;
			_fxTargetFruit = null;
			OnComplete = callBack;
			_targetAnimator = target;
			_speed = speed;
			Refresh(type);
		}
		public void Show(PopupType type, GameFXTargetFruit target, Action callBack, float speed =1)
		{
			_targetAnimator = null;
			_fxTargetFruit = null;
			OnComplete = callBack;
			_fxTargetFruit = target;
			_speed = speed;
			Refresh(type);
			// Refresh has already triggered Open and set the speed; this overload repeats both, in
			// speed-then-trigger order.
			_animatorHelper.SetSpeed(_speed);
			_animatorHelper.SetTrigger("Open");
		}
		private void Refresh(PopupType type)
		{
			switch (type)
			{
				case PopupType.Target:
					SpritesUtill.SetSprite(_txt_title, CnPopupType.Txt_shoujishuiguo.ToString().ToLower(), SpritesType.PopUpGuideAtlas);
					break;
				case PopupType.Hammer:
					SpritesUtill.SetSprite(_txt_title, CnPopupType.Txt_chuishuiguo.ToString().ToLower(), SpritesType.PopUpGuideAtlas);
					break;
				case PopupType.Guide:
					SpritesUtill.SetSprite(_txt_title, CnPopupType.Txt_wanfazhiyin.ToString().ToLower(), SpritesType.PopUpGuideAtlas);
					break;
				case PopupType.Magic:
					SpritesUtill.SetSprite(_txt_title, CnPopupType.Txt_mofabang.ToString().ToLower(), SpritesType.PopUpGuideAtlas);
					break;
			}
			// Native size is taken after the sprite swap and then enlarged by half, e.g. 200x60
			// becomes 300x90. A type with no case keeps the previous sprite but is still resized.
			_txt_title.SetNativeSize();
			_txt_title.rectTransform.sizeDelta *= 1.5f;
			Show();
			_animatorHelper.SetTrigger("Open");
			_animatorHelper.SetSpeed(_speed);
		}

		public void OnFrameEvent(string key)
		{
			if (key == "Open")
			{
				if (_fxTargetFruit!=null)
				{
					_fxTargetFruit.Show("Open");
				}
				if(_targetAnimator!=null)
				{
					_targetAnimator.SetSpeed(_speed);
					_targetAnimator.SetTrigger("Open");
				}
				if (IsShowNpc)
				{
					// Color and alpha are restored here because the Fly branch fades both to zero.
					Npc_spine.color = Color.white;
					Describe_bg.alpha = 1;
					Popup_npc.SetActive(true);
					SpineAnimationUtil.PlayAnim(Npc_spine, "start", () =>
					{
						SpineAnimationUtil.PlayAnim(Npc_spine, "loop", null, true);
					}, false);
				}
			}
			if (key == "End")
			{
				// The callback runs before Hide, so it still sees the target references set.
				OnComplete?.Invoke();
				Hide();
			}
			if (key=="Fly")
			{
				if (_fxTargetFruit != null)
				{
					// The fruit stores this callback and runs it on its own End key, which then
					// raises TargetFruitEventArgs carrying GetFruitData(5).
					_fxTargetFruit.Show("Move", ()=> {
						TargetFruitEventArgs args = new TargetFruitEventArgs();
						args.TargetData = XSingletonSO<Config.FruitConfig>.Instance.GetFruitData(5);
						GameSystem._eventManager.Trigger(this, args);
					});
				}
				if (IsShowNpc)
				{
					Npc_spine.DOColor(new Color(1, 1, 1, 0), 0.5f).OnComplete(() =>
					{
						Popup_npc.SetActive(false);
					});
					Describe_bg.DOFade(0, 0.5f);
				}
			}
		}

		public new void Hide()
		{
			base.gameObject.SetActive(false);
			_targetAnimator = null;
			_fxTargetFruit = null;
		} 
		public new void Show()
		{
			base.gameObject.SetActive(true);
		}

	}

}
