/*
 * Text toast that rises 100 units from startY while fading in over 1 s, stays opaque until 1.5 s
 * and fades out by 2.0 s, then runs the callback and releases; e.g. startY -200 ends at -100.
 */
using TMPro;
using System;
using UnityEngine;
using DG.Tweening;


namespace Game
{
	/// <summary>
	/// 文字弹出框
	/// </summary>
	public class GamePromptToast : GamePromptBase
	{
		[SerializeField]
		private TextMeshProUGUI _label;
		[SerializeField]
		private CanvasGroup _banner;
		public override void Show(string content, float startY, Action callback = null, float delay = 0)
		{
			Active = true;
			var endY = startY + 100;
			_banner.alpha = 0.0f;
			_banner.transform.localPosition = new Vector3(0, startY, 0);
			_label.text = content;
			var time = 1f;
			_banner.transform.DOLocalMoveY(endY,time);
			_banner.DOFade(1f, time);
			_banner.DOFade(0f, time * 0.5f).SetDelay(time + time * 0.5f).OnStepComplete(() => { callback?.Invoke(); OnRelease(); });
		}



	}

}
