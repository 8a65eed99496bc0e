/*
 * Wraps the Animator found on the same GameObject at Awake, forwarding speed and trigger calls to
 * it and relaying animation events through OnFrameEvent.
 */
using System;
using UnityEngine;

namespace Game
{
    public class AnimatorHelper : MonoBehaviour
    {
        public Action<string> OnFrameEvent;

        private Animator _animator;

        private void Awake()
        {
            transform.TryGetComponent(out _animator);
        }

        public void SetSpeed(float speed = 1)
        {
            _animator.speed = speed;
        }

        public void SetTrigger(string key)
        {
            _animator.SetTrigger(key);
        }

        public void ResetTrigger(string key)
        {
            _animator.ResetTrigger(key);
        }
        
        /// <summary>
        /// Called with the event's string key and passes it to whoever subscribed to OnFrameEvent;
        /// with no subscriber the key is dropped.
        /// </summary>
        public void OnEvent(string key)
        {
            OnFrameEvent?.Invoke(key);
        }
    }
}
