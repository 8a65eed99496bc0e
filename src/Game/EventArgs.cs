/*
 * Defines the payload classes passed through the event manager; each derives from the framework's
 * generic GameEventArgs base, and most carry no fields, so raising one signals only that the event
 * happened. The classes with fields carry data such as a fruit's ID, sort order, time and angle, a
 * combo count, score or money values, a draw result, a target fruit, or a skill ID. GameSystem
 * raises EscapeEventArgs through the same manager and listens there for SceneLoadedEventArgs.
 */
using System;
using Config;
using Framework;

namespace Game
{
    /// <summary>
    /// 水果出场
    /// </summary>
    public class FruitEventArgs : GameEventArgs<FruitEventArgs>
    {
        public int fruitID;

        /// <summary>
        /// Defaults to 2 when the raiser does not set it.
        /// </summary>
        public int SortOrder = 2;

        public float time;

        public float Angle;

        /// <summary>
        /// Lets the receiver hand an integer back to the raiser; it is null unless the raiser
        /// assigns it.
        /// </summary>
        public Action<int> callBack;
    } 
    /// <summary>
    /// Toast提示
    /// </summary>
    public class PromptPopupEventArgs : GameEventArgs<PromptPopupEventArgs>
    {
        public PopupType Type;

        public Action CallBack;
    }

    /// <summary>
    /// 点击抬起
    /// </summary>
    public class TouchUpEventArgs : GameEventArgs<TouchUpEventArgs>
    {
        public float Angle;
        
    }
    
    /// <summary>
    /// 点击按下
    /// </summary>
    public class TouchDownEventArgs : GameEventArgs<TouchUpEventArgs>
    {
    }


    /// <summary>
    /// 炸弹
    /// </summary>
    public class BombEventArgs : GameEventArgs<BombEventArgs>
    {
    }
    
    /// <summary>
    /// 砸水果
    /// </summary>
    public class HammerEventArgs : GameEventArgs<ScoreEventArgs>
    {
    }
    
    /// <summary>
    /// 获得红包
    /// </summary>
    public class FloatRewardEventArgs : GameEventArgs<FloatRewardEventArgs>
    {
    }
    
    /// <summary>
    /// 获得螃蟹
    /// </summary>
    public class CrabRewardEventArgs : GameEventArgs<CrabRewardEventArgs>
    {
    }
    
    /// <summary>
    /// 获得CD按钮显示
    /// </summary>
    public class CDRewardEventArgs : GameEventArgs<CDRewardEventArgs>
    {
    }
    
    /// <summary>
    /// 引导完成
    /// </summary>
    public class GuideFinishEventArgs : GameEventArgs<GuideFinishEventArgs>
    {
    }
    
    
    /// <summary>
    /// Raised by GameSystem.Update each time the Escape key goes down, with the GameSystem
    /// component as sender.
    /// </summary>
    public class EscapeEventArgs : GameEventArgs<EscapeEventArgs>
    {
    }
    
    /// <summary>
    /// 红包Combo奖励
    /// </summary>
    public class RedEnvelopeComboEventArgs : GameEventArgs<PromptPopupEventArgs>
    {
    }
    
    /// <summary>
    /// 红包超级大礼
    /// </summary>
    public class RedEnvelopeSuperEventArgs : GameEventArgs<PromptPopupEventArgs>
    {
    }
    
    /// <summary>
    /// 靶标命中
    /// </summary>
    public class RedEnvelopeTargetEventArgs : GameEventArgs<PromptPopupEventArgs>
    {
    }
    

    /// <summary>
    /// Combo
    /// </summary>
    public class ComboEventArgs : GameEventArgs<ComboEventArgs>
    {
        /// <summary>
        /// Carries the current combo count to listeners.
        /// </summary>
        public int comboNum;
    }

    /// <summary>
    /// 西瓜
    /// </summary>
    public class WatermelonEventArgs : GameEventArgs<TouchUpEventArgs>
    {
        public int number;
    }
    
    /// <summary>
    /// 显示分数
    /// </summary>
    public class ScoreEventArgs : GameEventArgs<ScoreEventArgs>
    {
        public int TargetScore;

        public int Score;
    }

    public class GetAwardEventArgs : GameEventArgs<GetAwardEventArgs>
    {
        /// <summary>
        /// Holds the draw result type from the Config namespace for listeners to read.
        /// </summary>
        public LuckydrawResult result;
    }

    /// <summary>
    /// 播放金币动画
    /// </summary>
    public class PlayMoneyEffectEventArgs : GameEventArgs<PlayMoneyEffectEventArgs>
    {

    }

    public class MoneyEventArgs : GameEventArgs<MoneyEventArgs>
    {
        /// <summary>
        /// 金额
        /// </summary>
        public float TargetMoney;        
        /// <summary>
        /// 基数金额
        /// </summary>
        public float Money;
    }

    public class OpenWithdrawalFingle : GameEventArgs<OpenWithdrawalFingle>
    {
    }

    public class RoundEndNotice : GameEventArgs<RoundEndNotice>
    {

    }

    /// <summary>
    /// Hands listeners the FruitData chosen as the target.
    /// </summary>
    public class TargetFruitEventArgs : GameEventArgs<TargetFruitEventArgs>
    {
        /// <summary>
        /// 目标水果
        /// </summary>
        public FruitData TargetData;
    }

    public class RefreshSkillNumEventArgs : GameEventArgs<RefreshSkillNumEventArgs>
    {
        public int skillId;

        /// <summary>
        /// Leaves skillId at 0, so a caller using this constructor sets skillId before raising the
        /// event.
        /// </summary>
        public RefreshSkillNumEventArgs()
        {}

        /// <summary>
        /// Sets the skill ID in one step when the event is created.
        /// </summary>
        public RefreshSkillNumEventArgs(int skillId)
        {
            this.skillId = skillId;
        }
    }
}
