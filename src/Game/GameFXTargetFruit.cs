/*
 * Target-fruit effect. It starts at a fixed point and plays an animator trigger. On the Open key
 * it flies onto target with a small bounce. On the End key it runs the callback, hides and
 * releases.
 */
using Framework;
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

namespace Game
{
	public class GameFXTargetFruit : GameFXBase
	{
		[SerializeField]
		private AnimatorHelper _animator;

		/// <summary>
		/// Must be assigned before the Open key arrives, since that branch reads its position.
		/// </summary>
		[HideInInspector]
		public Transform target;
		private void OnEnable()
		{
			transform.position = new Vector3(0, -0.4f, 0);
		}

		public override void Show(string animation, Action callback = null, float delay = 0)
		{
			base.Show(animation, callback, delay);
			OnComplete = callback;
			transform.position = new Vector3(0, -0.4f, 0);
			Active = true;

			_animator.SetTrigger(animation);
		}

		public void OnFrameEvent(string key)
		{
			if (key == "Open")
			{
				GameSystem._SoundManager.PlaySound(SoundType.SyntheticBg);

				Sequence seq = DOTween.Sequence();
				// Rises to 0.5 above the target in 0.5 s, then settles with shrinking overshoots
				// (-0.2, +0.1, -0.05) and lands exactly on it; the whole sequence takes 1.0 s.
				seq.Append(transform.DOMove(new Vector3(target.position.x, target.position.y + 0.5f, target.position.z), 0.5f));
				seq.Append(transform.DOMoveY(target.position.y - 0.2f, 0.2f));
				seq.Append(transform.DOMoveY(target.position.y + 0.1f, 0.1f));
				seq.Append(transform.DOMoveY(target.position.y - 0.05f, 0.1f));
				seq.Append(transform.DOMove(target.position, 0.1f));
			}

			if (key == "End")
			{
				OnComplete?.Invoke();
				Hide();
				OnRelease();
			}
		}

	}
}
