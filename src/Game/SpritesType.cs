/*
 * Sprite atlas names, numbered from zero in declaration order.
 */
using UnityEngine;

namespace Game
{
    public enum SpritesType
    {
        CommonAtlas,
        FruitAtlas,
        MainAtlas,
        ComboAtlas,
        TaskAtlas,
        PopUpGuideAtlas,
        SettingAtlas,
    }
}
