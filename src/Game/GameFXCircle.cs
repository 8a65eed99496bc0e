/*
 * A ring pulse that tints an image and grows it from 0.4 to 1.2 over 0.5 s. It then runs the
 * callback and releases itself.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class GameFXCircle : GameFXBase
    {
        [SerializeField]
        private Image _image;
        [SerializeField]
        private AnimatorHelper _animator;

        public override void Show(Color color, Action callback = null, float delay = 0)
        {
            Active = true;
            OnComplete = callback;
            _image.color = color;
            _image.transform.localScale = Vector3.one * 0.4f;
            float duration = 0.5f;
            _animator.SetTrigger("Open");

            // Kills any earlier scale tween on a reused instance, so an old completion cannot
            // release the new pulse.
            _image.transform.DOKill();
            _image.transform.DOScale(1.2f, duration).OnComplete(() =>
            {
                OnComplete?.Invoke();
                OnRelease();
            });

        }
    }
}
