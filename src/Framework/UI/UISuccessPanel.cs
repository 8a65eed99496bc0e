/*
 * Defines several pop-up panels built on UIView: a success panel that animates a fruit icon into
 * place, two reward-envelope panels, a task and achievement list, an account-binding screen with
 * an agreement toggle, and a withdrawal list. Each panel looks up its child components by name in
 * InitPrototy, then takes its inputs from the parameters array and wires button listeners in
 * OnEnter. Remote data comes through Vendor calls, which are handed callbacks that fill the view
 * when results arrive. The task and withdrawal panels keep pools of cloned rows that are hidden
 * and reused on every refresh. Several panels subscribe to EscapeEventArgs on entry and drop and
 * restore that subscription on pause and resume.
 */
namespace Framework.UI
{
    using System.Collections.Generic;
    using System.Linq;
    using Framework;
    using Game;
    using UnityEngine;
    using UnityEngine.UI;
    using DG.Tweening;
    using DG.Tweening.Plugins.Options;
    using TMPro;
    using Config;

#region UISuccessPanel
    [UIView("UISuccessPanel", "uipanel/uisuccesspanel/uisuccesspanel", UILayout.PANELLAYOUT)]
    public class UISuccessPanel : UIView
    {
        /// <summary>
        /// Sizes the fruit icon passes through: it shrinks to 90x90, grows to 300x300 while the
        /// effect plays, then settles at 170x170 at its final spot.
        /// </summary>
        Vector2 _targetSmall = new Vector2(90, 90);
        Vector2 _targetBig = new Vector2(300, 300);
        Vector2 _targetDefault = new Vector2(170, 170);
        AnimatorHelper _effect_root;
        Image _target_fruit;
        Vector3 _fruitPos;
        FruitData _fruitData;
        Transform _point;
        Vector3 _targetPos;
        public override void InitPrototy()
        {
            base.InitPrototy();
            _effect_root = _viewWindow.GetPrototy<AnimatorHelper>("effect_root");
            _target_fruit = _viewWindow.GetPrototy<Image>("target_fruit");
        }
        #region override
        public override void OnEnter(params object[] parameters)
        {
            // Parameters must arrive in this order: start position, fruit data, the Transform to
            // fly to, and the final position; a wrong type throws InvalidCastException and a
            // shorter array throws IndexOutOfRangeException.
            _fruitPos = (Vector3)parameters[0];
            _fruitData = (FruitData)parameters[1];
            _point = (Transform)parameters[2];
            _targetPos = (Vector3)parameters[3];
            // The effect stays hidden until OnPlayEffect shows it.
            _effect_root.gameObject.SetActive(false);
        }
        public override void OnExit()
        {
        }
        public override void OnInit()
        {
            base.OnInit();
            // OnInit reads _fruitData, which OnEnter assigns, so it relies on OnEnter having run
            // first.
            SpritesUtill.SetSprite(_target_fruit, _fruitData.FruitIcon, SpritesType.FruitAtlas);
            _target_fruit.SetNativeSize();
            // The starting scale comes from GameConfig; the animation later tweens it back to 1.
            _target_fruit.transform.localScale = Vector3.one * XSingletonSO<GameConfig>.Instance.FruitItemScale;
            _target_fruit.transform.position = _fruitPos;
            OnAnimation();
        }
        public override void OnPause()
        {
        }
        public override void OnResume()
        {
        }
        #endregion
        void OnAnimation()
        {
            // The steps below last 0.6, 0.2, 0.3 and 0.8 seconds, 1.9 in total; the 0.8 passed to
            // Delay matches the end of the move and rescale (0.6 + 0.2), when the shrink to 90x90
            // begins.
            Delay(0.8f, OnPlayEffect);
            var sequence = DOTween.Sequence();
            sequence.Append(_target_fruit.transform.DOMove(_point.position, 0.6f));
            sequence.Append(_target_fruit.transform.DOScale(Vector3.one, 0.2f));
            sequence.Append(_target_fruit.rectTransform.DOSizeDelta(_targetSmall, 0.3f));
            sequence.Append(_target_fruit.rectTransform.DOSizeDelta(_targetBig, 0.8f));
        }
        void OnPlayEffect()
        {
            _effect_root.gameObject.SetActive(true);
            // The frame handler is set before the trigger fires, so the animator's Over event
            // reaches OnFrameEvent.
            _effect_root.OnFrameEvent = OnFrameEvent;
            _effect_root.SetTrigger("Open");
            SoundMan.PlaySound(SoundType.Synthetic, 1f);
        }
        void OnFrameEvent(string key)
        {
            // Only the Over key acts; any other frame event key is ignored.
            if (key == "Over")
            {
                var sequence = DOTween.Sequence();
                sequence.Append(_target_fruit.transform.DOMove(_targetPos, 0.3f));
                sequence.Append(_target_fruit.rectTransform.DOSizeDelta(_targetDefault, 0.2f));
                // Runs after the 0.3 second move and the 0.2 second resize, then reports success
                // to GameCon and pops this panel.
                sequence.AppendCallback(() =>
                {
                    GameCon.OnSuccessCallBack();
                    UIMan.Pop(true);
                });
            }
        }
    }
#endregion

#region UISuperMoney
    [UIView("UISuperMoney", "uipanel/uisupermoney/uisupermoney", UILayout.PANELLAYOUT)]
    public class UISuperMoney : UIView
    {

        UIButton _btn_receive;
        UIButton _btn_close;
        RedEnvelopeData _envelopeData;
        public override void InitPrototy()
        {
            base.InitPrototy();
            _btn_receive = _viewWindow.GetPrototy<UIButton>("btn_receive");
            _btn_close = _viewWindow.GetPrototy<UIButton>("btn_close");
        }
        public override void OnEnter(params object[] parameters)
        {
            // parameters[0] must be the RedEnvelopeData whose state this panel marks closed on the
            // way out.
            _envelopeData = (RedEnvelopeData)parameters[0];
            _btn_receive.onClick.AddListener(OnReceiveEvent);
            _btn_close.onClick.AddListener(OnClose);
            // The close button is hidden on entry and shown again by the Delay callback, so the
            // panel cannot be dismissed at once.
            _btn_close.gameObject.SetActive(false);
            Delay(1, () =>
            {
                _btn_close.gameObject.SetActive(true);
            });
        }
        void OnReceiveEvent()
        {
            GameCon.ShowFXLoading(LoadingType.LoadingType2);
            Vendor.GetRedPacketReward(_envelopeData.Config.configId, true);
        }
        public override void OnExit()
        {
            // The envelope is marked Close in both OnExit and OnClose, so either way out of the
            // panel leaves it closed.
            _envelopeData.State = RedEnvelopeState.Close;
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
        public override void OnClose()
        {
            base.OnClose();
            _envelopeData.State = RedEnvelopeState.Close;
        }
    }
#endregion

#region UITargetMoney
    [UIView("UITargetMoney", "uipanel/uitargetmoney/uitargetmoney", UILayout.PANELLAYOUT)]
    public class UITargetMoney : UIView
    {

        UIButton _btn_receive;
        UIButton _btn_close;
        RedEnvelopeData _envelopeData;
        public override void InitPrototy()
        {
            base.InitPrototy();
            _btn_receive = _viewWindow.GetPrototy<UIButton>("btn_receive");
            _btn_close = _viewWindow.GetPrototy<UIButton>("btn_close");

        }
        public override void OnEnter(params object[] parameters)
        {
            // Same flow as UISuperMoney: parameters[0] is the envelope, and the close button
            // appears only after the delay.
            _envelopeData = (RedEnvelopeData)parameters[0];
            _btn_receive.onClick.AddListener(OnReceiveEvent);
            _btn_close.onClick.AddListener(OnClose);
            _btn_close.gameObject.SetActive(false);
            Delay(1, () =>
            {
                _btn_close.gameObject.SetActive(true);
            });
        }
        void OnReceiveEvent()
        {
            GameCon.ShowFXLoading(LoadingType.LoadingType2);
            Vendor.GetRedPacketReward(_envelopeData.Config.configId, true);
        }
        public override void OnExit()
        {
            _envelopeData.State = RedEnvelopeState.Close;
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
        public override void OnClose()
        {
            base.OnClose();
            // Unlike UISuperMoney, closing also reports the target-envelope trace event before the
            // state change.
            Vendor.OnRedpacketTargetTraceEvent();
            _envelopeData.State = RedEnvelopeState.Close;
        }
    }
#endregion

#region UITask
    [UIView("UITask", "uipanel/uitask/uitask", UILayout.PANELLAYOUT)]
    public class UITask : UIView
    {
        RectTransform _scroll;
        GameMoneyProgress _task_weixin_item;
        RectTransform _Content;
        UIButton _btn_task;
        RectTransform _achievementToggle;
        RectTransform _taskToggle;
        UIButton _btn_achievement;
        UIButton _btn_close;
        UIButton _btn_report;
        /// <summary>
        /// _taskItems is a pool of row components shared by both tabs; taskItem is only a scratch
        /// reference used while filling it.
        /// </summary>
        List<GameTaskItem> _taskItems;
        GameTaskItem taskItem;
        List<TaskItemData> _taskItemDatas;
        List<TaskItemData> _achievementDatas;
        /// <summary>
        /// True while the task tab is shown; it picks the list to refresh, the progress field to
        /// check and the reward API to call.
        /// </summary>
        bool _isOnTask = false;
        public override void InitPrototy()
        {
            base.InitPrototy();
            _scroll = _viewWindow.GetPrototy<RectTransform>("scroll");
            _task_weixin_item = _viewWindow.GetPrototy<GameMoneyProgress>("task_weixin_item");
            _Content = _viewWindow.GetPrototy<RectTransform>("Content");
            _btn_task = _viewWindow.GetPrototy<UIButton>("btn_task");
            _achievementToggle = _viewWindow.GetPrototy<RectTransform>("achievementToggle");
            _taskToggle = _viewWindow.GetPrototy<RectTransform>("taskToggle");
            _btn_achievement = _viewWindow.GetPrototy<UIButton>("btn_achievement");
            _btn_close = _viewWindow.GetPrototy<UIButton>("btn_close");
            _btn_report = _viewWindow.GetPrototy<UIButton>("btn_report");

        }
        public override void OnEnter(params object[] parameters)
        {
            _btn_close.onClick.AddListener(OnClose);
            _btn_task.onClick.AddListener(OnTaskEvent);
            _btn_achievement.onClick.AddListener(OnAchievementEvent);
            _btn_report.onClick.AddListener(OnReportEvent);
            EventMan.AddListener<EscapeEventArgs>(OnEscape);
            // A new empty pool on each entry; RefreshItem clones rows into it.
            _taskItems = new List<GameTaskItem>();

            TaskIsOn(true);
            // OnTaskEvent refreshes from _taskItemDatas, and RefreshItem returns early while that
            // is null, so rows appear here only if the config callback has already run.
            Vendor.GetLocalTaskConfig(OnTaskConfig);
            OnTaskEvent();
            OnRefreshItem();
            Vendor.ShowInterstitial("2", null);
        }
        void OnTaskConfig(TaskListData data)
        {
            // ToList copies into new lists, so the sort below reorders these copies in place.
            _taskItemDatas = data.taskList.ToList();
            _achievementDatas = data.achievementList.ToList();
            SortTaskList(ref _taskItemDatas);
            SortTaskList(ref _achievementDatas);
        }
        //如果状态是 2 则移到前排第一个
        //如果状态是 1 && 状态不是 2 则移到最后一个
        void SortTaskList(ref List<TaskItemData> taskItemDatas)
        {
            // Example: statuses [0,1,2,2]. The first pass swaps each status-2 item with the
            // earliest non-2 item before it, giving [2,1,0,2] and then [2,2,0,1], so afterwards
            // every 2 precedes every other status.
            TaskItemData temp;
            for (int i = 0; i < taskItemDatas.Count; i++)
            {
                if (i != 0)
                {
                    temp = taskItemDatas[i];
                    if (taskItemDatas[i].status == 2)
                    {
                        for (int j = 0; j < i; j++)
                        {
                            if (taskItemDatas[j].status != 2)
                            {
                                taskItemDatas[i] = taskItemDatas[j];
                                taskItemDatas[j] = temp;
                                break;
                            }
                        }
                    }
                }
            }
            // The second pass swaps each status-1 item with the first non-1 item at or after it,
            // so [1,1,0] becomes [0,1,1]. The 2s stay in front because no status-1 item sits
            // before them after the first pass.
            for (int i = 0; i < taskItemDatas.Count; i++)
            {
                temp = taskItemDatas[i];
                if (taskItemDatas[i].status == 1)
                {
                    for (int j = i; j < taskItemDatas.Count; j++)
                    {
                        if (taskItemDatas[j].status != 1)
                        {
                            taskItemDatas[i] = taskItemDatas[j];
                            taskItemDatas[j] = temp;
                            break;
                        }
                    }
                }
            }
        }
        void OnTaskEvent()
        {
            TaskIsOn(true);
            // The tab flag is set before refreshing because RefreshItem passes it to each row's
            // Init.
            RefreshItem(_taskItemDatas);
        }
        void OnAchievementEvent()
        {
            TaskIsOn(false);
            RefreshItem(_achievementDatas);
        }
        void OnReportEvent()
        {
            UIMan.Toast("第三方客服系统");
        }
        void OnRefreshItem()
        {
            if (_task_weixin_item.IsActive)
            {
                // Grows the scroll area by the progress item's height; it adds to the current
                // height, so each call adds again.
                _scroll.sizeDelta = new Vector2(_scroll.rect.width, _scroll.rect.height + _task_weixin_item.Height);
            }
        }
        void TaskIsOn(bool isOn)
        {
            _isOnTask = isOn;
            // Exactly one toggle visual is shown: the task one when isOn, the achievement one
            // otherwise.
            _achievementToggle.gameObject.SetActive(!isOn);
            _taskToggle.gameObject.SetActive(isOn);
        }

        #region override
        public override void OnExit()
        {
        }
        public override void OnInit()
        {
            base.OnInit();
        }
        public override void OnPause()
        {
            Debugger.Log("PauseTask");
            // Pausing drops the escape listener and resuming restores it, so the listener added in
            // OnEnter is active only while the panel is not paused.
            EventMan.RemoveListener<EscapeEventArgs>(OnEscape);
        }
        public override void OnResume()
        {
            Debugger.Log("ResumeTask");
            EventMan.AddListener<EscapeEventArgs>(OnEscape);
        }
        public override void OnClose()
        {
            base.OnClose();
        }
        #endregion

        void OnTaskCallBack(TaskItemData data)
        {
            //先判断当前状态，判断是否可以领取奖励
            if (_isOnTask)
            {
                // Tasks compare the target with alreadyNum, achievements with alreadyAllNum; for
                // example tagNum 5 with alreadyNum 3 means the target is not yet reached, so the
                // panel closes instead of claiming.
                if (data.tagNum > data.alreadyNum)
                {
                    OnClose();
                    return;
                }
                Vendor.GetTaskReward(data.taskId, OnTaskRewardCallBack);
            }
            else
            {
                if (data.tagNum > data.alreadyAllNum)
                {
                    OnClose();
                    return;
                }
                Vendor.GetAchievementReward(data.taskId, OnTaskRewardCallBack);
            }
        }
        void OnTaskRewardCallBack(TaskRewardData rewardData)
        {
            if (rewardData.Success)
            {
                // rewardType 1 maps to Skill1, 2 to Skill2 and any other value to Money.
                RewardType rewardType = RewardType.Money;
                if (rewardData.rewardType == 1)
                {
                    rewardType = RewardType.Skill1;
                }
                else if (rewardData.rewardType == 2)
                {
                    rewardType = RewardType.Skill2;
                }
                // float.Parse throws FormatException if amount is not numeric text.
                GameSystem._uiManager.Push<UIRewardProps>(false, rewardType, float.Parse(rewardData.amount));
                // The tab is refreshed right after the reload request, so it shows the new data
                // only if GetLocalTaskConfig calls back before RefreshItem runs.
                Vendor.GetLocalTaskConfig(OnTaskConfig);
                if (_isOnTask)
                {
                    RefreshItem(_taskItemDatas);
                }
                else
                {
                    RefreshItem(_achievementDatas);
                }
            }
            else
            {
                UIMan.Toast("领取失败!");
            }
        }
        void RefreshItem(List<TaskItemData> taskConfigs)
        {
            // Null until the task config callback has filled the lists.
            if (taskConfigs == null) return;
            foreach (var item in _taskItems)
            {
                item.Active = false;
            }
            // Example: with 3 pooled rows and 5 entries, rows 3 and 4 are cloned; a later 2-entry
            // list reuses rows 0 and 1 and leaves row 2 hidden.
            for (int i = 0; i < taskConfigs.Count; i++)
            {
                if (i >= _taskItems.Count)
                {
                    var obj = ResMan.Clone("uipanel/uitask/task_item", "TaskItem", _Content);
                    taskItem = obj.GetComponent<GameTaskItem>();
                    // The click callback is wired only when a row is created, since pooled rows
                    // keep it.
                    taskItem._TaskCallBack = OnTaskCallBack;
                    _taskItems.Add(taskItem);
                }
                // Read back from the pool so new and reused rows go through the same Init path.
                taskItem = _taskItems[i];
                taskItem.Active = true;
                taskItem.Init(taskConfigs[i], _isOnTask);
            }
        }
    }
#endregion

#region UIWeiXin
    [UIView("UIWeiXin", "uipanel/uiweixin/uiweixin", UILayout.PANELLAYOUT)]
    public class UIWeiXin : UIView
    {
        RectTransform _agree_icon;
        UIButton _btn_agree;
        Button _background;
        UIButton _btn_user;
        UIButton _btn_login;
        UIButton _btn_privacy;
        /// <summary>
        /// Starts agreed; each agree click flips it and shows or hides the check icon to match.
        /// </summary>
        bool IsAgree = true;
        public override void InitPrototy()
        {
            base.InitPrototy();
            _agree_icon = _viewWindow.GetPrototy<RectTransform>("agree_icon");
            _btn_agree = _viewWindow.GetPrototy<UIButton>("btn_agree");
            _background = _viewWindow.GetPrototy<Button>("background");
            _btn_user = _viewWindow.GetPrototy<UIButton>("btn_user");
            _btn_login = _viewWindow.GetPrototy<UIButton>("btn_login");
            _btn_privacy = _viewWindow.GetPrototy<UIButton>("btn_privacy");

        }
        public override void OnEnter(params object[] parameters)
        {
            _btn_user.onClick.AddListener(OnUserEvent);
            _btn_privacy.onClick.AddListener(OnPrivacyEvent);
            _btn_login.onClick.AddListener(OnLoginEvent);
            // Clicking the background also closes the panel.
            _background.onClick.AddListener(OnClose);
            _btn_agree.onClick.AddListener(OnAgreeEvent);
            EventMan.AddListener<EscapeEventArgs>(OnEscape);
            Vendor.ShowInterstitial("2", null);
        }
        void OnLoginEvent()
        {
            if (!IsAgree)
            {
                UIMan.Toast("请同意协议后再次登录");
                return;
            }
            // The result message is shown whether binding succeeds or fails; only success closes
            // the panel.
            Vendor.WXBind((isSuccess, message) =>
            {
                UIMan.Toast(message);
                if (isSuccess)
                {
                    OnClose();
                }
            });
        }
        void OnUserEvent()
        {
            Vendor.OpenTermsURL();
        }
        void OnPrivacyEvent()
        {
            Vendor.OpenPrivacyURL();
        }
        void OnAgreeEvent()
        {
            IsAgree = !IsAgree;
            _agree_icon.gameObject.SetActive(IsAgree);
        }
        #region override
        public override void OnExit()
        {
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
        public override void OnClose()
        {
            base.OnClose();
        }
        #endregion
    }
#endregion

#region UIWithdrawMoney
    [UIView("UIWithdrawMoney", "uipanel/uiwithdrawmoney/uiwithdrawmoney", UILayout.PANELLAYOUT)]
    public class UIWithdrawMoney : UIView
    {
        RectTransform _Content;
        UIButton _btn_record;
        TextMeshProUGUI _txt_money;
        UIButton _btn_details;
        UIButton _btn_help;
        UIButton _btn_close;
        public override void InitPrototy()
        {
            base.InitPrototy();
            _Content = _viewWindow.GetPrototy<RectTransform>("Content");
            _btn_record = _viewWindow.GetPrototy<UIButton>("btn_record");
            _txt_money = _viewWindow.GetPrototy<TextMeshProUGUI>("txt_money");
            _btn_details = _viewWindow.GetPrototy<UIButton>("btn_details");
            _btn_help = _viewWindow.GetPrototy<UIButton>("btn_help");
            _btn_close = _viewWindow.GetPrototy<UIButton>("btn_close");

        }
        List<UIWithdrawItem> _withdrawItems = new List<UIWithdrawItem>();
        WithdrawConfig _config;
        public override void OnEnter(params object[] parameters)
        {
            _btn_close.onClick.AddListener(OnClose);
            _btn_details.onClick.AddListener(OnClickDetails);
            _btn_help.onClick.AddListener(OnClickHelp);
            _btn_record.onClick.AddListener(OnRecordEvent);
            EventMan.AddListener<EscapeEventArgs>(OnEscape);
            // The format item is index 0 with N formatting, which adds group separators and the
            // culture's default decimal places (two in most cultures), so 1234.5 shows as 1,234.50
            // followed by 元.
            _txt_money.text = string.Format("{00:N}元", Player.PlayerMoney);
            Vendor.GetWithdrawConfig(OnWithDrawConfig);
            Vendor.ShowInterstitial("Common", null);
        }
        void OnWithDrawConfig(WithdrawConfig config)
        {
            // index counts rows across both sources, so the locally built lucky rows come first
            // and the config rows follow in the same pool.
            int index = 0;
            _config = config;
            // All pooled rows are hidden first; CreateItem shows only as many as there are
            // entries.
            foreach (var item in _withdrawItems)
            {
                item.Active = false;
            }
            var rewardConfigs = Vendor.GetLuckyWithdrawList();
            if (rewardConfigs != null)
            {
                for (int i = 0; i < rewardConfigs.Length; i++)
                {
                    WithdrawItem withdrawItem = new WithdrawItem();
                    // Lucky rows get ids counting up from 1000, so the third one gets 1002.
                    withdrawItem.id = 1000 + i;
                    withdrawItem.type = 1001;
                    withdrawItem.balance = rewardConfigs[i].rewardValue;
                    withdrawItem.residue = -1;
                    withdrawItem.tipBar1 = "<color=red>余额</color>满足即可提现";
                    withdrawItem.totalDdays = 0;
                    withdrawItem.totalLevel = 0;
                    withdrawItem.expireTime = rewardConfigs[i].expireTimeStamp;
                    CreateItem(withdrawItem, ref index);
                }
            }

            foreach (var item in _config.withdrawConfigs)
            {
                CreateItem(item, ref index);
            }
        }
        void CreateItem(WithdrawItem item, ref int index)
        {
            UIWithdrawItem ui;
            // When the pool has no row at this position, a new one is cloned and added; otherwise
            // the existing row is reused and shown again.
            if (index >= _withdrawItems.Count)
            {
                var obj = ResMan.Clone("uipanel/uiwithdrawmoney/withdrawItem", "Item_" + item.id.ToString(), _Content);
                ui = obj.GetComponent<UIWithdrawItem>();
                _withdrawItems.Add(ui);
             }
            else
            {
                ui = _withdrawItems[index];
                ui.Active = true;
            }
            index++;
            // The reward handler and Init run for new and reused rows alike; Init receives login
            // days, day count and level in that order.
            ui.OnRewardEvent = OnRewardEvent;
            ui.Init(item, new int[] { _config.daysLogin, _config.dayCount, _config.level });
        }
        void OnRecordEvent()
        {
            UIMan.Push<UIMoneyRecord>(false);
        }
        void OnClickHelp()
        {
            UIMan.Push<UIRules>(false, UIRulesType.ActivityRules, RemoteConfig.ActivityRules);
        }
        void OnClickDetails()
        {
            UIMan.Push<UIRules>(false, UIRulesType.CashoutInstructions, _config.GetTipBar());
        }
        void OnRewardEvent(WithdrawItem item)
        {
            // On success this opens the success panel, updates the player's money and shows a
            // toast; the refresh flag is checked separately, so a failed result can still reload
            // the list through OnWithDrawConfig.
            GameSystem._Vendor.GetWithdraw(item.id, (withdrawresult) =>
            {
                if (withdrawresult.Success)
                {
                    UIMan.Push<UIMoneySuccess>(false);
                    Player.UpdateUserMoney();
                    XSingleton<GameController>.GetInstance.ShowPromptToast("您已成功提现!");
                }
                if (withdrawresult.refresh)
                {
                    Vendor.GetWithdrawConfig(OnWithDrawConfig);
                }
            });
        }
        #region override
        public override void OnExit()
        {
        }
        public override void OnInit()
        {
            base.OnInit();
        }
        public override void OnPause()
        {
            // Escape handling is dropped while paused and restored on resume.
            EventMan.RemoveListener<EscapeEventArgs>(OnEscape);
        }
        public override void OnResume()
        {
            EventMan.AddListener<EscapeEventArgs>(OnEscape);
        }
        public override void OnClose()
        {
            // Closing also reports a withdraw page event through GameSystem._Vendor.
            base.OnClose();
            GameSystem._Vendor.OnWithdrawPageEvent(2);
        }
        #endregion
    }
#endregion
}
