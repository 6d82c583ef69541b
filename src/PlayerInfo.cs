/*
 * Keeps each player value in PlayerPrefs through PlayerPrefsTool instead of in fields, so every
 * get reads the store and every set writes it. Doubles are kept as invariant-culture strings
 * because PlayerPrefs has no double type. The setters of Gold, Diamonds, UnLockMaxItemLevel and
 * TurntableCount raise an event, and the NowLevelExp setter turns surplus exp into level-ups
 * against the PlayerLevel table, which is loaded on first use.
 */
using System.Collections.Generic;
using System.Globalization;
using Constant;
using EnumType;
using LocalModels.Bean;

/// <summary>
/// The player's values, each saved through PlayerPrefsTool. The setters raise the events the screens
/// listen to.
/// </summary>
public class PlayerInfo
{
    /// <summary>
    /// Rows of Config/PlayerLevel, null until GetDataByLevel first needs them.
    /// </summary>
    private List<PlayerLevelBean> levelTable;

    /// <summary>
    /// The discount offer shown while DiscountPopupTime runs
    /// </summary>
    public ShopItemData DiscountPopupData;

    public string UserName
    {
        // Falls back to GameConfigSelf.StartUserName until a name is saved.
        get => PlayerPrefsTool.GetDataForString(PlayerPrefsTool.Player_UserName, GameConfigSelf.StartUserName);
        set => PlayerPrefsTool.SaveData(PlayerPrefsTool.Player_UserName, value);
    }

    #region Currency

    public double Gold
    {
        // Returns the start gold from GameConfigSelf until a value is saved.
        get => GetDouble(PlayerPrefsTool.Player_Gold, GameConfigSelf.StartGold);
        set
        {
            // The old value is read before the save, so the event can carry from, to and the
            // change. For example, 100 to 150 sends {100, 150, 50}.
            var from = Gold;
            SaveDouble(PlayerPrefsTool.Player_Gold, value);
            EventDispatcher.Instance.InvokeTrigger(EventNameList.OnGoldChange, new object[] {from, value, value - from});
        }
    }

    public double TotalEarnings
    {
        // Saved without an event. Callers add to it next to Gold.
        get => GetDouble(PlayerPrefsTool.Player_TotalEarnings, 0);
        set => SaveDouble(PlayerPrefsTool.Player_TotalEarnings, value);
    }

    /// <summary>
    /// Gold a second from the runway
    /// </summary>
    public double ScendGold
    {
        get => GetDouble(PlayerPrefsTool.Player_ScendGold, 0);
        set => SaveDouble(PlayerPrefsTool.Player_ScendGold, value);
    }

    public int Diamonds
    {
        get => PlayerPrefsTool.GetDataForInt(PlayerPrefsTool.Player_Diamonds, GameConfigSelf.StartDiamonds);
        set
        {
            // Unlike Gold, only the new count is sent.
            PlayerPrefsTool.SaveData(PlayerPrefsTool.Player_Diamonds, value);
            EventDispatcher.Instance.InvokeTrigger(EventNameList.OnDiamondsChange, value);
        }
    }

    #endregion

    #region Level

    public int Level
    {
        // Starts at 1. The NowLevelExp setter raises it.
        get => PlayerPrefsTool.GetDataForInt(PlayerPrefsTool.Player_Level, 1);
        set => PlayerPrefsTool.SaveData(PlayerPrefsTool.Player_Level, value);
    }

    /// <summary>
    /// Exp of this level. At MaxLevelExp the level goes up and the rest carries over.
    /// </summary>
    public int NowLevelExp
    {
        get => PlayerPrefsTool.GetDataForInt(PlayerPrefsTool.Player_NowLevelExp, 0);
        set
        {
            // Surplus exp is spent level by level. If level 1 needs 100 and level 2 needs 150,
            // setting 300 spends 100 to reach level 2 and 150 to reach level 3, leaving 50.
            // MaxLevelExp rereads Level on each pass.
            var exp = value;
            var levels = new List<int>();
            // Stops at the table's last level, so exp can keep growing past its requirement there.
            while (exp >= MaxLevelExp && GetDataByLevel(Level + 1) != null)
            {
                exp -= MaxLevelExp;
                Level++;
                levels.Add(Level);
            }

            // The remainder and new Level are saved before any event, so handlers read the updated
            // values.
            PlayerPrefsTool.SaveData(PlayerPrefsTool.Player_NowLevelExp, exp);
            foreach (var level in levels)
            {
                // One event for each level gained, in rising order.
                EventDispatcher.Instance.InvokeTrigger(EventNameList.OnPlayerLevelUp, level);
            }

            // After the level-ups, whose handler empties the exp bar, so that it shows the carried exp
            EventDispatcher.Instance.InvokeTrigger(EventNameList.OnExpChange, (double) exp);
        }
    }

    /// <summary>
    /// Exp needed to pass the current level; this throws if Level has no row.
    /// </summary>
    public int MaxLevelExp => GetDataByLevel(Level).exp;

    public PlayerLevelBean GetDataByLevel(int level)
    {
        if (levelTable == null)
        {
            // Loaded once and then reused.
            levelTable = ModuleManager.LoadTable<PlayerLevelBean>("PlayerLevel");
        }

        // Null when no row has that level, which is what ends the level-up loop.
        return levelTable.Find(item => item.level == level);
    }

    #endregion

    #region Grid and runway

    /// <summary>
    /// The highest item level the player has made
    /// </summary>
    public int UnLockMaxItemLevel
    {
        // Starts at 1, the first item level.
        get => PlayerPrefsTool.GetDataForInt(PlayerPrefsTool.Player_UnLockMaxItemLevel, 1);
        set
        {
            PlayerPrefsTool.SaveData(PlayerPrefsTool.Player_UnLockMaxItemLevel, value);
            EventDispatcher.Instance.InvokeTrigger(EventNameList.OnUnLockItemMaxLevelChange, value);
        }
    }

    public int RunwayCount
    {
        // Starts at GameConfigSelf.StartRunwayCount until a count is saved.
        get => PlayerPrefsTool.GetDataForInt(PlayerPrefsTool.Player_RunwayCount, GameConfigSelf.StartRunwayCount);
        set => PlayerPrefsTool.SaveData(PlayerPrefsTool.Player_RunwayCount, value);
    }

    /// <summary>
    /// Cells unlocked beyond the base ones
    /// </summary>
    public int UnlockCellCount
    {
        get => PlayerPrefsTool.GetDataForInt(PlayerPrefsTool.Player_UnlockCellCount, 0);
        set => PlayerPrefsTool.SaveData(PlayerPrefsTool.Player_UnlockCellCount, value);
    }

    /// <summary>
    /// Total usable cells, for example a base of 12 plus 3 unlocked gives 15.
    /// </summary>
    public int AllCellCount => GameConfigSelf.BaseCellCount + UnlockCellCount;

    public int DragonEggQueue
    {
        get => PlayerPrefsTool.GetDataForInt(PlayerPrefsTool.Player_DragonEggQueue, 0);
        set => PlayerPrefsTool.SaveData(PlayerPrefsTool.Player_DragonEggQueue, value);
    }

    public int GoldenDragonEggQueue
    {
        get => PlayerPrefsTool.GetDataForInt(PlayerPrefsTool.Player_GoldenDragonEggQueue, 0);
        set => PlayerPrefsTool.SaveData(PlayerPrefsTool.Player_GoldenDragonEggQueue, value);
    }

    #endregion

    #region Boosts

    /// <summary>
    /// Free spins of the turntable
    /// </summary>
    public int TurntableCount
    {
        // Each change is announced with the new count.
        get => PlayerPrefsTool.GetDataForInt(PlayerPrefsTool.Player_TurntableCount, GameConfigSelf.StartTurntableCount);
        set
        {
            PlayerPrefsTool.SaveData(PlayerPrefsTool.Player_TurntableCount, value);
            EventDispatcher.Instance.InvokeTrigger(EventNameList.SpintFreeCountChange, value);
        }
    }

    /// <summary>
    /// Seconds of double speed left
    /// </summary>
    public int DoubleSpeedTime
    {
        get => PlayerPrefsTool.GetDataForInt(PlayerPrefsTool.Player_DoubleSpeedTime, 0);
        set => PlayerPrefsTool.SaveData(PlayerPrefsTool.Player_DoubleSpeedTime, value);
    }

    /// <summary>
    /// Seconds of five-fold earnings left
    /// </summary>
    public int FiveEarningTime
    {
        // MergeRunItem adds 5 to the earning multiplier while this is above 0.
        get => PlayerPrefsTool.GetDataForInt(PlayerPrefsTool.Player_FiveEarningTime, 0);
        set => PlayerPrefsTool.SaveData(PlayerPrefsTool.Player_FiveEarningTime, value);
    }

    public int DiscountPopupTime
    {
        get => PlayerPrefsTool.GetDataForInt(PlayerPrefsTool.Player_DiscountPopupTime, 0);
        set => PlayerPrefsTool.SaveData(PlayerPrefsTool.Player_DiscountPopupTime, value);
    }

    /// <summary>
    /// Multiplier of the Earning addition prop at the player's level of it
    /// </summary>
    public float EarningAddition =>
        (float) ModuleManager.GetAdditionPropModule().GetNowAdditionPropData(AdditionPropType.Earning).Data.value;

    #endregion

    /// <summary>
    /// The default is turned into a string so that stored and default values go through the same
    /// parse. A stored string that is not a number makes Parse throw.
    /// </summary>
    private static double GetDouble(string key, double defaultValue)
    {
        return double.Parse(PlayerPrefsTool.GetDataForString(key, defaultValue.ToString(CultureInfo.InvariantCulture)),
            CultureInfo.InvariantCulture);
    }

    private static void SaveDouble(string key, double value)
    {
        // The "R" round-trip format keeps every digit, so a value reads back exactly. Invariant
        // culture keeps a dot as the decimal mark whatever the device locale.
        PlayerPrefsTool.SaveData(key, value.ToString("R", CultureInfo.InvariantCulture));
    }
}
