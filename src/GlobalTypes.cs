/// <summary>
/// unknown is 0, so an unset area reads as unknown.
/// </summary>
public enum LocalAreaType
{
    unknown = 0,
    China = 1,
    Other = 2,
}

/// <summary>
/// Unknown is 0 and therefore the default value.
/// </summary>
public enum RedPacketType
{
    Unknown = 0,
    Combine = 1,
    Lucky = 2,
    Target = 3,
    Float = 4,
    CD = 5,
    Crab = 6,
    New = 7,
}

/// <summary>
/// Starts at 1, so default(TaskRewardType) is unnamed.
/// </summary>
public enum TaskRewardType
{
    Magic = 1,
    Hammer = 2,
}

public enum TaskTag
{
    None = 0,
    Melon = 1,
    LuckyDraw = 2,
    RedPacket = 3,
    UseItem = 4,
    WatchRV = 5,
}

/// <summary>
/// Values run 0 to 8 in declared order.
/// </summary>
public enum TraceEvent
{
    Redpacket_combine = 0,
    Redpacket_target = 1,
    Redpacket_lucky = 2,
    Props_pop = 3,
    Click_icon = 4,
    Withdraw_page = 5,
    Redpacket_get_noads = 6,
    Redpacket_get_ads = 7,
    Target_finish = 8,
}

/// <summary>
/// Power-up kinds; the value is the skill id (UISkillButton.id, GameController.OnUseSkill).
/// </summary>
public enum ItemType
{
    Bomb = 1,
    Hammer = 2,
}

/// <summary>
/// Redpacket_combine trace codes of the combo red-envelope panel's two buttons.
/// </summary>
public enum RedEnvelopeCollect
{
    Recieve = 1,
    Continue = 2,
}
