/*
 * String keys for EventDispatcher; each constant equals its own name, so a listener and an invoker
 * meet only when both use the same constant or the same literal, as the console send command does.
 */
namespace Constant
{
    /// <summary>
    /// Names of the events raised through EventDispatcher
    /// </summary>
    public static class EventNameList
    {
        public const string CreateMergeItem = "CreateMergeItem";
        /// <summary>
        /// GuideView moves from step 3 to step 4 when this fires during step 3.
        /// </summary>
        public const string OnItemMerge = "OnItemMerge";
        public const string OnGoldChange = "OnGoldChange";
        public const string OnExpChange = "OnExpChange";
        public const string OnDiamondsChange = "OnDiamondsChange";
        public const string OnRunwayAddItem = "OnRunwayAddItem";
        public const string OnRunwayRemoveItem = "OnRunwayRemoveItem";
        public const string OnRunwayAddGoldPrompt = "OnRunwayAddGoldPrompt";
        /// <summary>
        /// GameManager reads the value as the new level, an int, and raises OnFunctionUnLock for
        /// each function that unlocks at exactly that level.
        /// </summary>
        public const string OnPlayerLevelUp = "OnPlayerLevelUp";
        public const string OnCellCountChange = "OnCellCountChange";
        public const string OnRunwayCountChange = "OnRunwayCountChange";
        public const string OnApplicationQuit = "OnApplicationQuit";
        public const string OnUnLockItemMaxLevelChange = "OnUnLockItemMaxLevelChange";
        public const string OnShopItemPriceChange = "OnShopItemPriceChange";
        public const string OnDragItemStart = "OnDragItemStart";
        public const string OnDragItemEnd = "OnDragItemEnd";
        public const string DeleteMergeItem = "DeleteMergeItem";
        /// <summary>
        /// GameManager raises this each second with the seconds since the last press, as a float.
        /// </summary>
        public const string NoTouchEvent = "NoTouchEvent";
        /// <summary>
        /// GameManager's timer raises this each second with no value.
        /// </summary>
        public const string GameTimer = "GameTimer";
        public const string OnGoldTweenPlay = "OnGoldTweenPlay";
        public const string OnFunctionUnLock = "OnFunctionUnLock";
        public const string OnShowQuestsNewIcon = "OnShowQuestsNewIcon";
        public const string OnRefreshSceneBtn = "OnRefreshSceneBtn";
        public const string OnChangeFingerState = "OnChangeFingerState";
        public const string OnAdditionPropChange = "OnAdditionPropChange";
        public const string SpintFreeCountChange = "SpintFreeCountChange";
        public const string OnScendGoldChange = "OnScendGoldChange";
    }
}
