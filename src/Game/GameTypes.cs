/*
 * Game enums with explicit values for audio-button names, combo and popup text labels, loading
 * variants, money popups, red envelopes, rewards and sound effects.
 */
namespace Game
{
    public enum AudioSourceType
    {
        Btn_music_off_01 = 0,
        Btn_music_on_01 = 1,
        Btn_voice_off_01 = 2,
        Btn_voice_on_01 = 3,
    }

    /// <summary>
    /// The values skip 5, so (CnComboType)5 is an unnamed value whose ToString() is "5".
    /// </summary>
    public enum CnComboType
    {
        Txt_hao = 2,
        Txt_henhao = 3,
        Txt_feichanghao = 4,
        Txt_nanyizhixin = 6,
    }

    public enum CnPopupType
    {
        Txt_chuishuiguo = 1,
        Txt_shoujishuiguo = 2,
        Txt_wanfazhiyin = 3,
        Txt_mofabang = 4,
    }

    public enum ComboType
    {
        Txt_a001 = 1,
        Txt_a002 = 2,
        Txt_a003 = 3,
        Txt_a004 = 4,
        Txt_a005 = 5,
        Txt_a006 = 6,
        Txt_a007 = 7,
        Txt_a008 = 8,
        Txt_a009 = 9,
    }

    /// <summary>
    /// Starts at 2 like CnComboType, but also names 5.
    /// </summary>
    public enum EnComboType
    {
        Txt_good = 2,
        Txt_great = 3,
        Txt_amazing = 4,
        Txt_excellent = 5,
        Txt_unbelievable = 6,
    }

    public enum LoadingType
    {
        LoadingType1 = 1,
        LoadingType2 = 2,
    }

    public enum PopupMoneyType
    {
        Common = 0,
        RedEnvelop = 1,
        RedEnvelopReceive = 2,
        Ordinary = 3,
    }

    public enum RedEnvelopeType
    {
        ComboType = 0,
        TargetType = 1,
        SuperType = 2,
        NewType = 3,
    }

    public enum RewardType
    {
        Cash = 0,
        CashOut = 1,
        Money = 2,
        Skill1 = 3,
        Skill2 = 4,
    }

    /// <summary>
    /// The names are load paths as well as labels: SoundManager.PlaySound(SoundType, ...) loads
    /// "sounds/" plus the lowercased name, so Hammer loads "sounds/hammer" and renaming a member
    /// changes the asset.
    /// </summary>
    public enum SoundType
    {
        One = 1,
        Two = 2,
        Three = 3,
        Four = 4,
        Five = 5,
        Six = 6,
        Skill1 = 101,
        Skill2 = 102,
        Bgm = 1001,
        Fire = 1002,
        Guide = 1003,
        Success = 1004,
        Bomb = 1005,
        Hammer = 1006,
        Failure = 1007,
        Synthetic = 1008,
        SyntheticBg = 1009,
    }
}
