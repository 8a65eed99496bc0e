/*
 * Keeps fruit nodes in a doubly linked chain ordered by angle and tracks the sum of their absolute
 * radians in AllAngle. Every method that adds a node adds its radian to that sum, Delete subtracts
 * it, and ReplaceAngle swaps one value for another. Insert shifts neighbouring angles to open room
 * for a new node, and Update recomputes angles outward from one node so that neighbours sit half
 * of each one's radian apart. Add asks ToolsManager whether a node goes in front of Head or after
 * the last node.
 */
using System;
using Framework;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Serialized with its nodes as part of PlayerData's save.
    /// </summary>
    [Serializable]
    public class LinkedList
    {
        public Node Head { get; set; }
        public Node Tail { get; set; }

        /// <summary>
        /// Only the one-argument AddNode sets Last; every other method leaves it as it is.
        /// </summary>
        public Node Last { get; set; }

        public float AllAngle { get=>_allAngle; set=>_allAngle=0; }
        private float _allAngle = 0;
        private Node _maxFruitNode = null;

        public void Delete(Node targetNode)
        {
            RemoveAngle(targetNode);
            var temp = targetNode;
            // Nodes are matched by ID, not by reference; Head must be set here, and Tail too when
            // the target is not Head.
            if (Head.ID == targetNode.ID)
            {
                var next = Head.Next;
                if (next == null)
                {
                    // Head was the only node, so the chain is now empty.
                    Head = null;
                    Tail = null;
                    return;
                }
                next.Previous = null;
                Head.Next = null;
                Head = next;
            }
            else if (Tail.ID == targetNode.ID)
            {
                var pre = Tail.Previous;
                if (pre == null)
                {
                    Tail = null;
                    return;
                }
                pre.Next = null;
                Tail.Previous = null;
                Tail = pre;
            }
            else if (temp != null)
            {
                var pre = temp.Previous;
                var next = temp.Next;
                if (pre != null)
                {
                    if (next != null)
                    {
                        pre.Next = next;
                        next.Previous = pre;
                    }
                    else
                    {
                        pre.Next = null;
                    }
                }
                else if (next != null)
                {
                    next.Previous = null;
                }

                temp.Previous = null;
                temp.Next = null;
            }
        }

        /// <summary>
        /// Empties the chain one head at a time, so AllAngle loses each node's radian in turn.
        /// </summary>
        public void Delete()
        {
            while (true)
            {
                var head=Head;
                if (head == null)
                {
                    break;
                }
                Delete(head);
            }
        }
        
        //for update new node angle
        public void Update(Node targetNode)
        {
            var pre = targetNode.Previous;
            var next = targetNode.Next;

            while (true)
            {
                if (pre == null) break;
                // Example: target at 10 with radian 4, previous node with radian 2; the previous
                // node moves to 10 - 2 - 1 = 7, and each earlier node is placed from the one after
                // it in the same way.
                pre.Angle = pre.Next.Angle - pre.Next.FruitDatas.GetFruitRadian / 2 -
                            pre.FruitDatas.GetFruitRadian / 2;
                pre = pre.Previous;
            }

            while (true)
            {
                if (next == null) break;
                // The mirror of the loop above: each later node sits after its previous one by the
                // sum of their half radians.
                next.Angle = next.Previous.Angle + next.Previous.FruitDatas.GetFruitRadian / 2 +
                             next.FruitDatas.GetFruitRadian / 2;
                next = next.Next;
            }
        }

        public void Add(Node NewNode)
        {
            AddAngle(NewNode);
            if (Head == null)
            {
                Head = NewNode;
                Tail = NewNode;
                return;
            }

            // The chain is walked from Head to reach its last node rather than relying on Tail.
            var temp = Head;
            while (true)
            {
                if (temp.Next == null)
                {
                    break;
                }

                temp = temp.Next;
            }

            bool isSame = false;

            // When the last node's angle equals Head's, which includes a one-node chain, only
            // Head's position is compared with the new node; otherwise Head and the last node are
            // both used.
            if (temp.Angle == Head.Angle)
            {
                isSame = ToolsManager.GetInstance.CrossAngle(Head.EndTransform.position, NewNode.EndTransform);
            }
            else
            {
                isSame = ToolsManager.GetInstance.HeadAngle(Head.EndTransform, temp.EndTransform, NewNode.EndTransform);
            }

            // A true result puts the new node in front of Head; false appends it after the last
            // node and makes it Tail. The new node's Angle is not changed either way.
            if (isSame)
            {
                var h = Head;
                Head = NewNode;
                Head.Next = h;
                h.Previous = Head;
            }
            else
            {
                temp.Next = NewNode;
                NewNode.Previous = temp;
                Tail = NewNode;
            }
        }

        /// <summary>
        /// Appends after Last; on an empty chain the node becomes Head, Tail and Last together. No
        /// angles are changed.
        /// </summary>
        public void AddNode(Node node)
        {
            AddAngle(node);
            if (Head == null)
            {
                Head = node;
                Tail = node;
                Last = node;
                return;
            }

            Last.Next = node;
            node.Previous = Last;
            Tail = node;
            Last = node;
        }

        /// <summary>
        /// Links node after pre without touching pre's old Next; with pre null the node is only
        /// recorded as Tail, and as Head when the chain is empty.
        /// </summary>
        public void AddNode(Node node, Node pre)
        {
            Tail = node;
            if (Head == null)
            {
                Head = node;
            }

            if (pre != null)
            {
                node.Previous = pre;
                pre.Next = node;
            }

            AddAngle(node);
        }

        /// <summary>
        /// Places newNode before targetNode when dirForward is true, otherwise after it, and sets
        /// its angle one half-radian pair away from the target.
        /// </summary>
        public void Insert(Node targetNode, Node newNode, bool dirForward = false)
        {
            AddAngle(newNode);
            var newNodeRad = newNode.FruitDatas.GetFruitRadian / 2;
            if (dirForward)
            {
                // Target at the front: no angles shift, and the new node becomes Head, one
                // half-radian pair below the target.
                if (targetNode.Previous == null)
                {
                    targetNode.Previous = newNode;
                    newNode.Next = targetNode;
                    newNode.Angle = targetNode.Angle - targetNode.FruitDatas.GetFruitRadian / 2 -
                                    newNode.FruitDatas.GetFruitRadian / 2;
                    Head = newNode;
                }
                else
                {
                    // The target and every later node move up by half the new node's radian and
                    // every earlier node moves down, opening a gap in front of the target.
                    targetNode.Angle += newNodeRad;
                    var next = targetNode.Next;
                    var pre = targetNode.Previous;

                    while (true)
                    {
                        if (next == null) break;
                        next.Angle += newNodeRad;
                        next = next.Next;
                    }

                    while (true)
                    {
                        if (pre == null) break;
                        pre.Angle -= newNodeRad;
                        pre = pre.Previous;
                    }

                    var thisPreNode = targetNode.Previous;
                    newNode.Previous = thisPreNode;
                    thisPreNode.Next = newNode;
                    newNode.Next = targetNode;
                    targetNode.Previous = newNode;
                    newNode.Angle = targetNode.Angle - targetNode.FruitDatas.GetFruitRadian / 2 -
                                    newNode.FruitDatas.GetFruitRadian / 2;
                }
            }
            else
            {
                // Target at the end: no angles shift, and the new node becomes Tail.
                if (targetNode.Next == null)
                {
                    targetNode.Next = newNode;
                    newNode.Previous = targetNode;
                    newNode.Angle = targetNode.Angle + targetNode.FruitDatas.GetFruitRadian / 2 +
                                    newNode.FruitDatas.GetFruitRadian / 2;
                    Tail = newNode;
                }
                else
                {
                    // Example: target at 10 with radian 4, new node radian 2 so newNodeRad is 1;
                    // the target moves to 9, later nodes gain 1, earlier nodes lose 1, and the new
                    // node lands at 9 + 2 + 1 = 12.
                    targetNode.Angle -= newNodeRad;
                    var next = targetNode.Next;
                    var pre = targetNode.Previous;

                    while (true)
                    {
                        if (next == null) break;
                        next.Angle += newNodeRad;
                        next = next.Next;
                    }

                    while (true)
                    {
                        if (pre == null) break;
                        pre.Angle -= newNodeRad;
                        pre = pre.Previous;
                    }

                    var thisNextNode = targetNode.Next;
                    newNode.Next = thisNextNode;
                    thisNextNode.Previous = newNode;
                    newNode.Previous = targetNode;
                    targetNode.Next = newNode;
                    newNode.Angle = targetNode.Angle + targetNode.FruitDatas.GetFruitRadian / 2 +
                                    newNode.FruitDatas.GetFruitRadian / 2;
                }
            }
        }


        /// <summary>
        /// Logs every node starting from Head, then the Head and Tail IDs.
        /// </summary>
        public void Display()
        {
            if (Head == null)
                return;

            Head.print();
            var temp = Head.Next;
            while (true)
            {
                if (temp == null)
                {
                    break;
                }
                temp.print();
                temp = temp.Next;
            }

            Debugger.Log($"<color=green>头节点尾{Head.ID} 尾节点为{Tail.ID}</color>");
        }

        /// <summary>
        /// Returns the node with the highest FruitID, the first one on ties since only a strictly
        /// greater ID replaces it; null for an empty chain.
        /// </summary>
        public Node MaxFruitNode()
        {
            if (Head == null)
            {
                return null;
            }
            _maxFruitNode = Head;
            var head = Head.Next;
            while (true)
            {
                if (head == null)
                {
                    break;
                }

                if (head.FruitID > _maxFruitNode.FruitID)
                {
                    _maxFruitNode = head;
                }
                head = head.Next;
            }

            return _maxFruitNode;
        }

        private void AddAngle(Node node)
        {
            // Magnitudes are summed, so a negative radian still increases the total.
            _allAngle += Mathf.Abs(node.FruitDatas.FruitRadian);
        }

        /// <summary>
        /// Swaps one radian's magnitude in the total for another's without touching the chain.
        /// </summary>
        public void ReplaceAngle(float radian1 ,float radian2) {
            _allAngle -= Mathf.Abs(radian1);
            _allAngle += Mathf.Abs(radian2);
        }

        private void RemoveAngle(Node node)
        {
            _allAngle -= Mathf.Abs(node.FruitDatas.FruitRadian);
        }

    }
}
