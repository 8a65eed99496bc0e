/*
 * Receives red-packet configs and rewards through Vendor callbacks registered in InitBusiData.
 * Init registers the event listeners. Packets that need a panel are queued as RedEnvelopeData, and
 * OnUpdate opens one at a time. Other packet types claim their reward at once. Each reward is
 * routed by source type to panel pops, money popups, task counters and follow-up events.
 * RefreshCombo and RefreshTarget link merges to target packets through comboPopupNum and the
 * vendor.
 */
using Config;
using Framework;
using Framework.UI;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class RedEnvelopeManager : IClose, IUpdate
    {
        private int comboNum = 0;
        private int superNum = 0;
        /// <summary>
        /// IsComboPopup is true once this is 0 or less. RefreshCombo loads it from the vendor, and
        /// a combo or new reward that fires the target event sets it to 5.
        /// </summary>
        private int comboPopupNum = 0;
        /// <summary>
        /// First in, first out.
        /// </summary>
        private Queue<RedEnvelopeData> _queue = new Queue<RedEnvelopeData>();
        private RedEnvelopeData _envelopeData;
        /// <summary>
        /// OnUpdate opens no packet while this is false.
        /// </summary>
        private bool isFinishMoneyAnim = true;

        private int floatRewardId = 0;
        /// <summary>
        /// Set to true only when ComboPopupMoney showed the withdrawal popup, which tells
        /// GetRedPacketReward to skip the ordinary popup.
        /// </summary>
        private bool isOpenComboPopup = true;    //是否开启合成提示


        private int MergeBonusNumber {
            get { return RemoteConfig.GetInstance.GetInt("merge_bonus_number"); }
        }

        private int LuckyBonusNumber {
            get { return RemoteConfig.GetInstance.GetInt("lucky_bonus_number"); }
        }

        public bool IsComboPopup {
            get { return comboPopupNum <= 0; }
        }

        public bool IsTargetPopup { get; set; }

        public bool IsComboReceive { get; set; }

        public int FloatRewardId {
            get { return floatRewardId; }
            set { floatRewardId = value; }
        }


        private bool IsBusiOpen {
            get { return GameSystem._PlayerManager.IsBusiOpen; }
        }

        public bool IsFinishMoneyAnim {
            get { return isFinishMoneyAnim; }
            set { isFinishMoneyAnim = value; }
        }
  
        public void Init() {
            GameSystem._eventManager.AddListener<RedEnvelopeComboEventArgs>(RefreshCombo);
            GameSystem._eventManager.AddListener<RedEnvelopeTargetEventArgs>(RefreshTarget);
            GameSystem._eventManager.AddListener<RedEnvelopeSuperEventArgs>(RefreshSuper);
        }

        public void InitBusiData() {
            GameSystem._Vendor.SetGetRedpacketConfigHandle(GetRedpacketConfig);
            GameSystem._Vendor.SetGetRedPacketRewardHandle(GetRedPacketReward);
        }

        private void GetRedpacketConfig(RedPacketConfig config) {
            Debugger.Log("返回红包数据" + config.ToString());
            RedEnvelopeData data = new RedEnvelopeData();
            data.Config = config;

            // Packets without a panel are claimed directly with true as the second argument. A
            // combine packet without showRedUI is also claimed directly, behind a loading effect
            // that GetRedPacketReward hides.
            switch (Vendor.Instance.GetSourceType(config.realSource)) {
                case RedPacketType.Combine:
                    if (config.showRedUI) {
                        data.Type = RedEnvelopeType.ComboType;
                        _queue.Enqueue(data);
                    } else {
                        XSingleton<GameController>.GetInstance.ShowFXLoading(LoadingType.LoadingType2);
                        Vendor.Instance.GetRedPacketReward(config.configId);
                    }

                    break;
                case RedPacketType.Lucky:
                    data.Type = RedEnvelopeType.SuperType;
                    _queue.Enqueue(data);
                    break;
                case RedPacketType.Target:
                    // A target packet is queued only once the vendor's total packet count is at
                    // least 2; otherwise it is dropped.
                    if (Vendor.TotalRedpacketCount >= 2) {
                        data.Type = RedEnvelopeType.TargetType;
                        _queue.Enqueue(data);
                    }
                    break;
                case RedPacketType.Float: //浮窗红包通过回调实现
                    GameSystem._Vendor.GetRedPacketReward(config.configId, true);
                    break;
                case RedPacketType.CD:
                    GameSystem._Vendor.GetRedPacketReward(config.configId, true);
                    break;
                case RedPacketType.Crab:
                    GameSystem._Vendor.GetRedPacketReward(config.configId, true);
                    break;
                case RedPacketType.New:
                    data.Type = RedEnvelopeType.NewType;
                    _queue.Enqueue(data);
                    break;
            }
        }

        private void GetRedPacketReward(RedPacketRewardData data) {
            // Hidden for every source type, so the loading started for a direct combine claim
            // always closes here.
            XSingleton<GameController>.GetInstance.HideFXLoading();

            switch (Vendor.Instance.GetSourceType(data.realSource)) {
                case RedPacketType.Combine:
                case RedPacketType.New:
                    // Fires the target event, whose RefreshTarget handler asks the vendor for a
                    // target packet, then restarts the countdown at 5.
                    if (IsComboPopup && IsTargetPopup) {
                        GameSystem._eventManager.Trigger<RedEnvelopeTargetEventArgs>(this);
                        comboPopupNum = 5;
                    }

                    GameSystem._uiManager.Pop("UIComboMoney");
                    GameSystem._uiManager.Pop("UILuckyMoney");
                    if (data.Success) {
                        if (IsComboReceive) {
                            // New packets skip the withdrawal popup and go straight to the common
                            // popup.
                            if(Vendor.Instance.GetSourceType(data.realSource) == RedPacketType.Combine) {
                                ComboPopupMoney(PopupMoneyType.RedEnvelopReceive, (float)data.amount);
                                if (isOpenComboPopup) {
                                    return;
                                }
                            }
                            XSingleton<GameController>.GetInstance.ShowPopupMoney(PopupMoneyType.Common, (float)data.amount);
                            // In the combine and new branch, only received packets count as
                            // WatchRV.
                            GameSystem._PlayerManager.AddActionNumber(TaskTag.WatchRV, 1);
                        } else {
                            if (Vendor.Instance.GetSourceType(data.realSource) == RedPacketType.Combine) {
                                ComboPopupMoney(PopupMoneyType.RedEnvelop, (float)data.amount);
                                if (isOpenComboPopup) {
                                    return;
                                }
                            }
                            XSingleton<GameController>.GetInstance.ShowPopupMoney(PopupMoneyType.Ordinary, (float)data.amount);
                        }
                    } else {
                        XSingleton<GameController>.GetInstance.ShowPromptToast(data.msg);
                    }
                    break;
                case RedPacketType.Target:
                case RedPacketType.Lucky:
                    GameSystem._uiManager.Pop(true);
                    if (data.Success) {
                        XSingleton<GameController>.GetInstance.ShowPopupMoney(PopupMoneyType.Common, (float)data.amount);
                        GameSystem._PlayerManager.AddActionNumber(TaskTag.WatchRV, 1);
                    } else {
                        XSingleton<GameController>.GetInstance.ShowPromptToast(data.msg);
                    }
                    break;
                case RedPacketType.Float:
                    if (data.Success) {
                        GameSystem._eventManager.Trigger<FloatRewardEventArgs>(this);
                        XSingleton<GameController>.GetInstance.ShowPopupMoney(PopupMoneyType.Common, (float)data.amount);
                        GameSystem._PlayerManager.AddActionNumber(TaskTag.WatchRV, 1);
                    } else {
                        XSingleton<GameController>.GetInstance.ShowPromptToast(data.msg);
                    }
                    break;
                case RedPacketType.CD:
                    if (data.Success) {
                        // Schedules the next CD packet: a timestamp of 1000 and a CDRewardCD of
                        // 300 give 1300, in GetTimeStamp's units. It counts for both RedPacket and
                        // WatchRV.
                        GameSystem._PlayerManager.RegularTime = GameSystem._TimeManager.GetTimeStamp() + GameSystem._Vendor.CDRewardCD;
                        GameSystem._eventManager.Trigger<CDRewardEventArgs>(this);
                        GameSystem._PlayerManager.AddActionNumber(TaskTag.RedPacket, 1);
                        GameSystem._PlayerManager.AddActionNumber(TaskTag.WatchRV, 1);
                        XSingleton<GameController>.GetInstance.ShowPopupMoney(PopupMoneyType.Common, (float)data.amount);
                    } else {
                        XSingleton<GameController>.GetInstance.ShowPromptToast(data.msg);
                    }
                    break;
                case RedPacketType.Crab:
                    if (data.Success) {
                        GameSystem._eventManager.Trigger<CrabRewardEventArgs>(this);
                        XSingleton<GameController>.GetInstance.ShowPopupMoney(PopupMoneyType.Common, (float)data.amount);
                        GameSystem._PlayerManager.AddActionNumber(TaskTag.WatchRV, 1);
                    } else {
                        XSingleton<GameController>.GetInstance.ShowPromptToast(data.msg);
                    }
                    break;
            }              
        }

        private void RefreshCombo(object obj, IEventArgs args) {
            if (XSingleton<GameController>.GetInstance.IsGuide || !IsBusiOpen) {
                return;
            }

            // The vendor's return value becomes the number checked by IsComboPopup.
            comboPopupNum = GameSystem._Vendor.ReportSynthetic();
        }

        /// <summary>
        /// Shows the guide popup only while guide uses remain and the total packet count is below
        /// FirstWithdraw. The extra argument is the remaining count, so FirstWithdraw 5 and total 3
        /// pass 2. It spends one guide use and reports whether the packet came with ads or without.
        /// </summary>
        private void ComboPopupMoney(PopupMoneyType type, float amount) {
            isOpenComboPopup = false;
            if (GameSystem._PlayerManager.IsWithdrawalGuide) {
                if (Vendor.TotalRedpacketCount < Vendor.FirstWithdraw) {
                    XSingleton<GameController>.GetInstance.ShowPopupMoney(type, amount, Vendor.FirstWithdraw - Vendor.TotalRedpacketCount);
                    isOpenComboPopup = true;
                    GameSystem._PlayerManager.IsWithdrawalGuide = false;
                    if(type == PopupMoneyType.RedEnvelop) {
                        GameSystem._Vendor.OnRedpacketGetNoadsEvent();
                    } else if (type == PopupMoneyType.RedEnvelopReceive) {
                        GameSystem._Vendor.OnRedpacketGetAdsEvent();
                    }
                }
            }
        }
        private void RefreshTarget(object obj, IEventArgs args) {
            if (XSingleton<GameController>.GetInstance.IsGuide || !IsBusiOpen) {
                return;
            }
            GameSystem._Vendor.GetRedPacketConfig(RedPacketType.Target);
        }

        private void RefreshSuper(object obj, IEventArgs args) {
            if (XSingleton<GameController>.GetInstance.IsGuide || !IsBusiOpen) {
                return;
            }
        }

        /// <summary>
        /// 表示动画播放结束打开红包界面
        /// </summary>
        private void OpenUI() {
            // Only the combo panel is pushed with true; the other types pass false.
            switch (_envelopeData.Type) {
                case RedEnvelopeType.ComboType:
                    GameSystem._uiManager.Push<UIComboMoney>(true, _envelopeData);
                    break;
                case RedEnvelopeType.TargetType:
                    GameSystem._uiManager.Push<UITargetMoney>(false, _envelopeData);
                    break;
                case RedEnvelopeType.SuperType:
                    GameSystem._uiManager.Push<UISuperMoney>(false, _envelopeData);
                    break;
                case RedEnvelopeType.NewType:
                    GameSystem._uiManager.Push<UILuckyMoney>(false, _envelopeData);
                    break;
            }
        }

        public override void OnClose() {
            
        }

        public void OnUpdate(float deltaTime) {
            // Every check runs before Dequeue, so a blocked packet stays at the head of the queue
            // for a later frame.
            if (!XSingleton<GameController>.GetInstance.IsTouch) {
                return;
            }
            // The current packet blocks the queue while its State is Open.
            if (_envelopeData != null && _envelopeData.IsOpen) {
                return;
            }
            if (_queue.Count <= 0) {
                return;
            }
            // 道具界面是否打开
            if (GameSystem._PropsUseManager.IsOpenPanel) {
                return;
            }
            if (!isFinishMoneyAnim) {
                return;
            }
            // At most one packet opens per frame, replacing the previous _envelopeData.
            _envelopeData = _queue.Dequeue();
            OpenUI();
        }
    }
}
