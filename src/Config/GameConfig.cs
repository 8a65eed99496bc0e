/*
 * Holds game tuning values edited in the inspector, plus the per-level table used to find how much
 * bonus a level needs. GetUserLevelNeedBonus searches LevelConfigs, which always returns the
 * static DefaultUserLevelConfigs array, so level thresholds come from code and not from the
 * serialized asset.
 */
using Framework;
using Game;
using System;
using System.Linq;
using UnityEngine;

namespace Config
{
    [Serializable]
    public class GameConfig : XSingletonSO<GameConfig>
    {
        [Header("水果移动速度")]
        public float MoveSpeed;

        [Header("角速度")]
        public float AngleSpeed;

        [Header("合成时的角速度")]
        public float MergeSpeed;

        [Header("水果缩放比例")]
        public float FruitItemScale;

        [Header("失败判定条件")]
        public float FaileAngle;

        [Header("失败提示条件")]
        public float FailePromptAngle;

        [Header("失败提示间隔次数")]
        public int PromptIntervalNum;

        [Header("目标水果ID")]
        public TargetData TargetDatas;

        [Header("任务配置")]
        [Tooltip("任务类型: 1西瓜 2转盘 3定时红包 4道具 5视频 6 转盘\n奖励类型: 1魔法棒 2锤子")]
        public TaskConfig TaskConfig;

        /// <summary>
        /// Unity does not serialize static fields, so this table cannot be changed in the
        /// inspector; any edit belongs in DefaultUserLevelConfigs.
        /// </summary>
        public UserLevelConfig[] LevelConfigs { get { return DefaultUserLevelConfigs; } }

        public int GetUserLevelNeedBonus(int level)
        {
            // LastOrDefault takes the last row with a matching id, so if an id were listed twice
            // the later row would win; e.g. level 5 gives 55 and level 24 gives 1220.
            UserLevelConfig _config = LevelConfigs.LastOrDefault(c => c.id == level);
            // Levels with no row, such as 0 or 31, skip this branch and get 1000000, the same
            // value as level 30.
            if (_config != null)
            {
                return _config.value;
            }
            //  最高级返回100W
            return 1000000;
        }

        /// <summary>
        /// These initializer values are only defaults; a serialized asset's list replaces them when
        /// it loads.
        /// </summary>
        [Header("弹幕内容")]
        public string[] Barrages = { "佳*慧-300", "李*-0.3", "郭*林-0.3", "林*佳-500", "刘*闻-300", "甲*-0.3", "*a-500", "莫*-0.3", "乃*期-0.3", "何*-300", "王**-0.3", "由*-200", "聂*-500" };

        /// <summary>
        /// Ids run from 1 to 30 in order and values never decrease, so a higher level never needs
        /// less than a lower one.
        /// </summary>
        public static UserLevelConfig[] DefaultUserLevelConfigs = new UserLevelConfig[]
        {
            new UserLevelConfig(){ id=1, value=10 } ,
            new UserLevelConfig(){ id=2, value=20 } ,
            new UserLevelConfig(){ id=3, value=30 } ,
            new UserLevelConfig(){ id=4, value=40 } ,
            new UserLevelConfig(){ id=5, value=55 } ,
            new UserLevelConfig(){ id=6, value=70 } ,
            new UserLevelConfig(){ id=7, value=85 } ,
            new UserLevelConfig(){ id=8, value=105 } ,
            new UserLevelConfig(){ id=9, value=125 } ,
            new UserLevelConfig(){ id=10, value=145 } ,
            new UserLevelConfig(){ id=11, value=170 } ,
            new UserLevelConfig(){ id=12, value=195 } ,
            new UserLevelConfig(){ id=13, value=220 } ,
            new UserLevelConfig(){ id=14, value=250 } ,
            new UserLevelConfig(){ id=15, value=280 } ,
            new UserLevelConfig(){ id=16, value=310 } ,
            new UserLevelConfig(){ id=17, value=345 } ,
            new UserLevelConfig(){ id=18, value=400 } ,
            new UserLevelConfig(){ id=19, value=460 } ,
            new UserLevelConfig(){ id=20, value=540 } ,
            new UserLevelConfig(){ id=21, value=620 } ,
            new UserLevelConfig(){ id=22, value=720 } ,
            new UserLevelConfig(){ id=23, value=920 } ,
            new UserLevelConfig(){ id=24, value=1220 } ,
            new UserLevelConfig(){ id=25, value=1620 } ,
            new UserLevelConfig(){ id=26, value=2120 } ,
            new UserLevelConfig(){ id=27, value=2720 } ,
            new UserLevelConfig(){ id=28, value=3520 } ,
            new UserLevelConfig(){ id=29, value=5420 } ,
            new UserLevelConfig(){ id=30, value=1000000 },
        };
    }
}
