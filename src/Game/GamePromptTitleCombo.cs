/*
 * Combo title prompt: picks matching English and Chinese title sprites from the combo atlas by
 * number, sizes them natively and plays Open. The callback runs and the prompt releases when the
 * animation sends the Open key.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
	public class GamePromptTitleCombo : GamePromptBase
	{
		[SerializeField]
		private AnimatorHelper _animatorHelper;
		[SerializeField]
		private Image _enIcon;
		[SerializeField]
		private Image _cnIcon;

		public void OnFrameEvent(string key)
		{
			if (key == "Open")
			{
				OnComplete?.Invoke();
				OnRelease();
			}
		}

		public override void Show(string content, Action callback = null, float delay = 0)
		{
			EnComboType enCombo;
			CnComboType cnCombo;
			// "5" is mapped by name instead of by cast. Every other value is cast into both enums,
			// and non-numeric content throws FormatException.
			if (content == "5")
			{
				enCombo = EnComboType.Txt_excellent;
				cnCombo = CnComboType.Txt_feichanghao;
			}
			else
			{
				enCombo = (EnComboType)int.Parse(content);
				cnCombo = (CnComboType)int.Parse(content);
			}
			SpritesUtill.SetSprite(_enIcon, enCombo.ToString().ToLower(), SpritesType.ComboAtlas);
			SpritesUtill.SetSprite(_cnIcon, cnCombo.ToString().ToLower(), SpritesType.ComboAtlas);
			_enIcon.SetNativeSize();
			_cnIcon.SetNativeSize();
			OnComplete = callback;
			Active = true;
			_animatorHelper.SetTrigger("Open");
		}
	}
}
