/*
 * Plays a short colored mark effect. One of two images is tinted at half alpha, turned to a random
 * angle, popped in from zero scale, drifted downward and faded out. The caller's callback then
 * runs and the effect releases itself. Show alternates the visible image on each call, and
 * OnRelease restores the root's scale, position and alpha so the next Show starts from the same
 * state.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;


namespace Game
{
	public class GameFXMark : GameFXBase
	{
		[SerializeField]
		private Image _image1;
		[SerializeField]
		private Image _image2;
		[SerializeField]
		private CanvasGroup _root;

		/// <summary>
		/// Holds only 0 or 1; Show flips it on each call, so consecutive marks alternate between
		/// the two images.
		/// </summary>
		private int _imageIndex = 0;

		public bool Active
		{
			get
			{
				return gameObject.activeSelf;
			}
			set
			{
				gameObject.SetActive(value);
			}
		}

		public override void Show(Color color, Action callback = null, float delay = 0)
		{
			OnComplete = callback;
			Active = true;

			color.a = 0.5f;
			_image1.color = color;
			_image2.color = color;

			int rotationZ = UnityEngine.Random.Range(0, 360);
			_image1.transform.eulerAngles = new Vector3(0, 0, rotationZ);
			_image2.transform.eulerAngles = new Vector3(0, 0, rotationZ);

			if (_imageIndex == 0)
			{
				_image1.gameObject.SetActive(true);
				_image2.gameObject.SetActive(false);
				_imageIndex += 1;
			}
			else if (_imageIndex == 1)
			{
				_image1.gameObject.SetActive(false);
				_image2.gameObject.SetActive(true);
				_imageIndex = 0;
			}

			float scaleTime = 0.2f;
			float moveTime = 2.0f;
			float fadeTime = 1.0f;
			float moveY = 5.0f;

			_root.transform.localScale = Vector3.zero;
			_root.transform.localPosition = Vector3.zero;
			_root.alpha = 1;

			_root.transform.DOScale(1, scaleTime).OnComplete(() =>
			{
				_root.transform.DOLocalMoveY(-moveY, moveTime).OnComplete(() =>
				{
					OnComplete?.Invoke();
					OnRelease();
				});
				// The fade starts 2.0 - 1.0 = 1.0 s into the move and lasts 1.0 s, so it finishes
				// together with the move.
				_root.DOFade(0, fadeTime).SetDelay(moveTime - fadeTime); 
			});
		}


		public override void OnRelease()
		{
			base.OnRelease();
			_root.transform.localScale = Vector3.one;
			_root.transform.localPosition = Vector3.zero;
			_root.transform.DOKill();
			_root.alpha = 1;
		}

	}

}
