using System.Collections.Generic;
using EnumType;
using UnityEngine;

namespace Constant
{
    /// <summary>
    /// Fixed values of the game
    /// </summary>
    public static class GameConfigSelf
    {
        #region New player

        public const double StartGold = 500;
        public const int StartDiamonds = 10;
        public const int StartRunwayCount = 4;
        public const int StartTurntableCount = 1;
        public const string StartUserName = "Player";

        /// <summary>
        /// Cells unlocked before any UnlockCellCount is added
        /// </summary>
        public const int BaseCellCount = 12;

        #endregion

        #region Rewards

        /// <summary>
        /// Seconds away from which the offline earnings popup shows
        /// </summary>
        public const int OffLineRewardTime = 300;

        /// <summary>
        /// Offline earnings: hour mark of each band's end, and the share of ScendGold it pays
        /// </summary>
        public static readonly Dictionary<int, double> OffLineRewardTable = new Dictionary<int, double>
        {
            {2, 1.0},
            {6, 0.5}
        };

        /// <summary>
        /// Seconds of cooldown after a lucky bonus
        /// </summary>
        public const int RewardGoldCD = 180;

        /// <summary>
        /// A lucky bonus pays this many seconds of the highest unlocked item's gold
        /// </summary>
        public const int RewardGoldGudieSec = 30;

        public const int Player_Level_Reward = 3;
        public const int Player_Level_Reward_Diamon = 10;

        #endregion

        /// <summary>
        /// Player level at which each function unlocks
        /// </summary>
        public static readonly Dictionary<Function, int> FunctionUnLockLevel = new Dictionary<Function, int>
        {
            {Function.Boosts, 2},
            {Function.Spin, 3},
            {Function.Quests, 4},
            {Function.NewScene, 5},
            {Function.Rank, 6}
        };

        #region Scene

        public static readonly Color[] MainBGColors = {new Color(0.47f, 0.78f, 0.96f), new Color(0.96f, 0.72f, 0.47f)};
        public static readonly Color[] MainRunBGColors = {new Color(0.55f, 0.55f, 0.6f), new Color(0.6f, 0.45f, 0.35f)};

        #endregion
    }
}
