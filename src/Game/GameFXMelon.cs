/*
 * Shows the melon effect: it triggers the animator's Open state, resets the scale to 1 and grows
 * it to 1.6 over one second, releasing the effect when the tween ends.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;

namespace Game
{
    public class GameFXMelon : GameFXBase
    {
        [SerializeField]
        private AnimatorHelper _animator;

        public override void Show(Action callback = null, float delay = 0)
        {
            Active = true;

            OnComplete = callback;
            _animator.SetTrigger("Open");

            // 西瓜放大
            Scale = 1.0f;
            transform.DOScale(1.6f, 1.0f).OnComplete(OnRelease);

        }
    }

}
