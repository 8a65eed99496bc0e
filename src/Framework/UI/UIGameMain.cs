/*
 * Drives the main game screen's HUD. It binds named nodes from the view window, hands many of them
 * to the shared GameController and TouchMan, and reacts to game events by updating the score,
 * money, watermelon count, target icon and red packet countdown. OnEnter sets the starting
 * visibility, registers fourteen EventMan listeners that OnExit removes, and resumes a pending
 * cooldown countdown. When the guide finishes, three timer-driven cycles start: the barrage, a
 * one-second heartbeat for red dots and the withdraw prompt, and an alternating target prompt.
 * UIGamePointer builds a column of dots that scroll and grow while the object is enabled.
 */
using System.Collections.Generic;
using DG.Tweening;
using Framework.Time;
using Framework.UI;
using Game;
using SRDebugger;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Framework.UI
{
	[UIView("UIGameMain", "uipanel/uigamemain/uigamemain", UILayout.WINDOWLAYOUT)]
	public class UIGameMain : UIView
	{
		#region prototy
		private UIButton _btn_target_fruit;
		private Animator _lucky_guide_finger;
		private RectTransform _background_top;
		private RectTransform _root_top;
		private RectTransform _luckydraw_redot;
		private RectTransform _task_redot;
		private RectTransform _withdraw_redot;
		private UIButton _duck;
		private RectTransform _moneys;
		private RectTransform _bottom;
		private RectTransform _parent_money;
		private UITextMeshPro _txt_time;
		private Image _time_bg;
		private TextMeshProUGUI _txt_moneyprompt;
		private RectTransform _money_prompt;
		private TextMeshProUGUI _txt_targetprompt;
		private RectTransform _targetprompt;
		private UIBarrage _barrage;
		private UIButton _btn_setting;
		private RectTransform _lottery;
		private UIButton _btn_money;
		private global::Spine.Unity.SkeletonGraphic _spin_star;
		private UIButton _btn_task;
		private UITextMeshPro _txt_moneynum;
		private global::Spine.Unity.SkeletonGraphic _spin_money;
		private UITextMeshPro _txt_timing;
		private UIButton _btn_timing;
		private RectTransform _toast;
		private UIButton _item2;
		private RectTransform _watermelon;
		private UITextMeshPro _watermelon_num;
		private RectTransform _fxcenter;
		private RectTransform _right;
		private RectTransform _left;
		private RectTransform _rightlayout;
		private RectTransform _leftlayout;
		private RectTransform _bomb;
		private RectTransform _hammer;
		private GameAnimFXBase _target_fx;
		private UITextMeshPro _txt_score;
		private GamePromptTitleCombo _title_combo;
		private RectTransform _combo;
		private RectTransform _points;
		private RectTransform _score;
		private Image _target_icon;
		private RectTransform _fxtop;
		private RectTransform _fxbot;
		private RectTransform _point;
		private RectTransform _Items;
		private RectTransform _lookatpoint;

		/// <summary>
		/// Taken from the singleton in OnEnter and given this view's nodes as parents and targets
		/// for its effects.
		/// </summary>
		private GameController _gameController;
		/// <summary>
		/// The heartbeat loop from StartHeartBeat. It is marked destroyed when a new loop replaces
		/// it and in OnExit.
		/// </summary>
		private TimerHandler _timerHandler;
		private TimerHandler _timingTimerHandler;

		/// <summary>
		/// Each field is filled by looking up the node of the same name in the view window. The
		/// other methods use these fields without null checks, so every name must resolve.
		/// </summary>
		public override void InitPrototy()
		{
			base.InitPrototy();

			_btn_target_fruit = _viewWindow.GetPrototy<UIButton>("btn_target_fruit");
			_lucky_guide_finger = _viewWindow.GetPrototy<Animator>("lucky_guide_finger");
			_background_top = _viewWindow.GetPrototy<RectTransform>("background_top");
			_root_top = _viewWindow.GetPrototy<RectTransform>("root_top");
			_luckydraw_redot = _viewWindow.GetPrototy<RectTransform>("luckydraw_redot");
			_task_redot = _viewWindow.GetPrototy<RectTransform>("task_redot");
			_withdraw_redot = _viewWindow.GetPrototy<RectTransform>("withdraw_redot");
			_duck = _viewWindow.GetPrototy<UIButton>("duck");
			_moneys = _viewWindow.GetPrototy<RectTransform>("moneys");
			_bottom = _viewWindow.GetPrototy<RectTransform>("bottom");
			_parent_money = _viewWindow.GetPrototy<RectTransform>("parent_money");
			_txt_time = _viewWindow.GetPrototy<UITextMeshPro>("txt_time");
			_time_bg = _viewWindow.GetPrototy<Image>("time_bg");
			_txt_moneyprompt = _viewWindow.GetPrototy<TextMeshProUGUI>("txt_moneyprompt");
			_money_prompt = _viewWindow.GetPrototy<RectTransform>("money_prompt");
			_txt_targetprompt = _viewWindow.GetPrototy<TextMeshProUGUI>("txt_targetprompt");
			_targetprompt = _viewWindow.GetPrototy<RectTransform>("targetprompt");
			_barrage = _viewWindow.GetPrototy<UIBarrage>("barrage");
			_btn_setting = _viewWindow.GetPrototy<UIButton>("btn_setting");
			_lottery = _viewWindow.GetPrototy<RectTransform>("lottery");
			_btn_money = _viewWindow.GetPrototy<UIButton>("btn_money");
			_spin_star = _viewWindow.GetPrototy<global::Spine.Unity.SkeletonGraphic>("spin_star");
			_btn_task = _viewWindow.GetPrototy<UIButton>("btn_task");
			_txt_moneynum = _viewWindow.GetPrototy<UITextMeshPro>("txt_moneynum");
			_spin_money = _viewWindow.GetPrototy<global::Spine.Unity.SkeletonGraphic>("spin_money");
			_txt_timing = _viewWindow.GetPrototy<UITextMeshPro>("txt_timing");
			_btn_timing = _viewWindow.GetPrototy<UIButton>("btn_timing");
			_toast = _viewWindow.GetPrototy<RectTransform>("toast");
			_item2 = _viewWindow.GetPrototy<UIButton>("item2");
			_watermelon = _viewWindow.GetPrototy<RectTransform>("watermelon");
			_watermelon_num = _viewWindow.GetPrototy<UITextMeshPro>("watermelon_num");
			_fxcenter = _viewWindow.GetPrototy<RectTransform>("fxcenter");
			_right = _viewWindow.GetPrototy<RectTransform>("right");
			_left = _viewWindow.GetPrototy<RectTransform>("left");
			_rightlayout = _viewWindow.GetPrototy<RectTransform>("rightlayout");
			_leftlayout = _viewWindow.GetPrototy<RectTransform>("leftlayout");
			_bomb = _viewWindow.GetPrototy<RectTransform>("bomb");
			_hammer = _viewWindow.GetPrototy<RectTransform>("hammer");
			_target_fx = _viewWindow.GetPrototy<GameAnimFXBase>("target_fx");
			_txt_score = _viewWindow.GetPrototy<UITextMeshPro>("txt_score");
			_title_combo = _viewWindow.GetPrototy<GamePromptTitleCombo>("title_combo");
			_combo = _viewWindow.GetPrototy<RectTransform>("combo");
			_points = _viewWindow.GetPrototy<RectTransform>("points");
			_score = _viewWindow.GetPrototy<RectTransform>("score");
			_target_icon = _viewWindow.GetPrototy<Image>("target_icon");
			_fxtop = _viewWindow.GetPrototy<RectTransform>("fxtop");
			_fxbot = _viewWindow.GetPrototy<RectTransform>("fxbot");
			_point = _viewWindow.GetPrototy<RectTransform>("point");
			_Items = _viewWindow.GetPrototy<RectTransform>("Items");
			_lookatpoint = _viewWindow.GetPrototy<RectTransform>("lookatpoint");
		}
		#endregion

		#region event
		public override void OnEnter(params object[] parameters)
		{
			// On long screens both top containers move down by the safe top height, so they stay
			// below the safe area's upper margin.
			if (UIMan.screenFitter.IsLongScreen)
			{
				_background_top.anchoredPosition = new Vector2(0, -ScreenFitter.SAFE_TOP_HEIGHT);
				_root_top.anchoredPosition = new Vector2(0, -ScreenFitter.SAFE_TOP_HEIGHT);
			}

			// Set before the score label below reads it, so the label always starts hidden.
			_hideScoreLabel = true;

			// TouchMan and the controller get this view's nodes before any EventMan listener is
			// registered below, so an event handled by this view finds them already set.
			TouchMan.Point = _point;
			TouchMan.LookAtPoint = _lookatpoint;
			TouchMan.UICamera = UIMan.uiCamera;
			TouchMan.UICanvas = UIMan.uiCanvas;

			_gameController = XSingleton<GameController>.GetInstance;
			_gameController.SetItemParent = _Items;
			_gameController.Point = _point;
			_gameController.FXBotNode = _fxbot;
			_gameController.FXTopNode = _fxtop;
			_gameController.TargetIcon = _target_icon.transform;
			_gameController.ScoreNode = _score;
			_gameController.ComboNode = _combo;
			_gameController.TitleCombo = _title_combo;
			_gameController.Hammer = _hammer;
			_gameController.Bomb = _bomb;
			_gameController.FXCenterNode = _fxcenter;
			_gameController.ToastParent = _toast;

			// Effects, prompts and red dots start hidden. Later events and the heartbeat turn them
			// on.
			_points.gameObject.SetActive(false);
			_title_combo.gameObject.SetActive(false);
			_target_fx.Active = false;
			_target_icon.gameObject.SetActive(false);
			_spin_money.gameObject.SetActive(false);
			_spin_star.gameObject.SetActive(false);
			_lottery.gameObject.SetActive(false);
			_targetprompt.gameObject.SetActive(false);
			_money_prompt.gameObject.SetActive(false);
			_withdraw_redot.gameObject.SetActive(false);
			_task_redot.gameObject.SetActive(false);
			_luckydraw_redot.gameObject.SetActive(false);
			// Same test as the countdown start below: the background shows only while the cooldown
			// timestamp is still in the future.
			_time_bg.gameObject.SetActive(Player.RegularTime > TimeMan.GetTimeStamp());
			// The counter shows only when the player holds at least one watermelon; for example, 3
			// shows "x3".
			_watermelon.gameObject.SetActive(Player.WatermelonNum > 0);
			_watermelon_num.text = "x" + Player.WatermelonNum.ToString();

			_txt_moneynum.text = Player.PlayerMoney.ToString();
			_txt_score.gameObject.SetActive(!_hideScoreLabel);
			#region Btn addEvent
			_item2.onClick.AddListener(OnClickFinalReward);
			_btn_timing.onClick.AddListener(OnClickTiming);
			_btn_task.onClick.AddListener(OnTaskEvent);
			_btn_money.onClick.AddListener(OnWithdrawMoneyEvent);
			_btn_setting.onClick.AddListener(OnSettingEvent);
			_duck.onClick.AddListener(OnDuckEvent);
			_btn_target_fruit.onClick.AddListener(OnClickFinalReward);
			#endregion

			#region evnet
			// OnCreate and OnTouchUpEvent both listen to TouchUpEventArgs, so one touch up can
			// start firing and also update the pointer dots.
			EventMan.AddListener<TouchUpEventArgs>(OnCreate);
			EventMan.AddListener<TouchDownEventArgs>(OnTouchDownEvent);
			EventMan.AddListener<TouchUpEventArgs>(OnTouchUpEvent);
			EventMan.AddListener<TargetFruitEventArgs>(OnCompleteTarget);
			EventMan.AddListener<ComboEventArgs>(OnComboEvent);
			EventMan.AddListener<ScoreEventArgs>(OnScoreEvent);
			EventMan.AddListener<MoneyEventArgs>(OnMoneyEvent);
			EventMan.AddListener<PlayMoneyEffectEventArgs>(OnPlayMoneyEffect);
			EventMan.AddListener<BombEventArgs>(OnUseBombEvent);
			EventMan.AddListener<HammerEventArgs>(OnHammerEvent);
			EventMan.AddListener<WatermelonEventArgs>(OnWatermelonEvent);
			EventMan.AddListener<GuideFinishEventArgs>(OnGuideFinishEvent);
			EventMan.AddListener<CDRewardEventArgs>(OnCDRewardEvent);
			EventMan.AddListener<OpenWithdrawalFingle>(OnWithdrawFinger);
			#endregion

			// If the stored cooldown timestamp is still ahead of now, the countdown resumes from
			// it rather than from a new reward.
			if (Player.RegularTime > TimeMan.GetTimeStamp())
			{
				OnPlayRegularTime();
			}

			// The withdraw finger shows at once only while the withdrawal button guide is still
			// pending and the player has money.
			if (Player.PlayerMoney > 0 && Player.IsWithdrawalBtnGuide)
				OnWithdrawFinger(null, null);

			// When Player.IsBusiOpen is false, the side layouts, money panels and barrage are
			// hidden. The barrage, target prompt and withdraw prompt methods check the same flag
			// and stay off too.
			if (!Player.IsBusiOpen)
			{
				_rightlayout.gameObject.SetActive(false);
				_leftlayout.gameObject.SetActive(false);
				_parent_money.gameObject.SetActive(false);
				_barrage.Active = false;
				_moneys.gameObject.SetActive(false);
			}

			Player.UpdateUserMoney();
		}


		/// <summary>
		/// Only the EventMan listeners and the heartbeat are ended here. The button listeners and
		/// the countdown timer are not touched.
		/// </summary>
		public override void OnExit()
		{
			// The listeners and the heartbeat loop that OnEnter and the guide finish started end
			// with the view.
			EventMan.RemoveListener<TouchUpEventArgs>(OnCreate);
			EventMan.RemoveListener<TouchDownEventArgs>(OnTouchDownEvent);
			EventMan.RemoveListener<TouchUpEventArgs>(OnTouchUpEvent);
			EventMan.RemoveListener<TargetFruitEventArgs>(OnCompleteTarget);
			EventMan.RemoveListener<ComboEventArgs>(OnComboEvent);
			EventMan.RemoveListener<ScoreEventArgs>(OnScoreEvent);
			EventMan.RemoveListener<MoneyEventArgs>(OnMoneyEvent);
			EventMan.RemoveListener<PlayMoneyEffectEventArgs>(OnPlayMoneyEffect);
			EventMan.RemoveListener<BombEventArgs>(OnUseBombEvent);
			EventMan.RemoveListener<HammerEventArgs>(OnHammerEvent);
			EventMan.RemoveListener<WatermelonEventArgs>(OnWatermelonEvent);
			EventMan.RemoveListener<GuideFinishEventArgs>(OnGuideFinishEvent);
			EventMan.RemoveListener<CDRewardEventArgs>(OnCDRewardEvent);
			EventMan.RemoveListener<OpenWithdrawalFingle>(OnWithdrawFinger);
			if (_timerHandler != null)
				_timerHandler.isDestroy = true;
		}

		public override void OnInit()
		{
			base.OnInit();


		}

		public override void OnPause()
		{
		}

		public override void OnResume()
		{
		}
		#endregion

		private void OnDuckEvent()
		{
			if (GameSystem.instance.isDebugger)
				SRDebug.Instance.ShowDebugPanel(DefaultTabs.Options, true);
			
		}

		/// <summary>
		/// Runs on every touch up. While GameCon.IsSkill is set, the touch is ignored and the
		/// controller stays in its current state; otherwise it switches to FireState.
		/// </summary>
		public void OnCreate(object obj, IEventArgs args)
		{
			if (GameCon.IsSkill) return;


			GameController.GetInstance.SetState(Game.GameState.FireState);
		}

		/// <summary>
		/// The watermelon target uses the treasure sprite at 176x152. Any other fruit uses its own
		/// icon from the fruit atlas at 170x170. The target effect then plays in both cases.
		/// </summary>
		private void OnCompleteTarget(object obj, IEventArgs args)
		{
			TargetFruitEventArgs e = (TargetFruitEventArgs)args;

			_target_icon.gameObject.SetActive(true);
			if (e.TargetData.FruitID == Const.WatermelonID)
			{
				SpritesUtill.SetSprite(_target_icon, "baoxiang", SpritesType.CommonAtlas);
				_target_icon.rectTransform.sizeDelta = _treasureSize;
			}
			else
			{
				SpritesUtill.SetSprite(_target_icon, e.TargetData.FruitIcon, SpritesType.FruitAtlas);
				_target_icon.rectTransform.sizeDelta = _fruitSize;
			}
			_target_fx.Show(null, 0f);

		}

		/// <summary>
		/// Touch down and touch up share one rule: the dots follow TouchMan.isTouchDown at the
		/// moment the event arrives.
		/// </summary>
		private void OnTouchDownEvent(object obj, IEventArgs args)
		{
			_points.gameObject.SetActive(TouchMan.isTouchDown);
		}

		private void OnTouchUpEvent(object obj, IEventArgs args)
		{
			_points.gameObject.SetActive(TouchMan.isTouchDown);
		}



		private void OnComboEvent(object obj, IEventArgs args)
		{
			ComboEventArgs e = (ComboEventArgs)args;
		}

		/// <summary>
		/// Rolls the score label from e.Score to e.TargetScore. OnMoneyEvent below does the same
		/// for the money label.
		/// </summary>
		public void OnScoreEvent(object obj, IEventArgs args)
		{
			ScoreEventArgs e = (ScoreEventArgs)args;
			_txt_score.RollNum(e.Score, e.TargetScore, 0.5f);
		}

		private void OnMoneyEvent(object obj, IEventArgs args)
		{
			MoneyEventArgs e = (MoneyEventArgs)args;
			_txt_moneynum.RollNum(e.Money, e.TargetMoney, 0.5f);
		}

		/// <summary>
		/// RedEnvelopeMan.IsFinishMoneyAnim stays false while the money animation plays. When it
		/// ends, the money skeleton hides, the star animation plays once and hides, the flag turns
		/// true and the money is refreshed.
		/// </summary>
		private void OnPlayMoneyEffect(object obj, IEventArgs args)
		{
			RedEnvelopeMan.IsFinishMoneyAnim = false;
			_spin_money.gameObject.SetActive(true);
			SpineAnimationUtil.PlayAnim(_spin_money, "start", () => {
				_spin_money.gameObject.SetActive(false);
				_spin_star.gameObject.SetActive(true);
				RedEnvelopeMan.IsFinishMoneyAnim = true;
				SpineAnimationUtil.PlayAnim(_spin_star, "loop", () => { _spin_star.gameObject.SetActive(false); }, false, 0);
				Player.UpdateUserMoney();
			}, false, 0);
		}

		/// <summary>
		/// The log line appears only when a child named "bomb_test_target" exists under this view.
		/// The panels toggle either way.
		/// </summary>
		private void OnUseBombEvent(object sender, IEventArgs args)
		{
			if (transform.Find("bomb_test_target") != null)
				Debug.Log("--- USE Bomb ---");

			HideBottomUI();

		}

		/// <summary>
		/// True means the next HideBottomUI call slides the panels out; it starts true because the
		/// panels start on screen.
		/// </summary>
		private bool _isHide = true;
		/// <summary>
		/// Slides the left panels to minus their width and the right panels to plus their width,
		/// moving them off their sides. The next call brings them back to x offsets 0, 18, 0 and
		/// -30. For example, a left layout 200 wide goes to -200, then back to 0.
		/// </summary>
		private void HideBottomUI()
		{
			_leftlayout.DOAnchorPosX(_isHide ? -_leftlayout.sizeDelta.x : 0, 0.3f);
			_left.DOAnchorPosX(_isHide ? -_left.sizeDelta.x : 18, 0.3f);
			_rightlayout.DOAnchorPosX( _isHide?  _rightlayout.sizeDelta.x : 0, 0.3f);
			_right.DOAnchorPosX(_isHide ? _right.sizeDelta.x : -30, 0.3f);
			_isHide = !_isHide;
		}

		/// <summary>
		/// Bomb and hammer events share the toggle, so after an odd count of those events the
		/// panels are out and after an even count they are back.
		/// </summary>
		private void OnHammerEvent(object obj, IEventArgs args)
		{
			HideBottomUI();
		}

		/// <summary>
		/// The counter is only ever turned on here, never off, and its text is reread from
		/// Player.WatermelonNum rather than from the event.
		/// </summary>
		private void OnWatermelonEvent(object obj, IEventArgs args)
		{
			if (!_watermelon.gameObject.activeSelf)
			{
				_watermelon.gameObject.SetActive(true);
			}

			_watermelon_num.text = "x" + Player.WatermelonNum.ToString();
		}

		/// <summary>
		/// All three repeating cycles start only after the guide finishes, so none of them runs
		/// during the guide.
		/// </summary>
		private void OnGuideFinishEvent(object obj, IEventArgs args)
		{
			OnBarrageEvent();
			StartHeartBeat();
			ShowTargetPrompt();
		}

		/// <summary>
		/// The target fruit button and item2 both trace the FinalPrize click and open
		/// UIFinalReward.
		/// </summary>
		private void OnClickFinalReward()
		{
			Vendor.OnClickIconTraceEvent((int)Vendor.IconTraceType.FinalPrize);
			UIMan.Push<UIFinalReward>(false);
		}

		/// <summary>
		/// The cooldown is checked before the network, and either one stops the request with a
		/// toast. Only when both pass is the CD red packet config requested from the vendor.
		/// </summary>
		private void OnClickTiming()
		{
			Vendor.OnClickIconTraceEvent((int)Vendor.IconTraceType.RedPacket);
			if(Player.RegularTime > TimeMan.GetTimeStamp())
			{
				UIMan.Toast("红包冷却中，请稍后试试", 0);
				return;
			}
			if (!Vendor.NetworkEnabled)
			{
				UIMan.Toast("网络错误，领取红包失败！", 0);
				return;
			}
			GameSystem._Vendor.GetRedPacketConfig(RedPacketType.CD);
		}

		/// <summary>
		/// Shows the countdown background again and starts a new countdown from the updated
		/// Player.RegularTime.
		/// </summary>
		private void OnCDRewardEvent(object obj, IEventArgs args)
		{
			_time_bg.gameObject.SetActive(true);
			OnPlayRegularTime();
		}

		/// <summary>
		/// The countdown length is the stored timestamp minus now. The label shows duration minus
		/// the timer's value, cut to an int. For example, with 60 left and 12.7 passed, it shows
		/// 47. The timer is cleared early once the timestamp is reached, and the completion handler
		/// hides the background.
		/// </summary>
		private void OnPlayRegularTime()
		{
			var duration = Player.RegularTime - TimeMan.GetTimeStamp();
			regularTimeHandler = TimeMan.doOnce(duration, new Handler(() => { _time_bg.gameObject.SetActive(false); }),
				new Handler<float>((float time) =>
				{
					if (Player.RegularTime <= TimeMan.GetTimeStamp())
						regularTimeHandler.isClear = true;
					_txt_time.ToString((int)(duration - time), 2);
				}));
		}

		private void OnTaskEvent()
		{
			Vendor.OnClickIconTraceEvent((int)Vendor.IconTraceType.Task);
			UIMan.Push<UITask>(false);
		}

		/// <summary>
		/// Closing the withdrawal guide hides the finger only when no withdrawal is available,
		/// because the heartbeat shows the finger while the withdraw dot is on.
		/// </summary>
		private void OnWithdrawMoneyEvent()
		{
			if (Player.IsWithdrawalBtnGuide && Player.PlayerMoney > 0)
			{
				if (!Vendor.HasWithdraw())
					GameCon.HideFXFinger();

				Player.IsWithdrawalBtnGuide = false;
			}
			Vendor.OnClickIconTraceEvent((int)Vendor.IconTraceType.Withdraw);
			UIMan.Push<UIWithdrawMoney>(false);
		}

		private void OnSettingEvent()
		{
			UIMan.Push<UISetting>(false);
		}

		/// <summary>
		/// Schedules itself: after 10 it shows the barrage and passes itself as the callback. The
		/// chain stops at the first call that finds Player.IsBusiOpen false.
		/// </summary>
		private void OnBarrageEvent()
		{
			if (!Player.IsBusiOpen)
				return;

			TimeMan.doOnce(10f, new Handler(() => { _barrage.Show(OnBarrageEvent); }));
		}

		/// <summary>
		/// Icon sizes chosen in OnCompleteTarget for a fruit target and for the watermelon treasure
		/// target.
		/// </summary>
		private Vector2 _fruitSize = new Vector2(170,170);
		private Vector2 _treasureSize = new Vector2(176, 152);
		/// <summary>
		/// Alternates hidden and shown phases. The prompt is hidden for _infoData.intervalTime,
		/// then shown and filled for _infoData.showTime, then the method runs again.
		/// _startTargetPrompt is false during the hidden phase, so the heartbeat refreshes the text
		/// only while it is shown.
		/// </summary>
		private void ShowTargetPrompt()
		{
			_targetprompt.gameObject.SetActive(false);
			if (!Player.IsBusiOpen)
				return;

			_infoData = Vendor.GetFruitTextData();
			_startTargetPrompt = false;

			TimeMan.doOnce(_infoData.intervalTime, new Handler(() =>
			{
				_startTargetPrompt = true;
				_targetprompt.gameObject.SetActive(true);
				UpdateTargetPrompt();
				TimeMan.doOnce(_infoData.showTime, new Handler(ShowTargetPrompt));
			}));
		}

		private GUIInfoData _infoData;
		private bool _startTargetPrompt;
		/// <summary>
		/// Rereads the vendor data and returns early when it is null or business is closed. Phases
		/// 1 and 3 fill firstValue and secondValue into the text, phase 2 uses fixed text, and
		/// phase 4 or any other value hides the prompt.
		/// </summary>
		private void UpdateTargetPrompt()
		{
			_infoData = Vendor.GetFruitTextData();
			if (_infoData == null || !Player.IsBusiOpen) return;

			_targetprompt.gameObject.SetActive(true);
			switch (_infoData.phase)
			{
				case 1:
					_txt_targetprompt.text = string.Format("领取<color=#DB8C4D>{0}</color>个红包\r\n即可提现<color=#FB7E3D>{1}</color>元", _infoData.firstValue, _infoData.secondValue);
					break;
				case 2:
					_txt_targetprompt.text = string.Format("当日已进入防沉迷，明日再来奖励翻倍");
					break;
				case 3:
					_txt_targetprompt.text = string.Format("再合成<color=#DB8C4D>{0}</color>次，即可<color=#FB7E3D>{1}</color>", _infoData.firstValue, _infoData.secondValue);
					break;
				case 4:
				default:
					_targetprompt.gameObject.SetActive(false);
					break;
			}
		}

		/// <summary>
		/// Phase -1 forces the default branch, so the prompt hides whenever business is closed.
		/// Phases 1 to 4 set the text, and any other phase hides it as well.
		/// </summary>
		private void ShowWithdrawPrompt(GUIInfoData info)
		{
			int phase = info.phase;
			if (!Player.IsBusiOpen)
			{
				phase = -1;
			}
			_money_prompt.gameObject.SetActive(true);
			switch (phase)
			{
				case 1:
					_txt_moneyprompt.text = string.Format("<size=33>再赚<color=#DB8C4D>{0}</color>元</size>\n可提现<color=#FB7E3D>{1}</color>元", info.firstValue, info.secondValue);
					break;
				case 2:
					_txt_moneyprompt.text = string.Format("<size=33>今日再领<color=#DB8C4D>{0}</color>红包</size>\n即可<color=#FB7E3D>提现</color>", info.firstValue);
					break;
				case 3:
					int level;
					// If secondValue is not a whole number, TryParse leaves level at 0 and the
					// text shows level 0.
					int.TryParse(info.secondValue, out level);
					_txt_moneyprompt.text = string.Format("<size=33>再领<color=#DB8C4D>{0}</color>个红包</size>\n即可升级<color=#FB7E3D>{1}</color>级", info.firstValue, level);
					break;
				case 4:
					_txt_moneyprompt.text = string.Format("当日已进入防沉迷，明日再来奖励翻倍");
					break;
				default:
					_money_prompt.gameObject.SetActive(false);
					break;
			}

		}

		/// <summary>
		/// Also used with null arguments from OnEnter. It only shows the finger at the money button
		/// and ignores both arguments.
		/// </summary>
		private void OnWithdrawFinger(object obj, IEventArgs args)
		{
			GameCon.ShowFXFinger(_btn_money.transform.position, 0.65f);
		}

		/// <summary>
		/// Last known red-dot states, reset at each heartbeat start and reassigned every tick.
		/// </summary>
		private bool _hasWithdraw = false;
		private bool _hasNewTask = false;
		private bool _hasLuckyDraw = false;
		/// <summary>
		/// The cooldown countdown timer, cleared from its own update handler once the cooldown
		/// passes.
		/// </summary>
		private TimerHandler regularTimeHandler;
		private bool _hideScoreLabel = false;

		private void StartHeartBeat()
		{
			// Gated by Vendor.IsBusinessOpen, which is a different flag from the Player.IsBusiOpen
			// checked elsewhere here.
			if (!Vendor.IsBusinessOpen) return;

			_hasWithdraw = false;
			_hasNewTask = false;
			_hasLuckyDraw = false;

			float time = 1;
			// Runs every 1 s and is skipped during the guide. Each dot is toggled only when its
			// state changes, so the finger shows or hides only when the withdraw dot flips. A
			// loop started before is ended, so one runs at a time.
			if (_timerHandler != null)
				_timerHandler.isDestroy = true;
			_timerHandler = TimeMan.doLoop(time, new Handler(() =>
			{
				if (GameCon.IsGuide) return;

				_hasWithdraw = Vendor.HasWithdraw();
				if (_hasWithdraw != _withdraw_redot.gameObject.activeSelf)
				{
					_withdraw_redot.gameObject.SetActive(_hasWithdraw);
					if (_hasWithdraw)
						GameCon.ShowFXFinger(_btn_money.transform.position, 0.65f);
					else
						GameCon.HideFXFinger();
				}
				_hasNewTask = Vendor.HasNewTask();
				if (_hasNewTask != _task_redot.gameObject.activeSelf)
				{
					_task_redot.gameObject.SetActive(_hasNewTask);
				}

				_hasLuckyDraw = Vendor.HasNewFinalReward();
				if (_hasLuckyDraw != _luckydraw_redot.gameObject.activeSelf)
				{
					_luckydraw_redot.gameObject.SetActive(_hasLuckyDraw);
				}

				// The withdraw prompt is rebuilt on every tick from Vendor.GetGuideTextData,
				// whatever the red-dot states are.
				ShowWithdrawPrompt(Vendor.GetGuideTextData());

				if (_startTargetPrompt)
					UpdateTargetPrompt();
			}));
		}
	}
}

namespace Framework.UI
{
	/// <summary>
	/// Builds a column of dots that scroll upward one gap per loop and grow with height while the
	/// object is enabled.
	/// </summary>
	public class UIGamePointer : MonoBehaviour
	{
		[SerializeField] private GameObject _pointPrefab;
		
		private int _totalCount;

		private float _dotGap;

		private List<GameObject> _dots;
		
		/// <summary>
		/// Creates 12 dots from the prefab, stacked upward 30 apart and named from b_1 to b_12. For
		/// example, dot index 4 sits at y 120 and is named b_5.
		/// </summary>
		public void Init()
		{
			_totalCount = 12;
			_dotGap = 30;

			_dots = new List<GameObject>(_totalCount);
			for (var i = 0; i < _totalCount; i++)
			{
				var g = Instantiate(_pointPrefab, transform);
				var py = i * _dotGap;
				g.transform.localPosition = new Vector3(0, py, 0);
				g.name = string.Format("b_{0}",i + 1);
				_dots.Add(g);
			}
		}

		/// <summary>
		/// Unity calls Awake before the first OnEnable, so _dots exists by the time the tweens
		/// start.
		/// </summary>
		private void Awake()
		{
			Init();
		}

		private void OnEnable()
		{
			float time = 1f;
			for (int i = 0; i < _dots.Count; i++)
			{
				var d = _dots[i];
				var p = d.transform.localPosition;
				// Each dot moves up by one gap in 1 and restarts, looping 10000 times. For
				// example, dot index 2 goes from 60 to 90 and back again.
				d.transform.DOLocalMoveY(p.y + _dotGap, time).SetEase(Ease.Linear).SetLoops(10000);

				// Scale grows 0.04 per index, from 1 for the first dot to 1.44 for index 11.
				float scale = i * 0.04f + 1;
				d.transform.DOScale(scale, time);
			}
		}

		/// <summary>
		/// Kills the tweens and resets each dot to i times the gap, so the next OnEnable starts its
		/// loops from the stacked positions again.
		/// </summary>
		private void OnDisable()
		{
			for (int i = 0; i < _dots.Count; i++)
			{
				var d = _dots[i];
				d.transform.DOKill();
				d.transform.localPosition = new Vector3(0, i*_dotGap, 0);
			}
		}
	}
}
