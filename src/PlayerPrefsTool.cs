/*
 * Names every PlayerPrefs key the game uses and wraps PlayerPrefs reads and writes for strings,
 * ints and bools, with bools stored as the ints 1 and 0. Nothing here calls PlayerPrefs.Save, so
 * writes reach disk when Unity saves them itself, as on a normal quit.
 */
using UnityEngine;

/// <summary>
/// Saved values of the game, over PlayerPrefs
/// </summary>
public static class PlayerPrefsTool
{
    #region Keys

    /// <summary>
    /// Renaming any key leaves progress already saved under the old name unread.
    /// </summary>
    public const string GuideFinish = "GuideFinish";
    public const string Player_Turntable_RewardID = "Player_Turntable_RewardID";
    public const string Player_Cell_Info = "Player_Cell_Info";
    public const string Application_Quit_Time = "Application_Quit_Time";
    public const string Scene_ID = "Scene_ID";
    public const string Leave_Scene_Time = "Leave_Scene_Time";
    public const string Gudie_Reward_Time = "Gudie_Reward_Time";
    /// <summary>
    /// Keys ending in an underscore are prefixes that callers complete. Shop_BuyCount_ plus id 3
    /// gives Shop_BuyCount_3, and Quests_Value_ plus a QuestsType appends the enum member's name.
    /// </summary>
    public const string Guide_Play = "Guide_Play_";
    public const string Shop_BuyCount = "Shop_BuyCount_";
    public const string AdditionProp_Level = "AdditionProp_Level_";
    public const string Quests_Value = "Quests_Value_";
    public const string Player_UserName = "Player_UserName";
    public const string Player_Gold = "Player_Gold";
    public const string Player_TotalEarnings = "Player_TotalEarnings";
    public const string Player_ScendGold = "Player_ScendGold";
    public const string Player_Diamonds = "Player_Diamonds";
    public const string Player_Level = "Player_Level";
    public const string Player_NowLevelExp = "Player_NowLevelExp";
    public const string Player_UnLockMaxItemLevel = "Player_UnLockMaxItemLevel";
    public const string Player_RunwayCount = "Player_RunwayCount";
    public const string Player_UnlockCellCount = "Player_UnlockCellCount";
    public const string Player_TurntableCount = "Player_TurntableCount";
    public const string Player_DoubleSpeedTime = "Player_DoubleSpeedTime";
    public const string Player_FiveEarningTime = "Player_FiveEarningTime";
    public const string Player_DiscountPopupTime = "Player_DiscountPopupTime";
    public const string Player_DragonEggQueue = "Player_DragonEggQueue";
    public const string Player_GoldenDragonEggQueue = "Player_GoldenDragonEggQueue";

    #endregion

    /// <summary>
    /// Ids of the scenes, in button order
    /// </summary>
    public static readonly int[] Scenes = {1, 2};

    /// <summary>
    /// The scene the player is in, from 1
    /// </summary>
    public static int SceneID
    {
        // Defaults to the first scene, 1, when none is saved.
        get => GetDataForInt(Scene_ID, 1);
        set => SaveData(Scene_ID, value);
    }

    /// <summary>
    /// Returns an empty string for a missing key when no default is given.
    /// </summary>
    public static string GetDataForString(string key, string defaultValue = "")
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public static int GetDataForInt(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static bool GetDataForBool(string key)
    {
        // Only a stored 1 reads as true; a missing key or any other int reads as false.
        return PlayerPrefs.GetInt(key, 0) == 1;
    }

    public static void SaveData(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public static void SaveData(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static void SaveData(string key, bool value)
    {
        // Writes true as 1 and false as 0, matching GetDataForBool.
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }
}
