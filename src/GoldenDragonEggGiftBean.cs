namespace LocalModels.Bean
{
    /// <summary>
    /// Row of Config/GoldenDragonEggGift: weight of a golden egg's level, by position
    /// </summary>
    public class GoldenDragonEggGiftBean
    {
        public int weight;
    }
}
