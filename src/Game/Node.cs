/*
 * Serializable link in the fruit chain holding its angle, fruit id and radius; the fruit data and
 * end transform are skipped when saved and must be set again after a load.
 */
using UnityEngine;
using Config;
using System;

namespace Game
{
    [Serializable]
    public class Node
    {
        public int ID;

        public float Angle;

        public int FruitID;

        [NonSerialized]
        public FruitData FruitDatas;
        [NonSerialized]
        public Transform EndTransform;
        public float Radius;

        /// <summary>
        /// The links are saved along with the node, so a saved chain comes back connected.
        /// </summary>
        public Node Previous;
        public Node Next;


        public Node()
        {
            
        }
        public Node(int ID, float Angle)
        {
            this.ID=ID;
            this.Angle=Angle;
        }
        public Node(int ID, float Angle,int FruitID,float Radius)
        {
            this.ID=ID;
            this.Angle=Angle;
            this.FruitID=FruitID;
            this.Radius=Radius;
        }


        public void print()
        {
            Debugger.Log($"{ID}==={Angle}");
        }
    }
}
