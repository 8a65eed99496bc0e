/*
 * Holds the inspector-edited table of fruit entries and looks one up by FruitID, returning null
 * when no entry matches.
 */
using Framework;
using System;
using System.Linq;
using UnityEngine;

namespace Config
{
    [Serializable]
    public class FruitConfig : XSingletonSO<FruitConfig>
    {
        [Header("水果数据表")]
        public FruitData[] FruitDatas = new FruitData[10];

        public FruitData GetFruitData(int id)
        {
            return FruitDatas.FirstOrDefault(p => p.FruitID == id);
        }
    }
}
