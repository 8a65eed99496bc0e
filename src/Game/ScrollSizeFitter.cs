/*
 * Sets its own RectTransform's height to fit a vertical list of fixed-height items, clamped
 * between a configured minimum and maximum.
 */
using Framework.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    /// <summary>
    /// 列表放置在容器中，让容器自动适应列表内容高度，不超过最大值和最小值
    /// </summary>
    public class ScrollSizeFitter : UIBehaviourBase
    {
        [SerializeField] private float _maxHeight;
        [SerializeField] private float _minHeight;
        [SerializeField] private float _itemHeight;
        [SerializeField] private VerticalLayoutGroup _layoutGroup;
        
        private RectTransform _currentRect;

        public override void Init()
        {
            // Caches the RectTransform; UpdateHeight relies on Init having run first.
            _currentRect = RectTransform;
        }

        public void UpdateHeight(int num)
        {
            // Example: 3 items of height 100 with spacing 10 and padding 20 top and bottom give
            // 300 + 30 + 40 = 370 before clamping; with 0 items only the padding remains and the
            // minimum then applies.
            var height = _itemHeight * num + _layoutGroup.spacing * num + _layoutGroup.padding.top +
                         _layoutGroup.padding.bottom;
            // Only the height changes; the width is kept from the current sizeDelta.
            _currentRect.sizeDelta = new Vector2(_currentRect.sizeDelta.x,Mathf.Clamp(height, _minHeight,_maxHeight));
        }
    }
}
