/*
 * A hammer effect driven by animation frame events. Show plays the named trigger with the FX child
 * hidden. "Start" reveals the FX, runs the hit callback and opens it. "End" runs the completion
 * callback, then hides the effect and returns it to the pool.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Game
{
    public class GameFXHammer : GameFXBase
    {
        [SerializeField]
        private AnimatorHelper _animator;
        [SerializeField]
        private AnimatorHelper _animatorFX;

        Action OnCallBack;

        /// <summary>
        /// The first callback fires at the "Start" frame and the second at "End".
        /// </summary>
        public void Show(string animation, Action callback = null, Action onComplete = null)
        {
            Active = true;
            OnCallBack = callback;
            OnComplete = onComplete;
            _animator.SetTrigger(animation);
            _animatorFX.gameObject.SetActive(false);
        }

        public void OnFrameEvent(string key)
        {
            if (key == "Start")
            {
                _animatorFX.gameObject.SetActive(true);
                OnCallBack?.Invoke();
                _animatorFX.SetTrigger("Open");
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
