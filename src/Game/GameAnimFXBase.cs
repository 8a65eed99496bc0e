/*
 * An effect that fires the animator's "Open" trigger on Show and finishes when the animation sends
 * an "Over" frame event. At that point it runs the stored callback and hides itself.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class GameAnimFXBase : GameFXBase
    {
        [SerializeField]
        protected AnimatorHelper _animator;

        public override void Init()
        {
            base.Init();
            if (_animator == null)
            {
                // Falls back to an AnimatorHelper on the same object when none was assigned in the
                // inspector.
                transform.TryGetComponent<AnimatorHelper>(out _animator);
            }

            if (_animator != null)
            {
                _animator.OnFrameEvent = OnFrameEvent;
            }
        }

        public override void Show(Action callback = null, float delay = 0)
        {
            Active = true;
            OnComplete = callback;
            _animator.SetTrigger("Open");
        }

        protected virtual void OnFrameEvent(string key)
        {
            if (key == "Over")
            {
                OnComplete?.Invoke();
                Hide();
            }
        }
    }
}
