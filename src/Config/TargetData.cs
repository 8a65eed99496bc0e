/*
 * A serializable list of fruit IDs, held by GameConfig.TargetDatas for the inspector.
 */
using System;
using UnityEngine;

namespace Config
{
    [Serializable]
    public class TargetData
    {
        [Header("目标水果ID")]
        public int[] FruitIDs;
    }
}
