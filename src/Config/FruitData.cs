/*
 * Per-fruit inspector data: id, two float fields, icon name, color and score. GetFruitRadian
 * scales FruitRadian by GameConfig's FruitItemScale, e.g. 0.5 × 1.2 gives 0.6.
 */
using UnityEngine;

namespace Config
{
    [System.Serializable]
    public class FruitData
    {
        [Header("水果ID")]
        public int FruitID;

        [Header("水果弧度")]
        public float FruitAngle;

        [Header("水果角度")]
        public float FruitRadian;

        [Header("水果图片名称")]
        public string FruitIcon;

        [Header("水果颜色")]
        public Color FruitColor;

        [Header("水果分值")]
        public int FruitScore;

        public float GetFruitRadian
        {
            get { return FruitRadian * GameConfig.Instance.FruitItemScale; }
        }
    }
}
