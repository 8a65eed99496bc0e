/*
 * Combo prompt. content holds a ComboType number, and the lowercased enum name picks the sprite in
 * the combo atlas. The callback runs and the prompt releases when the animation sends the Combo
 * key.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

namespace Game
{
	public class GamePromptCombo : GamePromptBase
	{
		[SerializeField]
		private Image _number;
		[SerializeField]
		private AnimatorHelper _animator;

		public override void Show(string content, Action callback = null, float delay = 0)
		{
			Active = true;
			OnComplete = callback;

			// Non-numeric content throws FormatException here.
			ComboType type = (ComboType)int.Parse(content);
			SpritesUtill.SetSprite(_number, type.ToString().ToLower(), SpritesType.ComboAtlas);

			_animator.SetTrigger("Combo");
		}

		public void OnFrameEvent(string key)
		{
			if (key == "Combo")
			{
				OnComplete?.Invoke();
				OnRelease();
			}
		}
	}

}
