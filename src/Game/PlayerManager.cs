/*
 * Keeps the player's saved values in its own fields. InitData copies them from PlayerData, and
 * Save copies them back. InitBusiData must run after InitData: it compares the loaded login day to
 * decide on the daily bomb, hammer and counter reset, and it replaces money and the business flag
 * with the vendor's values. Money, score, watermelon and item changes raise EventManager events
 * for the UI. Task progress is kept as one UserActionVO per tag, found or created on demand and
 * reported to the vendor.
 */
using Config;
using Framework;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    /// <summary>
    /// Holds the player's saved progress in memory. Fields are loaded from PlayerData in InitData
    /// and written back only by Save, which runs on focus loss.
    /// </summary>
    public class PlayerManager : IClose, IApplicationFocus
    {
        private float _playerMoney = 0;
        /// <summary>
        /// The amount held before the latest GetUserMoney call, used as the starting point of the
        /// UpdateUserMoney event.
        /// </summary>
        private float _lastPlayerMoney = 0;

        private int _score = 0;
        private int _historyScore = 0;

        private int _watermelonNum = 0;

        private bool _isGuide = true;
        private long _regularTime = 0;
        private int _loginTime = 0;

        private List<UserActionVO> _userActions;
        private List<int> _claimedTasks;

        private int _level = 0;

        private bool _isOpenSound;
        private bool _isOpenMusic;

        private LinkedList _fruitList;
        private int _targetFruit = 0;

        private int _hammerNum = 0;
        private int _bombNum = 0;
        private bool _isBusiOpen;
        private int _withdrawalGuideNum = 0;
        private bool _isWithdrawalItemGuide;
        private bool _isWithdrawalBtnGuide;

        /// <summary>
        /// Resolved on every access, so the PlayerData singleton is never cached here.
        /// </summary>
        private PlayerData Player { 
            get { return PlayerData.GetInstance(); }
        }

        private EventManager EventMan => GameSystem._eventManager;
        private Vendor _Vendor => GameSystem._Vendor;

        public void InitData(bool isUserData) {
            // PlayerData loads first, so every field copied below reflects the data chosen by
            // isUserData.
            Player.InitData(isUserData);
            _playerMoney = Player.PlayerMoney;
            _score = Player.Score;
            _historyScore = Player.HistoryScore;
            _watermelonNum = Player.WatermelonNum;
            _isGuide = Player.IsGuide;
            _regularTime = Player.RegularTime;
            _userActions = Player.UserActions;
            _level = Player.Level;
            _isOpenSound = Player.IsOpenSound;
            _isOpenMusic = Player.IsOpenMusic;
            _fruitList = Player.FruitList;
            _targetFruit = Player.TargetFruit;
            _bombNum = Player.BombNum;
            _hammerNum = Player.HammerNum;
            _isBusiOpen = Player.IsBusiOpen;
            _loginTime = Player.LoginTime;
            _withdrawalGuideNum = Player.WithdrawalGuideNum;
            _isWithdrawalItemGuide = Player.IsWithdrawalItemGuide;
            _isWithdrawalBtnGuide = Player.IsWithdrawalBtnGuide;
            _claimedTasks = Player.ClaimedTasks;
        }

        public void InitBusiData() {
            // The vendor answers through GetUserMoney, which records the old amount but raises no
            // event; UpdateUserMoney must be called to show the change.
            _Vendor.GetUserMoney(GetUserMoney);
            // The vendor's business flag overrides the one loaded from PlayerData.
            _isBusiOpen = _Vendor.IsBusinessOpen;

            // LoginTime holds the server's date as year * 1000 + day-of-year, not a timestamp. A
            // later day grants one bomb and one hammer, and zeroes the daily task counters.
            var date = _Vendor.ServerTimeDate;
            var today = date.Year * 1000 + date.DayOfYear;
            // The encoding still orders correctly across a year end: year 1 day 365 gives 1365,
            // which is less than year 2 day 1, which gives 2001.
            if (_loginTime < today) {
                _bombNum++;
                _hammerNum++;
                ClearDailyActionNumbers();
            }
            // Written even when the day is unchanged, so a second start on the same day grants
            // nothing.
            _loginTime = today;
            _Vendor.SetToastCallback(OnToastEvent);

            // With the vendor's withdraw hint off, the guide counter and both guide flags are
            // cleared, so IsWithdrawalGuide reads false.
            if (!_Vendor.GetWithdrawHintEnabled()) {
                _withdrawalGuideNum = 0;
                _isWithdrawalItemGuide = false;
                _isWithdrawalBtnGuide = false;
            }
        }

        public float PlayerMoney {
            get { return _playerMoney; }
        }

        /// <summary>
        /// Example: with 10 held, a call with 25 leaves last 10 and current 25, and UpdateUserMoney
        /// then sends 10 to 25. A second call before UpdateUserMoney replaces the 10.
        /// </summary>
        public void GetUserMoney(float value) {
            _lastPlayerMoney = _playerMoney;
            _playerMoney = value;
        }
        public void UpdateUserMoney() {
            EventMan.Trigger(this, new MoneyEventArgs() { Money = _lastPlayerMoney, TargetMoney = _playerMoney });
        }

        /// <summary>
        /// The event fires before the field changes, so a handler reading PlayerMoney still sees
        /// the old amount. With 10 held, AddMoney(5) sends Money 10 and TargetMoney 15.
        /// </summary>
        public void AddMoney(int value) {
            EventMan.Trigger(this, new MoneyEventArgs() { Money = _playerMoney, TargetMoney = _playerMoney + value});
            _playerMoney += value;
        }
        public void SubMoney(int value) {
            EventMan.Trigger(this, new MoneyEventArgs() { Money = _playerMoney, TargetMoney = _playerMoney - value});
            _playerMoney -= value;
        }

        public int Score {
            get { return _score; }
            set { _score = value; }
        }

        /// <summary>
        /// As with money, the event carries old and target score and fires before _score changes.
        /// </summary>
        public void AddScore(int value) {
            EventMan.Trigger(this, new ScoreEventArgs() { Score = _score, TargetScore = _score + value});
            _score += value;
        }
        public void SubScore(int value) {
            EventMan.Trigger(this, new ScoreEventArgs() { Score = _score, TargetScore = _score - value});
            _score -= value;
        }
        /// <summary>
        /// The event fires after the reset, so both values in it are 0.
        /// </summary>
        public void ClearScore() {
            _score = 0;
            EventMan.Trigger(this, new ScoreEventArgs() { Score = _score, TargetScore = _score});
        }

        public int HistoryScore {
            get { return _historyScore; }
            // Keeps the higher value: with 120 stored, setting 80 leaves 120, while setting 150
            // stores 150.
            set { _historyScore = Mathf.Max(_historyScore, value); }
        }

        public int WatermelonNum {
            get { return _watermelonNum; }
        }

        public void AddWatermelonNum(int num) {
            _watermelonNum += num;
            // The event carries no count, so listeners read WatermelonNum, which already holds the
            // new total.
            EventMan.Trigger<WatermelonEventArgs>(this);
        }
        public void ClearWatermelonNum() {
            // Unlike AddWatermelonNum, this raises no event.
            _watermelonNum = 0;
        }

        public bool IsGuide { 
            get { return _isGuide; } 
            set { _isGuide = value; } 
        }

        public long RegularTime { 
            get { return _regularTime; } 
            set { _regularTime = value; } 
        }

        public int LoginTime {
            get { return _loginTime; }
            set { _loginTime = value; }
        }

        /// <summary>
        /// Creates the list and a zeroed entry on demand, so even a read adds an entry for a new
        /// tag. Because Find runs first, each tag has at most one entry.
        /// </summary>
        private UserActionVO GetUserActionVO(TaskTag type) {
            if (_userActions == null) {
                _userActions = new List<UserActionVO>();
            }

            UserActionVO taskVO = _userActions.Find(p => p.taskTag == type);
            if (taskVO == null) {
                taskVO = new UserActionVO(type, 0, 0);
                _userActions.Add(taskVO);
            }
            return taskVO;
        }

        /// <summary>
        /// num is the daily count, which ClearDailyActionNumbers zeroes; totalNum is the lifetime
        /// count read by GetAchievementNumber.
        /// </summary>
        private void AddUserActionNumber(TaskTag type, int value = 1) {
            UserActionVO taskVO = GetUserActionVO(type);
            taskVO.num += value;
            taskVO.totalNum += value;
        }

        private void GetUserActionNumber(TaskTag type, out int num, out int totalNum) {
            UserActionVO taskVO = GetUserActionVO(type);
            num = taskVO.num;
            totalNum = taskVO.totalNum;
        }

        /// <summary>
        /// Resets only the daily counts and the daily tasks' claims; lifetime totals and achievements
        /// are kept. This reaches storage on the next Save.
        /// </summary>
        public void ClearDailyActionNumbers() {
            if (_userActions == null) {
                _userActions = new List<UserActionVO>();
            }

            foreach (var item in _userActions) {
                item.num = 0;
            }
            foreach (var task in GameSystem.TaskManager.Config.dailyTasks) {
                GameSystem.TaskManager.SetTaskClaimed(task.taskId, false);
            }
        }

        public int GetDailyTaskNumber(TaskTag type) {
            GetUserActionNumber(type, out int num, out int totalNum);
            return num;
        }

        public int GetAchievementNumber(TaskTag type) {
            GetUserActionNumber(type, out int num, out int totalNum);
            return totalNum;
        }

        /// <summary>
        /// The local count always rises. Only Melon, LuckyDraw, RedPacket, UseItem and WatchRV are
        /// also reported to the vendor, each as both task and achievement; any other tag stays
        /// local.
        /// </summary>
        public void AddActionNumber(TaskTag type, int value = 1) {
            AddUserActionNumber(type, value);
            switch (type) {
                case TaskTag.Melon:
                    _Vendor.ReportTask(TaskTag.Melon);
                    _Vendor.ReportAchievement(TaskTag.Melon);
                    break;
                case TaskTag.LuckyDraw:
                    _Vendor.ReportTask(TaskTag.LuckyDraw);
                    _Vendor.ReportAchievement(TaskTag.LuckyDraw);
                    break;
                case TaskTag.RedPacket:
                    _Vendor.ReportTask(TaskTag.RedPacket);
                    _Vendor.ReportAchievement(TaskTag.RedPacket);
                    break;
                case TaskTag.UseItem:
                    _Vendor.ReportTask(TaskTag.UseItem);
                    _Vendor.ReportAchievement(TaskTag.UseItem);
                    break;
                case TaskTag.WatchRV:
                    _Vendor.ReportTask(TaskTag.WatchRV);
                    _Vendor.ReportAchievement(TaskTag.WatchRV);
                    break;
            };
        }

        public bool GetLocalTaskClaimed(int id) {
            if (_claimedTasks == null) {
                // Created on first use, so a missing saved list reads as nothing claimed.
                _claimedTasks = new List<int>(10);
            }
            return _claimedTasks.Contains(id);
        }

        /// <summary>
        /// Returns true only when the list changed; adding an id already present or removing an
        /// absent one returns false.
        /// </summary>
        public bool SetLocalTaskClaimed(int id, bool claimed = true) {
            if (claimed) {
                if (!_claimedTasks.Contains(id)) {
                    _claimedTasks.Add(id);
                    return true;
                }
            }
            else {
                if (_claimedTasks.Contains(id)) {
                    _claimedTasks.Remove(id);
                    return true;
                }
            }
            return false;
        }

        public int Level {
            get { return _level; }
            set { _level = value; }
        }

        public bool IsOpenSound {
            get { return _isOpenSound; }
            set { _isOpenSound = value; }
        }

        public bool IsOpenMusic {
            get { return _isOpenMusic; }
            set { _isOpenMusic = value; }
        }

        public LinkedList FruitList {
            get { return _fruitList; }
            set { _fruitList = value; }
        }

        public int TargetFruit {
            get { return _targetFruit; }
            set { _targetFruit = value; }
        }

        public int HammerNum {
            get { return _hammerNum; }
            set { _hammerNum = value; }
        }

        public void AddHammerNum(int num) {
            _hammerNum += num;
            // The item type is sent as an int so listeners refresh only the hammer counter;
            // SubHammerNum and the bomb methods follow the same pattern.
            EventMan.Trigger(this, new RefreshSkillNumEventArgs((int)ItemType.Hammer));
        }

        public void SubHammerNum(int num) {
            _hammerNum -= num;
            EventMan.Trigger(this, new RefreshSkillNumEventArgs((int)ItemType.Hammer));
        }

        public int BombNum {
            get { return _bombNum; }
            set { _bombNum = value; }
        }

        public void AddBombNum(int num) {
            _bombNum += num;
            EventMan.Trigger(this, new RefreshSkillNumEventArgs((int)ItemType.Bomb));
        }

        public void SubBombNum(int num) {
            _bombNum -= num;
            EventMan.Trigger(this, new RefreshSkillNumEventArgs((int)ItemType.Bomb));
        }

        public bool IsBusiOpen {
            get { return _isBusiOpen; }
            set { _isBusiOpen = value; }
        }

        private void OnToastEvent(string value) {
            // Toast text pushed by the vendor is shown through GameController's prompt toast.
            XSingleton<GameController>.GetInstance.ShowPromptToast(value);
        }

        /// <summary>
        /// 是否开启提现提示新手引导
        /// </summary>
        public bool IsWithdrawalGuide { 
            get { return _withdrawalGuideNum > 0; } 
            // Setting false spends one use of the counter, and setting true does nothing. With the
            // value 3 from Clear, the getter stays true until the third false.
            set { if (!value) { _withdrawalGuideNum--; } } 
        }

        public bool IsWithdrawalItemGuide { 
            get { return _isWithdrawalItemGuide; } 
            set { _isWithdrawalItemGuide = value; } 
        }

        public bool IsWithdrawalBtnGuide { 
            get { return _isWithdrawalBtnGuide; } 
            set { _isWithdrawalBtnGuide = value; } 
        }

        private void Save() {
            // Board state is pulled from GameController first, so the stored fruit list, target
            // and score match the live board; any value set through Score since the last save is
            // overwritten here.
            _fruitList = XSingleton<GameController>.GetInstance._linkedList;
            _targetFruit = XSingleton<GameController>.GetInstance.TargetFruit;
            _score = XSingleton<GameController>.GetInstance.ScoreNum;

            Player.IsGuide = _isGuide;
            Player.LoginTime = _loginTime;
            Player.RegularTime = _regularTime;
            Player.WatermelonNum = _watermelonNum;
            Player.HistoryScore = _historyScore;
            Player.Score = _score;
            Player.PlayerMoney = _playerMoney;
            Player.UserActions = _userActions;
            Player.Level = _level;
            Player.IsOpenSound = _isOpenSound;
            Player.IsOpenMusic = _isOpenMusic;
            Player.FruitList = _fruitList;
            Player.TargetFruit = _targetFruit;
            Player.BombNum = _bombNum;
            Player.HammerNum = _hammerNum;
            Player.IsBusiOpen = _isBusiOpen;
            Player.WithdrawalGuideNum = _withdrawalGuideNum;
            Player.IsWithdrawalItemGuide = _isWithdrawalItemGuide;
            Player.IsWithdrawalBtnGuide = _isWithdrawalBtnGuide;
            Player.ClaimedTasks = _claimedTasks;

            // Called only after all fields are copied, so the local write contains the whole
            // profile.
            Player.SaveDataToLocal();
        }

        /// <summary>
        /// Resets the fields to fresh-profile defaults: level 1, sound and music on, business open,
        /// and three withdrawal guide uses. PlayerData is untouched until the next Save.
        /// </summary>
        public void Clear() {
            _score = 0;
            _historyScore = 0;
            _isGuide = true;
            _regularTime = 0;
            _loginTime = 0;
            _playerMoney = 0;
            _level = 1;
            _userActions = new List<UserActionVO>(5);
            _isOpenSound = true;
            _isOpenMusic = true;
            _targetFruit = 0;
            _bombNum = 0; 
            _hammerNum = 0;
            _isBusiOpen = true;
            _withdrawalGuideNum = 3;
            _isWithdrawalItemGuide = true;
            _isWithdrawalBtnGuide = true;
            _fruitList = new LinkedList();
            _claimedTasks = new List<int>(10);
        }

        public override void OnClose() {
            
        }

        public void OnApplicationFocus(bool focus) {
            // Only losing focus saves; regaining it does nothing.
            if (!focus) {
                Save();
            }
        }
    }
}
