/*
 * Routes events to listeners keyed by an int taken from the event type's hash code. AddListener
 * and RemoveListener combine or strip delegates under that key, and the key is dropped once no
 * handler is left. Trigger finds the key either from a generic type argument, passing null as the
 * event data, or from the argument object's Id, which GameEventArgs computes the same way, so both
 * paths reach the same listeners. OnClose empties the whole table.
 */
using System.Collections.Generic;
using System;

namespace Framework
{
    public class EventManager : IClose
    {
        /// <summary>
        /// One multicast delegate per event id; an exception thrown by one handler stops the
        /// handlers combined after it from running.
        /// </summary>
        private readonly Dictionary<int, Action<object, IEventArgs>> _allActions =
            new Dictionary<int, Action<object, IEventArgs>>();
        
        public void AddListener<T>(Action<object, IEventArgs> handler) where T : IEventArgs
        {
            // Must be computed the same way as GameEventArgs.Id, or Trigger(sender, args) will not
            // find these listeners.
            int eventId = typeof(T).GetHashCode();
            Action<object, IEventArgs> innerAction = null;
            if (!_allActions.TryGetValue(eventId, out innerAction))
            {
                _allActions[eventId] = handler;
            }
            else
            {
                // Adding the same handler twice makes it run twice for each trigger.
                innerAction += handler;
                _allActions[eventId] = innerAction;
            }
        }
        public void RemoveListener<T>(Action<object, IEventArgs> handler) where T : IEventArgs
        {
            int eventId = typeof(T).GetHashCode();
            Action<object, IEventArgs> innerAction = null;
            if (!_allActions.TryGetValue(eventId, out innerAction))
            {
                return;
            }

            if (innerAction != null)
            {
                innerAction -= handler;
                // Delegate subtraction gives null once the last handler is removed, and the key is
                // then deleted so the table keeps no empty entries.
                if (innerAction == null)
                {
                    _allActions.Remove(eventId);
                }
                else
                {
                    _allActions[eventId] = innerAction;
                }
            }
        }

        /// <summary>
        /// Handlers reached through this overload receive null as their event argument and must
        /// allow for it.
        /// </summary>
        public void Trigger<T>(object sender) where T : IEventArgs
        {
            int eventId = typeof(T).GetHashCode();
            HandleEvent(sender, eventId);
        }

        public void Trigger(object sender, IEventArgs value)
        {
            HandleEvent(sender, value);
        }

        private void HandleEvent(object sender, IEventArgs args)
        {
            // A null argument carries no id, so nothing is triggered.
            if (args==null)
            {
                return;
            }
            
            Action<object, IEventArgs> innerAction = null;
            int eventId = args.Id;
            if (_allActions.TryGetValue(eventId, out innerAction) && innerAction != null)
            {
                innerAction(sender, args);
            }
        }

        private void HandleEvent(object sender, int eventId)
        {
            Action<object, IEventArgs> innerAction = null;
            if (_allActions.TryGetValue(eventId, out innerAction) && innerAction != null)
            {
                innerAction(sender, null);
            }
        }

        public override void OnClose()
        {
            _allActions.Clear();
        }
    }
}
