namespace Game
{
    /// <summary>
    /// None comes first, so default(GameState) is None.
    /// </summary>
    public enum GameState
    {
        None,

        /// <summary>
        /// 生成
        /// </summary>
        CreateState,

        /// <summary>
        /// 发扔
        /// </summary>
        FireState,

        /// <summary>
        /// 合成
        /// </summary>
        SyntheticState,

        /// <summary>
        /// 完成
        /// </summary>
        FinishState,

        /// <summary>
        /// 删除
        /// </summary>
        DeleteState,


        /// <summary>
        /// 成功
        /// </summary>
        SuccessState,

        /// <summary>
        /// 失败
        /// </summary>
        FailState,

        /// <summary>
        /// 技能
        /// </summary>
        SkillState,

        /// <summary>
        /// 引导
        /// </summary>
        GuideState
    }

    /// <summary>
    /// 特定动画状态
    /// </summary>
    public enum AnimationState
    {
        /// <summary>
        /// Only member, so default(AnimationState) is Scale_State.
        /// </summary>
        Scale_State
    }

    public enum FruitState
    {
        /// <summary>
        /// First member, so a new FruitState is Idle.
        /// </summary>
        Idle,

        Appear,

        Move,

        Rotate,

        Shoot
    }


    public enum RedEnvelopeState
    {
        /// <summary>
        /// First member, so default(RedEnvelopeState) is Open.
        /// </summary>
        Open,

        Close
    }

    /// <summary>
    /// 弹窗类型
    /// </summary>
    public enum PopupType
    {
        /// <summary>
        /// 目标弹窗
        /// </summary>
        Target = 1,

        /// <summary>
        /// 锤子弹窗
        /// </summary>
        Hammer,

        /// <summary>
        /// 引导弹窗
        /// </summary>
        Guide,


        /// <summary>
        /// 获得道具弹窗
        /// </summary>
        Magic,
    }
}
