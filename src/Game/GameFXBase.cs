/*
 * The abstract base for effects: Show overloads activate the object, and Hide deactivates it.
 * OnRelease hides the effect and hands it back to its pool when poolObject is set. OnComplete
 * holds the finish callback that subclasses invoke. The Color overload of Show does nothing here,
 * so only subclasses that override it react.
 */
using System;
using Framework.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Sequence = DG.Tweening.Sequence;

namespace Game
{
    public abstract class GameFXBase : UIBehaviourBase
    {
        public Action OnComplete;
        internal PoolObject poolObject = null;

        public virtual void Show(Color color, Action callback = null, float delay = 0)
        {

        }

        public virtual void Show(Action callback = null, float delay = 0)
        {
            Active = true;
        }

        public virtual void Show(string animation, Action callback = null, float delay = 0)
        {
            Active = true;
        }

        public virtual void Hide()
        {
            Active = false;
        }

        public virtual void OnRelease()
        {
            Hide();
            if (poolObject != null)
            {
                poolObject.OnRelease();
            }
        }
    }
}
