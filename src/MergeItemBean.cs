namespace LocalModels.Bean
{
    /// <summary>
    /// Row of Config/MergeItem: one item level
    /// </summary>
    public class MergeItemBean
    {
        public int id;
        public int level;
        /// <summary>
        /// Seconds of one lap of the runway
        /// </summary>
        public float speed;
        public string cellIconName;
        /// <summary>
        /// Highest level the shop sells for gold while this is the highest unlocked level
        /// </summary>
        public int unlockLevelByGold;
        public double goldSecond;
        public double sellGold;
        public int mergeExp;
        public int giftMinLevel;
        public int giftMaxLevel;
        public int goldenDragonMinLevel;
        public int goldenDragonMaxLevel;
    }
}
