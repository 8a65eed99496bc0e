/*
 * A tinted blast effect that plays two animators at once and releases itself back to the pool when
 * the first animator reports "Over".
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class GameFXBlast : GameFXBase
    {
        public Image _image;
        public Image _image2;
        public Image _image3;
        public Image _image4;
        public AnimatorHelper _animtor1;
        public AnimatorHelper _animtor2;

        public override void Show(Color color, Action callback = null, float delay = 0)
        {
            OnComplete = callback;
            // Alpha is forced to 0.5 whatever color is passed, and only the first and third images
            // are tinted.
            color.a = 0.5f;
            _image.color = color;
            _image3.color = color;
            Active = true;
            var trigger = "Open";
            _animtor1.SetTrigger(trigger);
            _animtor2.SetTrigger(trigger);
            // Only the first animator's frame events end the effect.
            _animtor1.OnFrameEvent = OnFrameEvent;
        }

        public void OnFrameEvent(string key)
        {
            if (key == "Over")
            {
                OnComplete?.Invoke();
                OnRelease();
            }
        }

        public override void OnRelease()
        {
            base.OnRelease();
            // Also cancels any pending Invoke calls on this component after hiding and pooling.
            CancelInvoke();
        }
    }
}
