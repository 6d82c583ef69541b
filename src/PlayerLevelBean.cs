namespace LocalModels.Bean
{
    /// <summary>
    /// Row of Config/PlayerLevel: exp to pass the level, and the rewards for reaching it
    /// </summary>
    public class PlayerLevelBean
    {
        public int level;
        public int exp;
        public double rewardGold;
        public int rewardDiamond;
    }
}
