/*
 * Score prompt: shows the content with a plus sign in front (e.g. "120" becomes "+120") and plays
 * Open. On the Over animation key it runs the callback and releases itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

namespace Game
{
	public class GamePromptScore : GamePromptBase
	{
		[SerializeField]
		private TextMeshProUGUI _txt_Score;
		[SerializeField]
		private AnimatorHelper _animator;

		public override void Show(string content, Action callback = null, float delay = 0)
		{
			Active = true;
			OnComplete = callback;
			_txt_Score.text = string.Format("+{0}", content);
			_animator.SetTrigger("Open");
		}

		public void OnFrameEvent(string key)
		{
			if (key == "Over")
			{
				OnComplete?.Invoke();
				OnRelease();
			}
		}

	}

}
