/*
 * Scrolling banner that shows two to four distinct, randomly chosen entries from the configured
 * barrage list, one after another. Each entry slides from right to left across the width of
 * _moveRect. Show fades the banner in, and Move chains itself through each tween's completion
 * until the chosen entries run out. It then fades out and invokes the callback.
 */
using DG.Tweening;
using Framework.UI;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
namespace Game
{
    public class UIBarrage : UIBehaviourBase
    {
        [SerializeField]
        private TextMeshProUGUI _txt_barrage;
        [SerializeField]
        private CanvasGroup _barrage;
        [SerializeField]
        private RectTransform _moveRect;

        List<int> _list;

        private int _index;

        private float _width { get { return _moveRect.rect.width; } }

        private System.Action _callBack;

        private string[] _barrages { get { return Framework.XSingletonSO<Config.GameConfig>.Instance.Barrages; } }

        void Start()
        {
            _barrage.alpha = 0;
            // Starts hidden and parked one width to the right, off the visible strip.
            _moveRect.anchoredPosition = Vector2.right * _width;
        }

        public void Show(System.Action callBack)
        {
            _callBack = callBack;
            _index = 0;
            // Range's upper bound is exclusive, so 2 to 4 indices are drawn, and the config list
            // needs at least that many entries.
            _list = ToolsManager.GetInstance.GetRandomNumber(0, _barrages.Length, ToolsManager.GetInstance.GetRandomNumber(2, 5));
            _barrage.DOFade(1, 0.3f).OnComplete(Move);
        }

        public void Move()
        {
            _moveRect.anchoredPosition = Vector2.right * _width;
            _txt_barrage.text = string.Format("恭喜玩家<color=green>{0}</color>成功提现<font=\"mht_default\" material=mht_default_outline_red><color=yellow><b>{1}</b></color></font>元",
                _barrages[_list[_index]].Split('-')[0], _barrages[_list[_index]].Split('-')[1]);
            _index++;
            _moveRect.DOAnchorPosX(-_width, 8f).OnComplete(() => {
                if (_list.Count > _index)
                {
                    Move();
                }
                else
                {
                    _barrage.DOFade(0, 0.3f);
                    // Invoked when the fade-out starts, not after it ends.
                    _callBack?.Invoke();
                }
            });
        }
    }
}
