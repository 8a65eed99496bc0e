/*
 * Counts time during qualifying play and pushes the props-use panel once the vendor's PropsTime is
 * reached. OnUpdate stops counting while business is closed, a props panel is open, the guide
 * runs, touch is off, the board has fewer than five fruit records, or a skill is active. The time
 * already counted is kept while these checks block.
 */
using Config;
using Framework;
using Framework.UI;
using UnityEngine;

namespace Game
{
    public class PropsUseManager : IClose, IUpdate
    {
        /// <summary>
        /// 记时
        /// </summary>
        private float _propsTime;

        /// <summary>
        /// Nesting count of open props panels; IsOpenPanel adds or removes one and never goes below
        /// 0.
        /// </summary>
        private int _openPanelNum;

        /// <summary>
        /// Minimum fruit records the board needs before the timer runs.
        /// </summary>
        private int _propsNum = 5;

        private float _propsTotalTime;


        public void InitBusiData() {
            _propsTotalTime = Vendor.PropsTime;
        }


        /// <summary>
        /// 道具界面状态
        /// </summary>
        public bool IsOpenPanel { 
            get { return _openPanelNum > 0; }
            set {
                if (value) { 
                    _openPanelNum++;
                } else {
                    _openPanelNum = Mathf.Max(_openPanelNum - 1, 0);
                }
            }
        }

        /// <summary>
        /// 重置打开界面记录个数
        /// </summary>
        public void ResetOpenPanelNum() {
            _openPanelNum = 0;
        }

        /// <summary>
        /// 重置道具记时
        /// </summary>
        public void ResetPropsTime() {
            _propsTime = 0.0f;
        }

        public override void OnClose() {
            
        }

        public void OnUpdate(float deltaTime) {
            if (!GameSystem._PlayerManager.IsBusiOpen) {
                return;
            }
            if (_openPanelNum > 0) {
                return;
            }
            if (XSingleton<GameController>.GetInstance.IsGuide) {
                return;
            }
            if (!XSingleton<GameController>.GetInstance.IsTouch) {
                return;
            }
            if (XSingleton<GameController>.GetInstance.FruitRecordNum() < _propsNum) {
                return;
            }
            if (XSingleton<GameController>.GetInstance.IsSkill) {
                return;
            }
            // 默认配置为0
            if(_propsTotalTime == 0) {
                // A PropsTime of 0 turns the timer off completely.
                return;
            }

            _propsTime += deltaTime;
            // The timer restarts with each push, so a panel given up does not reopen at once.
            if (_propsTime >= _propsTotalTime) {
                ResetPropsTime();
                GameSystem._uiManager.Push<UIPropsUse>(false);
            }
        }





    }
}
