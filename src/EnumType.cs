/*
 * Enumerations shared across the game; member names matter, as several are joined into sprite
 * names or save keys, and the console parses them as Type.Member.
 */
namespace EnumType
{
    /// <summary>
    /// Functions that unlock by player level
    /// </summary>
    public enum Function
    {
        /// <summary>
        /// Each member needs an entry in GameConfigSelf.FunctionUnLockLevel, since
        /// GameManager.GetFunctionUnLock indexes that table directly.
        /// </summary>
        Boosts,
        Spin,
        Quests,
        NewScene,
        Rank
    }

    public enum ShopUnLockType
    {
        Gold
    }

    public enum ItemType
    {
        Diamon
    }

    public enum CreateItemType
    {
        Buy,
        Down
    }

    public enum DragonEggType
    {
        Normal,
        Golden
    }

    public enum LevelUpRewardType
    {
        CellUnLock,
        RunwayUnLock
    }

    public enum QuestsType
    {
        NewItem
    }

    public enum AdditionPropType
    {
        Earning
    }

    public enum TweentriggerType
    {
        _selected
    }
}
