/*
 * Holds the player's progress, currency, items and settings in one lazily created, process-wide
 * instance. InitData either replaces that instance with the copy read from the local save file, or
 * resets every field to its default and writes the result back. SaveDataToLocal hands the instance
 * to StorageTool, which writes it asynchronously. Because loading swaps g_Instance for a new
 * object, references taken from GetInstance before InitData(true) still point at the old data.
 */
using System.Collections.Generic;
using Game;
using UnityEngine;

namespace Framework
{
    /// <summary>
    /// The attribute lets BinaryFormatter write this object's fields, including the fruit chain and
    /// the lists, into the save file.
    /// </summary>
    [System.Serializable]
    public class PlayerData : IData
    {
        /// <summary>
        /// Static, so it is not part of the saved data; InitData and SaveDataToLocal work on this
        /// field rather than on the instance they are called on.
        /// </summary>
        private static PlayerData g_Instance;
        /// <summary>
        /// 玩家当前拥有的现金
        /// </summary>
        private float _playerMoney;
        /// <summary>
        /// 分数
        /// </summary>
        private int _score;
        /// <summary>
        /// 最高分
        /// </summary>
        private int _historyScore;
        /// <summary>
        /// 西瓜数
        /// </summary>
        private int _watermelonNum;
        /// <summary>
        /// 上次常驻奖励领取时间
        /// </summary>
        private long _regularTime;
        /// <summary>
        /// 签到次数
        /// </summary>
        private int _loginTime;

        /// <summary>
        /// These starting values match the reset in InitData(false), so a new instance and a reset
        /// one begin alike.
        /// </summary>
        private bool _isGuide = true;
        private int _level = 1;
        private bool _isOpenSound = true;
        private bool _isOpenMusic = true;
        private float _balance = 0;

        private int _targetFruit = 0;
        private int _hammerNum = 0;
        private int _bombNum = 0;
        private bool _isBusiOpen = true;
        private int _withdrawalGuideNum = 3;
        private bool _isWithdrawItemGuide = true;
        private bool _isWithdrawalBtnGuide = true;
        /// <summary>
        /// Saved together with its nodes, but each node's fruit data and transform are not
        /// serialized and are null after a load.
        /// </summary>
        private LinkedList _fruitList = new LinkedList();
        private List<UserActionVO> _userActions = new List<UserActionVO>(6);
        private List<int> _claimedTasks = new List<int>(10);


        /// <summary>
        /// Creates the instance on the first call with no locking; InitData reads g_Instance
        /// directly, so this must have run before it.
        /// </summary>
        public static PlayerData GetInstance()
        {
            if (g_Instance == null)
            {
                g_Instance = new PlayerData();
            }

            return g_Instance;
        }


        public int Score
        {
            get => _score;
            set => _score = value;
        }

        public int HistoryScore
        {
            get => _historyScore;
            set => _historyScore = value;
        }

        public int WatermelonNum
        {
            get => _watermelonNum;
            set => _watermelonNum = value;
        }

        public bool IsGuide
        {
            get => _isGuide;
            set => _isGuide = value;
        }

        public long RegularTime
        {
            get => _regularTime;
            set => _regularTime = value;
        }

        public int LoginTime
        {
            get => _loginTime;
            set => _loginTime = value;
        }

        public float PlayerMoney
        {
            get => _playerMoney;
            set => _playerMoney = value;
        }

        public int Level
        {
            get => _level;
            set => _level = value;
        }

        public bool IsOpenSound
        {
            get => _isOpenSound;
            set => _isOpenSound = value;
        }

        public bool IsOpenMusic
        {
            get => _isOpenMusic;
            set => _isOpenMusic = value;
        }

        public int TargetFruit
        {
            get => _targetFruit;
            set => _targetFruit = value;
        }

        public int HammerNum
        {
            get => _hammerNum;
            set => _hammerNum = value;
        }

        public int BombNum
        {
            get => _bombNum;
            set => _bombNum = value;
        }

        public bool IsBusiOpen
        {
            get => _isBusiOpen;
            set => _isBusiOpen = value;
        }

        public int WithdrawalGuideNum
        {
            get => _withdrawalGuideNum;
            set => _withdrawalGuideNum = value;
        }

        public bool IsWithdrawalItemGuide
        {
            get => _isWithdrawItemGuide;
            set => _isWithdrawItemGuide = value;
        }

        public bool IsWithdrawalBtnGuide
        {
            get => _isWithdrawalBtnGuide;
            set => _isWithdrawalBtnGuide = value;
        }

        public List<UserActionVO> UserActions
        {
            get => _userActions;
            set => _userActions = value;
        }

        public LinkedList FruitList
        {
            get => _fruitList;
            set => _fruitList = value;
        }


        public List<int> ClaimedTasks
        {
            get => _claimedTasks;
            set
            {
                _claimedTasks = value;
            }
        }

        /// <summary>
        /// With true and a save file present, g_Instance is replaced and the method returns; with
        /// true and no file, nothing changes; with false, every field is reset and saved.
        /// </summary>
        public void InitData(bool isUserData)
        {
            //true表示有数据 false表示无数据
            if (isUserData)
            {
                // The file name comes from the instance's ToString, the same text StorageTool uses
                // when it saves and loads.
                if (StorageTool.FileExists(g_Instance.ToString()))
                {
                    // Passed by ref so the deserialized object takes g_Instance's place instead of
                    // being copied into the existing one.
                    StorageTool.LoadClassFromLocal<PlayerData>(ref g_Instance);
                    return;
                }
            }
            else
            {
                g_Instance._score = 0;
                g_Instance._historyScore = 0;
                g_Instance._watermelonNum = 0;
                g_Instance._isGuide = true;
                g_Instance._regularTime = 0;
                g_Instance._loginTime = 0;
                g_Instance._playerMoney = 0;
                g_Instance._balance = 0;
                g_Instance._level = 1;
                g_Instance._userActions = new List<UserActionVO>(5);
                g_Instance._isOpenSound = true;
                g_Instance._isOpenMusic = true;
                g_Instance._targetFruit = 0;
                g_Instance._bombNum = 0;
                g_Instance._hammerNum = 0;
                g_Instance._isBusiOpen = true;
                g_Instance._withdrawalGuideNum = 3;
                g_Instance._isWithdrawItemGuide = true;
                g_Instance._fruitList = new LinkedList();
                g_Instance._isWithdrawalBtnGuide = true;
                g_Instance._claimedTasks = new List<int>(10);
                // The reset state is written at once so that a later InitData(true) loads the
                // defaults rather than an older save.
                SaveDataToLocal();
            }
        }

        //将数据存到本地
        public void SaveDataToLocal()
        {
            // Returns before the file is written; StorageTool performs the write asynchronously.
            StorageTool.SaveClassToLocal<PlayerData>(g_Instance);
        }
    }
}
