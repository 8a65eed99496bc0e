/*
 * Holds shared compile-time constants for the game: resource paths for item prefabs, effects,
 * prompts, sprite atlases, sounds and configs used by the main screen and its panels, plus fruit
 * IDs and tuning numbers. Most paths are lower-case and written without a file extension.
 */
using UnityEngine;

namespace Game
{
    public class Const
    {
        #region 主界面资源
        public const string FruitItemPath = "uipanel/uigamemain/fruit_Item";
        public const string FruitFXBlastPath = "uipanel/uigamemain/fruit_fx1";
        public const string FruitFXMarkPath = "uipanel/uigamemain/fruit_fx2";
        public const string FruitFXCirclePath = "uipanel/uigamemain/fruit_fx3";
        public const string FruitFXMelonPath = "uipanel/uigamemain/fruit_fx4";
        public const string BombFXPath = "uipanel/uigamemain/bomb_fx";
        public const string CrabFXPath = "uipanel/uigamemain/crab_fx";
        public const string Spriteatlas_Common = "common/spriteatlas_common";
        public const string Spriteatlas_Fruit = "common/spriteatlas_fruit";
        public const string Spriteatlas_Combo = "common/spriteatlas_combo";
        public const string Spriteatlas_Task = "uipanel/uitask/spriteatlas_task";
        public const string Spriteatlas_PopupGuide = "uipanel/uipopuppanel/spriteatlas_guidepopup";
        public const string Spriteatlas_Setting = "uipanel/uisetting/spriteatlas_setting";
        public const string PromptScorePath = "uipanel/uigamemain/prompt_score";
        public const string PromptComboPath = "uipanel/uigamemain/prompt_combo";
        public const string PromptToastPath = "uipanel/uigamemain/prompt_toast";
        public const string Fruit = "furit";
        /// <summary>
        /// Ends with a slash so a sound name can be appended to it directly.
        /// </summary>
        public const string SoundsPath = "sounds/";
        public const string FruitFxHammerPath = "uipanel/uigamemain/hammer";
        /// <summary>
        /// Names the guide config relative to a Resources folder without extension, while
        /// GuideFruitEditorPath below points at the same JSON file by its full project asset path.
        /// </summary>
        public const string GuideFruitPath = "Configs/guide_config";
        public const string GuideFruitEditorPath = "Assets/Game/Resources/Configs/guide_config.json";
        public const string GuideFingerPath = "uipanel/uigamemain/guide_finger";
        public const string TaskItemPath = "uipanel/uitask/task_item";
        public const string GameFXLoading = "uipanel/uigamemain/loading_fx";
        public const string FinalrewardItemLotteryPath = "uipanel/uifinalreward/finalreward_item_lottery";
        public const string WithDrawItemPath = "uipanel/uiwithdrawmoney/withdrawItem";
        public const string WithDrawRecordItemPath = "uipanel/uimoneyrecord/record_item";
        public const string TreasureChest = "baoxiang";
        public const string GamePopupMoneyPath = "uipanel/uigamemain/popup_money";
        #endregion

        public const int WatermelonID = 10;
        public const int HalfWatermelonID = 9;
        public const float FaileTime = 2f;
        /// <summary>
        /// MinFruitId and MaxFruitId bound the range 1 through 6, below HalfWatermelonID 9 and
        /// WatermelonID 10.
        /// </summary>
        public const int MinFruitId = 1;
        public const int MaxFruitId = 6;
        public const int BombNumber = 3;
        public const float RotateFruit = 0.2f;
        public const float PopupMoneyTime = 1.5f;
        public const float GameFXMoneyTime = 20f;
        /// <summary>
        /// Declared as long, unlike the other numeric constants, so it compares against long values
        /// without a cast.
        /// </summary>
        public const long RegularTime = 300;
    }
}
