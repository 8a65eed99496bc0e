/*
 * Tracks which fruits are inside this trigger area. It publishes the most recently entered fruit
 * that is still inside to GameController as TriggerNode and SetTriggerItem, or null when none is
 * inside.
 */
using Framework;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// 红线检测工具
    /// </summary>
    public class TriggerTool : MonoBehaviour
    {
        private FruitItem _triggerNode;
        /// <summary>
        /// Kept in entry order. A fruit appears more than once if several of its colliders enter,
        /// and each exit removes one entry.
        /// </summary>
        private List<FruitItem> _nodes = new List<FruitItem>();
        private void OnTriggerEnter2D(Collider2D other)
        {
            // Colliders are expected to sit under a parent; one without a parent transform makes
            // this lookup throw NullReferenceException.
            if (other.transform.parent.GetComponent<FruitItem>() != null)
            {
                _triggerNode = other.transform.parent.GetComponent<FruitItem>();
                _nodes.Add(_triggerNode);
                OnRefreshNode();
            }
        }

        private void OnTriggerStay2D(Collider2D other)
        {

        }
        private void OnTriggerExit2D(Collider2D other)
        {
            if (other.transform.parent.GetComponent<FruitItem>() != null)
            {
                _triggerNode = other.transform.parent.GetComponent<FruitItem>();
                if (_nodes.Contains(_triggerNode))
                {
                    _nodes.Remove(_triggerNode);
                    OnRefreshNode();
                }

            }
        }
        private void OnRefreshNode()
        {
            // E.g. A enters, then B: B is published; B leaves: A is published again; A leaves:
            // both values become null.
            if (_nodes.Count > 0)
            {
                XSingleton<GameController>.GetInstance.TriggerNode = _nodes[_nodes.Count - 1].FruitNode;
                XSingleton<GameController>.GetInstance.SetTriggerItem = _nodes[_nodes.Count - 1].transform;
            }
            else
            {
                XSingleton<GameController>.GetInstance.TriggerNode = null;
                XSingleton<GameController>.GetInstance.SetTriggerItem = null;
            }
        }
    }
}
