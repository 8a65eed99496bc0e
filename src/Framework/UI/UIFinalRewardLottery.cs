/*
 * Runs a timed lucky-draw panel. OnEnter reads a LuckyDrawVO, starts a per-second countdown to a
 * deadline derived from its id, and lays out reward cells in a clockwise ring. Pressing the
 * lottery button locks the buttons and sends a LuckyDraw request through Vendor. On success the
 * reward type picks a target slot, and the OnLotteryRunning coroutine steps the pointer around the
 * ring, speeding up, holding, then slowing, before stopping on that slot and pushing
 * UIFinalRewardAward with the result. The panel closes when the countdown expires, when the
 * request fails or when a GetAwardEventArgs event arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections;
using UnityEngine.Events;
using Game;

using LanvaTec;

namespace Framework.UI
{
    [UIView("UIFinalRewardLottery", "uipanel/uifinalreward/uifinalreward_lottery", UILayout.PANELLAYOUT)]
    public class UIFinalRewardLottery : UIView
    {
        /// <summary>
        /// Half-spacing of the ring: slots sit at plus or minus _px horizontally and _py vertically
        /// from the centre.
        /// </summary>
        private static float _px = 300f;
        private static float _py = 290f;
        /// <summary>
        /// Ring slots in clockwise order from top-left: the top row left to right, the right
        /// middle, the bottom row right to left, then the left middle. Both cell placement and
        /// pointer stepping index this array.
        /// </summary>
        private Vector3[] _itemPosList = new Vector3[8] {
            new Vector3(-_px, _py, 0),
            new Vector3(0, _py, 0),
            new Vector3(_px, _py, 0),
            new Vector3(_px, 0, 0),
            new Vector3(_px, -_py, 0),
            new Vector3(0, -_py, 0),
            new Vector3(-_px, -_py, 0),
            new Vector3(-_px, 0, 0),
        };

        private Image _btn_lottery_gray;
        private UIFinalRewardLotteryCell _lottery_cell;
        private RectTransform _pointer;
        private TextMeshProUGUI _label_countdown;
        private RectTransform _grid;
        private UIButton _btn_lottery;
        private UIButton _btn_close;

        /// <summary>
        /// True from the click until the pointer stops. It blocks repeat clicks and keeps the spin
        /// loop going.
        /// </summary>
        private bool _isRunning = false;
        private int _targetIndex = 0;

        private LuckyDrawVO _luckyDrawVo;
        private LuckydrawResult _result;

        /// <summary>
        /// Seconds until the deadline at entry. It can be zero or negative, and then the countdown
        /// ends at once.
        /// </summary>
        private int _remainingTime;

        public override void InitPrototy ()
        {
            base.InitPrototy ();
            _btn_lottery_gray = this._viewWindow.GetPrototy<Image> ("btn_lottery_gray");
            _lottery_cell = this._viewWindow.GetPrototy<UIFinalRewardLotteryCell> ("lottery_cell");
            _pointer = this._viewWindow.GetPrototy<RectTransform> ("pointer");
            _label_countdown = this._viewWindow.GetPrototy<TextMeshProUGUI> ("label_countdown");
            _grid = this._viewWindow.GetPrototy<RectTransform> ("grid");
            _btn_lottery = this._viewWindow.GetPrototy<UIButton> ("btn_lottery");
            _btn_close = this._viewWindow.GetPrototy<UIButton> ("btn_close");
        }

        public override void OnEnter (params object[] parameters)
        {
            this._btn_lottery.onClick.AddListener (OnClickLottery);
            this._btn_close.onClick.AddListener (OnClose);
			EventMan.AddListener<GetAwardEventArgs>(this.OnGetReward);
			EventMan.AddListener<EscapeEventArgs>(this.OnEscape);
            if (parameters.Length > 0)
            {
                // parameters[0] must be a LuckyDrawVO. Without parameters no countdown or cells
                // are set up, and _luckyDrawVo stays null.
                this._luckyDrawVo = (LuckyDrawVO)parameters[0];
                var date = GalroZa.TimeStampToDate(_luckyDrawVo.id);
                // Whole seconds left, truncated toward zero.
                _remainingTime = (int)(date - System.DateTime.UtcNow).TotalSeconds;
                this.StartCountDown(_remainingTime);
                InitLottery (_luckyDrawVo.datas);
            }
            this.Vendor.ShowInterstitial("2", null);
        }

        public override void OnExit ()
        {
        }

        public override void OnPause ()
        {
        }

        public override void OnResume ()
        {
        }

        public override void OnClose ()
        {
            base.OnClose();
            EventMan.RemoveListener<GetAwardEventArgs>(this.OnGetReward);
        }

        private void InitLottery(LuckydrawData[] configs)
        {
            _isRunning = false;
            UpdateLotteryButton ();

            // Maps each ring slot to a config index, reading configs in row order of a 3x3 grid
            // without its centre. So slot 3 (right middle) takes configs[4] and slot 7 (left
            // middle) takes configs[3]. The map reads up to configs[7], so eight entries are
            // needed.
            int[] indexOrder = {0,1,2,4,7,6,5,3};
            UIFinalRewardLotteryCell cell = null;
            
            for (int index = 0; index < configs.Length; index++)
            {
                if (index == 0)
                {
                    // The prototype cell from the prefab fills the first slot, and the rest are
                    // clones under the same parent.
                    cell = _lottery_cell;
                }
                else
                {
                    cell = Instantiate(_lottery_cell.gameObject, _lottery_cell.transform.parent).GetComponent<UIFinalRewardLotteryCell>();
                }
                cell.name = string.Format("cell_{0}", index + 1);
                // The side-middle slots 3 and 7 hide their amount, and these are the slots that a
                // non-type-1 result lands on.
                cell.InitWithData(configs[indexOrder[index]], (index == 3 || index == 7));
                cell.LocalPosition = this._itemPosList[index];
            }
        }

        private void UpdateLotteryButton()
        {
            // While spinning only the gray placeholder shows, so neither lottery nor close can be
            // pressed mid-draw.
            _btn_lottery_gray.gameObject.SetActive (_isRunning);
            _btn_lottery.gameObject.SetActive (!_isRunning);
            _btn_close.gameObject.SetActive (!_isRunning);
        }

        private void OnClickLottery()
        {
            if (this._isRunning)
                return;
            _isRunning = true;
            UpdateLotteryButton ();
            // 发送请求
            this.Vendor.LuckyDraw(_luckyDrawVo.id, (result) =>
            {
                if (result.Success)
                {
                    // Counts one LuckyDraw action toward player tasks.
                    Player.AddActionNumber(TaskTag.LuckyDraw, 1);
                    _result = result;
                    // rewardType 1 lands on the top or bottom middle (slot 1 or 5). Any other type
                    // lands on a side middle (slot 3 or 7), each chosen with equal chance.
                    if (_result.rewardType == 1)
                    {
                        _targetIndex = (Random.value > 0.5f) ? 1 : 5;
                    }
                    else
                    {
                        _targetIndex = (Random.value > 0.5f) ? 3 : 7;
                    }
                    this.StartCoroutine("OnLotteryRunning", _targetIndex);
                }
                else
                {
					// A failed draw closes the panel instead of re-enabling the button.
					this.OnClose();
                }
            });
        }

        private IEnumerator OnLotteryRunning(int targetIndex)
        {
            Debug.Log(string.Format("Lottery index: {0}", targetIndex));
            float interval = 0.5f;
            float speed = 0.05f;
            float duration = 0;
            int index = 0;
            // Phases by elapsed time: under 2 s the interval shrinks by 0.05 s per step (0.5,
            // 0.45, 0.4, and so on, never below 0.1 s). From 2 to 4 s it is fixed at 0.1 s, and
            // from 4 to 6 s it grows back toward 0.5 s. After 6 s the pointer keeps moving until
            // it reaches the target.
            while (_isRunning)
            {
                _pointer.localPosition = this._itemPosList[index];
                yield return new WaitForSeconds(interval);
                duration += interval;
                if (duration < 2)
                {
                    interval -= speed;
                    if (interval < 0.1f)
                    {
                        interval = 0.1f;
                    }
                }
                else if (duration < 4)
                {
                    interval = 0.1f;
                }
                else if (duration < 6)
                {
                    interval += speed;
                    if (interval > 0.5f)
                    {
                        interval = 0.5f;
                    }
                }
                else
                {
                    // Checked after waiting on the current slot and before advancing, so the
                    // pointer is left resting on targetIndex.
                    if (index == targetIndex)
                    {
                        _isRunning = false;
                        this.OnLotteryEnd ();
                        yield break;
                    }
                }
                
                // Wraps from slot 7 back to slot 0 so the pointer keeps circling.
                if (index < this._itemPosList.Length - 1)
                {
                    index++;
                }
                else
                {
                    index = 0;
                }
            }
        }

        private void OnLotteryEnd()
        {
            // _result was set by the successful draw before the spin started.
            if (_luckyDrawVo != null)
            {
                UIMan.Push<UIFinalRewardAward>(false, _result);
            }
        }
        
        public void StartCountDown(int remaining)
        {
            this.StartCoroutine("OnCountingDown", remaining);
        }

        private IEnumerator OnCountingDown(int remaining)
        {
            // Each value is shown and then held for a second, so 3 shows 3, 2, 1 before 0 and the
            // timeout.
            while (remaining > 0)
            {
                this.UpdateCountDownInfo(remaining);
                remaining--;
                yield return new WaitForSeconds(1f);
            }
            this.UpdateCountDownInfo(0);

            this.OnTimeout();
        }

        private void UpdateCountDownInfo(int time)
        {
            var timespan = new System.TimeSpan(0, 0, time);
            // TimeSpan formats as hh:mm:ss, and dropping the first three characters leaves mm:ss.
            // For example, 125 s gives 00:02:05 and shows 02:05.
            _label_countdown.text = timespan.ToString().Substring(3);
        }

        private void OnTimeout()
        {
            Debug.Log(": Lottery is timeout closed");
            this.OnClose();
        }

        /// <summary>
        /// Closes the panel once an award event is raised.
        /// </summary>
        private void OnGetReward(object sender, IEventArgs args)
        {
            this.OnClose();
        }
    }
}
